/*
 * Turns mouse presses and releases on this object's collider into UnityEvent callbacks, fired only
 * while the active flag is true.
 */
using UnityEngine;
using UnityEngine.Events;

namespace valteRo.AppBuilder
{
    /// <summary>
    /// Unity sends OnMouseDown and OnMouseUp only to objects with a collider.
    /// </summary>
    [RequireComponent(typeof(Collider))]

    public class Button3D : MonoBehaviour
    {

        public UnityEvent onPress;
        public UnityEvent onRelease;
        private bool active = true;
        // Start is called before the first frame update
        void Start()
        {

        }

        public void OnMouseDown()
        {
            if (active)
                onPress.Invoke();

        }

        public void OnMouseUp()
        {
            if (active)
                onRelease.Invoke();
        }
    }
}
