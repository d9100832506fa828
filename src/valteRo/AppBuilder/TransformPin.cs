/*
 * Keeps a UI element over a world object by converting the object's viewport position into an
 * offset from the screen center every frame.
 */
using UnityEngine;

namespace valteRo.AppBuilder {
    [RequireComponent(typeof(RectTransform))]
    public class TransformPin : MonoBehaviour
    {
        public Transform pinnedObject;
        private Camera cam;
        private RectTransform rt;
        float aspect = 16 / 9.0f;


        // Use this for initialization
        void Start()
        {
            rt = GetComponent<RectTransform>();
            cam = Camera.main;
            // Measured only once, so a later change of resolution or orientation is not picked up.
            aspect = (float)Screen.width / (float)Screen.height;
            Init();
        }

        void Init()
        {
            rt.anchorMin = Vector2.one * .5f;
            rt.anchorMax = Vector2.one * .5f;
        }

        // Update is called once per frame
        void Update()
        {
            Vector3 p = cam.WorldToViewportPoint(pinnedObject.position);
            // Example: at 1920x1080 the aspect is 1.78, so viewport point (0.75, 1) gives the
            // anchored position (512, 576).
            float refWidth = (aspect >= 1) ? 2048 : 1154;
            rt.anchoredPosition = new Vector2((p.x - .5f) * refWidth, (p.y - .5f) * refWidth / aspect);
        }

        public void CreatePinnedObject()
        {
            if(pinnedObject != null)
            {
                Debug.LogWarning(this.name + " pinned object already exists.");
            }
            // A second call still creates a new empty object at the origin and replaces the
            // reference, while the previous object stays in the scene.
            GameObject p = new GameObject("Pin - " + this.name);
            pinnedObject = p.transform;
        }
    }
}
