/*
 * Picks the reward amount for each gold or green energy pickup from per-pickup tables of integer
 * ranges. There are four tables, a new-user one and an old-user one for each kind, each with 31
 * built-in entries that InitConfigData can replace from config strings. A PlayerPrefs counter for
 * each kind advances on every pickup and selects the table entry, sticking at the last entry once
 * the table has been passed. The amount is a random integer in that entry's range times
 * GameManager.GetCoinFactor(), and a GameManager.createDay above 1 switches both kinds to the
 * old-user tables.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// 收集棋盘价格
/// </summary>
public class GatherPrice : MonoBehaviour
{
    /// <summary>
    /// 新用户金色配置
    /// </summary>
    public static List<Vector2Int> newRoldenPriceConfig = new List<Vector2Int>
    {
        new Vector2Int(15,25),
        new Vector2Int(15,25),
        new Vector2Int(15,25),
        new Vector2Int(15,25),
        new Vector2Int(15,25),
        new Vector2Int(15,25),
        new Vector2Int(15,25),
        new Vector2Int(15,25),
        new Vector2Int(15,25),
        new Vector2Int(15,25),
        new Vector2Int(10,20),
        new Vector2Int(10,20),
        new Vector2Int(10,20),
        new Vector2Int(10,20),
        new Vector2Int(10,20),
        new Vector2Int(10,20),
        new Vector2Int(10,20),
        new Vector2Int(10,20),
        new Vector2Int(10,20),
        new Vector2Int(10,20),
        new Vector2Int(10,20),
        new Vector2Int(10,20),
        new Vector2Int(10,20),
        new Vector2Int(10,20),
        new Vector2Int(10,20),
        new Vector2Int(10,20),
        new Vector2Int(10,20),
        new Vector2Int(10,20),
        new Vector2Int(10,20),
        new Vector2Int(10,20),
        new Vector2Int(5,15)
    };
    /// <summary>
    /// 老用户金色配置
    /// </summary>
    public static List<Vector2Int> oldRoldenPriceConfig = new List<Vector2Int>
    {
        new Vector2Int(10,20),
        new Vector2Int(10,20),
        new Vector2Int(10,20),
        new Vector2Int(10,20),
        new Vector2Int(10,20),
        new Vector2Int(10,20),
        new Vector2Int(10,20),
        new Vector2Int(10,20),
        new Vector2Int(10,20),
        new Vector2Int(10,20),
        new Vector2Int(5,15),
        new Vector2Int(5,15),
        new Vector2Int(5,15),
        new Vector2Int(5,15),
        new Vector2Int(5,15),
        new Vector2Int(5,15),
        new Vector2Int(5,15),
        new Vector2Int(5,15),
        new Vector2Int(5,15),
        new Vector2Int(5,15),
        new Vector2Int(5,15),
        new Vector2Int(5,15),
        new Vector2Int(5,15),
        new Vector2Int(5,15),
        new Vector2Int(5,15),
        new Vector2Int(5,15),
        new Vector2Int(5,15),
        new Vector2Int(5,15),
        new Vector2Int(5,15),
        new Vector2Int(5,15),
        new Vector2Int(1,10)
    };
    /// <summary>
    /// 新用户普通配置
    /// </summary>
    public static List<Vector2Int> newGreenPriceConfig = new List<Vector2Int>
    {
        new Vector2Int(10,15),
        new Vector2Int(10,15),
        new Vector2Int(10,15),
        new Vector2Int(10,15),
        new Vector2Int(10,15),
        new Vector2Int(10,15),
        new Vector2Int(10,15),
        new Vector2Int(10,15),
        new Vector2Int(10,15),
        new Vector2Int(10,15),
        new Vector2Int(5,10),
        new Vector2Int(5,10),
        new Vector2Int(5,10),
        new Vector2Int(5,10),
        new Vector2Int(5,10),
        new Vector2Int(5,10),
        new Vector2Int(5,10),
        new Vector2Int(5,10),
        new Vector2Int(5,10),
        new Vector2Int(5,10),
        new Vector2Int(5,10),
        new Vector2Int(5,10),
        new Vector2Int(5,10),
        new Vector2Int(5,10),
        new Vector2Int(5,10),
        new Vector2Int(5,10),
        new Vector2Int(5,10),
        new Vector2Int(5,10),
        new Vector2Int(5,10),
        new Vector2Int(5,10),
        new Vector2Int(3,7)
    };
    /// <summary>
    /// 老用户普通配置
    /// </summary>
    public static List<Vector2Int> oldGreenPriceConfig = new List<Vector2Int>
    {
        new Vector2Int(10,15),
        new Vector2Int(10,15),
        new Vector2Int(10,15),
        new Vector2Int(10,15),
        new Vector2Int(10,15),
        new Vector2Int(5,10),
        new Vector2Int(5,10),
        new Vector2Int(5,10),
        new Vector2Int(5,10),
        new Vector2Int(5,10),
        new Vector2Int(5,10),
        new Vector2Int(5,10),
        new Vector2Int(5,10),
        new Vector2Int(5,10),
        new Vector2Int(5,10),
        new Vector2Int(5,10),
        new Vector2Int(5,10),
        new Vector2Int(5,10),
        new Vector2Int(5,10),
        new Vector2Int(5,10),
        new Vector2Int(3,5),
        new Vector2Int(3,5),
        new Vector2Int(3,5),
        new Vector2Int(3,5),
        new Vector2Int(3,5),
        new Vector2Int(3,5),
        new Vector2Int(3,5),
        new Vector2Int(3,5),
        new Vector2Int(3,5),
        new Vector2Int(3,5),
        new Vector2Int(2,5)
    };
    /// <summary>
    /// Reads four keys, each in its own try, so one malformed or missing key resets only that table
    /// and the others keep their parsed values.
    /// </summary>
    [InitConfig]
    public static void InitConfigData(LitJson.JsonData jsonData)
    {
        try
        {
            // Format "15-25,15-25,..."; the field is assigned only after parse returns, so a
            // thrown error leaves no half-filled table.
            newRoldenPriceConfig = parse(jsonData["newRoldenPriceConfig"].ToString(), out string des);
        }
        catch (Exception ex)
        {
            Debug.LogError("解析新用户金色能量奖励配置失败--" + ex);
            // Fallback equal to this table's built-in default, including its 31-entry length.
            newRoldenPriceConfig = new List<Vector2Int>
            {
                new Vector2Int(15,25),
                new Vector2Int(15,25),
                new Vector2Int(15,25),
                new Vector2Int(15,25),
                new Vector2Int(15,25),
                new Vector2Int(15,25),
                new Vector2Int(15,25),
                new Vector2Int(15,25),
                new Vector2Int(15,25),
                new Vector2Int(15,25),
                new Vector2Int(10,20),
                new Vector2Int(10,20),
                new Vector2Int(10,20),
                new Vector2Int(10,20),
                new Vector2Int(10,20),
                new Vector2Int(10,20),
                new Vector2Int(10,20),
                new Vector2Int(10,20),
                new Vector2Int(10,20),
                new Vector2Int(10,20),
                new Vector2Int(10,20),
                new Vector2Int(10,20),
                new Vector2Int(10,20),
                new Vector2Int(10,20),
                new Vector2Int(10,20),
                new Vector2Int(10,20),
                new Vector2Int(10,20),
                new Vector2Int(10,20),
                new Vector2Int(10,20),
                new Vector2Int(10,20),
                new Vector2Int(5,15)
            };
        }
        try
        {
            // Same format as the new-user gold key; this table is used once createDay is above 1.
            oldRoldenPriceConfig = parse(jsonData["oldRoldenPriceConfig"].ToString(), out string des);
        }
        catch (Exception ex)
        {
            Debug.LogError("解析老用户金色能量奖励配置失败--" + ex);
            // Restores the old-user gold defaults: ten 10-20 entries, twenty 5-15 entries, then
            // 1-10.
            oldRoldenPriceConfig = new List<Vector2Int> {
                new Vector2Int(10,20),
                new Vector2Int(10,20),
                new Vector2Int(10,20),
                new Vector2Int(10,20),
                new Vector2Int(10,20),
                new Vector2Int(10,20),
                new Vector2Int(10,20),
                new Vector2Int(10,20),
                new Vector2Int(10,20),
                new Vector2Int(10,20),
                new Vector2Int(5,15),
                new Vector2Int(5,15),
                new Vector2Int(5,15),
                new Vector2Int(5,15),
                new Vector2Int(5,15),
                new Vector2Int(5,15),
                new Vector2Int(5,15),
                new Vector2Int(5,15),
                new Vector2Int(5,15),
                new Vector2Int(5,15),
                new Vector2Int(5,15),
                new Vector2Int(5,15),
                new Vector2Int(5,15),
                new Vector2Int(5,15),
                new Vector2Int(5,15),
                new Vector2Int(5,15),
                new Vector2Int(5,15),
                new Vector2Int(5,15),
                new Vector2Int(5,15),
                new Vector2Int(5,15),
                new Vector2Int(1,10),
            };
        }
        try
        {
            // Green table for new users, read in the same comma and dash format.
            newGreenPriceConfig = parse(jsonData["newGreenPriceConfig"].ToString(), out string des);
        }
        catch (Exception ex)
        {
            Debug.LogError("解析新用户普通能量奖励配置失败--" + ex);
            // Restores the defaults: ten 10-15 entries, twenty 5-10 entries, then 3-7.
            newGreenPriceConfig = new List<Vector2Int>
                {
                new Vector2Int(10,15),
                new Vector2Int(10,15),
                new Vector2Int(10,15),
                new Vector2Int(10,15),
                new Vector2Int(10,15),
                new Vector2Int(10,15),
                new Vector2Int(10,15),
                new Vector2Int(10,15),
                new Vector2Int(10,15),
                new Vector2Int(10,15),
                new Vector2Int(5,10),
                new Vector2Int(5,10),
                new Vector2Int(5,10),
                new Vector2Int(5,10),
                new Vector2Int(5,10),
                new Vector2Int(5,10),
                new Vector2Int(5,10),
                new Vector2Int(5,10),
                new Vector2Int(5,10),
                new Vector2Int(5,10),
                new Vector2Int(5,10),
                new Vector2Int(5,10),
                new Vector2Int(5,10),
                new Vector2Int(5,10),
                new Vector2Int(5,10),
                new Vector2Int(5,10),
                new Vector2Int(5,10),
                new Vector2Int(5,10),
                new Vector2Int(5,10),
                new Vector2Int(5,10),
                new Vector2Int(3,7),
                };
        }
        try
        {
            // Green table used once createDay is above 1.
            oldGreenPriceConfig = parse(jsonData["oldGreenPriceConfig"].ToString(), out string des);
        }
        catch (Exception ex)
        {
            Debug.LogError("解析老用户普通能量奖励配置失败--" + ex);
            // Restores the defaults: five 10-15 entries, fifteen 5-10 entries, ten 3-5 entries,
            // then 2-5.
            oldGreenPriceConfig = new List<Vector2Int>
                {
                    new Vector2Int(10,15),
                    new Vector2Int(10,15),
                    new Vector2Int(10,15),
                    new Vector2Int(10,15),
                    new Vector2Int(10,15),
                    new Vector2Int(5,10),
                    new Vector2Int(5,10),
                    new Vector2Int(5,10),
                    new Vector2Int(5,10),
                    new Vector2Int(5,10),
                    new Vector2Int(5,10),
                    new Vector2Int(5,10),
                    new Vector2Int(5,10),
                    new Vector2Int(5,10),
                    new Vector2Int(5,10),
                    new Vector2Int(5,10),
                    new Vector2Int(5,10),
                    new Vector2Int(5,10),
                    new Vector2Int(5,10),
                    new Vector2Int(5,10),
                    new Vector2Int(3,5),
                    new Vector2Int(3,5),
                    new Vector2Int(3,5),
                    new Vector2Int(3,5),
                    new Vector2Int(3,5),
                    new Vector2Int(3,5),
                    new Vector2Int(3,5),
                    new Vector2Int(3,5),
                    new Vector2Int(3,5),
                    new Vector2Int(3,5),
                    new Vector2Int(2,5),
                };
        }
    }


    /// <summary>
    /// Turns "a-b,c-d" into one Vector2Int per comma item, with a as x and b as y.
    /// </summary>
    static List<Vector2Int> parse(string data, out string des)
    {
        StringBuilder sb = new StringBuilder();
        List<Vector2Int> res = new List<Vector2Int>();
        // An empty string still yields one empty item, so int.Parse throws and the caller's
        // fallback applies; a trailing comma fails the same way.
        string[] arr = data.Split(',');
        foreach(var item in arr)
        {
            // An item without '-' leaves pr with one element, so pr[1] throws; in an item like
            // "1-2-3" only the first two parts are read.
            string[] pr = item.Split('-');
            res.Add(new Vector2Int(int.Parse(pr[0]), int.Parse(pr[1])));
            sb.Append($"new Vector2Int({int.Parse(pr[0])},{int.Parse(pr[1])}),");
        }
        des = sb.ToString();
        return res;
    }


    /// <summary>
    /// Count of gold pickups so far, kept in PlayerPrefs; GetRoldenPrice raises it before use, so 0
    /// means none yet.
    /// </summary>
    public static int RoldenIndex
    {
        get
        {
            return PlayerPrefs.GetInt("RoldenIndex", 0);
        }
        set
        {
            PlayerPrefs.SetInt("RoldenIndex", value);
        }
    }

    /// <summary>
    /// Same kind of counter for green pickups, read and raised by GetGreenPrice.
    /// </summary>
    public static int GreenIndex
    {
        get
        {
            return PlayerPrefs.GetInt("GreenIndex", 0);
        }
        set
        {
            PlayerPrefs.SetInt("GreenIndex", value);
        }
    }

    /// <summary>
    /// 获得一次金色能量--返回对应金额
    /// </summary>
    /// <returns></returns>
    public static float GetRoldenPrice()
    {
        // Increment first, so the first pickup has counter 1 and reads entry 0.
        RoldenIndex++;
        // The same createDay test chooses both the length here and the table below, so the clamped
        // index fits the table it reads.
        int count = GameManager.createDay > 1 ? oldRoldenPriceConfig.Count : newRoldenPriceConfig.Count;
        // Clamps to the last entry: with 31 entries, the 40th pickup gives min(40,31)-1 = 30.
        int index = (RoldenIndex > count ? count : RoldenIndex) - 1;
        Vector2Int price = GameManager.createDay > 1 ? oldRoldenPriceConfig[index] : newRoldenPriceConfig[index];
        // The int overload of Random.Range excludes the upper bound, so an entry of 15-25 yields
        // 15 to 24 before the coin factor is applied.
        return UnityEngine.Random.Range(price.x, price.y) * GameManager.GetCoinFactor();
    }

    /// <summary>
    /// 获得一次普通能量--返回对应金额
    /// </summary>
    /// <returns></returns>
    public static float GetGreenPrice()
    {
        // Same steps as GetRoldenPrice with the green counter and tables; the third new-user
        // pickup reads entry 2, range 10-15, which gives 10 to 14.
        GreenIndex++;
        int count = GameManager.createDay > 1 ? oldGreenPriceConfig.Count : newGreenPriceConfig.Count;
        // In the old-user green table the 21st pickup reaches the 3-5 entries, and every pickup
        // from the 31st on uses the 2-5 entry.
        int index = (GreenIndex > count ? count : GreenIndex) - 1;
        Vector2Int price = GameManager.createDay > 1 ? oldGreenPriceConfig[index] : newGreenPriceConfig[index];
        return UnityEngine.Random.Range(price.x, price.y) * GameManager.GetCoinFactor();
    }
}
