/*
 * Stores serialized light settings: colour, intensity, near/far range and diffuse/specular
 * modifiers. Each setting is exposed through a read/write property.
 */
using UnityEngine;

public class CustomLight : MonoBehaviour
{
	// Local parameter.
	[SerializeField]private float m_Near = 0.0f;
	[SerializeField]private Color m_Color = Color.white;
	[SerializeField]private float m_Intensity = 0.5f;
	[SerializeField]private float m_Far = 1;
	[SerializeField]private float m_DiffuseMod = 1.0f;
	[SerializeField]private float m_SpecularMod = 0.5f;

	public Color color
	{
		get { return m_Color; }
		set { m_Color = value; }
	}
	public float intensity
	{
		get { return m_Intensity; }
		set { m_Intensity = value; }
	}

	/// <summary>
	/// The setters do not validate anything, so near can be set above far.
	/// </summary>
	public float near
	{
		get { return m_Near; }
		set { m_Near = value; }
	}

	public float far
	{
		get { return m_Far; }
		set { m_Far = value; }
	}

	public float diffuseMod
	{
		get { return m_DiffuseMod; }
		set { m_DiffuseMod = value; }
	}
	public float specularMod
	{
		get { return m_SpecularMod; }
		set { m_SpecularMod = value; }
	}
}
