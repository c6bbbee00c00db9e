// Stand-in for UnityEngine.SceneManagement: loading a scene only records it (Host.SceneRequests, Host.LoadedScene);
// no objects are loaded or dropped. LoadSceneAsync's operation stops at 0.9 until allowSceneActivation.
namespace UnityEngine.SceneManagement
{
	public partial struct Scene
	{
		public string name { get; internal set; }
	}

	public static partial class SceneManager
	{
		public static Scene GetActiveScene() => new Scene { name = Host.LoadedScene ?? "" };

		public static void LoadScene(string sceneName)
		{
			Host.SceneRequests.Add(sceneName);
			Host.LoadedScene = sceneName;
		}

		public static void LoadScene(int sceneBuildIndex) => LoadScene(sceneBuildIndex.ToString());

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			Host.SceneRequests.Add(sceneName);
			var op = new AsyncOperation { m_scene = sceneName, m_frame = Time.frameCount };
			Host.Loads.Add(op);
			return op;
		}

		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => LoadSceneAsync(sceneBuildIndex.ToString());
	}
}
