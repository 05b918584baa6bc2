/*
 * Drives the shared NKMovieUI instance for one speaker's lines. Each enable registers this
 * component, keeps the dialog entries other than "none", sets the name and the first line, and
 * enters Pre. After m_fPreTime seconds the UI is shown; for m_fHoldTime seconds it moves to the
 * next line each m_fDialogInterval and updates the UI every frame. It then closes the UI and
 * disables itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class NKMovieInfo : MonoBehaviour
{
    private enum UIMovieState
    {
        None,
        Pre,
        Run,
        Stop,
    }

    /// <summary>
    /// Entries equal to "none" are dropped when building _lstDialogs.
    /// </summary>
    public string[] m_dialogs = new string[4];
    
    public string m_speakName = string.Empty;
    public float m_fDialogInterval = 0.5f;
    public float m_fPreTime = 0.0f;
    public float m_fHoldTime = 0.0f;
    public float m_fFlaraStepTime =  0.0f;
    public float m_fFlaraWaitTime =  0.0f;

    public NKMovieUI.MovieType m_movieType = NKMovieUI.MovieType.Standard;
    
    private UIMovieState _state = UIMovieState.Pre;
    private float _fCurrTime =  0.0f;
    private float _fCurrDialogTime = 0.0f;
    private int _dialogIndex = 0;

    private List<string> _lstDialogs = new List<string>();
    
	void OnEnable ()
    {
        _reset();	
	}

    void _reset()
    {
        // The shared UI initializes itself lazily on first use by any of these components, and
        // again once a scene change has destroyed its objects.
        if (NKMovieUI.Instance.m_uiObj == null)
        {
            NKMovieUI.Instance.Init();
        }
        NKMovieUI.Instance.Reset(this);
        _fCurrDialogTime = 0.0f;
        _fCurrTime = 0.0f;
        _dialogIndex = 0;
        _lstDialogs.Clear();
        if(_lstDialogs.Count < 1)
        {
            for (int i = 0; i < m_dialogs.Length; i++)
            {
                if (m_dialogs[i] != "none")
                {
                    _lstDialogs.Add(m_dialogs[i]);
                }
            }
        }

        NKMovieUI.Instance.SetTextName(m_speakName);
        _state = UIMovieState.Pre;
        // Sets the first line before the UI is shown, leaving _dialogIndex at 1.
        _resetDialog();
    }
    // Update is called once per frame
    void Update ()
    {
        if (_state == UIMovieState.Pre)
        {
            _fCurrTime += Time.deltaTime;
            if (_fCurrTime > m_fPreTime)
            {
                _state = UIMovieState.Run;
                NKMovieUI.Instance.OnShow();
                // The hold time counts from the moment the UI is shown.
                _fCurrTime = 0.0f;
            }
        }
        else if(_state == UIMovieState.Run)
        {
            _fCurrTime += Time.deltaTime;
            if (_fCurrTime > m_fHoldTime)
            {
                _state = UIMovieState.Stop;
                NKMovieUI.Instance.OnClose();
                this.enabled = false;
            }
            else
            {
                _fCurrDialogTime += Time.deltaTime;
                if(_fCurrDialogTime > m_fDialogInterval)
                {
                    // After the last line nothing advances, so that line stays until the hold
                    // ends.
                    _resetDialog();
                }
                NKMovieUI.Instance.Update();
            }
        }
	}

    void _resetDialog()
    {
        if (_dialogIndex < _lstDialogs.Count)
        {
            NKMovieUI.Instance.SetTextDialog(_lstDialogs[_dialogIndex]);
            _dialogIndex++;
           _fCurrDialogTime = 0.0f;
        }
    }
}
