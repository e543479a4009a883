/*
 * Runs a timed work job. GoWork fetches the current time, stores a finish time WorkTime seconds
 * later in the saved GoWorkModel, sets isWork and uses one of goWorkNum tries. UpdateGame loops
 * once a second: it records reachability and, while a job runs, fetches web time to show either a
 * countdown or, once the finish time has passed, the ready icon and home red dot. A GoWork tap
 * while isget is set plays a rewarded ad, opens AwardPanel for 5000 hb and resets the job.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class GoWorkModel
{
   /// <summary>
   /// Finish time stored as a string and parsed with Convert.ToDateTime. Its initial value is
   /// written back when a job is claimed.
   /// </summary>
   public  string Accomplish = "2020-11-18 11:13:36";

    public bool isWork = false;

    /// <summary>
    /// Tries left. GoWork decrements it and refuses to start a job at 0.
    /// </summary>
    public int goWorkNum = 5;
}

public class GoWorkPanle : BaseUI
{
    public override string UIPrefabName => "GoWorkPanle";

    public override string UIDescribe => "去打工页面";

    public  Text DownTime_text;

    public Button goWork_but;

    public Button back;

    /// <summary>
    /// Job length in seconds; 3600 gives a first countdown of 60:00.
    /// </summary>
    public int WorkTime = 3600;
    public Sprite[] icon;

    public Image tootipImage;

    /// <summary>
    /// Set once the finish time has passed. It stops further time fetches and switches GoWork to
    /// the claim path until the ad reward clears it.
    /// </summary>
    bool isget = false;

    bool isopen;

    HomeMainPlane homeMainPlane;

    public override void Init()
    {
        base.Init();
        goWork_but.onClick.AddListener(GoWork);

        back.onClick.AddListener(() => 
        {
            UnityDoDesSingle<UIManager>.Get.HideUI<GoWorkPanle>();
        });

        Refresh();
    }

    /// <summary>
    /// Read through GameDataManager on each access, so edits go to the shared model that Save
    /// writes.
    /// </summary>
    GoWorkModel GoWorkModel { get => UnityDoDesSingle<GameDataManager>.Get.GoWorkModel;
    }

    float index = 1;

    TimeSpan subtime;

    public IEnumerator UpdateGame()
    {
        while (true)
        {
            {
                // Reachability is copied to GameManager.IsHaveWifi each tick. GoWork refuses to
                // start without it, and the home withdraw button's visibility follows it.
                if (Application.internetReachability != NetworkReachability.NotReachable)
                {
                    GameManager.IsHaveWifi = true;
                    if (GoWorkModel.isWork)
                    {
                        if (!isget)
                        {
                            // currtime starts as device time and keeps that value if both web
                            // lookups fail.
                            DateTime currtime = DateTime.Now;
                            WWW www = new WWW("http://quan.suning.com/getSysTime.do"); ;

                            

                            // Polls once per frame until the request finishes.
                            while (!www.isDone)
                            {
                                yield return 0;
                            }

                            // A response longer than 200 characters is treated as an error page.
                            // The fallback reads a second site's Date header and converts it with
                            // OffLineTimer.GMT2Local. Device time is used if that header is
                            // absent.
                            if (www.text.Length > 200)
                            {
                                //出错了获取百度的网页时间
                                WWW baiduwww = new WWW("https://www.baidu.com");
                                yield return baiduwww;
                                if (baiduwww.isDone && string.IsNullOrEmpty(baiduwww.error))
                                {
                                    Dictionary<string, string> headers = baiduwww.responseHeaders;
                                    string key = "DATE";
                                    string dataout=null;
                                    if (headers != null && headers.ContainsKey(key))
                                    {
                                        headers.TryGetValue(key, out dataout);
                                    }

                                    if (dataout ==null)
                                    {
                                        Debug.Log("DATE is null");
                                        currtime = DateTime.Now;
                                    }
                                    else {
                                        currtime = OffLineTimer.GMT2Local(dataout);
                                    }
                                }
                                baiduwww.Dispose();
                            }
                            else
                            {

                                //正常获取
                                try
                                {
                                    // Parse errors are swallowed, so currtime keeps the device
                                    // time.
                                    currtime = Convert.ToDateTime(JsonUtility.FromJson<OffLineTimer.WebTime>(www.text).sysTime2);
                                }
                                catch (Exception)
                                {
                                }
                            }
                            www.Dispose();


                            // Remaining time is finish minus now. For example, finish 12:00:00 and
                            // now 11:58:30 gives 90 seconds, shown as 1:30.
                            subtime = Convert.ToDateTime(GoWorkModel.Accomplish).Subtract(currtime);
                            if (subtime.TotalSeconds <= 0)
                            {
                                isget = true;
                                Debug.Log("可以领取");


                                tootipImage.sprite = icon[1];
                                tootipImage.SetNativeSize();
                                // SetGoActive only changes state when it differs, so calling it
                                // every second does not toggle objects needlessly.
                                SetGoActive(tootipImage.gameObject);
                                SetGoActive(DownTime_text.gameObject, false);
                                SetGoActive(HomeMainPlane.hongdian3);
                            }
                            else
                            {
                                DownTime_text.text = TimeConversion((float)subtime.TotalSeconds) + "后可领取";
                                SetGoActive(DownTime_text.gameObject);
                                SetGoActive(tootipImage.gameObject, false);
                                SetGoActive(HomeMainPlane.hongdian3, false);
                            }
                        }
                    }
                    else
                    {
                        // isfresh limits this idle redraw to once, until GoWork clears it when a
                        // job starts.
                        if (!isfresh)
                        {

                            if (this.GoWorkModel.goWorkNum > 0)
                            {
                                tootipImage.sprite = icon[0];
                                tootipImage.SetNativeSize();
                                tootipImage.gameObject.SetActive(true);
                                DownTime_text.gameObject.SetActive(false);
                                SetGoActive(HomeMainPlane.hongdian3);
                            }
                            else
                            {
                                Debug.Log("设置图");
                                DownTime_text.gameObject.SetActive(true);

                                DownTime_text.text = "今日打工次数以用完！";
                                tootipImage.gameObject.SetActive(false);
                                SetGoActive(HomeMainPlane.hongdian3, false);
                            }
                            isfresh = true;
                        }
                    }
                }
                else
                {
                    GameManager.IsHaveWifi = false;
                }

                // The home panel is dereferenced every tick, even when no job is active.
                UnityDoDesSingle<UIManager>.Get.GetPanel<HomeMainPlane>().Withdrawbut.gameObject.SetActive(GameManager.IsHaveWifi);
            }

            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// Caches the home panel and looks it up again whenever the cached reference compares null.
    /// </summary>
    HomeMainPlane HomeMainPlane => homeMainPlane == null? homeMainPlane = UnityDoDesSingle<UIManager>.Get.GetPanel<HomeMainPlane>():homeMainPlane;

    private void SetGoActive(GameObject go , bool iskai = true) 
    {
        if (go.activeSelf !=iskai)
        {
            go.gameObject.SetActive(iskai);
        }
    }

    /// <summary>
    /// Idle display: while tries remain it shows the work icon with the red dot on; otherwise it
    /// shows the used-up text with the red dot off. It is called from Init and after a claim.
    /// </summary>
    private void Refresh() 
    {
        if (this.GoWorkModel.goWorkNum > 0)
        {
            tootipImage.sprite = icon[0];
            tootipImage.SetNativeSize();
            tootipImage.gameObject.SetActive(true);
            DownTime_text.gameObject.SetActive(false);
            SetGoActive(HomeMainPlane.hongdian3);
        }
        else
        {
            Debug.Log("设置图");
            DownTime_text.gameObject.SetActive(true);

            DownTime_text.text = "今日打工次数以用完！";
            tootipImage.gameObject.SetActive(false);
            SetGoActive(HomeMainPlane.hongdian3, false);
        }
    }

    public void GoWork() 
    {
        // Starting a job needs no running job, a try left and connectivity. The time arrives
        // asynchronously from OffLineTimer.GetCurrtime, so the model only changes inside its
        // callback.
        if (!GoWorkModel.isWork&& this.GoWorkModel.goWorkNum>0)
        {
            if (!GameManager.IsHaveWifi)
            {
                Tooltip.ShowTooltip("网络连接不可用");
                return;
            }

            StartCoroutine(UnityDoDesSingle<OffLineTimer>.Get.GetCurrtime(d =>
            {
                // A second tap before the time arrived starts no second job.
                if (GoWorkModel.isWork)
                {
                    return;
                }
                DateTime startTime = d;
                GoWorkModel.Accomplish = startTime.AddSeconds(WorkTime).ToString();
                GoWorkModel.isWork = true;

                // Recomputed from the stored string, so the first countdown matches what
                // UpdateGame will compute from the same value.
                TimeSpan workSpan = Convert.ToDateTime(GoWorkModel.Accomplish).Subtract(startTime);
                Debug.Log("去打工了 ");

                DownTime_text.gameObject.SetActive(true);
                DownTime_text.text = TimeConversion((float)workSpan.TotalSeconds) + "后可领取";
                tootipImage.gameObject.SetActive(false);
                SetGoActive(HomeMainPlane.hongdian3, false);
                // A try is used only once the job really starts. Clearing isfresh lets the idle
                // view be redrawn after the job ends.
                GoWorkModel.goWorkNum--;
                isfresh = false;
                Save();
            }));
        }

        // Checked separately from the start branch; a tap once the job is ready runs the claim.
        if (isget)
        {
            UnityDoDesSingle<StatisticsManager>.Get.SetEventId(StatisticsConfig.EventId.TimeJobVideo);
            UnityDoDesSingle<AdManager>.Get.ShowRewardAd((hbNum, fakeAward) =>
            {
                // isget and isWork are cleared as soon as the ad rewards, so UpdateGame stops
                // showing the ready state. The finish-time reset and Save wait for AwardPanel's
                // GetAction. The 5000 goes through HttpTool.AddPacket, and AwardPanel's Direct
                // path also passes it to AddHb when it opens.
                isget = false;
                GoWorkModel.isWork = false;
                UnityDoDesSingle<HttpTool>.Get.AddPacket(5000);
                UnityDoDesSingle<UIManager>.Get.OpenUI<AwardPanel>(new AwardPanelData
                {
                    hbMoney = 5000,
                    getEnmu = GetEnmu.Direct,
                    GetAction = (hb, fakehb) => 
                    {
                        GoWorkModel.isWork = false;

                        GoWorkModel.Accomplish = "2020-11-18 11:13:36";
                        Save();
                    }
                });

                Refresh();
            }, false);
        }
    }

    private string TimeConversion(float num)
    {

        // Formats minutes:seconds with minutes unpadded and no hour field; for example, 3725 gives
        // 62:05.
        return string.Format("{0}:{1}", (int)num / 60, ((int)(num % 60)).ToString("00"));
    }

    void Save() 
    {
        JsonTool.Save(UnityDoDesSingle<GameDataManager>.Get.GoWorkModel);
    }

    bool isfresh;

    DateTime currtime;
}
