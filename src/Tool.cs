using System;
using System.Collections;
using UnityEngine;

public static class Tool
{
    /// <summary>
    /// 当前的安卓Activity (RangersAppLog keeps it)
    /// </summary>
    public static AndroidJavaObject GetActivity()
    {
        return RangersAppLog.GetActivity();
    }

    /// <summary>
    /// 延迟time秒执行action (run it with StartCoroutine)
    /// </summary>
    public static IEnumerator DelayedAction(Action action, float time)
    {
        yield return new WaitForSeconds(time);
        action?.Invoke();
    }

    /// <summary>
    /// 延迟time秒显示go
    /// </summary>
    public static IEnumerator DelayedOpenGo(GameObject go, float time)
    {
        yield return new WaitForSeconds(time);
        go.SetActive(true);
    }

    /// <summary>
    /// 服务器时间戳(秒)转本地时间
    /// </summary>
    public static DateTime ConvertLongToDateTime(long time)
    {
        return DateTimeOffset.FromUnixTimeSeconds(time).LocalDateTime;
    }

    /// <summary>
    /// 红包币换算成元: 10000 to 1 yuan, truncated to two decimals (12345 gives 1.23).
    /// </summary>
    public static float ConvertRMB(int hb)
    {
        return Mathf.Floor((float)(hb * 0.0001) * 100) / 100;
    }

    public static string GetAppDevice_id()
    {
        return GetActivity().Call<string>("GetAppDevice_id");
    }

    public static string GetAppImei_id()
    {
        return GetActivity().Call<string>("GetAppImei_id");
    }

    public static string GetAppImei1_id()
    {
        return GetActivity().Call<string>("GetAppImei1_id");
    }

    public static string GetAppOaid()
    {
        return GetActivity().Call<string>("GetAppOaid");
    }

    public static string GetChannelName()
    {
        return GetActivity().Call<string>("GetChannelName");
    }

    /// <summary>
    /// 区间内的随机值 (x to y)
    /// </summary>
    public static float Range(this Vector2 range)
    {
        return UnityEngine.Random.Range(range.x, range.y);
    }
}
