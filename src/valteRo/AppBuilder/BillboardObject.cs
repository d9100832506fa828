/*
 * Turns this object every frame so its forward axis faces the main camera, either freely or only
 * about one world axis. It can also mirror its X scale once at start.
 */
using UnityEngine;

namespace valteRo.AppBuilder {
    public class BillboardObject : MonoBehaviour
    {

        public enum eAxisType
        {
            XAxis,
            YAxis,
            ZAxis,
            XYZ
        };

        public Transform mainCam;
        public bool reversedGraphic = false;
        public eAxisType axis = eAxisType.XYZ;

        // Use this for initialization
        void Start()
        {
            // Replaces any camera assigned in the inspector with the main camera.
            mainCam = Camera.main.transform;
            if(reversedGraphic)
            {
                Vector3 s = transform.localScale;
                transform.localScale = new Vector3(-s.x, s.y, s.z);
            }
        }

        void Update()
        {
            if (mainCam != null)
            {
                Vector3 lookTarget = mainCam.position;

                if (axis == eAxisType.XYZ)
                {
                    // keep xyz
                }
                if (axis == eAxisType.XAxis)
                {
                    // Setting one coordinate of the target to this object's own keeps the look
                    // direction perpendicular to that axis. For example, YAxis turns the object
                    // only about the vertical.
                    lookTarget.x = transform.position.x;
                }
                else if (axis == eAxisType.YAxis)
                {
                    lookTarget.y = transform.position.y;
                }
                else if (axis == eAxisType.ZAxis)
                {
                    lookTarget.z = transform.position.z;
                }

                transform.LookAt(lookTarget);
            }
        }
    }
}
