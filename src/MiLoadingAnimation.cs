/*
 * In Awake, makes each listed object bob up by m_Height and back down, one after another, looping
 * forever with DOTween sequences.
 */
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Common.Resource;
using TeldeRia.Common.Data;

public class MiLoadingAnimation : MonoBehaviour
{
    public List<GameObject> m_AnimationGameObjects = new List<GameObject>();

    public float m_AnimationTime = 0;
    public float m_Height = 0;
    public float m_Duration = 0;

    void Awake()
    {
        AnimationAuto();
    }

    void AnimationAuto()
    {
        for (int i = 0; i < m_AnimationGameObjects.Count; i++)
        {
            Sequence mySequence = DOTween.Sequence();
            mySequence.AppendInterval(i * m_AnimationTime);
            // Both targets use the localPosition read at Awake.
            mySequence.Append(m_AnimationGameObjects[i].transform.DOLocalMoveY(m_AnimationGameObjects[i].transform.localPosition.y + m_Height, m_AnimationTime));
            mySequence.Append(m_AnimationGameObjects[i].transform.DOLocalMoveY(m_AnimationGameObjects[i].transform.localPosition.y, m_AnimationTime));
            // Every object's cycle lasts (count+1)·m_AnimationTime + m_Duration, which keeps the
            // stagger; three objects with 0.2 and 0.5 give 1.3 s.
            mySequence.AppendInterval(m_Duration + (m_AnimationGameObjects.Count - 1 - i) * m_AnimationTime);
            mySequence.SetLoops(-1);
        }
    }
}
