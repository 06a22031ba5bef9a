/*
 * Counts elapsed seconds from StartTimer while not paused; UpdateTime subtracts a bonus from the
 * count without going below zero, and GetFormatedTime renders it as minutes and seconds.
 */
using UnityEngine;
using System;

public class TimeManager : MonoBehaviour
{
    private float currentTime;
    private bool startCounting=false;
    private bool isPause=false;

    void Update()
    {
        if(startCounting&&!isPause)currentTime += Time.deltaTime;
    }

    public void UpdateTime(float value)
    {
        currentTime -= value;
        if (currentTime < 0)
        {
            currentTime = 0;
        }
    }

    public void ResetTimer()
    {
        currentTime = 0;
        StopTimer();
    }

    public void StartTimer()
    {
        currentTime = 0;
        startCounting = true;
    }

    public void PauseTimer()
    {
        isPause = true;
    }

    public void ResumeTimer()
    {
        isPause = false;
    }

    public void StopTimer()
    {
        startCounting = false;
    }


    public float GetFloatTime()
    {
        return currentTime;
    }

    /// <summary>
    /// -1 means the running count. Only the minutes and seconds components are shown, so 75 s gives
    /// 01:15 and 3725 s gives 02:05, the hour dropped.
    /// </summary>
    public string GetFormatedTime(float timeInSeconds=-1)
    {
        TimeSpan t;
        if (timeInSeconds == -1)
        {
            t = TimeSpan.FromSeconds(currentTime);
        }
        else
        {
            t = TimeSpan.FromSeconds(timeInSeconds);
        }
        return string.Format("{0:D2}:{1:D2}", t.Minutes, t.Seconds);
    }
}
