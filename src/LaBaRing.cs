/*
 * Holds the renderers of one ring: a torus and up to two side body effects. initialize must run
 * first to record the original materials and colours. coSetActiveEffect fades the ring colour and
 * the body tint toward given targets over about half a second. The caller stores the routine in
 * coroutine, and the routine clears it when done. The freeze calls swap one side to an ice
 * material and keep tint updates off that side until restored.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class LaBaRing
{
	public MeshRenderer m_torus;
	public MeshRenderer m_leftBodyEffect;
	public MeshRenderer m_rightBodyEffect;

	/// <summary>
	/// Filled by initialize; the inactive body colour keeps the original RGB with alpha zero.
	/// </summary>
	private Color m_oriRingColor;
	private Color m_oriBodyEffectColor;
	private Color m_inactiveBodyEffectColor;

	private Material m_oriLeftBodyMtl;
	private Material m_oriRightBodyMtl;

	/// <summary>
	/// Marks the iced side so setActiveEffectColor leaves its tint alone.
	/// </summary>
	private eFreezeSide m_freezeSide = eFreezeSide.None;

    private Coroutine m_coroutine = null;
    public Coroutine coroutine
    {
        set
        {
            m_coroutine = value;
        }
        get
        {
            return m_coroutine;
        }
    }

    public Color oriRingColor
	{
		get
		{
			return m_oriRingColor;
		}
	}

	public Color oriBodyEffectColor
	{
		get
		{
			return m_oriBodyEffectColor;
		}
	}

	public Color inactiveBodyEffectColor
	{
		get
		{
			return m_inactiveBodyEffectColor;
		}
	}

	public void initialize()
	{
		getOriMaterial ();
		getOriColor ();
	}

	private void getOriMaterial()
	{
		if( null != m_leftBodyEffect )
		{
			// Renderer.material returns this renderer's own material instance. It is kept so
			// restoreOriMaterial can put it back.
			m_oriLeftBodyMtl = m_leftBodyEffect.material;
		}

		if( null != m_rightBodyEffect )
		{
			m_oriRightBodyMtl = m_rightBodyEffect.material;
		}
	}

	private Color getBodyEffectColor()
	{
		// Reads the left side when present, otherwise the right. Both sides are taken to share one
		// tint, and this throws if neither renderer is set.
		return null != m_leftBodyEffect ?
			m_leftBodyEffect.material.GetColor( "_TintColor" ) : m_rightBodyEffect.material.GetColor( "_TintColor" );
	}

	private void getOriColor()
	{
		m_oriRingColor = m_torus.material.color;
		m_oriBodyEffectColor = getBodyEffectColor();

		m_inactiveBodyEffectColor = m_oriBodyEffectColor;
		m_inactiveBodyEffectColor.a = 0f;
	}

	public IEnumerator coSetActiveEffect( bool active, Color ringColor, Color bodyEffectColor )
	{
		Color curRingColor = m_torus.material.color;
		Color destRingColor = ringColor;

		Color curBodyEffectColor = getBodyEffectColor();
		Color destBodyEffectColor = bodyEffectColor;

		// t advances by deltaTime times 2, so the fade takes about 0.5 s. At 60 fps that is about
		// 30 frames of 0.033 each.
		float v = 2f;
		float t = 0f;
		while( t < 1f )
		{
		    Color lastRingColor = Color.Lerp( curRingColor, destRingColor, t );
		    Color lastBodyEffectColor = Color.Lerp( curBodyEffectColor, destBodyEffectColor, t );
		    setActiveEffectColor(lastRingColor, lastBodyEffectColor );

		    t += Time.deltaTime * v;
			yield return null;
		}
        m_coroutine = null;
    }

	public void setActiveEffectColor( Color ringColor, Color bodyEffectColor )
    {
        m_torus.material.color = ringColor;
        // A frozen side keeps its ice material's own tint.
        if( null != m_leftBodyEffect && m_freezeSide != eFreezeSide.Left )
        {
            m_leftBodyEffect.material.SetColor("_TintColor", bodyEffectColor);
        }

        if( null != m_rightBodyEffect && m_freezeSide != eFreezeSide.Right )
        {
            m_rightBodyEffect.material.SetColor("_TintColor", bodyEffectColor);
        }
    }
	private void setIceMaterial( bool isLeft )
	{
		Material iceMtl = Resources.Load<Material>( "Prefabs/Roulette/Slotmachine_game/meshes/Materials/slot_ice" );
		// Instantiating a copy keeps tint changes off the loaded asset.
		Material mtl = UnityEngine.Object.Instantiate(iceMtl);

		// Only the latest side is recorded. A side frozen earlier keeps its ice material until
		// restore, but its tint is updated again.
		m_freezeSide = isLeft ? eFreezeSide.Left : eFreezeSide.Right;
		bool isRight = !isLeft;

        if( null != m_leftBodyEffect )
        {
			if( isLeft )
            {
                m_leftBodyEffect.material = mtl; 
            }
        }

        if( null != m_rightBodyEffect )
        {
			if( isRight )
            {
                m_rightBodyEffect.material = mtl; 
            }
        }
    }

	private void restoreOriMaterial()
	{
		// Cleared first so both sides receive tint updates again.
		m_freezeSide = eFreezeSide.None;

        if( null != m_leftBodyEffect )
        {
			m_leftBodyEffect.material = m_oriLeftBodyMtl; 
        }

        if( null != m_rightBodyEffect )
        {
			m_rightBodyEffect.material = m_oriRightBodyMtl; 
        }
    }

	/// <summary>
	/// With active false, both sides are restored whatever isLeft is.
	/// </summary>
	public void setActiveFreezeEffect( bool active, bool isLeft )
	{
		if( active )
		{
			setIceMaterial( isLeft );
		}
		else
		{
			restoreOriMaterial();
		}
	}

	private enum eFreezeSide
	{
		None,
		Left,
		Right
	}
}
