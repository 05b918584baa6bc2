/*
 * Plays the VideoPlayer clip on this camera with a skip button, raising the camera depth while
 * playing. A countdown from the clip length or the skip button calls Over, which hides the button,
 * drops the depth and reports completion to PlayCGManager.
 */
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.UI;

public class PlayVideoObj : MonoBehaviour
{

    public Button skipBtn;      //跳过按钮

    VideoPlayer videoPlayer;

    bool isStartPlay=false;
    /// <summary>
    /// Seconds left, reduced by scaled Time.deltaTime; a 12 second clip at 60 fps ends after about
    /// 720 frames.
    /// </summary>
    double toltalTime;

    // Use this for initialization
    void Start()
    {
        skipBtn.gameObject.SetActive(true);
        GetComponent<Camera>().depth = 10;
        skipBtn.onClick.AddListener(SkipCG);

        videoPlayer = GetComponent<VideoPlayer>();
        toltalTime = videoPlayer.clip.length;
        isStartPlay = true;
        videoPlayer.Play();
        GetComponent<AudioSource>().enabled = true;
        NKDebugTool.Log("++++videoPlayer+++Prepare+++" + videoPlayer.clip.name);


    }
    void SkipCG()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        Over();
    }
    void Over()
    {
        // Cleared first so Update stops calling Over after either path ends playback.
        isStartPlay = false;
        GetComponent<AudioSource>().enabled = false;
        skipBtn.gameObject.SetActive(false);
        GetComponent<Camera>().depth = -10;
        PlayCGManager.Instance.PlayCom();
    }

    // Update is called once per frame
    void Update()
    {
        if(isStartPlay)
        {
            if(toltalTime<=0)
            {
                Over();
            }
            else
            {
                toltalTime -= Time.deltaTime;
            }
        }
    }
}
