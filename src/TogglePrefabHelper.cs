/*
 * Shows _onPitchShow and hides _notPitchShow when the Toggle on this object is on, and the reverse
 * when it is off; either object may be left unassigned. Awake applies the starting state, and
 * OnValueChanged must be wired to the Toggle's event outside this code.
 */
using UnityEngine;
using UnityEngine.UI;

public class TogglePrefabHelper : MonoBehaviour
{
    public GameObject _onPitchShow;
    public GameObject _notPitchShow;

    private Toggle _toggle;
    void Awake()
    {
        _toggle = this.gameObject.GetComponent<Toggle>();
        if(null != _toggle)
        {
            SetPrefabActive(_toggle.isOn);
        }
    }
    public void OnValueChanged(bool isOn)
    {
        SetPrefabActive(isOn);
    }
    /// <summary>
    /// 显示或隐藏Prefab
    /// </summary>
    /// <param name="isShow">是否选中</param>
    private void SetPrefabActive(bool isShow)
    {
        if(null != _onPitchShow)
        {
            _onPitchShow.SetActive(isShow);
        }
        if(null != _notPitchShow)
        {
            _notPitchShow.SetActive(!isShow);
        }
    }
}
