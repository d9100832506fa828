using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class ARTests : SceneTest
{
    /// <summary>
    /// A trigger that appends its entry to the log when its action runs after the delay.
    /// </summary>
    static DelayableTrigger Delayed(float delay, List<string> log, string entry)
    {
        var trigger = new DelayableTrigger { action = new UnityEvent(), delay = delay };
        trigger.action.AddListener(() => log.Add(entry));
        return trigger;
    }

    [Fact]
    public void EnabledTriggersRunAfterTheirOwnDelaysAndDisablingCancelsThoseWaiting()
    {
        new GameObject("AR Events").AddComponent<AREventsListener>();
        var log = new List<string>();
        var target = Inactive("Target");
        var trigger = target.AddComponent<ARTrigger>();
        trigger.OnEnabledTriggers.Add(Delayed(0.5f, log, "a"));
        trigger.OnEnabledTriggers.Add(Delayed(1f, log, "b"));
        trigger.OnDisabledTriggers.Add(Delayed(0.2f, log, "off"));

        target.SetActive(true);
        // 0.45 s is short of a's 0.5 s delay; the next 0.1 s passes it.
        StandIn.Run(0.45f);
        Assert.Empty(log);
        StandIn.Run(0.1f);
        Assert.Equal(new[] { "a" }, log);
        // Both delays count from the enable: b is due at 1 s, not 1.5 s.
        StandIn.Run(0.5f);
        Assert.Equal(new[] { "a", "b" }, log);

        target.SetActive(false);
        StandIn.Run(0.3f);
        Assert.Equal(new[] { "a", "b", "off" }, log);

        // Disabled after 0.3 s, before a's 0.5 s: neither enabled trigger runs, and only the
        // disable trigger fires again.
        target.SetActive(true);
        StandIn.Run(0.3f);
        target.SetActive(false);
        StandIn.Run(1.5f);
        Assert.Equal(new[] { "a", "b", "off", "off" }, log);
    }

    [Fact]
    public void InitListenerSignalsOnceTheViewLeaves61AndNeverWhileItStays()
    {
        var cam = MainCamera(Vector3.zero);
        // While the view stays at 61 no signal comes; the change to 45 gives exactly one.
        cam.fieldOfView = 61;
        var go = Inactive("AR Init");
        var listener = go.AddComponent<EasyARInitListener>();
        listener.cam = cam;
        int signals = 0;
        listener.OnInitialized.AddListener(() => signals++);
        go.SetActive(true);

        StandIn.Run(1f);
        Assert.Equal(0, signals);
        cam.fieldOfView = 45;
        StandIn.Run(0.5f);
        Assert.Equal(1, signals);
    }
}
