using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Two-level task list: one main toggle per key and, shown while it is on, one sub toggle per
/// task. Cells are copies of the children "MainCell" and "ViceCell" with their "Text" set to the
/// name. One main and one sub are on at a time; turning a sub on reports (main position, sub
/// position, both counted from 1, main name, sub name, task id, task class). Init turns the first
/// of each on.
/// </summary>
public class TaskViewDoubleToggle : MonoBehaviour
{
    public struct sToggleData
    {
        public string name;
        public int id;
        public int taskClass;
    }

    private readonly List<GameObject> cells = new List<GameObject>();
    private readonly Dictionary<string, KeyValuePair<Toggle, Dictionary<string, Toggle>>> toggles = new Dictionary<string, KeyValuePair<Toggle, Dictionary<string, Toggle>>>();

    public void Init(Dictionary<string, sToggleData[]> data, Action<int, int, string, string, int, int> onValueChanged)
    {
        GameObject mainCell = transform.Find("MainCell").gameObject;
        GameObject viceCell = transform.Find("ViceCell").gameObject;
        mainCell.SetActive(false);
        viceCell.SetActive(false);
        var mains = new List<Toggle>();
        foreach (KeyValuePair<string, sToggleData[]> pair in data)
        {
            int mainIndex = mains.Count + 1;
            string mainName = pair.Key;
            Toggle main = NewCell(mainCell, mainName, mains);
            var subs = new List<Toggle>();
            var byName = new Dictionary<string, Toggle>();
            for (int i = 0; i < pair.Value.Length; i++)
            {
                int subIndex = i + 1;
                sToggleData task = pair.Value[i];
                Toggle sub = NewCell(viceCell, task.name, subs);
                sub.gameObject.SetActive(false);
                sub.onValueChanged.AddListener(isOn =>
                {
                    if (isOn && onValueChanged != null)
                    {
                        onValueChanged(mainIndex, subIndex, mainName, task.name, task.id, task.taskClass);
                    }
                });
                byName[task.name] = sub;
            }
            main.onValueChanged.AddListener(isOn => subs.ForEach(s => s.gameObject.SetActive(isOn)));
            toggles[mainName] = new KeyValuePair<Toggle, Dictionary<string, Toggle>>(main, byName);
        }
        foreach (KeyValuePair<string, sToggleData[]> pair in data)
        {
            SelectPointedToggle(pair.Key, pair.Value.Length > 0 ? pair.Value[0].name : null);
            break;
        }
    }

    public void SelectPointedToggle(string mainToggle, string subToggle)
    {
        KeyValuePair<Toggle, Dictionary<string, Toggle>> main;
        if (!toggles.TryGetValue(mainToggle, out main))
        {
            return;
        }
        main.Key.isOn = true;
        Toggle sub;
        if (subToggle != null && main.Value.TryGetValue(subToggle, out sub))
        {
            sub.isOn = true;
        }
    }

    public void Clear()
    {
        cells.ForEach(Destroy);
        cells.Clear();
        toggles.Clear();
    }

    /// <summary>A copy of the prototype in the same list as group, where one toggle is on at a time.</summary>
    private Toggle NewCell(GameObject prototype, string name, List<Toggle> group)
    {
        GameObject cell = Instantiate(prototype, prototype.transform.parent);
        cell.SetActive(true);
        cells.Add(cell);
        cell.transform.Find("Text").GetComponent<Text>().text = name;
        Toggle toggle = cell.GetComponent<Toggle>();
        toggle.isOn = false;
        toggle.onValueChanged.AddListener(isOn =>
        {
            if (isOn)
            {
                group.ForEach(t => t.isOn = t == toggle);
            }
        });
        group.Add(toggle);
        return toggle;
    }
}
