/*
 * Animates one floating message. Play shows it, sets the localized text and level, marks it Play
 * and widens the background to the text width plus 10. Each frame, Update raises it at a fixed 80
 * units per second until its y passes targetPosY; then ResetItem hides it, marks it Wait and moves
 * it back to y -210.
 */
using UnityEngine;
using UnityEngine.UI;
using TeldeRia.Common.Data;
namespace WindWord
{
    public class WindWordItem : MonoBehaviour
    {
        public int curLevel = 0;
        public float targetPosY = -140.0f;
        public float eachLevelAddSpeed = 20.0f;
        public float eachLevelAddPosY = 30.0f;
        public float reduceSpeed = 0.0f;
        public float IndexSpeed = 10;
        private RectTransform _bg;
        private Text _txt;
        public int index;
        public WindWordMgr.WordState m_State = WindWordMgr.WordState.Wait;
        void Awake()
        {
            _bg = transform.Find("bg").GetComponent<RectTransform>();
            _txt = transform.Find("bg/txt_msg").GetComponent<Text>();
        }


        public void Play(string msg, int level)
        {
            gameObject.SetActive(true);
            _txt.text = TeldeRia.Common.Data.GameGlobal.GetLang(msg);
            curLevel = level;
            refreshSpeed(curLevel);
            m_State = WindWordMgr.WordState.Play;
            _bg.sizeDelta = new Vector2(_txt.preferredWidth + 10f, _bg.sizeDelta.y);
        }

        public void ResetItem()
        {
            m_State = WindWordMgr.WordState.Wait;
            curLevel = 0;
            if (null != this.gameObject)
            {
                this.gameObject.SetActive(false);
                // Returns it to the start height so the next Play rises from -210.
                this.transform.localPosition = new Vector3(0, -210f, 0);
            }
        }

        public void SetItemLevel(int level)
        {
            // A positive level no higher than the current one is ignored; zero, negative or higher
            // levels are applied. For example, with curLevel 3, level 2 is ignored, while 5 and 0
            // are stored.
            if (level > 0 && level <= curLevel)
            {
                return;
            }
            refreshSpeed(level);
        }

        void refreshSpeed(int level)
        {
            curLevel = level;
        }

        void Update()
        {
            float posY = transform.localPosition.y;
            
            // Starting from -210 with a target of -140, the item rises 70 units, which takes about
            // 0.875 seconds.
            if (posY <= targetPosY)
            {
                posY = transform.localPosition.y + Time.deltaTime * 80;
                this.transform.localPosition = new Vector3(0, posY, 0);
            }
            else
            {
                ResetItem();
            }
        }
    }
}
