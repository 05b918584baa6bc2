/*
 * Bends an object toward a spring-driven simulation point that interactors entering its trigger
 * push away. Start records the rest point, scales and orientation. Then, on each frame while
 * simulating, Update folds the push, spring and damping into a velocity, moves the point, clamps
 * it to a tether and aims the transform at it. Trigger enter and exit set the interactor position
 * and the inherited active flag that Update reads. Once the summed motion falls below the
 * threshold with nothing inside, the component is put to sleep through Deactivate.
 */
using System;
using UnityEngine;

	public class GrassMovement : FIBase
	{
		[Tooltip("Limits how far the simulation point can be pushed from it's rest point. 0 == disabled.")] public float tetherDistance;
		[Tooltip("Limits velocity. 0 == disabled.")] public float velocityLimit;

		[Header("Properties - Trigger")]
		[Tooltip("If null on Start(), will search for trigger on this GameObject. If none are found, one will be automatically generated, if that feature is enabled.")]
		public Collider trigger;
		[Header("Properties - Scaling")]
		[Tooltip("Local = This object's local scale, disregarding the scale of parent objects. Lossy = This object's scale, accounting for the scale of parent objects.")]
		public ScalingType scaling;
		[Header("Properties - Advanced")]
		[Tooltip("Allows the radius to scale dynamically with the object's scale up to the Scaling Radius Min and Max, which are controlled by the parameter above this one.")]
		public bool supportDynamicScaling = false;
		[Tooltip("Allows you to move the object and have the simulation point target move with it.")]
		public bool supportDynamicPositioning = false;
		[Tooltip("Simulation never sleeps")]
		public bool alwaysActive = false;
		[Tooltip("Automatically adjusts for -90 on X rotation.")]
		public bool accountForBlenderRotation = false;
		[Tooltip("With a red wire-sphere, shows the area that the Simulation Point's center is limited to.")]
		public bool showTetherDistance = false;
		[Tooltip("With a white line, shows the direction from the Transform to the Simulation Point")]
		public bool showAimRay = false;


		/// <summary>
		/// Stays true across frames once set; only the sleep check at the end of a simulated frame
		/// clears it, so simulation continues until the motion settles.
		/// </summary>
		private bool simulate;
		private float deltaTime;
		private SphereCollider autoGenCol;
		

		private Transform selfT;
		private Vector3 selfPosition;
		/// <summary>
		/// Position seen in the previous frame, compared with the current one to wake the
		/// simulation when the object is moved.
		/// </summary>
		private Vector3 selfPosLF;
		private bool interactorSet;
		private float averageLocalScaleClamped;
		private float averageLocalScale;
		private float averageLossyScaleClamped;
		private float averageLossyScale;
		/// <summary>
		/// World-space simulation point moved by velocity each frame; ctrlPointRest is where the
		/// spring pulls it, and ctrlPointRestStatic keeps the rest point from Start so dynamic
		/// positioning can offset it by how far the object has moved.
		/// </summary>
		private Vector3 ctrlPoint;
		private Vector3 ctrlPointRest;
		private Vector3 velocity;
		private Vector3 originalPosition;
		private Vector3 ctrlPointRestStatic;
		private Vector3 dynPosDiff;
		private float potentialEnergy;
		/// <summary>
		/// Up hint for the look rotation, taken once in Start: the up axis with the Blender option,
		/// else the forward axis, so later rotations never feed back into it.
		/// </summary>
		private Vector3 initialOrientation;
		private Quaternion initialRotation;
		public float radiusScaled;
		public float forceScaled;
		private Vector3 enterTransformPos;

		[Header("Properties - Simulation")]
		[Tooltip("Object-space location of simulation point. Shown in scene view with Cyan Sphere Gizmo if enabled below.")]
		public Vector3 localSimulationPoint = Vector3.up;
		[Tooltip("Radius of the Simulation Point. Interactors will push against a sphere with this radius.")]
		public float radius = 2f;
		[Tooltip("Off = Repel Sim Point from Interactor's transform position. -- On = Repel Sim Point from sphere defined by Interactor's radius property.")]
		public bool addInteractorRadius = true;
		[Tooltip("How hard simulation point is repelled by Interactors -- 0 = Ignore -- 1 = Default -- Negative values make sim point attracted instead of repelled.")]
		[Range(-5f, 5f)]
		public float reactivity = 1f;
		[Tooltip("How hard simulation point tries to reach it's original position. Values over 1 can get funky without adequate damping.")]
		[Range(0f, 2f)]
		public float springiness = 0.75f;
		[Tooltip("Percentage of overall velocity to drain per-frame -- 0 = Velocity never degrades -- 1 = Velocity immediately degrades -- Recommended range: 0.05 - 0.1")]
		[Range(0f, 1f)]
		public float damping = 0.05f;
		[Tooltip("If necessary, automatically create a trigger. Use if lazy. On by default because I'm lazy too.")]
		public bool autoCreateTriggerOnStart = true;
		[Tooltip("Multiplier for the radius of the automatically(if enabled above) generated trigger.")]
		public float autoTriggerRadiusMultiplier = 1.2f;
		[Tooltip("Radius attempts to scale with the GameObject's scale, this property limits that scaling to prevent unwanted weirdness.")]
		public Vector2 scalingRadiusMinMax = new Vector2(0.5f, 2f);
		[Tooltip("The threshold below which the simulation 'sleeps'.")]
		public float sleepEnergyThreshold = 0.01f;
		[Tooltip("Falloff Curve -- Start/LeftSide = Effect strength at max radius -- End/RightSide = Effect strength at simulation point")]
		public AnimationCurve reactivityDistanceFalloff = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
		[Header("Visualization")]
		[Tooltip("With a cyan wire-sphere, shows the position and size of the Simulation Point")]
		public bool showSimPoint = true;

		private void Start()
		{
			selfT = transform;
			originalPosition = selfT.position;
			selfPosition = originalPosition;
			selfPosLF = originalPosition;
			Vector3 tempSimulationPoint = localSimulationPoint;
			// The Blender option swaps the point's Y and Z, so a local point of (0, 1, 0) becomes
			// (0, 0, 1) before conversion to world space.
			if (accountForBlenderRotation)
			{
				float tempY = tempSimulationPoint.y;
				tempSimulationPoint.y = tempSimulationPoint.z;
				tempSimulationPoint.z = tempY;
			}
			ctrlPoint = selfT.TransformPoint(tempSimulationPoint);
			ctrlPointRest = ctrlPoint;
			ctrlPointRestStatic = ctrlPointRest;
			// Scales are clamped into scalingRadiusMinMax; with the default (0.5, 2) a scale of 3
			// gives 2 and a scale of 0.2 gives 0.5.
			averageLocalScale = AverageObjectScale(selfT, true);
			averageLocalScaleClamped = Mathf.Clamp(averageLocalScale, scalingRadiusMinMax.x, scalingRadiusMinMax.y);
			averageLossyScale = AverageObjectScale(selfT, false);
			averageLossyScaleClamped = Mathf.Clamp(averageLossyScale, scalingRadiusMinMax.x, scalingRadiusMinMax.y);
			if (accountForBlenderRotation)
			{
				initialOrientation = selfT.up;
			}
			else
			{
				initialOrientation = selfT.forward;
			}
			initialRotation = selfT.rotation;

			// With no trigger assigned, any trigger collider on this object ends Start early,
			// otherwise an error is logged; the search comes after all setup, so the early return
			// skips nothing.
			if (trigger == null)
			{
				Collider[] triggers = GetComponents<Collider>();
				for (int i = 0; i < triggers.Length; i++)
				{
					if (triggers[i].isTrigger == true)
					{
						return;
					}
				}

				Debug.LogError("Foliage object " + gameObject.name + " doesn't have trigger!");			
			}
		}

		private void Update()
		{
			if (active || alwaysActive)
			{
				simulate = true;
			}

			if (supportDynamicPositioning)
			{
				selfPosition = selfT.position;
				if (selfPosition != selfPosLF)
				{
					simulate = true;
				}
			}

			if (simulate)
			{
				deltaTime = Time.deltaTime;

				// Scale is recomputed only with dynamic scaling on, and only for the kind the
				// scaling setting picks; otherwise the values from Start stay in use.
				if (supportDynamicScaling)
				{
					if (scaling == ScalingType.Local)
					{
						averageLocalScale = AverageObjectScale(selfT, true);
						averageLocalScaleClamped = (averageLocalScale >= scalingRadiusMinMax.x) ? averageLocalScale : scalingRadiusMinMax.x;
						averageLocalScaleClamped = (averageLocalScaleClamped <= scalingRadiusMinMax.y) ? averageLocalScaleClamped : scalingRadiusMinMax.y;
					}
					else
					{
						averageLossyScale = AverageObjectScale(selfT, false);
						averageLossyScaleClamped = (averageLossyScale >= scalingRadiusMinMax.x) ? averageLossyScale : scalingRadiusMinMax.x;
						averageLossyScaleClamped = (averageLossyScaleClamped <= scalingRadiusMinMax.y) ? averageLossyScaleClamped : scalingRadiusMinMax.y;
					}
				}

				// The push radius follows the clamped scale that the scaling setting picks; the
				// force is the reactivity.
				radiusScaled = radius * ((scaling == ScalingType.Local) ? averageLocalScaleClamped : averageLossyScaleClamped);
				forceScaled = reactivity;

				if (!supportDynamicPositioning)
				{
					selfPosition = selfT.position;
				}

				// The rest point follows the object: moving it 3 units along X from where it
				// started shifts the rest point 3 units along X, and the spring then pulls toward
				// it.
				if (supportDynamicPositioning)
				{
					ctrlPointRest.x = ctrlPointRestStatic.x + (selfPosition.x - originalPosition.x);
					ctrlPointRest.y = ctrlPointRestStatic.y + (selfPosition.y - originalPosition.y);
					ctrlPointRest.z = ctrlPointRestStatic.z + (selfPosition.z - originalPosition.z);
				}

				// The push source is the interactor position saved at trigger entry, raised 0.5 on
				// Y, and it acts only while the simulation point is within radiusScaled of it.
				if (interactorSet)
				{
					Vector3 enterVector;
					Vector3 combinedVector = new Vector3(enterTransformPos.x, enterTransformPos.y + 0.5f, enterTransformPos.z);
					enterVector.x = ctrlPoint.x - combinedVector.x;
					enterVector.y = ctrlPoint.y - combinedVector.y;
					enterVector.z = ctrlPoint.z - combinedVector.z;
					float dSqrMag = enterVector.x * enterVector.x + enterVector.y * enterVector.y + enterVector.z * enterVector.z;
					if (dSqrMag < radiusScaled * radiusScaled)
					{
						// invD equals 1/d, so the vector becomes unit length before scaling by
						// strength. Example: d = 1 with radiusScaled = 2 gives distRatio 0.5, and
						// the default ease curve returns 0.5 there. The velocity therefore gains
						// reactivity times the clamped local scale times 0.5 times deltaTime, away
						// from the interactor, or toward it for negative reactivity.
						float d = Mathf.Sqrt(dSqrMag);
						float invD = d / dSqrMag;
						float distRatio = d / radiusScaled;
						float temp = (averageLocalScaleClamped >= scalingRadiusMinMax.x) ? averageLocalScaleClamped : scalingRadiusMinMax.x;
						temp = (temp <= scalingRadiusMinMax.y) ? temp : scalingRadiusMinMax.y;
						float strength = forceScaled * temp;
						strength *= reactivityDistanceFalloff.Evaluate(1.0f - distRatio);
						strength *= deltaTime;
						enterVector.x *= invD;
						enterVector.y *= invD;
						enterVector.z *= invD;
						enterVector.x *= strength;
						enterVector.y *= strength;
						enterVector.z *= strength;
						velocity.x += enterVector.x;
						velocity.y += enterVector.y;
						velocity.z += enterVector.z;
					}
				}

				// The spring pulls velocity back by displacement times springiness times
				// deltaTime. Damping then removes a fixed fraction each frame regardless of frame
				// time, so 0.05 keeps 95 percent.
				float tempSpring = deltaTime * springiness;
				Vector3 dXYZ;
				dXYZ.x = (ctrlPoint.x - ctrlPointRest.x) * tempSpring;
				dXYZ.y = (ctrlPoint.y - ctrlPointRest.y) * tempSpring;
				dXYZ.z = (ctrlPoint.z - ctrlPointRest.z) * tempSpring;
				velocity.x -= dXYZ.x;
				velocity.y -= dXYZ.y;
				velocity.z -= dXYZ.z;

				float tempDamping = 1.0f - damping;
				velocity.x *= tempDamping;
				velocity.y *= tempDamping;
				velocity.z *= tempDamping;

				// Absolute velocity components taken before the limit; they feed both the limit
				// check and the energy sum below.
				Vector3 tempVel = velocity;
				tempVel.x = (velocity.x >= 0) ? velocity.x : -velocity.x;
				tempVel.y = (velocity.y >= 0) ? velocity.y : -velocity.y;
				tempVel.z = (velocity.z >= 0) ? velocity.z : -velocity.z;

				// Compares the frame time with a 60 fps frame, capped at 2, so at 30 fps or slower
				// the velocity limit is doubled.
				float timeOffset = deltaTime / 0.01666667f;
				timeOffset = (timeOffset <= 2.0f) ? timeOffset : 2.0f;

				float tempVelocityLimit = velocityLimit * timeOffset;
				if (tempVelocityLimit > 0)
				{
					// Magnitude here is the sum of absolute components. Example: limit 0.1 at 60
					// fps and velocity (0.3, 0, -0.1) give a sum of 0.4 and a ratio of 0.25, so
					// velocity becomes (0.075, 0, -0.025). Zero velocity gives an infinite ratio
					// and is left alone.
					float magnitude = tempVel.x + tempVel.y + tempVel.z;
					float ratio = tempVelocityLimit / magnitude;

					if (ratio < 1.0f)
					{
						velocity.x *= ratio;
						velocity.y *= ratio;
						velocity.z *= ratio;
					}
				}

				// Velocity is applied as a per-frame displacement, not multiplied by deltaTime.
				ctrlPoint.x += velocity.x;
				ctrlPoint.y += velocity.y;
				ctrlPoint.z += velocity.z;

				if (tetherDistance > 0)
				{
					dXYZ.x = ctrlPoint.x - ctrlPointRest.x;
					dXYZ.y = ctrlPoint.y - ctrlPointRest.y;
					dXYZ.z = ctrlPoint.z - ctrlPointRest.z;
					float sqrMag = dXYZ.x * dXYZ.x + dXYZ.y * dXYZ.y + dXYZ.z * dXYZ.z;
					// The tether uses the unclamped average scale: tetherDistance 0.5 on an object
					// of scale 2 lets the point stray 1 unit from rest before it is put back on
					// that sphere.
					float tether = tetherDistance * ((scaling == ScalingType.Local) ? averageLocalScale : averageLossyScale); 
					if (sqrMag > tether * tether)
					{
						Vector3 tetherVec = Vector3.ClampMagnitude(dXYZ, tether);
						ctrlPoint = ctrlPointRest + tetherVec;
					}
				}

				// The transform is aimed from its own position at the simulation point, with the
				// orientation from Start as the up hint, inverted unless the Blender option is on.
				Vector3 dirVec;
				dirVec.x = ctrlPoint.x - selfPosition.x;
				dirVec.y = ctrlPoint.y - selfPosition.y;
				dirVec.z = ctrlPoint.z - selfPosition.z;
						
				Quaternion rot;
				if (!accountForBlenderRotation)
				{
					rot = Quaternion.LookRotation(dirVec, -initialOrientation);
				}
				else
				{
					rot = Quaternion.LookRotation(dirVec, initialOrientation);
				}
				selfT.rotation = rot;

				// The new forward is the old -up and the new up is the old forward, so the
				// object's up axis ends up pointing at the simulation point.
				if (!accountForBlenderRotation)
				{
					Quaternion blenderRot = Quaternion.LookRotation(-selfT.up, selfT.forward);
					selfT.rotation = blenderRot;
					rot = blenderRot;
				}

				// Energy is the summed absolute displacement from rest plus the summed absolute
				// velocity from before the limit; sleep is allowed only while active is false.
				dXYZ.x = ctrlPoint.x - ctrlPointRest.x;
				dXYZ.x = (dXYZ.x >= 0) ? dXYZ.x : -dXYZ.x;
				dXYZ.y = ctrlPoint.y - ctrlPointRest.y;
				dXYZ.y = (dXYZ.y >= 0) ? dXYZ.y : -dXYZ.y;
				dXYZ.z = ctrlPoint.z - ctrlPointRest.z;
				dXYZ.z = (dXYZ.z >= 0) ? dXYZ.z : -dXYZ.z;
				dXYZ.x += tempVel.x;
				dXYZ.y += tempVel.y;
				dXYZ.z += tempVel.z;
				potentialEnergy = dXYZ.x + dXYZ.y + dXYZ.z;

				if (!active)
				{
					if (potentialEnergy < sleepEnergyThreshold)
					{
						simulate = false;
					}
				}
			}
			else
			{
				// Deactivate disables the component, so Update stops until a trigger entry enables
				// it again.
				Deactivate();
			}

			// Saved last so the next frame compares against this frame's position.
			if (supportDynamicPositioning)
			{
				selfPosLF = selfPosition;
			}

		}

		public override void Deactivate()
		{
			// alwaysActive keeps the component enabled and the interactor state intact.
			if (alwaysActive)
			{
				return;
			}

			interactorSet = false;
			enabled = false;
		}

		private void OnTriggerEnter(Collider col)
		{
			// Re-enabled first because Deactivate may have disabled it; the entering collider's
			// position at this moment is the only push source used.
			enabled = true;
			enterTransformPos = col.gameObject.transform.position;
			interactorSet = true;
			active = true;
		}

		private void OnTriggerExit(Collider col)
		{
			// Exit clears the push but leaves the component enabled; Update keeps simulating until
			// the energy drops below the threshold, then deactivates.
			interactorSet = false;
			enterTransformPos = Vector3.zero;
			if (!alwaysActive)
			{
				active = false;
			}
		}
	}
