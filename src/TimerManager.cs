/*
 * Runs named callbacks once after a delay or repeatedly at an interval, measured on Time.time. Add
 * makes one hidden runner that survives scene loads, and stores the Timer under its name,
 * replacing any earlier one. The runner's Update calls each due callback with null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Named timers on game time. A hidden runner object ticks them each frame; adding a timer under a
/// name that is already running replaces it.
/// </summary>
public class TimerManager : MonoBehaviour
{
    class Timer
    {
        public float interval;
        public float next;
        public bool repeat;
        public Action<object[]> callback;
    }

    static readonly Dictionary<string, Timer> timers = new Dictionary<string, Timer>();
    static TimerManager runner;

    static void Add(string name, float time, Action<object[]> callback, bool repeat)
    {
        if (runner == null)
        {
            GameObject go = new GameObject("TimerManager");
            DontDestroyOnLoad(go);
            runner = go.AddComponent<TimerManager>();
        }
        timers[name] = new Timer { interval = time, next = Time.time + time, repeat = repeat, callback = callback };
    }

    public static void AddDelayTimer(string name, float delay, Action<object[]> callback)
    {
        Add(name, delay, callback, false);
    }

    public static void AddTimerRepeat(string name, float interval, Action<object[]> callback)
    {
        Add(name, interval, callback, true);
    }

    public static void Destroy(string name)
    {
        timers.Remove(name);
    }

    public static bool IsHaveTimer(string name)
    {
        return timers.ContainsKey(name);
    }

    void Update()
    {
        // A copy is walked so that callbacks can add or remove timers; entries removed or replaced
        // meanwhile fail the identity check and are skipped.
        foreach (KeyValuePair<string, Timer> pair in new List<KeyValuePair<string, Timer>>(timers))
        {
            Timer timer = pair.Value;
            Timer current;
            if (!timers.TryGetValue(pair.Key, out current) || current != timer || Time.time < timer.next)
                continue;
            // next grows by interval instead of restarting from now, so a late repeat fires once a
            // frame until it catches up; a one-shot is removed before its call.
            if (timer.repeat)
                timer.next += timer.interval;
            else
                timers.Remove(pair.Key);
            timer.callback(null);
        }
    }
}
