/*
 * Hosts the pet skill panels. Awake builds a main view and a study view from child transforms, and
 * one of them is kept in veiw as the visible view. TooglePanel hides the current view, then shows,
 * refreshes and records the chosen one, but only when a current pet with client data exists.
 * OnResume forwards to whichever view was chosen last.
 */
using TeldeRia.Common;
using UnityEngine;

/// <summary>
/// 各种技能培养调整操作类
/// </summary>
public class PetSkillMainManager : MonoBehaviour
{
    public SkillMainView skillMainView;

    private PetSkillStudy petSkillStudy;

    private GameObject petSetsPanel;

    private PetSkillVeiw veiw;

    private void Awake()
    {
        // PetSets is a sibling under the same parent and is toggled by ShowPetSetsPanel.
        petSetsPanel = transform.parent.Find("PetSets").gameObject;

        Transform skillmainTrans = transform.Find("showpanel"); //主界面
        skillMainView = new SkillMainView(skillmainTrans, this);

        Transform petSkillStudyview = transform.Find("Stady");//学习技能界面
        petSkillStudy = new PetSkillStudy(petSkillStudyview, this);
    }

    public void OnExit()
    {
        if (skillMainView != null)
            skillMainView.OnExit();
    }

    private void OnDestroy()
    {
        if (skillMainView != null && petSkillStudy != null)
        {
            skillMainView.Hide();
            petSkillStudy.Hide();
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// 显示隐藏界面
    /// </summary>
    /// <param name="isShow"></param>
    /// <param name="skillPanelType"></param>
    public void ShowPanel(bool isShow, SkillPanelType skillPanelType = SkillPanelType.None)
    {
        // Changes activation only when it differs, then always runs the panel switch; with None,
        // the switch just hides the current view.
        if (isShow != gameObject.activeInHierarchy)
        {
            gameObject.SetActive(isShow);
        }

        TooglePanel(skillPanelType);
    }

    public void TooglePanel(SkillPanelType skillPanelType)
    {
        if (veiw != null)
        {
            veiw.Show(false);
        }

        // With no current pet, the old view stays hidden but remains recorded in veiw.
        if (PetManager.CurrentActionPet == null)
        {
            return;
        }

        if (PetManager.CurrentActionPet.ClientPetData == null)
        {
            return;
        }

        switch (skillPanelType)
        {
            case SkillPanelType.MainPanel:
                if (veiw != null)
                {
                    veiw.Show(false);
                }
                veiw = skillMainView;
                veiw.Show(true);
                veiw.Refurbish();
                break;
            case SkillPanelType.StadySkill:
                if (veiw != null)
                {
                    veiw.Show(false);
                }
                veiw = petSkillStudy;
                veiw.Show(true);
                veiw.Refurbish();
                break;
        }
    }

    /// <summary>
    /// 宠物属性技能过度界面
    /// </summary>
    /// <param name="isShow"></param>
    public void ShowPetSetsPanel(bool isShow)
    {
        if (null == petSetsPanel)
        {
            return;
        }
        if (isShow != petSetsPanel.activeInHierarchy)
        {
            petSetsPanel.SetActive(isShow);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnResume()
    {
        // veiw is null until TooglePanel has chosen a panel at least once.
        veiw.Resume();
    }
}
