using System;
using System.Collections.Generic;
using TeldeRia.Client.Kernel;
using UIFramework;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The key settings, opened from the main view's extra menu. Each binding of KeyboardInput is a toggle named as its
/// PlayerPrefs key (skillPanel/skillToggleBtn1..6, funcPanel/funcToggleBtn1..22) whose Text shows its key. The toggle
/// turned on takes the next key pressed, with a modifier held at the time as its combo key, and stores both under its
/// name + KeyboardInput.comboKeySuffix / mainKeySuffix. Another binding holding the same keys loses them. Closing has the
/// role's KeyboardInput read the bindings again.
/// </summary>
public class KeySettingView : BaseView
{
    private static readonly KeyCode[] comboKeys = { KeyCode.LeftShift, KeyCode.LeftCommand };
    private Dictionary<string, Toggle> toggles = new Dictionary<string, Toggle>();
    private string chosen;

    private void Awake()
    {
        for (int i = 1; i <= 22; i++)
        {
            if (i <= 6)
            {
                AddToggle("skillPanel/", "skillToggleBtn" + i);
            }
            AddToggle("funcPanel/", "funcToggleBtn" + i);
        }
        transform.Find("TopObj/Btn_Close").GetComponent<Button>().onClick.AddListener(() => UISystem.Pop(UIType.KeySettingView));
    }

    private void AddToggle(string panel, string name)
    {
        Toggle toggle = transform.Find(panel + name).GetComponent<Toggle>();
        toggle.onValueChanged.AddListener(isOn =>
        {
            if (isOn)
            {
                if (chosen != null && chosen != name)
                {
                    toggles[chosen].isOn = false;
                }
                chosen = name;
            }
            else if (chosen == name)
            {
                chosen = null;
            }
        });
        toggles.Add(name, toggle);
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        foreach (string name in toggles.Keys)
        {
            ShowKey(name);
        }
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
        if (chosen != null)
        {
            toggles[chosen].isOn = false;
        }
        GameObject player = GameSystem.Instance.PlayerSelf;
        if (player != null)
        {
            player.GetComponent<KeyboardInput>().Invoke("Start", 0f);
        }
    }

    private void Update()
    {
        if (chosen == null)
        {
            return;
        }
        foreach (KeyCode key in Enum.GetValues(typeof(KeyCode)))
        {
            // Mouse and joystick buttons, and the modifiers held for a combo, are no key of their own.
            if (key >= KeyCode.Mouse0 || Array.IndexOf(comboKeys, key) >= 0 || !Input.GetKeyDown(key))
            {
                continue;
            }
            SetKey(chosen, Array.Find(comboKeys, Input.GetKey), key);
            return;
        }
    }

    private void SetKey(string name, KeyCode combo, KeyCode main)
    {
        foreach (string other in toggles.Keys)
        {
            if (other != name && GetKey(other, KeyboardInput.comboKeySuffix) == combo && GetKey(other, KeyboardInput.mainKeySuffix) == main)
            {
                StoreKey(other, KeyCode.None, KeyCode.None);
                GameSystem.Instance.PlayerSelf.GetComponent<KeyboardInput>().updateSameKey(other);
            }
        }
        StoreKey(name, combo, main);
        PlayerPrefs.Save();
        toggles[name].isOn = false;
    }

    private static KeyCode GetKey(string name, string suffix)
    {
        return (KeyCode)PlayerPrefs.GetInt(name + suffix);
    }

    private void StoreKey(string name, KeyCode combo, KeyCode main)
    {
        PlayerPrefs.SetInt(name + KeyboardInput.comboKeySuffix, (int)combo);
        PlayerPrefs.SetInt(name + KeyboardInput.mainKeySuffix, (int)main);
        ShowKey(name);
    }

    private void ShowKey(string name)
    {
        KeyCode combo = GetKey(name, KeyboardInput.comboKeySuffix);
        KeyCode main = GetKey(name, KeyboardInput.mainKeySuffix);
        toggles[name].transform.Find("Text").GetComponent<Text>().text = main == KeyCode.None ? "" : combo == KeyCode.None ? main.ToString() : combo + "+" + main;
    }
}
