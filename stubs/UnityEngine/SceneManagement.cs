// Stand-in for Unity's UnityEngine.SceneManagement: the host gives the scene names in build order
// and the code that builds a scene's objects from its name; a load switches scenes at the end of the frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public class Scene
    {
        public string name { get; }
        public int buildIndex { get; }
        internal readonly List<GameObject> objects = new List<GameObject>();

        internal Scene(string name, int buildIndex)
        {
            this.name = name;
            this.buildIndex = buildIndex;
        }
        public GameObject[] GetRootGameObjects() => objects.ToArray();
    }

    public static class SceneManager
    {
        static IList<string> scenesInBuild = new List<string>();
        static Action<string> buildScene;
        static Scene activeScene = new Scene("", -1);
        internal static string pending;

        // The host's part: the scenes in build order and the code that builds one; the first one is loaded at once.
        public static void Init(IList<string> scenes, Action<string> build)
        {
            scenesInBuild = scenes;
            buildScene = build;
            pending = scenes[0];
            Build();
        }

        internal static void Build()
        {
            activeScene = new Scene(pending, scenesInBuild.IndexOf(pending));
            pending = null;
            PlayerLoop.routines.Clear();
            PlayerLoop.invokes.Clear();
            buildScene(activeScene.name);
        }

        public static Scene GetActiveScene() => activeScene;
        public static void LoadScene(string sceneName) { pending = scenesInBuild.Contains(sceneName) ? sceneName : throw new ArgumentException("Scene '" + sceneName + "' is not in the build"); }
        public static void LoadScene(int sceneBuildIndex) { pending = scenesInBuild[sceneBuildIndex]; }
    }
}
