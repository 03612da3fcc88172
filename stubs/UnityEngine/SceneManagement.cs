// Stand-in for Unity's SceneManagement and AudioMixer. A scene is the builder the host registered
// for its build index (Engine.RegisterScene); loading takes effect at the end of the frame.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public int buildIndex { get; internal set; }
	}

	public static class SceneManager
	{
		public static void LoadScene(int sceneBuildIndex) { Engine.pendingScene = sceneBuildIndex; }
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
		{
			Engine.pendingScene = sceneBuildIndex;
			AsyncOperation op = new AsyncOperation();
			Engine.pendingOperations.Add(op);
			return op;
		}
		public static Scene GetActiveScene() { return new Scene { buildIndex = Engine.ActiveScene }; }
	}
}

namespace UnityEngine.Audio
{
	/// <summary>Keeps the exposed parameters it is given; SetFloat succeeds for any name.</summary>
	public class AudioMixer : Object
	{
		readonly Dictionary<string, float> values = new Dictionary<string, float>();
		public bool SetFloat(string name, float value) { values[name] = value; return true; }
		public bool GetFloat(string name, out float value) { return values.TryGetValue(name, out value); }
	}
}
