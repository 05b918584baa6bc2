using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Two-level toggle list: one main toggle per key and, shown while it is on, one vice toggle per
/// name in its list. Cells are copies of the children "MainCell" and "ViceCell", placed after
/// them; the owner fills each new cell through OnMainToggleInstantiate / OnViceToggleInstantiate.
/// </summary>
public class MiDoubleToggle : MonoBehaviour
{
    public Action<GameObject, Toggle, string> OnMainToggleInstantiate;
    public Action<GameObject, Toggle, string> OnViceToggleInstantiate;
    private readonly List<GameObject> cells = new List<GameObject>();

    public void Init(Dictionary<string, List<string>> names)
    {
        GameObject mainCell = transform.Find("MainCell").gameObject;
        GameObject viceCell = transform.Find("ViceCell").gameObject;
        mainCell.SetActive(false);
        viceCell.SetActive(false);
        foreach (KeyValuePair<string, List<string>> pair in names)
        {
            Toggle main = NewCell(mainCell, pair.Key, OnMainToggleInstantiate);
            List<Toggle> vices = pair.Value.ConvertAll(name => NewCell(viceCell, name, OnViceToggleInstantiate));
            vices.ForEach(v => v.gameObject.SetActive(false));
            main.onValueChanged.AddListener(isOn => vices.ForEach(v => v.gameObject.SetActive(isOn)));
        }
    }

    public void Clear()
    {
        cells.ForEach(Destroy);
        cells.Clear();
    }

    private Toggle NewCell(GameObject prototype, string name, Action<GameObject, Toggle, string> filled)
    {
        GameObject cell = Instantiate(prototype, prototype.transform.parent);
        cell.SetActive(true);
        cells.Add(cell);
        Toggle toggle = cell.GetComponent<Toggle>();
        if (filled != null)
        {
            filled(cell, toggle, name);
        }
        return toggle;
    }
}
