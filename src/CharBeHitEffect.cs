/*
 * Tints the rim of every child renderer when PlayBeHitEffect is called, and Update puts back the
 * shared materials saved at the start of the hit once TotalTime has passed. A non-null m_Saved
 * marks a hit in progress.
 */
using UnityEngine;

/// <summary>
/// Flashes a character's rim colour while it is hit, for TotalTime seconds, then gives the
/// renderers back the materials they had.
/// </summary>
public class CharBeHitEffect : MonoBehaviour
{
    public float TotalTime;
    public Material[] orignalMaterials;
    private Renderer[] m_Renderers;
    private Material[][] m_Saved;
    private float m_EndTime;

    /// <summary>A white rim at power 1.</summary>
    public void PlayBeHitEffect()
    {
        PlayBeHitEffect(1f, 1f, 1f, 1f, 1f);
    }

    public void PlayBeHitEffect(float r, float g, float b, float a, float power)
    {
        // A second hit during an active one keeps the first saved materials and only pushes
        // m_EndTime back, so the originals are never replaced by tinted copies.
        if (m_Saved == null)
        {
            m_Renderers = GetComponentsInChildren<Renderer>();
            m_Saved = new Material[m_Renderers.Length][];
            for (int i = 0; i < m_Renderers.Length; ++i)
                m_Saved[i] = m_Renderers[i].sharedMaterials;
            if (m_Renderers.Length > 0)
                orignalMaterials = m_Saved[0];
        }
        foreach (Renderer renderer in m_Renderers)
        {
            // Reading renderer.materials gives per-renderer material instances, so the rim values
            // do not change the shared materials that Update restores.
            foreach (Material material in renderer.materials)
            {
                material.SetColor("_RimColor", new Color(r, g, b, a));
                material.SetFloat("_RimPower", power);
            }
        }
        m_EndTime = Time.time + TotalTime;
    }

    private void Update()
    {
        // Before any hit m_Saved is null, so Update does nothing.
        if (m_Saved == null || Time.time < m_EndTime)
            return;
        for (int i = 0; i < m_Renderers.Length; ++i)
        {
            // Renderers destroyed in the meantime are skipped.
            if (m_Renderers[i] != null)
                m_Renderers[i].sharedMaterials = m_Saved[i];
        }
        m_Saved = null;
        orignalMaterials = null;
    }
}
