// A plain stand-in of the Unity engine for running these scripts here: scene loading (no scene
// files exist) and the UI selection. Not the engine.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// The name of the scene loaded last, for the caller to read.
        /// </summary>
        public static string loadedScene { get; internal set; }

        public static void LoadScene(string sceneName)
        {
            StandIn.DestroyAll();
            loadedScene = sceneName;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current
        {
            get
            {
                var e = FindObjectOfType<EventSystem>();
                return e != null && e.enabled ? e : null;
            }
        }

        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
    }
}
