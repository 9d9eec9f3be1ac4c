// Stand-in for Unity's UnityEngine.SceneManagement: scenes are lists of game objects, and the
// active scene is the one new game objects go into.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public class Scene
    {
        internal readonly List<GameObject> objects = new();

        public string name { get; internal set; }

        /// <summary>
        /// The scene's objects that have no parent.
        /// </summary>
        public GameObject[] GetRootGameObjects() => objects.Where(go => go.transform.parent == null).ToArray();
    }

    public static class SceneManager
    {
        internal static Scene activeScene { get; private set; } = new() { name = "" };

        public static event UnityAction<Scene, Scene> activeSceneChanged;

        public static Scene CreateScene(string sceneName) => new() { name = sceneName };

        public static void MoveGameObjectToScene(GameObject go, Scene scene)
        {
            go.scene.objects.Remove(go);
            scene.objects.Add(go);
            go.scene = scene;
        }

        public static void SetActiveScene(Scene scene)
        {
            var oldScene = activeScene;
            activeScene = scene;
            activeSceneChanged?.Invoke(oldScene, scene);
        }
    }
}
