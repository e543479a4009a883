using UnityEngine;

/// <summary>
/// 倒计时 on game time: it can pause, continue and start over; with autoCycle it starts over by
/// itself when it runs out.
/// </summary>
public class CountDownTimer
{
    float duration;
    bool autoCycle;
    bool isPause;
    float passTime;
    float lastTime;

    public CountDownTimer(float duration, bool autoCycle = false, bool autoStart = true)
    {
        this.duration = duration;
        this.autoCycle = autoCycle;
        Reset();
        isPause = !autoStart;
    }

    void UpdateTime()
    {
        if (!isPause)
        {
            passTime += Time.time - lastTime;
            if (autoCycle && passTime >= duration && duration > 0)
            {
                passTime %= duration;
            }
        }
        lastTime = Time.time;
    }

    /// <summary>
    /// 剩余秒数
    /// </summary>
    public float GetTime()
    {
        UpdateTime();
        return Mathf.Max(0, duration - passTime);
    }

    /// <summary>
    /// 已过的比例, 1 once it has run out
    /// </summary>
    public float GetPercent()
    {
        UpdateTime();
        return duration > 0 ? Mathf.Clamp01(passTime / duration) : 1;
    }

    public void Pause()
    {
        UpdateTime();
        isPause = true;
    }

    public void Continue()
    {
        UpdateTime();
        isPause = false;
    }

    /// <summary>
    /// 重新开始计时 (a paused timer stays paused)
    /// </summary>
    public void Reset()
    {
        passTime = 0;
        lastTime = Time.time;
    }
}
