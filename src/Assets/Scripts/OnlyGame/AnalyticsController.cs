/*
 * Fires the event configured on a sibling AnalyticsEventTracker once when the object starts, and
 * exposes that tracker statically.
 */
using UnityEngine.Analytics;
using UnityEngine;

public class AnalyticsController : MonoBehaviour
{
    /// <summary>
    /// Static, so it is shared by every instance and stays null until some instance's Start has
    /// run; UpdateTracker relies on it being set.
    /// </summary>
    public static AnalyticsEventTracker tracker;

    void Start()
    {
        tracker = GetComponent<AnalyticsEventTracker>();
        UpdateTracker("tits");
    }

    public void UpdateTracker(string ID)
    {
        tracker.TriggerEvent();
    }
}
