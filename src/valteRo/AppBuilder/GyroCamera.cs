/*
 * Rotates this transform to follow the device gyroscope, or mouse drags on devices without one.
 * Start enables the gyroscope and retries once per frame until it reports enabled. Only then does
 * it set initialized, which Update checks before doing anything.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace valteRo.AppBuilder {
    public class GyroCamera : MonoBehaviour
    {
        Quaternion initialRotation;
        Quaternion gyroInitialRotation;

        public Transform world;

        Vector3 euler;
        bool initialized;
        Vector3 lastMousePos;

        float mouseSensitivity = 2280;

        IEnumerator Start()
        {
            Debug.Log("Screen dpi = " + Screen.dpi);

            if (!SystemInfo.supportsGyroscope)
            {
                initialized = true;
                Debug.Log("device does not support gyro. use mouse instead");
                yield break;
            }

            lastMousePos = Input.mousePosition;

            while (!Input.gyro.enabled)
            {
                Input.gyro.enabled = true;
                // About sixty readings per second.
                Input.gyro.updateInterval = 0.0167f;
                yield return new WaitForEndOfFrame();
                gyroInitialRotation = Quaternion.identity;
                Debug.Log("initializing gyro");
                Input.gyro.enabled = true;
            }

            Debug.Log("gyro initialized: gyro: " + gyroInitialRotation.eulerAngles + ", compass: " + initialRotation.eulerAngles);

            initialized = true;
            yield break;
        }

        void Update()
        {
            if (!initialized) return;

            Quaternion q = transform.localRotation;

            if (SystemInfo.supportsGyroscope)
            {
                // Each frame replaces the rotation outright with the attitude placed between two
                // fixed rotations.
                q =  Quaternion.Euler(90f, -180f, 0f) * Input.gyro.attitude * Quaternion.Euler(0, 0, 180);
            }
            else if (EventSystem.current == null || EventSystem.current.currentSelectedGameObject == null)
            {
                // Mouse input is read only while no UI element is selected.
                if (Input.GetMouseButtonDown(0))
                {
                    lastMousePos = Input.mousePosition;
                }
                else if (Input.GetMouseButtonUp(0))
                {
                    lastMousePos = Input.mousePosition;
                }
                else if (Input.GetMouseButton(0))
                {
                    Vector3 diff = Input.mousePosition - lastMousePos;
                    // Dividing by dpi turns pixels into inches, so the same physical drag turns
                    // the view equally at any screen density.
                    diff /= Screen.dpi;
                    lastMousePos = Input.mousePosition;
                    // Vertical drag pitches and horizontal drag yaws. A 1-inch horizontal drag in
                    // a 0.016 s frame yaws by about 2280*0.016 = 36.5 degrees.
                    q = Quaternion.Euler(transform.localEulerAngles + mouseSensitivity * Time.deltaTime * new Vector3(diff.y, -diff.x, 0));
                }
            }
            transform.localRotation = q;
        }
    }
}
