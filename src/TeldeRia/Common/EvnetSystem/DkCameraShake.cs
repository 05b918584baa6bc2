/*
 * Shakes the object by stepping its position around a ring of offsets. Enabling the component, or
 * calling OnShakeEnable, resets all timers, saves the local position and builds the ring. Update
 * then waits m_fPreTime seconds and moves the object by one ring point per frame. From time to
 * time it rebuilds the ring at the current radius. It stops after m_fHoldTime and can restore the
 * saved position.
 */
using System.Collections.Generic;
using UnityEngine;
namespace TeldeRia.Common.EvnetSystem
{
    //存放需要记录的点
    public class CameraShakePoint
    {
        /// <summary>
        /// Offset along the object's own right axis for one ring point; m_fy is the matching offset
        /// along its up axis.
        /// </summary>
        public float m_fx;
        public float m_fy;
    }
    public class DKCameraShake : MonoBehaviour
    {
        /// <summary>
        /// 抖动参数比(振幅)
        /// </summary>
        public float m_fParaValue = 1.0f;
        /// <summary>
        /// 预备时间
        /// </summary>
        public float m_fPreTime = 0.25f;
        /// <summary>
        /// 震动保持时间
        /// </summary>
        public float m_fHoldTime = 0.2f;

        /// <summary>
        /// Counts playing time in fixed 0.033 steps per frame, not in real time.
        /// </summary>
        private float m_fStartTime = 0;
        public bool m_bBackLastPos;//是否回到原来位置
        public float m_fPara = 0.25f;//周围一个震动点距离摄像机高度
        private Vector2 m_vCurrLocation = new Vector2(0, 0);
        //记录单次震动的时间
        private float _fCurrPara = 0;
        //保存点嵌套
        private List<CameraShakePoint> m_containList = new List<CameraShakePoint>();
        //每次震动的周围点的个数
        public int m_nShakePosints = 8;
        //保持步数的时间,和每步的帧数
        public float m_fStepHoldTime = 0.05f;
        private float m_fStepStartTime = 0;
        private Transform m_vStartLocation;
        //当前震动的点
        private int m_nCurrIndex = 0;

        //震动是否结束
        public bool m_bEnable;
        //开始震动
        private void OnEnable()
        {
            m_bEnable = true;
            _baseLastVec = transform.localPosition;
            _fCurrTme = 0;
            m_fStartTime = 0;
            _fCurrPara = m_fPara;
            _bPlaying = false;
            m_fStepStartTime = 0;
            m_nCurrIndex = 0;
            //saveInitNumber
            m_containList.Clear();
            for (int i = 0; i < m_nShakePosints; i++)
            {
                var data = new CameraShakePoint();
                // The angle in degrees is computed in integer arithmetic before the radian
                // conversion. With 8 points, i=2 gives -2*360/8 = -90°, so the point is (0,
                // -m_fPara). The points run clockwise.
                data.m_fx = m_fPara * Mathf.Cos(-i * 360 / m_nShakePosints * Mathf.PI / 180);
                data.m_fy = m_fPara * Mathf.Sin(-i * 360 / m_nShakePosints * Mathf.PI / 180);
                m_containList.Add(data);
            }
        }

        /// <summary>
        /// Repeats the reset done in OnEnable, so a shake can restart on a component that is
        /// already enabled. The two bodies must stay in step.
        /// </summary>
        public void OnShakeEnable()
        {
            m_bEnable = true;
            _baseLastVec = transform.localPosition;
            _fCurrTme = 0;
            m_fStartTime = 0;
            _fCurrPara = m_fPara;
            _bPlaying = false;
            m_fStepStartTime = 0;
            m_nCurrIndex = 0;
            //saveInitNumber
            m_containList.Clear();
            for (int i = 0; i < m_nShakePosints; i++)
            {
                var data = new CameraShakePoint();
                data.m_fx = m_fPara * Mathf.Cos(-i * 360 / m_nShakePosints * Mathf.PI / 180);
                data.m_fy = m_fPara * Mathf.Sin(-i * 360 / m_nShakePosints * Mathf.PI / 180);
                m_containList.Add(data);
            }
        }

        private Vector3 _baseLastVec;
        private float _fCurrTme = 0;
        private bool _bPlaying = false;
        private void Update()
        {
            if (m_bEnable == false)
                return;

            if (_bPlaying == true)
            {
                // The fixed increment turns the hold length into a frame count. With m_fHoldTime
                // at 0.2, the seventh playing frame reaches 0.231 and ends the shake.
                m_fStartTime += 0.033f;
                if (m_fStartTime > m_fHoldTime)
                {
                    // Restores the local position saved at reset; without it the accumulated
                    // translations stay in place.
                    if (m_bBackLastPos)
                        transform.localPosition = _baseLastVec;
                    // Clearing the flag stops Update until the component is re-enabled or
                    // OnShakeEnable is called.
                    m_bEnable = false;
                }
                else
                {
                    m_fStepStartTime += Time.deltaTime;
                    // On a frame where the step timer runs out, the object does not move and the
                    // ring is rebuilt at _fCurrPara instead. The rebuild reuses existing list
                    // entries, so m_nShakePosints must not exceed the size of the list built at
                    // reset.
                    if (m_fStepStartTime > m_fStepHoldTime)
                    {
                        m_fStepStartTime = 0;
                        for (int i = 0; i < m_nShakePosints; i++)
                        {
                            var data = m_containList[i];
                            data.m_fx = _fCurrPara * Mathf.Cos(-i * 360 / m_nShakePosints * Mathf.PI / 180);
                            data.m_fy = _fCurrPara * Mathf.Sin(-i * 360 / m_nShakePosints * Mathf.PI / 180);
                        }

                    }
                    else
                    {
                        // The index starts at 0 and is advanced before use, so the first move uses
                        // point 1. Point 0 is used only after wrapping.
                        if (m_nCurrIndex < m_containList.Count - 1)
                        {
                            m_nCurrIndex += 1;
                        }
                        else
                            m_nCurrIndex = 0;

                        if (m_containList.Count > 0)
                        {
                            var pos = m_containList[m_nCurrIndex];
                            // Translate works in the object's own space by default, so offsets
                            // move along its local right and up axes and add up frame after frame.
                            // A full lap of evenly spaced points sums to roughly zero.
                            transform.Translate(pos.m_fx, 0f, 0f);
                            transform.Translate(0f, pos.m_fy, 0f);
                        }
                    }
                }
            }
            else
            {
                // The preparation delay uses real frame time, unlike the hold timer.
                _fCurrTme += Time.deltaTime;
                if (_fCurrTme > m_fPreTime)
                {
                    _bPlaying = true;
                }
            }
        }
    }
}
