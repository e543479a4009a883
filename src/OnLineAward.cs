using UnityEngine;

/// <summary>
/// 在线奖励: a claim is ready once the player has been online WaitTime seconds since the game
/// started or since the last claim; MaxNum claims a day, restored by the daily reset.
/// </summary>
public class OnLineAward : UnityDoDesSingle<OnLineAward>
{
    /// <summary>
    /// 每天可领取的次数 / 每次需要在线的秒数
    /// </summary>
    public static int MaxNum = 10;
    public static float WaitTime = 180;

    /// <summary>
    /// 距上次领取已在线的秒数
    /// </summary>
    float onlineTime;

    /// <summary>
    /// 今日已领取的次数
    /// </summary>
    static int GetNum
    {
        get => PlayerPrefs.GetInt("OnLineAwardGetNum", 0);
        set => PlayerPrefs.SetInt("OnLineAwardGetNum", value);
    }

    [DailyReset]
    public static void DailyReset()
    {
        GetNum = 0;
        UnityDoDesSingle<GameDataManager>.Get.OnlineRefView?.Invoke();
    }

    void Update()
    {
        onlineTime += Time.deltaTime;
    }

    /// <summary>
    /// 今日剩余次数
    /// </summary>
    public int GetresidueDegree()
    {
        return MaxNum - GetNum;
    }

    /// <summary>
    /// True when a claim is ready; otherwise countDown holds the seconds still to wait.
    /// </summary>
    public bool Refresh(out float countDown)
    {
        countDown = Mathf.Max(0, (float)System.Math.Ceiling(WaitTime - onlineTime));
        return countDown <= 0;
    }

    /// <summary>
    /// 领取: counts the claim and starts the next wait.
    /// </summary>
    public void Receive()
    {
        GetNum++;
        onlineTime = 0;
    }

    /// <summary>
    /// 距下次领取的秒数
    /// </summary>
    public float Init()
    {
        Refresh(out float countDown);
        return countDown;
    }
}
