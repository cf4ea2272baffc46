using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Named countdowns to a Unix end time (seconds). Each frame a timer reports the whole seconds
/// left when they change, and at zero it is removed and its end callback runs. The seconds left
/// are taken from the clock when the timer is set, then counted down on the player's time.
/// </summary>
public class CoolDownTimer : MonoBehaviour
{
    public static CoolDownTimer instance;

    public delegate void ValueChange(int time, string name);
    public delegate void CoolDownEnd(string name);

    class TimerInfo
    {
        public double secondsAtStart;
        public float startTime;
        public int lastValue = -1;
        public ValueChange onValueChange;
        public CoolDownEnd onEnd;
    }

    Dictionary<string, TimerInfo> timerDict = new Dictionary<string, TimerInfo>();

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Sets (or replaces) the timer called name, ending at endTime in Unix seconds.
    /// </summary>
    public void setCoolDownTimer(string name, int endTime, ValueChange onValueChange, CoolDownEnd onEnd)
    {
        TimerInfo info = new TimerInfo();
        info.secondsAtStart = endTime - (System.DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalSeconds;
        info.startTime = Time.realtimeSinceStartup;
        info.onValueChange = onValueChange;
        info.onEnd = onEnd;
        timerDict[name] = info;
    }

    public void removeTimer(string name)
    {
        timerDict.Remove(name);
    }

    void Update()
    {
        // Callbacks may remove or set timers, so the keys are copied first.
        foreach (string name in new List<string>(timerDict.Keys))
        {
            TimerInfo info;
            if (!timerDict.TryGetValue(name, out info))
            {
                continue;
            }
            double left = info.secondsAtStart - (Time.realtimeSinceStartup - info.startTime);
            if (left <= 0)
            {
                timerDict.Remove(name);
                if (info.onEnd != null)
                {
                    info.onEnd(name);
                }
                continue;
            }
            int value = (int)System.Math.Ceiling(left);
            if (value != info.lastValue)
            {
                info.lastValue = value;
                if (info.onValueChange != null)
                {
                    info.onValueChange(value, name);
                }
            }
        }
    }
}
