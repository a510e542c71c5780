/*
 * Keeps callbacks with due times taken from Time.time and, each frame, removes and runs the ones
 * that are due; Init must run before StartTimer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs actions once their seconds have passed.
/// </summary>
public class TimerUtil : MonoBehaviour
{
    private class Timer
    {
        public float time;
        public Action callback;
    }

    private List<Timer> m_Timers;

    public void Init()
    {
        m_Timers = new List<Timer>();
    }

    public void StartTimer(int time, Action callback)
    {
        // Only whole seconds are accepted; a time of 0 or less runs on the next Update.
        m_Timers.Add(new Timer { time = Time.time + time, callback = callback });
    }

    void Update()
    {
        if (m_Timers == null)
        {
            return;
        }
        // The copy lets callbacks start or remove timers during the loop; timers they add run no
        // sooner than the next frame.
        foreach (Timer timer in m_Timers.ToArray())
        {
            if (Time.time >= timer.time)
            {
                m_Timers.Remove(timer);
                timer.callback();
            }
        }
    }
}
