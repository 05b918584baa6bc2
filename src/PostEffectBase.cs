/*
 * Gives camera image effects a material built lazily from the assigned shader and cached; a
 * missing or unsupported shader yields null, so the next _Material access tries again.
 */
using UnityEngine;
[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class PostEffectBase : MonoBehaviour {
	public Shader shader;

	private Material _material;
	public Material _Material {
		get {
			if (_material == null) {
				_material = GenerateMaterial(shader);
			}
			return _material;
		}
	}

	protected Material GenerateMaterial(Shader shader) {
		if (shader == null) {
			return null;
		}


		if (!shader.isSupported) {
			return null;
		}

		Material material = new Material(shader);
		material.hideFlags = HideFlags.DontSave;
		if (material) {
			return material;
		}

		return null;
	}
}
