/*
 * Runs lists of UnityEvents after per-entry delays. An ARTrigger hands its OnEnabledTriggers or
 * OnDisabledTriggers list to the scene's AREventsListener whenever its object is enabled or
 * disabled, and the listener starts one coroutine per entry. A separate listener component checks
 * its camera's field of view each frame and invokes OnInitialized once the value is no longer 61.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[System.Serializable]
public class DelayableTrigger{
    public UnityEvent action;
    public float delay;
}

public class ARTrigger : MonoBehaviour
{
    public List<DelayableTrigger> OnEnabledTriggers;
    public List<DelayableTrigger> OnDisabledTriggers;

    void OnEnable()
    {
        // Needs an AREventsListener in the loaded scene; otherwise Instance is null and this call
        // throws.
        AREventsListener.Instance.InvokeTriggers(OnEnabledTriggers);
    }

    void OnDisable()
    {
        AREventsListener.Instance.InvokeTriggers(OnDisabledTriggers);
    }
}

public class EasyARInitListener : MonoBehaviour
{
    public Camera cam;
    float origFov;

    public UnityEvent OnInitialized;

    void Awake()
    {
        origFov = cam.fieldOfView;
    }

    IEnumerator Start()
    {
        while(cam.fieldOfView == 61f)
        {
            Debug.Log("-->" +cam.fieldOfView);
            yield return new WaitForEndOfFrame();
        }
        OnInitialized.Invoke();
    }
}

public class AREventsListener : MonoBehaviour
{
    private static AREventsListener _instance;
    public static AREventsListener Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<AREventsListener>();
            }
            return _instance;
        }
    }

    public void InvokeTriggers(List<DelayableTrigger> triggerList)
    {
        // Cancels every pending delayed action, including ones started by other ARTriggers, so
        // enabling right after disabling drops any disable actions still waiting.
        StopAllCoroutines();
        foreach (DelayableTrigger action in triggerList)
        {

            StartCoroutine(WaitAndInvokeInternal(action.delay, () =>
            {
                action.action.Invoke();
            }));
        }
    }

    private IEnumerator WaitAndInvokeInternal(float delay, UnityAction action)
    {
        yield return new WaitForSeconds(delay);
        action.Invoke();
    }
}
