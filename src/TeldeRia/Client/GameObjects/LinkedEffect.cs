using UnityEngine;

namespace TeldeRia.Client.GameObjects
{
    /// <summary>
    /// An effect stretched from a node of one character to a node of another (a chain, a beam);
    /// it ends when either character's object is gone.
    /// </summary>
    public class LinkedEffect
    {
        private GameObject m_Effect;
        private Transform m_From;
        private Transform m_To;
        private Vector3 m_Offset;
        public bool isEnd;

        public void init(string res, GameObject from, string fromPath, Vector3 offset, GameObject to, string toPath)
        {
            m_From = Node(from, fromPath);
            m_To = Node(to, toPath);
            m_Offset = offset;
            NKEffectLoadMgr.Instance.OnCreateSingleEffect(res, null, null, 0, 0, 0, 0f, "EffectSingle", OnEffectLoaded);
        }

        private static Transform Node(GameObject obj, string path)
        {
            Transform node = string.IsNullOrEmpty(path) ? null : obj.transform.Find(path);
            return node != null ? node : obj.transform;
        }

        private void OnEffectLoaded(NKEffectLoadRequest loader, GameObject go, int id)
        {
            if (isEnd)
                Object.Destroy(go);
            else
                m_Effect = go;
        }

        /// <summary>Places the effect at the first node, facing the second and as long as the gap between them.</summary>
        public void Tick()
        {
            if (m_From == null || m_To == null)
            {
                isEnd = true;
                return;
            }
            if (m_Effect == null)
                return;
            Vector3 start = m_From.position + m_Offset;
            Vector3 gap = m_To.position - start;
            m_Effect.transform.position = start;
            if (gap.sqrMagnitude > 0)
                m_Effect.transform.rotation = Quaternion.LookRotation(gap);
            Vector3 scale = m_Effect.transform.localScale;
            m_Effect.transform.localScale = new Vector3(scale.x, scale.y, gap.magnitude);
        }

        public void Destry()
        {
            isEnd = true;
            if (m_Effect != null)
                Object.Destroy(m_Effect);
            m_Effect = null;
        }
    }
}
