/*
 * Holds a material and one boolean set from the inspector; it has no behaviour of its own.
 */
using UnityEngine;

public class WFX_MeshMaterialEffect : MonoBehaviour
{
	public Material Material;
	public bool IsFirstMaterial;
}
