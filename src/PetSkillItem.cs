/*
 * Drives one pet skill slot. It fills the icon, level text, lock label and check mark from either
 * a skill config entry or skill logic data, and wires the slot's button. Child objects are looked
 * up by name in each setup call, so ResetCurrentSkillInfo works only after a setup call has found
 * them.
 */
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Data;

public class PetSkillItem : MonoBehaviour
{
    public RolePetSkillConfig CuSkillData;

    private Image Icon;
    private Text name;
    private Text level;
    private Text lockimage;
    private Image CheckSelect;
    private PetSkillManager skillManager;
    public SkillLogicData SkillLogicInfo;
    public bool SelectStation;
    public int Station = 1;
    private int type;

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Finds and sets only the lv text, so this can run before any other setup.
    /// </summary>
    public void SetShowInfo(int index)
    {
        level = transform.Find("lv").GetComponent<Text>();

        level.text = index.ToString();

    }

    void Awake()
    {
        LanguagesManager.Instance.SetTextsInChildren(transform);
    }

    /// <summary>
    /// typeIndex 1 needs a "gou" child. Each call adds another click listener.
    /// </summary>
    public void SetCurrentSkillInfo(RolePetSkillConfig cuskill, PetSkillManager skillmanager = null, int typeIndex = 0)
    {
        CuSkillData = cuskill;
        Icon = transform.Find("skillicon").GetComponent<Image>();
        // Type 1 shows the icon and level and hides the lock label and check mark.
        if (typeIndex == 1)
        {
            level = transform.Find("lv").GetComponent<Text>();
            lockimage = transform.Find("lock").GetComponent<Text>();
            if (transform.Find("gou"))
            {
                CheckSelect = transform.Find("gou").GetComponent<Image>();
            }


            Icon.gameObject.SetActive(true);
            level.gameObject.SetActive(true);



            lockimage.gameObject.SetActive(false);
            CheckSelect.gameObject.SetActive(false);

            level.text = CuSkillData.SkillLevel.ToString();
        }

        Icon.LoadSprite("pet", CuSkillData.SkillIcon.ToString());


        // Without a manager, no click handler is attached.
        if (skillmanager == null)
        {
            return;
        }
        else
        {
            skillManager = skillmanager;
        }

        if (typeIndex == 0)
        {
            transform.GetComponent<Button>().onClick.AddListener(showCurrentSkillInfo);
            // Station 0 shows the tag child; the default value is 1.
            if (this.Station == 0)
            {
                transform.Find("tag").gameObject.SetActive(true);
            }

        }
        else
        {
            transform.GetComponent<Button>().onClick.AddListener(setCurrentSkillSelectStation);
        }



    }

    public void SetPetSkillInfo(SkillLogicData skilldata)
    {
        SelectStation = false;
        SkillLogicInfo = skilldata;
        Icon = transform.Find("skillicon").GetComponent<Image>();
        level = transform.Find("lv").GetComponent<Text>();
        // The child name here is LOCK, while SetCurrentSkillInfo uses lock; Transform.Find matches
        // names case-sensitively.
        lockimage = transform.Find("LOCK").GetComponent<Text>();
        var lockStr = lockimage.text;


        Icon.gameObject.SetActive(true);
        // The icon loads asynchronously from the skillicon group, whereas SetCurrentSkillInfo
        // loads from the pet group.
        GlobalMethod.AsynLoadSprite(Icon, "skillicon", skilldata.ShowIconName);

        level.gameObject.SetActive(true);
        level.text = "LV." + skilldata.SkillLevel.ToString();
        lockimage.gameObject.SetActive(false);
        CheckSelect = transform.Find("gou").GetComponent<Image>();
        CheckSelect.gameObject.SetActive(false);
    }

    public void ResetCurrentSkillInfo()
    {
        var isShow = false;
        Icon.gameObject.SetActive(isShow);
        level.gameObject.SetActive(isShow);
        lockimage.gameObject.SetActive(isShow);
        // CheckSelect is never assigned by a typeIndex 0 setup, so it is checked for null here.
        if (CheckSelect != null)
        {
            CheckSelect.gameObject.SetActive(isShow);
        }
        level.gameObject.SetActive(isShow);
    }


    public void setSelectStation(bool select)
    {
        // Looked up on every call, so this works even when no setup has found the gou child yet.
        CheckSelect = transform.Find("gou").GetComponent<Image>();
        if (select)
        {
            CheckSelect.gameObject.SetActive(true);
        }
        else
        {
            CheckSelect.gameObject.SetActive(false);
        }
        SelectStation = select;

    }

    private void setCurrentSkillSelectStation()
    {

    }

    private void showCurrentSkillInfo()
    {
        // Needs skillManager, which is set only when SetCurrentSkillInfo received one; this
        // listener is added only in that case.
        skillManager.ShowCurrentSkillInfo(CuSkillData);
    }
}
