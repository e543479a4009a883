/*
 * Shows a red-packet bubble button whose clicks are gated by a shared cooldown. A click opens the
 * award panel, and that panel's GetAction callback raises the persisted daily claim count and
 * starts a countdown. The countdown's length comes from the config tier that holds the new count.
 * Static fields hold the single end time and state, and Finish and StatrCountDown refresh every
 * registered instance together. Each instance's Update shows the remaining time and calls Finish
 * when it runs out, and InitConfig has to run before the first countdown because getCoolingTime
 * reads the parsed tiers.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BubbleHbItem : MonoBehaviour
{
    /// <summary>
    /// Every live instance registers here so one countdown state drives all bubble buttons. Entries
    /// are added in Awake and removed in OnDestroy.
    /// </summary>
    public static List<BubbleHbItem> BubbleHbItemGroup = new List<BubbleHbItem>();
    /// <summary>
    /// Cleared by StatrCountDown and set by Finish; Update only counts down while it is false.
    /// </summary>
    public static bool IsFinish = false;//当前是否弹出成功，可以领取红包
    /// <summary>
    /// Latch so Finish does its work once per countdown: several instances can reach zero in the
    /// same frame, and Start calls Finish on every new instance.
    /// </summary>
    public static bool isRunFinish = false;
    Button myButton;
    Text downtimeText;

    public static int GetBubbleHbNum
    {
        get
        {
            // Stored in PlayerPrefs, so the count survives restarts until DailyReset sets it back
            // to zero.
            return PlayerPrefs.GetInt($"GetBubbleHbNum", 0);
        }
        set
        {
            PlayerPrefs.SetInt($"GetBubbleHbNum", value);
        }
    }

    /// <summary>
    /// 倒计时结束时间
    /// </summary>
    public static DateTime finshTimeStr;

    [DailyReset]
    public static void DailyReset()
    {
        GetBubbleHbNum = 0;
    }

    [InitConfig]
    public static void InitConfig(JsonData jsonData)
    {
        // Expects comma-separated entries like "0-10:5" (min, max, cooling seconds); splitting on
        // both '-' and ':' gives ["0","10","5"].
        string[] arr = jsonData["bubbleHbConfigModels"].ToString().Split(',');
        bubbleHbConfigModels = new List<BubbleHbConfigModel>();
        try
        {
            string str = "";
            foreach (var item in arr)
            {
                string[] arr2 = item.Split(new char[2] { '-', ':' });
                var model = new BubbleHbConfigModel
                {
                    min = int.Parse(arr2[0]),
                    max = int.Parse(arr2[1]),
                    coolingTime = int.Parse(arr2[2]),
                };
                bubbleHbConfigModels.Add(model);
                str += $"{model.min}到{model.max}个气泡红包内间隔{model.coolingTime}秒\n";
            }
            UnityEngine.Debug.Log("解析气泡红包间隔时间数据成功--\n" + str);
        }
        catch (Exception ex)
        {
            Debug.LogError("解析气泡红包间隔时间数据错误--" + ex);
            // Any parse error discards the partly parsed tiers and leaves one tier where counts 0
            // to 9 wait 5 seconds; since it is also the last tier, larger counts wait 5 seconds
            // too.
            bubbleHbConfigModels = new List<BubbleHbConfigModel>
            {
                new BubbleHbConfigModel
                {
                    min = 0,
                    max = 10,
                    coolingTime = 5
                }
            };
        }
    }
    static List<BubbleHbConfigModel> bubbleHbConfigModels;


    public class BubbleHbConfigModel
    {
        public int min;
        public int max;
        public int coolingTime;
        public bool isContain(int num)
        {
            // Half-open range: with min 0 and max 10, a count of 10 falls to the next tier.
            return num >= min && num < max;
        }
    }

    private void Awake()
    {
        BubbleHbItemGroup.Add(this);
        myButton = GetComponentInChildren<Button>();
        downtimeText = GetComponentInChildren<Text>();
    }

    private void OnDestroy()
    {
        BubbleHbItemGroup.Remove(this);
    }

    void Start()
    {
        myButton.onClick.AddListener(() =>
        {
            UnityEngine.Debug.Log("点击了一次气泡红包");
            UnityDoDesSingle<UIManager>.Get.OpenUI<HbNewAwardPanel>(new HbNewAwardPanelData
            {
                HbNewAwardPaneEnum = HbNewAwardPaneEnum.Bubble,
                GetAction = () =>
                {
                    // The count is raised before the countdown starts so getCoolingTime picks the
                    // tier for the new count; e.g. 9 becomes 10 and a 10-20 tier applies.
                    GetBubbleHbNum++;
                    StatrCountDown();
                }
            });
        });
        // Starts every instance in the ready state, unless a cooldown is still running (an item
        // made anew during it). Only the first caller does the work, because of isRunFinish.
        if (finshTimeStr > DateTime.Now)
        {
            Ref(false);
        }
        else
        {
            Finish();
        }
    }

    public void Ref(bool isfinish)
    {
        // Button and countdown text are kept opposite: the ready state shows a clickable button
        // and no timer.
        myButton.interactable = isfinish;
        downtimeText.enabled = !isfinish;
    }

    /// <summary>
    /// 倒计时完成
    /// </summary>
    public void Finish()
    {
        if (isRunFinish)
        {
            return;
        }
        IsFinish = true;
        // MinValue makes an instance created later see an end time in the past in Start and take
        // the ready path.
        finshTimeStr = DateTime.MinValue;
        foreach (var item in BubbleHbItemGroup)
        {
            item.Ref(true);
        }
        isRunFinish = true;
    }


    /// <summary>
    /// 开始倒计时
    /// </summary>
    public void StatrCountDown()
    {
        isRunFinish = false;
        IsFinish = false;
        finshTimeStr = DateTime.Now.AddSeconds(getCoolingTime());
        foreach(var item in BubbleHbItemGroup)
        {
            item.Ref(false);
        }
    }

    private void Update()
    {
        if (!IsFinish)
        {
            // Each instance recomputes from the shared end time, so all texts agree without a
            // shared ticker; 125.4 seconds left gives fen 2 and miao 5, shown as "02:05".
            TimeSpan timeSpan = finshTimeStr - DateTime.Now;
            double se = timeSpan.TotalSeconds;
            if (se <= 0)
            {
                Finish();
            }
            else
            {
                int fen = (int)(se / 60);
                int miao = (int)(se - fen * 60);
                downtimeText.text = $"{fen:D2}:{miao:D2}";
            }
        }
    }

    /// <summary>
    /// 获得当前的冷却时间
    /// </summary>
    /// <returns></returns>
    int getCoolingTime()
    {
        // The first tier containing the count wins, and a count past every tier uses the last
        // tier; with tiers 0-10:5 and 10-20:30, both 12 and 25 give 30.
        foreach (var item in bubbleHbConfigModels)
        {
            if (item.isContain(GetBubbleHbNum))
            {
                return item.coolingTime;
            }
        }
        return bubbleHbConfigModels[bubbleHbConfigModels.Count - 1].coolingTime;
    }
}
