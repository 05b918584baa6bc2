/*
 * Runs one slot in the role selection list, shown either as an add button that opens the role
 * creator or as an entry with a role's name, level and head icon. SetAdd or SetContent must run
 * first, because both call Init to find the child objects and clear earlier listeners. Clicking an
 * entry publishes RoleItemSelected with its role id and writes that id to the selector view. Each
 * item also handles a RoleItemSelected event subscribed in Awake, which shows or hides its delete
 * button and selection icon by comparing ids.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Events;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Data;

public class RoleSelectorItem : MonoBehaviour
{
    private string[,] RolespriteNames = new string[,]{
        { "Dualist_Off", "Dualist_Off2" },
        { "Mage_Off2" , "Mage_Off" },
        { "Elin_Off2" , "Elin_Off" },
        { "weilaiqi", "weilaiqi2" },
        { "weilaiqi", "weilaiqi2" },
        };
    private string[] maleRoleSpriteName = new string[] { "Ncharacter_icon_01", "Ncharacter_icon_02", "Ncharacter_icon_03", "Ncharacter_icon_03" };
    private string[] femaleRoleSpriteName = new string[] { "Dualist_On2", "Mage_On", "Elin_On", "Elin_On" };
    /// <summary>
    /// Indexed by occupation in SetContent and RoleItemSelected, so occ must be 0 to 3.
    /// </summary>
    private string[] roleSpriteName = new string[] { "Ncharacter_icon_02", "Ncharacter_icon_03", "Ncharacter_icon_01", "Ncharacter_icon_04" };
    private int roleId;
    private int occupation;
    private int sexIndex;
    private Image head;
    private Button btn_chose;
    private Button btn_delete;
    private Button btn_add;
    private GameObject normal_obj;
    /// <summary>
    /// SetContent may set this to null; btnAddCallback fetches it from the UI system when it is
    /// still null.
    /// </summary>
    private RoleSelectorView roleSelectorView;
    private GameObject btn_choseIcon;

    private void Awake()
    {
        // The handler uses fields that Init sets, plus roleSelectorView, so SetContent should have
        // run before this event arrives.
        MonoEventManager.Subscribe<int>(this.gameObject, "RoleItemSelected", "RoleSelector", RoleItemSelected);
    }

    /// <summary>
    /// Looks up the child objects by name, so the prefab must keep these exact names under
    /// normal_obj and the root. The buttons lose the listeners of an earlier showing of the list.
    /// </summary>
    private void Init()
    {
        normal_obj = transform.Find("normal_obj").gameObject;
        head = normal_obj.transform.Find("head").GetComponent<Image>();
        btn_delete = normal_obj.transform.Find("btn_delete").GetComponent<Button>();
        btn_add = transform.Find("btn_add").GetComponent<Button>();
        btn_chose = normal_obj.transform.Find("btn_chose").GetComponent<Button>();
        btn_choseIcon = normal_obj.transform.Find("btn_choseIcon").gameObject;
        btn_delete.onClick.RemoveAllListeners();
        btn_add.onClick.RemoveAllListeners();
        btn_chose.onClick.RemoveAllListeners();
    }

    public void SetAdd()
    {
        Init();
        normal_obj.SetActive(false);
        btn_add.gameObject.SetActive(true);
        // Added after Init has cleared the listeners, so repeated calls leave one handler.
        btn_add.onClick.AddListener(btnAddCallback);
    }

    private void btnAddCallback()
    {
        if (null == roleSelectorView)
        {
            roleSelectorView = UISystem.GetUIObjectByUIType(UIFramework.UIType.RoleSelector).GetComponent<RoleSelectorView>();
        }
        // Hides the selector's preview model and destroys it at once, before the role creator is
        // pushed.
        if (null != roleSelectorView.roleModel)
        {
            roleSelectorView.roleModel.SetActive(false);
            Object.DestroyImmediate(roleSelectorView.roleModel);
        }
        RoleCreatorContext roleCreatorContext = new RoleCreatorContext();
        roleCreatorContext.bHasRole = true;

        UISystem.Push(roleCreatorContext, false);
    }

    public void SetContent(int rid, string name, string level, int occ, int sexindex = 0, RoleSelectorView roleSelectorView = null)
    {
        Init();
        normal_obj.SetActive(true);
        btn_add.gameObject.SetActive(false);
        this.roleSelectorView = roleSelectorView;
        roleId = rid;
        normal_obj.transform.Find("name").GetComponent<Text>().text = name;

        // The level arrives as text and gets a prefix, so "12" shows as "LV. 12".
        normal_obj.transform.Find("level").GetComponent<Text>().text = "LV. " + level;
        occupation = occ;
        sexIndex = sexindex;
        MeltaZoLoadAysnMgr.Instance.OnLoadSprite(head, "SpineLogin", roleSpriteName[occ], false, false);

        // Both click handlers read the roleId field, not rid, so they use whatever id the item
        // holds when clicked.
        btn_delete.onClick.AddListener(delegate ()
        { GlobalMethod.PlayUISound("ui_14", "ui"); LogicEvnetSystem.Publish("OpenDeleteRoleWithRoldId", "RoleSelector", roleId); });
        btn_chose.onClick.AddListener(delegate () {
            GlobalMethod.PlayUISound("ui_14", "ui"); LogicEvnetSystem.Publish("RoleItemSelected", "RoleSelector", roleId);
            roleSelectorView.RoleID = roleId;
        });
    }

    private void RoleItemSelected(int rid)
    {
        if (rid == roleId)
        {
            // The matching entry stores its id on the view and shows its delete button and chosen
            // icon.
            roleSelectorView.RoleID = roleId;
            btn_delete.gameObject.SetActive(true);
            btn_choseIcon.SetActive(true);
        }
        else
        {
            // Every other entry makes its chose button clickable again, reloads its head sprite,
            // and hides its delete button and icon.
            btn_chose.image.raycastTarget = true;
            MeltaZoLoadAysnMgr.Instance.OnLoadSprite(head, "SpineLogin", roleSpriteName[occupation], false, false);
            btn_delete.gameObject.SetActive(false);
            btn_choseIcon.SetActive(false);
        }
    }

}
