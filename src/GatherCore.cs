/*
 * Runs the player's own energy grid in waves: a wave fills 12 slots from configured counts of
 * gold, green and red packet items, the player collects them one by one, and emptying the grid
 * starts a countdown to the next wave. All state lives in the static GameCoreDataModel, which is
 * loaded from the "CoreDate" key of saved data, uploaded after each change, and replaced on daily
 * reset. StartPlay chooses the view from NextHatchTime: empty shows the grid, set shows the
 * countdown. SpeedUp ends a countdown early, either after a rewarded ad or when Update sees the
 * time run out.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class GatherConfigModel
{
    public List<GatherBatchConfigModel> GatherConfig;
}

/// <summary>
/// One wave's setting: the item counts from the base class, plus CreateTime, the number of minutes
/// waited before this wave appears.
/// </summary>
[Serializable]
public class GatherBatchConfigModel : RandItemEunmModel
{
    public float CreateTime;

    public override string ToString()
    {
        return $"RoldenNum-{RoldenNum}- GreenNum-{GreenNum}-RedpacketNum-{RedpacketNum}";
    }
}

public class RandItemEunmModel
{
    public int RoldenNum;
    public int GreenNum;
    public int RedpacketNum;
}

public class GatherCore : CoreBase
{
    #region 数据结构
    private static GameCoreDataModel gameCoreDataModel = new GameCoreDataModel();
    public static GameCoreDataModel GameCoreDataModel
    {
        get
        {
            return gameCoreDataModel;
        }
        set
        {
            gameCoreDataModel = value;
        }
    }
    /// <summary>
    /// Default settings until InitConfig loads the configured entries; both defaults hold one wave
    /// of 6 gold, 5 green and 1 red packet, 12 items in all.
    /// </summary>
    public static GatherConfigModel newGatherConfigModel = new GatherConfigModel()
    {
        GatherConfig = new List<GatherBatchConfigModel>() {new GatherBatchConfigModel(){
             CreateTime=10,
            GreenNum=5,
            RedpacketNum=1,
            RoldenNum=6
    } }
    }; //新用户生成能量
    public static GatherConfigModel oldGatherConfigModel = new GatherConfigModel()
    {
        GatherConfig = new List<GatherBatchConfigModel>() {
            new GatherBatchConfigModel(){
                CreateTime=10,
                GreenNum=5,
                RedpacketNum=1,
                RoldenNum=6 }
        }
    }; //老用户生成能量
    /// <summary>
    /// Players with a createDay of 1 or less use the new-user waves; all others use the old-user
    /// waves.
    /// </summary>
    public static GatherConfigModel GatherConfigModel
    {
        get
        {
            if (GameManager.createDay <= 1)
            {
                return newGatherConfigModel;
            }
            return oldGatherConfigModel;
        }
    }
    static string oldGatherConfigString;
    #endregion

    /// <summary>
    /// Each of the three settings is parsed on its own, so one bad entry does not block the others;
    /// a failed wave list keeps its current value, and a failed speed-up limit falls back to 5.
    /// </summary>
    [InitConfig]
    public static void InitConfig(JsonData jsonData)
    {
        try
        {
            Debug.Log(jsonData[nameof(newGatherConfigModel)].ToJson());
            newGatherConfigModel = JsonMapper.ToObject<GatherConfigModel>(jsonData[nameof(newGatherConfigModel)].ToJson());
        }
        catch (Exception e)
        {
            Debug.LogError("解析新用户每波能量配置错误--" + e);
        }
        try
        {
            oldGatherConfigModel = JsonMapper.ToObject<GatherConfigModel>(jsonData[nameof(oldGatherConfigModel)].ToJson());
        }
        catch (Exception e)
        {
            Debug.LogError("解析老用户每波能量配置错误--" + e);
        }
        try
        {
            DaySpeedUpNumMax = int.Parse(jsonData[nameof(DaySpeedUpNumMax)].ToString());
        }
        catch (Exception e)
        {
            DaySpeedUpNumMax = 5;
            Debug.LogError("解析每日最大加速次数配置错误--" + e);
        }
    }

    /// <summary>
    /// Clamps the stored wave number to the count of configured waves, so
    /// GatherConfig[CurrWavenumber - 1] stays in range once the player is past the last wave. With
    /// one configured wave, a stored 2 or 3 still reads as 1.
    /// </summary>
    public int CurrWavenumber
    {
        get
        {
            if (GameCoreDataModel.CurrWavenumber < GatherConfigModel.GatherConfig.Count)
            {
                return GameCoreDataModel.CurrWavenumber;
            }
            return GatherConfigModel.GatherConfig.Count;
        }
        set
        {
            GameCoreDataModel.CurrWavenumber = value;
        }
    }

    [InitGameData]
    public static void InitGameData(JsonData jsonData)
    {
        string GameDataString;
        try
        {
            // A missing key throws here and is then treated like an empty save.
            GameDataString = jsonData["CoreDate"].ToString();
        }
        catch (System.Exception)
        {
            GameDataString = null;
        }
        if (string.IsNullOrEmpty(GameDataString?.Trim()))
        {
            GameCoreDataModel = new GameCoreDataModel();
        }
        else
        {
            try
            {
                GameCoreDataModel = JsonMapper.ToObject<GameCoreDataModel>(GameDataString);
                isInitGameData = true;
                // When DailyReset has already run in this session, the data just loaded is
                // replaced by a fresh reset.
                if (isDailyReset)
                {
                    DailyReset();
                }
            }
            catch (Exception)
            {
                Debug.LogError("获取用户数据错误--使用默认数据");
                GameCoreDataModel = new GameCoreDataModel();
            }
        }
        // NeedRest is set only after Init has run, so the view is redrawn from loaded data only
        // once it exists.
        if (NeedRest)
        {
            FindObjectOfType<CoreBase>().StartPlay();
        }
    }
    static bool isInitGameData = false;
    static bool NeedRest = false;
    static bool isDailyReset = false;


    /// <summary>
    /// Replaces all wave progress, including the speed-up count, with fresh defaults and uploads
    /// them.
    /// </summary>
    [DailyReset]
    public static void DailyReset()
    {
        GameCoreDataModel = new GameCoreDataModel();
        UploadingUpData();
        if (NeedRest)
        {
            FindObjectOfType<CoreBase>().StartPlay();
        }
        isDailyReset = true;
    }

    static void UploadingUpData()
    {
        var upData = new JsonData
        {
            ["CoreDate"] = JsonMapper.ToJson(GameCoreDataModel),

        };
        HttpTool.Get.UploadingGameData(upData);
    }

    public GameObject gridsParent;
    public GameObject intervalParent;
    public Text down_load_time_text, speed_up_num_text;

    HomeGridItem[] _gridItems;
    /// <summary>
    /// Starts play with the current data, then sets NeedRest so that later loads and resets redraw
    /// this view.
    /// </summary>
    public override void Init()
    {
        _gridItems = transform.Find("grids").GetComponentsInChildren<HomeGridItem>();

        if (GameCoreDataModel == null)
        {
            GameCoreDataModel = new GameCoreDataModel();
        }
        transform.Find("guid").gameObject.SetActive(false);
        transform.Find("guid_two").gameObject.SetActive(false);
        StartPlay();
        NeedRest = true;

    }

    public void Isguid()
    {
        GameObject guid = transform.Find("guid").gameObject;
        GameObject guid2 = transform.Find("guid_two").gameObject;
        if (!GameDataManager.Get.GameDataModel.IsFinishGuide)
        {
            Debug.Log("开始引导");
            guid.SetActive(true);
            guid2.SetActive(true);
            GuidanceManager.Get.ReStart();
        }
    }

    DateTime nexthatchDatetime;
    bool isCountDown = false;
    public override void StartPlay()
    {
        Debug.Log("初始化2");
        if (!string.IsNullOrEmpty(GameCoreDataModel.NextHatchTime))
        {
            nexthatchDatetime = DateTime.Parse(GameCoreDataModel.NextHatchTime);

            isCountDown = nexthatchDatetime.Subtract(DateTime.Now).TotalSeconds >= 0;
            gridsParent.SetActive(false);
            intervalParent.SetActive(true);
            // Shows the speed-ups left; for example, a limit of 5 with 2 used shows 3.
            speed_up_num_text.text = (DaySpeedUpNumMax - GameCoreDataModel.SpeedUpNum).ToString();
            // A NextHatchTime already in the past ends the countdown at once: SpeedUp clears it
            // and calls StartPlay again, which then takes the grid branch.
            if (!isCountDown)
            {
                SpeedUp();
            }
        }
        else
        {
            isCountDown = false;
            gridsParent.SetActive(true);
            intervalParent.SetActive(false);

            InitGatherView();
        }
    }

    static int DaySpeedUpNumMax = 5;
    /// <summary>
    /// Clears the grid, advances the wave and sets the countdown from the new wave's CreateTime.
    /// Because CurrWavenumber is clamped, with one configured wave the index is 0 every time, so
    /// each countdown lasts 10 minutes under the defaults.
    /// </summary>
    public override void NextLevel()
    {
        GameCoreDataModel.GatherDataModel.gridItemEnums = null;
        CurrWavenumber++;
        GameCoreDataModel.NextHatchTime = DateTime.Now.AddMinutes(GatherConfigModel.GatherConfig[CurrWavenumber - 1].CreateTime).ToString();
        UploadingUpData();
        StartPlay();
    }

    private void Update()
    {
        if (isCountDown)
        {
            var time = nexthatchDatetime.Subtract(DateTime.Now).TotalSeconds;
            // Remaining seconds show as hh:mm:ss, or as mm:ss under an hour: 3725 seconds shows
            // 01:02:05 and 125 seconds shows 02:05.
            var hours = (int)time / 3600;
            var minutes = ((int)time % 3600) / 60;
            var seconds = ((int)time % 3600) % 60;
            if (hours > 0)
            {
                down_load_time_text.text = String.Format("{0:D2}:{1:D2}:{2:D2}", hours, minutes, seconds);
            }
            else
            {
                down_load_time_text.text = String.Format("{0:D2}:{1:D2}", minutes, seconds);
            }
            // Once the time passes, SpeedUp starts the next wave without an ad and without
            // counting a speed-up.
            if (time < 0)
            {
                SpeedUp();
            }
        }
    }


    bool GridItemEnumAllIsNull()
    {
        foreach (var item in GameCoreDataModel.GatherDataModel.gridItemEnums)
        {
            if (item != GridItemEnum.Null)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Empties slot index and uploads; when that leaves every slot empty, the next wave starts. A
    /// grid that is already empty on entry goes straight to the next wave without touching index.
    /// </summary>
    public void Get(int index)
    {
        if (GridItemEnumAllIsNull() == true)
        {
            Debug.Log("下一波了");
            NextLevel();
            return;
        }
        try
        {

            GameCoreDataModel.GatherDataModel.gridItemEnums[index] = GridItemEnum.Null;


            UploadingUpData();
            if (GridItemEnumAllIsNull() == true)
            {
                Debug.Log("下一波了");
                NextLevel();
            }
        }
        catch (System.Exception)
        {
            // Any exception, such as a null grid or an index out of range, resets the wave through
            // SpeedUp.
            SpeedUp();
        }
    }








    private void InitGatherView()
    {
        // A grid is rolled only when none is saved, so a reload shows the same items. Wave n uses
        // GatherConfig[n - 1].
        if (GameCoreDataModel.GatherDataModel.gridItemEnums == null)
        {
            GameCoreDataModel.GatherDataModel.gridItemEnums = new GridItemEnum[12];
            var index = CurrWavenumber - 1;
            Debug.Log("能量配置----------");
            Debug.Log("能量配置----------" + GatherConfigModel.GatherConfig[index]);

            GameCoreDataModel.GatherDataModel.gridItemEnums = RandGridItemEnum(GatherConfigModel.GatherConfig[index]);

            // During the guide, slot 9 is forced to gold whatever was rolled.
            if (GameDataManager.Get.GameDataModel.IsFinishGuide == false)
            {
                GameCoreDataModel.GatherDataModel.gridItemEnums[9] = GridItemEnum.Rolden;
            }
            UploadingUpData();
        }

        // Assumes at least as many rolled slots as there are HomeGridItems under "grids".
        for (int i = 0; i < _gridItems.Length; i++)
        {
            _gridItems[i].Init(GameCoreDataModel.GatherDataModel.gridItemEnums[i]);
        }
    }

    //加速完成
    public void SpeedUpButtonFunc()
    {

        // The speed-up count rises only inside the callback passed to ShowRewardAd, after this
        // limit check.
        if (GameCoreDataModel.SpeedUpNum >= DaySpeedUpNumMax)
        {
            Tooltip.ShowTooltip("今日超级加速以达到上限！");
            return;
        }

        AdManager.Get.ShowRewardAd((hb, fakeAward) =>
        {
            GameCoreDataModel.SpeedUpNum++;
            SpeedUp();
        }, false);
    }

    /// <summary>
    /// Clears the countdown and the grid, uploads, then StartPlay finds no NextHatchTime and rolls
    /// a fresh grid for the same wave number.
    /// </summary>
    void SpeedUp()
    {
        isCountDown = false;
        GameCoreDataModel.NextHatchTime = null;
        GameCoreDataModel.GatherDataModel.gridItemEnums = null;
        UploadingUpData();
        StartPlay();
    }

    public void GetAll()
    {
        Debug.Log("获取所有能量");
        // Collects every grid item; the one that empties the grid starts the next wave, and the
        // collecting stops there.
        for (int i = 0; i < _gridItems.Length && GameCoreDataModel.GatherDataModel.gridItemEnums != null; i++)
        {
            Get(i);
            // Clears each slot's view right after its data slot.
            _gridItems[i].Init(GridItemEnum.Null);
        }
    }

    public void TempGuiNext()
    {
        transform.Find("guid_two").gameObject.SetActive(false);
        GuidanceManager.Get.NextGuid();//进行下一步
        GuidanceManager.Get.StartGuid();
    }


    /// <summary>
    /// Fills 12 slots by drawing a random type from 1 to 3 (Random.Range excludes 4). If that
    /// type's count is used up, it tries the next type in the order 1, 2, 3, 1. Each slot stores
    /// the number whose count was spent: 1 spends gold, 2 green, 3 red packet. With counts 6, 5 and
    /// 1, which sum to 12, every item is placed exactly once.
    /// </summary>
    public static GridItemEnum[] RandGridItemEnum(RandItemEunmModel randItemEunmModel)
    {
        GridItemEnum[] gridItemEnums = new GridItemEnum[12];
        int greenNum = randItemEunmModel.GreenNum;
        int redpacketNum = randItemEunmModel.RedpacketNum;
        int roldenNum = randItemEunmModel.RoldenNum;
        Debug.Log("初始化---1");
        for (int i = 0; i < 12; i++)
        {
            int a = UnityEngine.Random.Range(1, 4);
            while (true)
            {
                Debug.Log("初始化---2---" + a);
                switch (a)
                {
                    case 1:
                        if (roldenNum > 0)
                        {
                            roldenNum--;
                            break;
                        }
                        else
                        {
                            a++;
                            if (a > 3)
                            {
                                a = 1;
                            }
                            continue;
                        }
                    case 2:
                        if (greenNum > 0)
                        {
                            greenNum--;
                            break;
                        }
                        else
                        {
                            a++;
                            if (a > 3)
                            {
                                a = 1;
                            }
                            continue;
                        }
                    case 3:
                        if (redpacketNum > 0)
                        {
                            redpacketNum--;
                            break;
                        }
                        else
                        {
                            a++;
                            if (a > 3)
                            {
                                a = 1;
                            }
                            continue;
                        }
                    default:
                        break;
                }
                break;
            }
            Debug.Log("初始化---3");
            // The cast stores the drawn number directly; GridItem.refreshView later uses that
            // value minus 1 as its sprite index.
            gridItemEnums[i] = (GridItemEnum)a;
        }
        Debug.Log("初始化---4");
        return gridItemEnums;
    }
}

[Serializable]
public class GatherDataModel
{
    public GridItemEnum[] gridItemEnums;
}

[Serializable]
public class GameCoreDataModel
{

    /// <summary>
    /// Speed-ups used since the last daily reset, compared against DaySpeedUpNumMax.
    /// </summary>
    public int SpeedUpNum = 0;
    public GatherDataModel GatherDataModel = new GatherDataModel();
    /// <summary>
    /// Empty or null means the grid is showing; otherwise it holds the time the next wave appears.
    /// </summary>
    public string NextHatchTime = "";
    /// <summary>
    /// Starts at 1; the CurrWavenumber property clamps it before it is used as a config index.
    /// </summary>
    public int CurrWavenumber = 1;
}
