/*
 * Plays a master-and-apprentice cutscene overlay driven by integer steps that arrive through the
 * UI event group. MasterCGContext opens the view. Awake caches the background, the two role tags
 * and the name and text fields, and StartEx subscribes StateChange to the state-change event. Step
 * 0 works out both names and clears the overlay, steps 1 to 5 show lines with the matching
 * speaker, and step 6 clears everything, closes the view and tells the server the animation ended.
 * Steps 2 to 5 leave some elements as the previous step set them, so the steps must arrive in
 * order.
 */
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Common.Manager;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Data;

public class MasterCGContext : UIFramework.BaseContext
{
    public MasterCGContext()
        : base(UIFramework.UIType.MasterCGView)
    {

    }

}

public class MasterCGView : UIFramework.BaseView
{
    GameObject bg;

    GameObject MasterTag;
    GameObject StudentTag;
    Text Name;
    Text Desc;

    /// <summary>
    /// These are filled only at step 0 and read by later steps, so they stay empty if step 0 never
    /// ran or no member matched.
    /// </summary>
    string masterName = string.Empty;
    string studentName = string.Empty;
    private void Awake()
    {
        this.bg = this.transform.Find("Image").gameObject;
        this.MasterTag = this.transform.Find("MasterTag").gameObject;
        this.StudentTag = this.transform.Find("StudentTag").gameObject;
        this.Name = this.transform.Find("Name").GetComponent<Text>();
        this.Desc = this.transform.Find("Desc").GetComponent<Text>();

        // Both fields start blank, so nothing shows before the first step arrives.
        this.Name.text = string.Empty;
        this.Desc.text = string.Empty;

        this.transform.Find("MasterTag/Text").GetComponent<Text>().text = GameGlobal.GetLang("师傅");
        this.transform.Find("StudentTag/Text").GetComponent<Text>().text = GameGlobal.GetLang("徒弟");
    }

    public override void StartEx()
    {
        base.StartEx();
        // Registered in StartEx rather than Awake, so steps sent before StartEx runs are not
        // received.
        MonoEventManager.Subscribe<int>(this.gameObject, LogicEventName.EVE_MasterCGStateChange, LogicEventName.GROUP_UI,StateChange);
    }

    private void StateChange(int index)
    {
        if (index == 0)
        {
            if (GameGlobal.Data.masterData != null && GameGlobal.Data.masterData.member != null)
            {
                if (GameGlobal.Data.roleData != null)
                {

                    string role = GameGlobal.Data.roleData.RoleName;
                    foreach (MasterAndPrenticInforData data in GameGlobal.Data.masterData.member)
                    {
                        // isMater 1 marks the listed member as master and the local role as
                        // apprentice, and 2 is the reverse; with several members the last match
                        // wins.
                        if (data.isMater == 1)
                        {
                            this.masterName = data.name;
                            this.studentName = role;
                        }
                        else if (data.isMater == 2)
                        {
                            this.masterName = role;
                            this.studentName = data.name;
                        }
                    }
                }

            }
        }

        // Steps 1 to 5 take their text from language table IDs 96 to 100 in order.
        switch (index)
        {

            case 0:
                this.bg.SetActive(false);
                this.MasterTag.SetActive(false);
                this.StudentTag.SetActive(false);
                this.Name.text = string.Empty;
                this.Desc.text = string.Empty;
                break;
            case 1:
                this.bg.SetActive(true);
                this.MasterTag.SetActive(true);
                this.StudentTag.SetActive(false);
                this.Name.text = studentName;
                this.Desc.text = GameGlobal.GetLang(DataTableManager.Get<ConfigLanguage>().GetValueByID(96, LanguageType.WrittenWords));
                break;
            // Step 2 swaps the tag but leaves bg as step 1 set it.
            case 2:
                this.MasterTag.SetActive(false);
                this.StudentTag.SetActive(true);
                this.Name.text = masterName;
                this.Desc.text = GameGlobal.GetLang(DataTableManager.Get<ConfigLanguage>().GetValueByID(97, LanguageType.WrittenWords));
                break;
            // Steps 3 and 4 change only some fields and keep the rest from earlier steps; step 3
            // hides StudentTag, and MasterTag stays as step 2 left it.
            case 3:
                this.StudentTag.SetActive(false);
                this.Name.text = masterName;
                this.Desc.text = GameGlobal.GetLang(DataTableManager.Get<ConfigLanguage>().GetValueByID(98, LanguageType.WrittenWords));
                break;
            case 4:
                this.Name.text = studentName;
                this.Desc.text = GameGlobal.GetLang(DataTableManager.Get<ConfigLanguage>().GetValueByID(99, LanguageType.WrittenWords));
                break;
            // In the narrator step the name field shows a fixed label instead of either role.
            case 5:
                this.Name.text = GameGlobal.GetLang("旁白");
                this.Desc.text = GameGlobal.GetLang(DataTableManager.Get<ConfigLanguage>().GetValueByID(100, LanguageType.WrittenWords));
                break;
            case 6:
                // Clears the overlay as step 0 does, then closes the view and reports the end of
                // the master animation to the server.
                this.bg.SetActive(false);
                this.MasterTag.SetActive(false);
                this.StudentTag.SetActive(false);
                this.Name.text = string.Empty;
                this.Desc.text = string.Empty;
                UISystem.CloseView(UIFramework.UIType.MasterCGView, false);
                GameNetworkManager.SendCGAminationEnd(GCAnimation.Master);
                break;
        }

    }
}
