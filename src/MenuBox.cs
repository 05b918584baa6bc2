/*
 * Builds a popup menu of buttons. Callers add entries with AddData, then call SetData with a
 * callback. SetData clears old children, creates one MenuButtonItem per entry under Content and
 * stores the callback. Clicking an item passes that MenuButtonItem to the callback and destroys
 * the whole box, and the close button also destroys it.
 */
using System.Collections.Generic;
using UIFramework.Core;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UIFramework;
using TeldeRia.Client.Module.GUI;


public class MenuBox : MonoBehaviour
{
    public delegate void DEL_MENU(object value);
    public DEL_MENU DEL_MENU_BOX;

    private Button CloseBtn;
    private GameObject Content;
    private GameObject MenuButtonObj;

    //list
    private List<MButtonData> MenuList = new List<MButtonData>();
    /// <summary>
    /// Guards Init so the lookups and the close listener run once, even when AddData is called
    /// before Awake.
    /// </summary>
    private bool IsFirst = true;
    //MenuButtonItem组装类
    public class MButtonData
    {
        public int Id;
        public string Name= string.Empty;
        public object Value;

        public MButtonData(int id,string name,object va)
        {
            Id = id;
            Name = name;
            Value = va;
        }
    }
    //执行菜单
    private MenuButtonItem CurMenuButton;

    void Awake()
    {
        Init();
    }

    void OnDestroy()
    {
        DEL_MENU_BOX = null;
        MenuList.Clear();
        SetDestroy();
    }

    void Init()
    {
        if (IsFirst)
        {
            Content = transform.Find("Scroll View/Viewport/Content").gameObject;
            CloseBtn = transform.Find("BGContiner/Close").transform.GetComponent<Button>();
            MenuButtonObj = UIManager.Instance.LoadUiGameObject("View/MenuButtonItem");
            MenuList.Clear();
            IsFirst = false;
            CloseBtn.onClick.AddListener(() =>
            {
                 Close();
            });
        }
    }

    public  void AddData(int id, string name,object value)
    {
        Init();
        MButtonData data = new MButtonData(id, name, value);
        MenuList.Add(data);
    }

    public void SetData(DEL_MENU DelegetFuc)
    {
        // With no entries the call returns early, so neither the old items nor the callback
        // change.
        if (MenuList == null || MenuList.Count <= 0)
        {
            return;
        }
        SetDestroy();
        AddChildItem();
        DEL_MENU_BOX = DelegetFuc;
    }

    //设置销毁
    void SetDestroy()
    {
        // GetComponentsInChildren includes Content itself, which the name check skips; any
        // descendant named "Content" is kept as well.
        Transform[] trans = Content.GetComponentsInChildren<Transform>();
        if (trans != null)
        {
            for (int i = trans.Length - 1; i >= 0; i--)
            {
                if (trans[i].gameObject.name.Equals("Content") == false)
                {
                    Destroy(trans[i].gameObject);
                }
            }
        }
    }

    //创建菜单
    void AddChildItem()
    {
        for (int i = 0; i < MenuList.Count; i++)
        {
            MenuButtonItem Item = Instantiate(MenuButtonObj).GetComponent<MenuButtonItem>();
            Item.SetData(MenuList[i].Name, MenuList[i].Id, MenuList[i].Value);
            // Each item's handler reads DEL_MENU_BOX at click time, so the callback assigned just
            // after AddChildItem is the one invoked.
            object[] ob = { Item };
            Item.GetComponent<Button>().onClick.AddListener(() =>
            {
                DEL_MENU_BOX(ob[0]);
                Close();
            });
            Item.transform.SetParent(Content.transform);
            Item.transform.localPosition = Vector3.zero;
            Item.transform.localScale = Vector3.one;
        }
        Content.GetComponent<ContentComponent>().UpdateWidthOrHeightAccordingNum(MenuList.Count);
    }

    public void Close()
    {
        Object.Destroy(gameObject);
    }
}
