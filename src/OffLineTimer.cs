using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

/// <summary>
/// 网络时间 and 离线收益: remembers when the game last ran and at start offers the gold earned while
/// away in OffLineEarningsPanel.
/// </summary>
public class OffLineTimer : UnityDoDesSingle<OffLineTimer>
{
    [Serializable]
    public class WebTime
    {
        public string sysTime2;
    }

    /// <summary>
    /// 每分钟离线金币 / 离线金币上限
    /// </summary>
    public static float OffLineGoldPerMinute = 1;
    public static int OffLineMaxGold = 300;

    const string LastTimeKey = "OffLineLastTime";

    /// <summary>
    /// 启动时: pays out the time since the last run, then remembers the running time every second.
    /// </summary>
    public void Init()
    {
        StartCoroutine(GetCurrtime(now =>
        {
            string last = PlayerPrefs.GetString(LastTimeKey, null);
            if (!string.IsNullOrEmpty(last))
            {
                int gold = Math.Min((int)(now.Subtract(Convert.ToDateTime(last)).TotalMinutes * OffLineGoldPerMinute), OffLineMaxGold);
                if (gold > 0)
                {
                    UnityDoDesSingle<UIManager>.Get.OpenUI<OffLineEarningsPanel>(new OffLineEarningsData { gold = gold });
                }
            }
            StartCoroutine(Remember(now));
        }));
    }

    IEnumerator Remember(DateTime start)
    {
        float startTime = Time.time;
        while (true)
        {
            PlayerPrefs.SetString(LastTimeKey, start.AddSeconds(Time.time - startTime).ToString());
            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// 获取网络时间: the time service first, then the Date header of a web page, else the device's time.
    /// </summary>
    public IEnumerator GetCurrtime(Action<DateTime> action)
    {
        WWW www = new WWW("http://quan.suning.com/getSysTime.do");
        yield return www;
        string sysTime = null;
        try
        {
            sysTime = JsonUtility.FromJson<WebTime>(www.text).sysTime2;
        }
        catch (Exception)
        {
        }
        DateTime currtime;
        if (!DateTime.TryParse(sysTime, out currtime))
        {
            //出错了获取百度的网页时间
            WWW baiduwww = new WWW("https://www.baidu.com");
            yield return baiduwww;
            string date;
            currtime = string.IsNullOrEmpty(baiduwww.error) && baiduwww.responseHeaders.TryGetValue("DATE", out date) ? GMT2Local(date) : DateTime.Now;
        }
        action?.Invoke(currtime);
    }

    /// <summary>
    /// HTTP 的 GMT 时间 (e.g. "Sun, 13 Dec 2026 16:10:00 GMT") 转本地时间
    /// </summary>
    public static DateTime GMT2Local(string gmt)
    {
        return DateTime.ParseExact(gmt, "r", CultureInfo.InvariantCulture).ToLocalTime();
    }
}
