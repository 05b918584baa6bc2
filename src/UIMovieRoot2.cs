/*
 * MonoBehaviour root for the movie overlay, extended by the bubble and eye partial files. Awake
 * finds the child panels those parts rely on and wires the root Button, and Update advances the
 * eye animation each frame.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public partial class UIMovieRoot2 : MonoBehaviour
{
    // 电影状态
    public enum MovieType
    {
        None,
        Cleaning,
        Standard,
        Flara,
    }
    MovieType _movieState = MovieType.None;

    private void Awake()
    {
        wantShowIndex = 1;
        showSpeed = 0.15f;
        canShow = true;

        haveText = transform.Find("HaveText");
        noHaveText = transform.Find("NoHaveText");
        _eyeBlur = transform.Find("EyeBlur");
        _upEye = _eyeBlur.Find("Up");
        _downEye = _eyeBlur.Find("Down");



        showFasterBtn = transform.GetComponent<Button>();
        // The first click cuts the per-character delay from 0.15 s to 0.05 s; later clicks clear
        // canShow, so the running text is shown in full.
        showFasterBtn.onClick.AddListener(delegate ()
        {
            if(showSpeedIndex == -1)
            {
                showSpeedIndex = 1;
                showSpeed = 0.05f;
            }
            else
            {
                NKDebugTool.Log("showAll");
                canShow = false;
            }
            NKDebugTool.Log("showFasterBtn");
            return;
        });

        LanguagesManager.Instance.SetTextsInChildren(transform);
    }

    private void Update()
    {
        UpdateEye();
    }
    
}
