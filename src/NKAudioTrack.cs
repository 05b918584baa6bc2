/*
 * Groups NKAudioPlay components by step ID so a caller can start or stop every entry of one step
 * at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class NKAudioTrack : MonoBehaviour 
{
    public List<NKAudioPlay> m_PlayList = new List<NKAudioPlay>();

    void Start ()
    {
	
	}
	
	void Update ()
    {
	
	}

    public void PlayAudio(int stepID)
    {
        if (m_PlayList==null || m_PlayList.Count<=0)
        {
            return;
        }

        for (int i = 0; i < m_PlayList.Count; i++)
        {
            NKAudioPlay temp = m_PlayList[i];
            // Every entry with a matching ID is affected, not just the first; SetReady arms it,
            // and its own Update plays it after m_Firetime.
            if (temp.m_stepID == stepID)
            {
                temp.SetReady();
            }
        }
    }

    public void StopAudio(int stepID)
    {
        if (m_PlayList == null || m_PlayList.Count <= 0)
        {
            return;
        }

        for (int i = 0; i < m_PlayList.Count; i++)
        {
            NKAudioPlay temp = m_PlayList[i];
            if (temp.m_stepID == stepID)
            {
                temp.SetStop();
            }
        }
    }
}
