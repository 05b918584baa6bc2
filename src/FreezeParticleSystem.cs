/*
 * Saves the particles of the ParticleSystem on this GameObject into parallel serialized arrays
 * (Capture). On Start it rebuilds particles from those arrays, applies them and then keeps the
 * system paused. Index i in every array describes the same particle. Capture must run before the
 * object is saved for Start to have data to restore.
 */
using UnityEngine;

public class FreezeParticleSystem : MonoBehaviour
{
	[SerializeField]
	private float[] angularVelocity;

	[SerializeField]
	private Vector3[] axisOfRotation;

	[SerializeField]
	private Color32[] color;
	
	[SerializeField]
	private float[] lifetime;
	
	[SerializeField]
	private Vector3[] position;

	[SerializeField]
	private int[] randomSeed;

	[SerializeField]
	private float[] rotation;

	[SerializeField]
	private float[] size;
	
	[SerializeField]
	private float[] startLifetime;

	[SerializeField]
	private Vector3[] velocity;

	bool inFreeze = false;

	ParticleSystem.Particle[] saved;

	// Use this for initialization
	void Start ()
	{
		// If nothing was captured (position is null), the system is never frozen.
		if (position!=null)
		{
			if (position.Length>0)
			{
				// The particle count comes from position alone, so every other array must be at
				// least as long, or the loop throws IndexOutOfRangeException.
				saved = new ParticleSystem.Particle[position.Length];

				for (int i = 0; i < position.Length; i++)
				{
					saved[i].angularVelocity = angularVelocity[i];
					saved[i].axisOfRotation = axisOfRotation[i];
					saved[i].color = color[i];
					saved[i].remainingLifetime = lifetime[i];
					saved[i].position = position[i];
					// In an unchecked context the uint/int casts keep the bit pattern, so seeds
					// above int.MaxValue are stored as negative ints and come back unchanged.
					saved[i].randomSeed = (uint)randomSeed[i];
					saved[i].rotation = rotation[i];
					saved[i].size = size[i];
					saved[i].startLifetime = startLifetime[i];
					saved[i].velocity = velocity[i];
				}

				GetComponent<ParticleSystem>().SetParticles(saved, saved.Length);
			}

			// An empty capture still sets the freeze, so the system is paused with whatever
			// particles it already has.
			inFreeze = true;
		}
	}

	// Update is called once per frame
	void Update ()
	{
		// Checking isPaused first avoids calling Pause on every frame.
		if (inFreeze && !GetComponent<ParticleSystem>().isPaused)
			GetComponent<ParticleSystem>().Pause();
	}

	public void Capture()
	{
		// The buffer is sized to the current particle count so that GetParticles fills all of it.
		saved = new ParticleSystem.Particle[GetComponent<ParticleSystem>().particleCount];

		GetComponent<ParticleSystem>().GetParticles(saved);

		angularVelocity = new float[saved.Length];
		axisOfRotation = new Vector3[saved.Length];
		color = new Color32[saved.Length];
		lifetime = new float[saved.Length];
		position = new Vector3[saved.Length];
		randomSeed = new int[saved.Length];
		rotation = new float[saved.Length];
		size = new float[saved.Length];
		startLifetime = new float[saved.Length];
		velocity = new Vector3[saved.Length];

		for (int i = 0; i < saved.Length; i++)
		{
			angularVelocity[i] = saved[i].angularVelocity;
			axisOfRotation[i] = saved[i].axisOfRotation;
			color[i] = saved[i].color;
			// The particle's remaining lifetime is stored in the field named lifetime.
			lifetime[i] = saved[i].remainingLifetime;
			position[i] = saved[i].position;
			randomSeed[i] = (int)saved[i].randomSeed;
			rotation[i] = saved[i].rotation;
			size[i] = saved[i].size;
			startLifetime[i] = saved[i].startLifetime;
			velocity[i] = saved[i].velocity;
		}
	}
}
