/*
 * Loads the named scene through SceneManager and requires a Button on the same object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace valteRo.AppBuilder {
    [RequireComponent(typeof(Button))]
    public class ButtonScene : MonoBehaviour
    {
        public void LoadScene(string sceneName)
        {
            SceneManager.LoadScene(sceneName);
        }
    }
}
