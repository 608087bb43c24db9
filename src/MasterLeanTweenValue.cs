/*
 * Counts a long from From to To over Time seconds and passes each value to the callback. The owner
 * must call Update every frame. It measures with Time.time, so it follows timeScale.
 */
using UnityEngine;
using System;

public class MasterLeanTweenValue
{
    public delegate void CallBack(long value);
    private CallBack Func = null;

    private long From = 0;
    private long To = 0;
    private float Time = 0;
    private float StartTime = 0;

    private bool IsStop = false;

    public MasterLeanTweenValue(CallBack func, long from, long to, float time)
    {
        Func = func;
        From = from;
        To = to;
        Time = time;
        StartTime = UnityEngine.Time.time;
    }

    private long Next(float percent)
    {
        // Linear interpolation truncated to long: From 0, To 100 and percent 0.505 give 50.
        return (long)(From + percent * (To - From));
    }

    public void Update()
    {
        if (IsStop == true) return;

        float percent = (UnityEngine.Time.time - StartTime) / Time;
        if (percent >= 1)
        {
            percent = 1;
            IsStop = true;
        }

        Func(Next(percent));
    }
}
