using UnityEngine;
using UnityEngine.UI;

namespace valteRo.AppBuilder {
    public class WebcamImage : MonoBehaviour
    {
        private RawImage image;
        private WebCamTexture webCamTexture;

        private Quaternion baseRotation;

        // Use this for initialization
        void Start()
        {
            //get current device name
            string cam = WebCamTexture.devices.Length > 0 ? WebCamTexture.devices[0].name : null;
            webCamTexture = new WebCamTexture();
            webCamTexture.Play();

            image = GetComponent<RawImage>();
            baseRotation = transform.rotation;
            image.texture = webCamTexture;
        }

        // Update is called once per frame
        void Update()
        { 
        }

        // Releases the camera when this object is destroyed or its scene unloads.
        void OnDestroy()
        {
            if (webCamTexture != null)
            {
                webCamTexture.Stop();
            }
        }
    }
}
