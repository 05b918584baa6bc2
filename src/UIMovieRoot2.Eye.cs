/*
 * Plays a scripted eye open and close effect, with two EyeBlur lids moved mirror-wise on Y.
 * PlayEyePingPong parses a '|'-separated list of 'start,end,speed' segments into eyeDatas. playEye
 * pops the next segment and places the lids. UpdateEye, called every frame from Update, moves the
 * lids until the segment's end is passed and the next one starts. When no segments remain, the
 * blur is hidden.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public partial class UIMovieRoot2
{
    struct EyeData
    {
        public float startPosY;
        public float endPosY;
        public float speed;
        public float curPosY;


        /// <summary>
        /// Parses with the invariant culture, so '.' is the decimal point. Fewer than three fields
        /// give an all-zero segment, and a non-numeric field makes float.Parse throw.
        /// </summary>
        public EyeData(string info)
        {
            string[] data = info.Split(',');
            if (data == null || data.Length < 3)
            {
                speed = 0;
                endPosY = 0;
                startPosY = 0;
                curPosY = 0;
                return;
            }

            startPosY = float.Parse(data[0], CultureInfo.InvariantCulture);
            endPosY = float.Parse(data[1], CultureInfo.InvariantCulture);
            speed = float.Parse(data[2], CultureInfo.InvariantCulture);
            curPosY = startPosY;
        }
    }

    enum FlaraState
    {
        flara,
        wait,
    }

    Transform _eyeBlur;
    FlaraState _flaraState = FlaraState.flara;
    List<EyeData> eyeDatas = new List<EyeData>();
    float _eyeCurDistance;
    float _distance;
    EyeData _curData;
    bool _bIsOpenEye = false;

    Transform _upEye;
    Transform _downEye;


    /// <summary>
    /// A null or empty string is ignored and leaves any running effect untouched.
    /// </summary>
    public void PlayEyePingPong(string moinfo)
    {
        if(string.IsNullOrEmpty(moinfo))
        {
            return;
        }

        gameObject.SetActive(true);
        _eyeBlur.gameObject.SetActive(true);
        _bIsOpenEye = true;
        setEyeDatas(moinfo);
        playEye();
    }

    void resetEye()
    {
        _bIsOpenEye = false;
        _eyeBlur.gameObject.SetActive(false);
    }

    void setEyeDatas(string Moinfo)
    {
        eyeDatas.Clear();
        string[] data = Moinfo.Split('|');
        if(data==null || data.Length == 0)
        {
            NKDebugTool.LogError("---------------------【剧情策划】眨眼睛参数设置错误" + Moinfo);
            return;
        }

        for (int i = 0; i < data.Length; i++)
        {
            string info = data[i];
            
            EyeData tempData = new EyeData(info);
            eyeDatas.Add(tempData);
        }
    }

    /// <summary>
    /// Takes the first segment off the list; the up lid goes to +start and the down lid to -start.
    /// </summary>
    void playEye()
    {
        if(eyeDatas.Count == 0)
        {
            resetEye();
            return;
        }
        var eyeData = eyeDatas[0];
        eyeDatas.Remove(eyeData);
        _curData = eyeData;

        setPosY(_upEye, _curData.startPosY);
        setPosY(_downEye, -_curData.startPosY);
    }

    void setPosY(Transform eyeTran, float posY)
    {
        eyeTran.localPosition = new Vector3(eyeTran.localPosition.x, posY, eyeTran.localPosition.z);
    }

    /// <summary>
    /// Moves curPosY by speed × deltaTime toward endPosY: for '0,50,100' the lids open from 0 to
    /// ±50 in about 0.5 s. An all-zero segment ends on its first frame, while a segment with
    /// different ends and speed 0 never ends.
    /// </summary>
    void UpdateEye()
    {
        if(!_bIsOpenEye)
        {
            return;
        }

        if(_curData.startPosY> _curData.endPosY)
        {
            _curData.curPosY -= Time.deltaTime * _curData.speed;
            if(_curData.curPosY < _curData.endPosY)
            {
                playEye();
                return;
            }
        }
        else
        {
            _curData.curPosY += Time.deltaTime* _curData.speed;
            if (_curData.curPosY >= _curData.endPosY)
            {
                playEye();
                return;
            }
        }

        setPosY(_upEye, _curData.curPosY);
        setPosY(_downEye, -_curData.curPosY);
    }
}
