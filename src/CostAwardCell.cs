/*
 * Shows one reward icon. CreateCell puts a welfare PackItem under a parent, SetCell gives it goods
 * data, and SetEffect toggles the child named Effect. Start reapplies the stored state, so a value
 * set before Start still shows.
 */
using UnityEngine;
using TeldeRia.Common.Data;
public class CostAwardCell : MonoBehaviour {

    PackItem cellPackItem;
    Transform effect;
    int effectState = 0;
    void Awake()
    {
        effect = transform.Find("Effect");
    }

    void Start()
    {
        effect.gameObject.SetActive(effectState > 0);
    }

    public void CreateCell(Transform parent)
    {
        cellPackItem = PackItem.CreateWelfareIcon(parent);
        cellPackItem.transform.SetAsFirstSibling();
    }

    public void SetCell(GoodsData goodCell)
    {
        cellPackItem.GoodInfo = goodCell;
    }

    public void SetEffect(int effectState)
    {
        this.effectState = effectState;
        if (effect != null)
        {
            effect.gameObject.SetActive(effectState > 0);
        }
    }
}
