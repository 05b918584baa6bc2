/*
 * Sizes a target RectTransform along one axis to fit a set number of cells plus spacing, once per
 * activation and again whenever the cell count changes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TeldeRia.Client.Module.GUI
{
    public class ContentComponent : MonoBehaviour
    {
        public enum LayOutDirection
        {
            Horizontal=0,
            Vertical=1
        };

        public RectTransform TargetObj;     //content显示的目标
        public int CellWidth;
        public int CellHeight;
        public int CellSpace = 5;        //cell间距
        public int CellNum = 5;          //显示数量
        public LayOutDirection LayOutdirection;
        /// <summary>
        /// True until a size has been applied; OnDisable sets it again so the next enable
        /// recomputes, while the Awake and OnEnable of one activation compute only once.
        /// </summary>
        private bool mStart = true;

        void Awake()
        {
            if (mStart)
            {
                ComputeWidthOrHeight();
            }
        }

        // Use this for initialization
        void Start()
        {

        }

        void OnEnable()
        {
            if (mStart)
            {
                ComputeWidthOrHeight();
            }
        }

        void OnDisable()
        {
            mStart = true;
        }

        private void ComputeWidthOrHeight()
        {
            // With no target the flag stays true, so sizing is tried again on the next enable.
            if (null == TargetObj)
            {
                return;
            }
            if (LayOutDirection.Horizontal == LayOutdirection)
            {
                // Spacing is counted after every cell: width 100, space 5 and five cells give 525.
                int width = (CellWidth + CellSpace) * CellNum;
                TargetObj.sizeDelta = new Vector2(width, TargetObj.sizeDelta.y);
            }
            else
            {
                int width = (CellHeight + CellSpace) * CellNum;
                TargetObj.sizeDelta = new Vector2(TargetObj.sizeDelta.x, width);
            }
            mStart = false;
        }

        /// <summary>
        /// cell数量不一致时调用
        /// </summary>
        /// <param name="num"></param>
        public void UpdateWidthOrHeightAccordingNum(int num, int cellHeight = -1)
        {
            CellNum = num;
            // -1 keeps the current CellHeight; only the height can change here, so in horizontal
            // mode just the count changes.
            if (cellHeight != -1)
            {
                CellHeight = cellHeight;
            }
            ComputeWidthOrHeight();
        }
    }
}
