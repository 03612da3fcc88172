// Stand-in for Unity's rendering, animation and audio components. Nothing is drawn or played: an
// Animator keeps its parameters and triggers and reports no clip running; an AudioSource plays
// nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Sprite : Object { public Sprite() { } public Sprite(string name) { this.name = name; } }
	public class Texture : Object { public Texture() { } public Texture(string name) { this.name = name; } }
	public class Material : Object { public Texture mainTexture; public Color color = Color.white; }
	public class Font : Object { }
	public class RuntimeAnimatorController : Object { public RuntimeAnimatorController() { } public RuntimeAnimatorController(string name) { this.name = name; } }

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
	}
	public class SpriteRenderer : Renderer { public Sprite sprite; public Color color = Color.white; }

	public class MeshRenderer : Renderer { }

	public class ParticleSystem : Component { public Color startColor = Color.white; }

	public class Light : Behaviour { public Color color = Color.white; public int cullingMask = -1; }

	public static class RenderSettings
	{
		public static Color ambientLight, ambientSkyColor;
		public static Rendering.AmbientMode ambientMode;
	}
	public class Canvas : Behaviour { }

	public struct AnimatorStateInfo
	{
		/// <summary>
		/// Fixed values: normalizedTime and length are always 0 and speed is 1, whereas Unity
		/// reports the state the Animator is playing.
		/// </summary>
		public float normalizedTime { get { return 0f; } }
		public float length { get { return 0f; } }
		public float speed { get { return 1f; } }
		public float speedMultiplier { get { return 1f; } }
	}

	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		public bool isInitialized { get { return true; } }
		public float speed = 1f;
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		/// <summary>The triggers set, in order; the host may read them.</summary>
		public readonly List<string> Triggers = new List<string>();

		public void SetInteger(string name, int value) { parameters[name] = value; }
		public int GetInteger(string name) { object v; return parameters.TryGetValue(name, out v) ? (int)v : 0; }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public void SetFloat(string name, float value) { parameters[name] = value; }
		public void SetTrigger(string name) { Triggers.Add(name); }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo(); }
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1f;
		/// <summary>
		/// Always false, as Play does nothing; in Unity it is true while a clip is playing.
		/// </summary>
		public bool isPlaying { get { return false; } }
		public void Play() { }
	}
}

namespace UnityEngine.Rendering
{
	public enum AmbientMode { Skybox, Trilight, Flat, Custom }
}
