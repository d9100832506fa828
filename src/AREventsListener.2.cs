using UnityEngine.Events;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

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
        // Cancels triggers still waiting from an earlier call, so only the latest list fires.
        StopAllCoroutines();
        foreach (DelayableTrigger action in triggerList)
        {

            // Delays run in parallel, each counted from this call, not chained.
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
