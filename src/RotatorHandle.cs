/*
 * Lets the user drag across a collider named RotatorCollider to rotate the child transform around
 * this object's position, and can ease the child back to its starting rotation. On a press, Update
 * records the hit point. On each frame the button is held, it turns the vector from the center to
 * that point toward the vector to the current hit point, and slerps the child toward the result.
 * Reset starts ResetRoutine, and a new press stops it.
 */
using UnityEngine;
using System.Collections;

public class RotatorHandle : MonoBehaviour
{

	public Camera cam;
	public Transform child;

	Vector3 startPoint;
	Vector3 dragPoint;
	Quaternion origRot;

	bool mouseDown;

	Quaternion startRot;
	Quaternion targetRot;

	public RotateType type;
	Vector3 lastAxis;
	float lastAngularSpeed;
	float lastAngle;

	public float deceleration = 0.1f;

	// Use this for initialization
	void Start()
	{
        // This is the rotation that ResetRoutine returns to.
        origRot = child.transform.localRotation;
	}

	// Update is called once per frame
	void Update()
	{
        if (cam == null) {
            return;
        }
        

		if (Input.GetMouseButtonDown(0))
        {
            // Presses are ignored while a UI element is selected, so clicks on interface controls
            // do not start a drag.
            if(UnityEngine.EventSystems.EventSystem.current == null || UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == null) 
            {
                mouseDown = true;
                Ray p = cam.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 1000f));
                RaycastHit[] hits = Physics.RaycastAll(p);
                if (hits.Length > 0)
                {
                    if(hits[0].collider.name == "RotatorCollider")
                    {
                        startPoint = hits[0].point;
                    }
                }

                // Drag angles are applied on top of this rotation, so each drag continues from
                // where the last one left the child.
                startRot = child.localRotation;
                StopCoroutine("ResetRoutine");
            }

            
		} 
        else if (Input.GetMouseButtonUp(0))
		{
            if(mouseDown)
            {
                
                mouseDown = false;
                startPoint = transform.position;
                dragPoint = Vector3.zero;
                startRot = child.localRotation;
            }
		}

        if (mouseDown)
        {
            Vector3 center = transform.position;
            Ray p = cam.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 1000f));
            RaycastHit[] hits = Physics.RaycastAll(p);
            // Moving off the collider ends the drag the same way releasing the button does.
            if(hits.Length > 0 && hits[0].collider.name == "RotatorCollider")
            {
                dragPoint = hits[0].point;
                Vector3 axis = Vector3.zero;
                float angle = 0f;
                Vector3 startDir = startPoint - center;
                Vector3 dragDir = dragPoint - center;

                if (type == RotateType.ALL_XYZ)
                {
                    axis = Vector3.Cross(startDir, dragDir);
                    // Example: startDir (1,0,0) and dragDir (0,1,0) give axis (0,0,1) and +90
                    // degrees.
                    angle = Vector3.SignedAngle(startDir, dragDir, axis);
                }
                else
                {
                    if (type == RotateType.X_ONLY)
                    {
                        axis = Vector3.right;
                    }
                    else if (type == RotateType.Y_ONLY)
                    {
                        axis = Vector3.up;
                    }
                    else if (type == RotateType.Z_ONLY)
                    {
                        axis = Vector3.forward;
                    }

                    // Projecting onto the plane perpendicular to the fixed axis keeps only the
                    // part of the motion that turns around that axis.
                    Vector3 startProj = Vector3.ProjectOnPlane(startDir, axis);
                    Vector3 dragProj = Vector3.ProjectOnPlane(dragDir, axis);
                    angle = Vector3.SignedAngle(startProj, dragProj, axis);
                }

                Debug.Log("axis = " + axis);
                Debug.Log(angle + " degrees");
                targetRot = Quaternion.AngleAxis(angle, axis) * startRot;

                
                lastAxis = axis;
                // This is degrees per second since the previous frame; going from 30 to 33 degrees
                // in 0.02 s gives 150.
                lastAngularSpeed = (angle - lastAngle) / Time.deltaTime;
                lastAngle = angle;

                // The factor deltaTime*15 is about 0.25 at 60 fps, so the child closes roughly a
                // quarter of the remaining gap each frame instead of snapping.
                child.localRotation = Quaternion.Slerp(child.localRotation, targetRot, Time.deltaTime * 15f);
            }
            else
            {
                mouseDown = false;
                startPoint = transform.position;
                dragPoint = Vector3.zero;
                startRot = child.localRotation;
            }
        }	
	}

	public void Reset()
	{
		StopCoroutine("ResetRoutine");
		// Starting the coroutine by its string name is what lets StopCoroutine("ResetRoutine")
		// cancel it, both here and on a new press.
		StartCoroutine("ResetRoutine");
	}

	IEnumerator ResetRoutine()
	{
		float startTime = Time.time;
		float duration = 1f;
		float ease = 0f;
		Quaternion childStartRot = child.localRotation;
		while (Time.time - startTime < duration)
		{
			ease = Easing.QuadEaseInOut(Time.time - startTime, 0, 1, duration);
			child.localRotation = Quaternion.Slerp(childStartRot, origRot, ease);
			yield return new WaitForEndOfFrame();
		}
		// Sets the exact end rotation, because the last eased frame can stop short of it.
		child.localRotation = origRot;
		
	}
}
