/*
 * Shows the result of a guild building reaching a new level, choosing between a first-build panel
 * for level 1 and a before/after comparison panel for higher levels. Awake caches both panels and
 * their title effects and localizes the effect textures. OnEnter reads the BuildLevelup passed in
 * the context and calls one of the two Show methods. Each Show method hides its effect, fills the
 * panel, then starts showEffect so the effect appears half a second later. Closing pops this view
 * from the UI stack.
 */
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using System.Collections;
using UIFramework;
using UnityEngine;
using UnityEngine.UI;

public class GuildBuildingUpdateView : BaseView
{
    private GameObject _newPanel;
    private GameObject _updatePanel;

    private GameObject newEffect;
    private GameObject updateEffect;

    private BuildLevelup buildingInfo;

    void Awake()
    {
        _newPanel = transform.Find("UIBody/NewPanel").gameObject;
        _updatePanel = transform.Find("UIBody/UpdatePanel").gameObject;
        newEffect = transform.Find("UIBody/NewPanel/TitleImg/kaiqichenggong").gameObject;
        updateEffect = transform.Find("UIBody/UpdatePanel/TitleImg/shengjichenggong").gameObject;
        transform.Find("UIBody/Close").GetComponent<Button>().onClick.AddListener(CloseView);
        // The update effect is searched under the same child path as the new effect; only the
        // texture key passed below differs between the two.
        var updateEffectMesh = updateEffect.transform.Find("kaiqichenggong/Quad").GetComponent<MeshRenderer>();
        if (updateEffectMesh != null) {
            LanguagesManager.Instance.setEffectTexture(updateEffectMesh, "effectTexture", "Update", "_MainTex");
        }
        var newEffectMesh = newEffect.transform.Find("kaiqichenggong/Quad").GetComponent<MeshRenderer>();
        if (newEffectMesh != null) {
            LanguagesManager.Instance.setEffectTexture(newEffectMesh, "effectTexture", "Open", "_MainTex");
        }
    }

    private void CloseView()
    {
        UISystem.Pop(UIType.GuildBuildingUpdate, true);
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);

        // The context data must be a BuildLevelup or the cast throws; it is kept in buildingInfo
        // for both Show methods.
        buildingInfo = (BuildLevelup)context.ViewType.Data;
        if (buildingInfo.BuildingLevel == 1)
        {
            ShowNewPanel();
        }
        else
        {
            ShowUpdatePanel();
        }
    }

    private void ShowNewPanel()
    {
        GlobalMethod.PlayUISound("effect_05", "effect");
        // Hidden here so that showEffect can switch it on after the delay each time the panel
        // opens.
        newEffect.SetActive(false);

        _newPanel.SetActive(true);
        _updatePanel.SetActive(false);

        _newPanel.transform.Find("Building/Icon").GetComponent<Image>().LoadSprite("guild", buildingInfo.BuildingIcon);
        _newPanel.transform.Find("Building/Name").GetComponent<Text>().text = GameGlobal.GetLang(buildingInfo.BuildingName);
        StartCoroutine("showEffect", newEffect);
    }

    private void ShowUpdatePanel()
    {
        GlobalMethod.PlayUISound("effect_05", "effect");
        updateEffect.SetActive(false);
        _newPanel.SetActive(false);
        _updatePanel.SetActive(true);

        // Level 1 goes to ShowNewPanel, so here BuildingLevel is at least 2 and the lookup for
        // BuildingLevel - 1 asks for an earlier level; for example, level 3 is compared against
        // level 2.
        BuildLevelup oldBuildingInfo = GlobalMethod.BuildDataByBuildLevel(buildingInfo.BuildingID, buildingInfo.BuildingLevel - 1);

        _updatePanel.transform.Find("NowBuilding/Icon").GetComponent<Image>().LoadSprite("guild", buildingInfo.BuildingIcon);
        _updatePanel.transform.Find("NowBuilding/Name").GetComponent<Text>().text = GameGlobal.GetLang(buildingInfo.BuildingName) + "Lv." + buildingInfo.BuildingLevel;
        _updatePanel.transform.Find("LastBuilding/Icon").GetComponent<Image>().LoadSprite("guild", oldBuildingInfo.BuildingIcon);
        _updatePanel.transform.Find("LastBuilding/Name").GetComponent<Text>().text = GameGlobal.GetLang(oldBuildingInfo.BuildingName) + "Lv." + oldBuildingInfo.BuildingLevel;

        var bulidMaxcountGo = _updatePanel.transform.Find("Changes").gameObject;

        // Only building ID 1 shows the Changes block, which lists the member cap from ConfigGuild
        // for the old and new level.
        if (buildingInfo.BuildingID == 1)
        {
            bulidMaxcountGo.SetActive(true);
            bulidMaxcountGo.transform.Find("NumText_1").GetComponent<Text>().text = GameGlobal.GetLang("公会人数:") + DataTableManager.Get<ConfigGuild>().GetMaxMemberBybuildLevel(oldBuildingInfo.BuildingLevel);
            bulidMaxcountGo.transform.Find("NumText_2").GetComponent<Text>().text = GameGlobal.GetLang("公会人数:") + DataTableManager.Get<ConfigGuild>().GetMaxMemberBybuildLevel(buildingInfo.BuildingLevel);
        }
        else
        {
            bulidMaxcountGo.SetActive(false);
        }

        // The coroutine is started by name, so the string must match the showEffect method
        // exactly.
        StartCoroutine("showEffect", updateEffect);
    }

    IEnumerator showEffect(GameObject obj)
    {
        yield return new WaitForSeconds(0.5f);
        obj.SetActive(true);
    }
}
