using System;

/// <summary>
/// 按系统时间的计时器: Start sets the end time, UpdateCurrentTime tells whether it is reached.
/// </summary>
public class DateTimeTimer
{
    public string name;
    TimeSpan span;
    DateTime endTime;

    public DateTimeTimer(string name, int s, int m, int h)
    {
        this.name = name;
        span = new TimeSpan(h, m, s);
    }

    public void Start()
    {
        endTime = DateTime.Now + span;
    }

    /// <summary>
    /// True once the time is up.
    /// </summary>
    public bool UpdateCurrentTime()
    {
        return DateTime.Now >= endTime;
    }

    /// <summary>
    /// 剩余时间
    /// </summary>
    public TimeSpan GetTimeSpan()
    {
        TimeSpan left = endTime - DateTime.Now;
        return left > TimeSpan.Zero ? left : TimeSpan.Zero;
    }
}
