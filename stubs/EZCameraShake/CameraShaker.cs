// Replacement for EZCameraShake's CameraShaker and CameraShakeInstance, written from ShakeManager's
// calls: a shaker on the camera offsets its position and rotation each frame by the sum of its
// shakes, each fading in and then out; when all have ended the camera is back at rest.
using System.Collections.Generic;
using UnityEngine;

namespace EZCameraShake
{
	public class CameraShaker : MonoBehaviour
	{
		public static CameraShaker Instance;

		Vector3 restPosition, restRotation;
		readonly List<CameraShakeInstance> shakes = new List<CameraShakeInstance>();

		void Awake()
		{
			Instance = this;
			restPosition = transform.localPosition;
			restRotation = transform.localEulerAngles;
		}

		public CameraShakeInstance ShakeOnce(float magnitude, float roughness, float fadeInTime, float fadeOutTime)
		{
			CameraShakeInstance shake = new CameraShakeInstance(magnitude, roughness, fadeInTime, fadeOutTime);
			shakes.Add(shake);
			return shake;
		}

		void Update()
		{
			Vector3 position = Vector3.zero, rotation = Vector3.zero;
			for (int i = shakes.Count - 1; i >= 0; i--)
			{
				if (shakes[i].CurrentState == CameraShakeState.Inactive)
				{
					shakes.RemoveAt(i);
					continue;
				}
				Vector3 amount = shakes[i].UpdateShake();
				position += CameraUtilities.MultiplyVectors(amount, shakes[i].PositionInfluence);
				rotation += CameraUtilities.MultiplyVectors(amount, shakes[i].RotationInfluence);
			}
			transform.localPosition = restPosition + position;
			transform.localEulerAngles = restRotation + rotation;
		}
	}

	public class CameraShakeInstance
	{
		public float Magnitude, Roughness;
		public Vector3 PositionInfluence = Vector3.one, RotationInfluence = Vector3.one;
		readonly float fadeInTime, fadeOutTime;
		float fade, tick = Random.Range(-100f, 100f);
		bool fadingOut;

		public CameraShakeInstance(float magnitude, float roughness, float fadeInTime, float fadeOutTime)
		{
			Magnitude = magnitude;
			Roughness = roughness;
			this.fadeInTime = fadeInTime;
			this.fadeOutTime = fadeOutTime;
			fade = fadeInTime > 0 ? 0 : 1;
		}

		public CameraShakeState CurrentState
		{
			get
			{
				if (fadingOut) return fade > 0 ? CameraShakeState.FadingOut : CameraShakeState.Inactive;
				return fade < 1 ? CameraShakeState.FadingIn : CameraShakeState.Sustained;
			}
		}

		/// <summary>This frame's offset, then the fade moves on: in over fadeInTime, then out over fadeOutTime.</summary>
		public Vector3 UpdateShake()
		{
			Vector3 amount = new Vector3(Mathf.Sin(tick * 1.7f), Mathf.Sin(tick * 2.3f + 1f), Mathf.Sin(tick * 3.1f + 2f)) * Magnitude * fade;
			if (!fadingOut)
			{
				fade = fadeInTime > 0 ? fade + Time.deltaTime / fadeInTime : 1;
				if (fade >= 1) { fade = 1; fadingOut = true; }
			}
			else
			{
				fade = fadeOutTime > 0 ? fade - Time.deltaTime / fadeOutTime : 0;
				if (fade < 0) fade = 0;
			}
			tick += Time.deltaTime * Roughness;
			return amount;
		}
	}
}
