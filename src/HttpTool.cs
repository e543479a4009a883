/*
 * Sends game server requests and applies the replies to shared game state. Most request methods
 * fill an HttpControl from HttpPostListConfig with a JSON body, set incident.OnCompleted to parse
 * the reply, and start HttpRank, which runs the control's SendMsg coroutine. Replies carry a code
 * where 200000 means success, and their data object is copied into GameDataManager, UserAdData,
 * ContinuousSignIn or AdManager and persisted with JsonTool.Save. Register stores TempToken,
 * Wxbind sends it to obtain Token and then calls Login and RefreshWebDownLoadTaskData;
 * UploadingGameData and RefreshWebDownLoadTaskData do nothing while Token is empty. Balances from
 * every reply pass through SyncWebData or SyncWebHbData.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class HttpTool : UnityDoDesSingle<HttpTool>
{
    /// <summary>
    /// Raised once Wxbind's avatar download finishes, with the stored name and texture, so
    /// listeners can refresh the displayed profile.
    /// </summary>
    public System.Action<string, Texture> refreshWxData;
    public System.Action<int> RefreshAdNumView;

    /// <summary>
    /// Starts SendMsg on every control, then checks once per frame and ends, invoking action, as
    /// soon as any one control reports GetIsWancheng; with several controls the others are not
    /// awaited.
    /// </summary>
    public IEnumerator HttpRank(System.Action action = null, params HttpControl[] post)
    {
        for (int i = 0; i < post.Length; i++)
        {
            StartCoroutine(post[i].SendMsg());
        }
        while (true)
        {
            foreach (HttpControl control in post)
            {
                if (control.GetIsWancheng)
                {
                    action?.Invoke();
                    yield break;
                }
            }
            yield return 0;
        }
    }
    /// <summary>
    /// Same polling as HttpRank, but each control runs GetIcon instead of SendMsg.
    /// </summary>
    public IEnumerator HttpTextureRank(System.Action action = null, params HttpControl[] post)
    {
        for (int i = 0; i < post.Length; i++)
        {
            StartCoroutine(post[i].GetIcon());
        }
        while (true)
        {
            foreach (HttpControl control in post)
            {
                if (control.GetIsWancheng)
                {
                    action?.Invoke();
                    yield break;
                }
            }
            yield return 0;
        }
    }

    public void RefreshApk()
    {
        HttpControl control=HttpPostListConfig.GetGameConfigData;
        // Asks the config endpoint only for the needVersions topic.
        var sendData = new JsonData()
        {
            ["topics"] = "needVersions",
        };
        control.content = sendData.ToJson();
        control.incident.OnCompleted =(data) =>
        {
            var json = JsonMapper.ToObject(data);
            // Here code is compared as a number, while the other handlers compare its string form
            // with "200000".
            if ((int)json["code"] == 200000)
            {
                json = json["data"];
                // Any missing key or bad value ends the handler with an error log, so no update
                // panel appears.
                try
                {
                    string needVersions=json["needVersions"].ToString();
                    Debug.Log("app版本号" + needVersions);
                    if (!string.IsNullOrEmpty(needVersions))
                    {
                        CoerceUpdate.DownLoadVersion = needVersions;
                        
                        // needVersions is a '_'-joined list of versions that get the update panel;
                        // e.g. "1.0.2_1.0.3" with Application.version "1.0.3" matches the second
                        // entry, so the download URL is stored and UpdatePanel opens, while a
                        // version not in the list leaves the game running.
                        string[] versions = needVersions.Split('_');
                        for (int i = 0; i < versions.Length; i++)
                        {
                            Debug.Log("各版本号" + versions[i]);

                            if (versions[i].Equals(Application.version))
                            {
                                CoerceUpdate.DownLoadApkUrl = json["zcwzqDownLoadUrl"].ToString();
                                Debug.Log("打开强制更新页面");
                                UIManager.Get.OpenUI<UpdatePanel>();
                            }
                        }
                      }
                }
                catch (Exception e)
                {
                    Debug.LogError("获取强制更新数据失败--" + e);
                    return;
                }
            }
        };

        StartCoroutine(HttpRank(null,control));
    }

    /// <summary>
    /// Sends the tutorial step as a partial game data update; Login treats GuideIndex &gt;= 1 as
    /// tutorial finished.
    /// </summary>
    public void UpGuidin(int index)
    {
        Debug.Log(string.Format("上传新手引导的数据::{0}",index));
        var data = new JsonData()
        {
            ["GuideIndex"] = index,
        };

        data.SetJsonType(JsonType.Object);
        UploadingGameData(data);
    }
    public void UploadingGameData(JsonData data)
    {
        // Without a Token the request is skipped and the data is dropped, not kept for later.
        if (string.IsNullOrEmpty(GameDataManager.Get.GameDataModel.Token))
        {
            Debug.Log("Token为空不能设置游戏数据");
            return;
        }
        HttpControl control= HttpPostListConfig.WXSetHBMoneyUp;
        // Fields to change are nested under "set"; UpGuidin(2), for example, sends
        // {"set":{"GuideIndex":2}}.
        var sendData=new JsonData()
        {
            ["set"]=data, //同步数据
        };
        control.content = sendData.ToJson();
        Debug.Log("上传数据::"+control.content);
        StartCoroutine(HttpRank(null,control));
    }

    /// <summary>
    /// 微信提现接口
    /// </summary>
    /// <param name="id">商品的id</param>
    /// <param name="succeedaction">成功的回调</param>
    public void WXPay(int id, HttpControl payControl, System.Action<JsonData> succeedaction = null)
    {
        var data = new JsonData()
        {
            ["item_id"] = id, //同步数据
        };
        payControl.content = data.ToJson();
        payControl.incident.OnCompleted = (s) =>
        {
            var json = JsonMapper.ToObject(s);
            string code = string.Empty;
            // A reply without code ends here, and succeedaction is not called.
            try
            {
                code = json["code"].ToString();
            }
            catch (Exception e)
            {
                Debug.LogError("提现返回数据解析错误--" + e);
                return;
            }
            // On success the returned data refreshes ad counts and balances before the callback
            // runs.
            if (code == "200000")
            {
                SyncWebData(json["data"]);
            }
            else
            {
                Debug.Log("提现失败"+json["msg"]);
            }
            // succeedaction receives the whole reply for any parsed code, success or not, so
            // callers check json["code"] themselves.
            succeedaction?.Invoke(json);
        };
        StartCoroutine(HttpRank(null,payControl));

    }
    /// <summary>
    /// 查询提现记录
    /// </summary>
    public void WXQuery(System.Action<List<query>> action = null)
    {
        // Filled by the reply handler; action receives it only when code is 200000 and data is
        // non-null, otherwise action is never called.
        List<query> queries = new List<query>();
        HttpControl wxQueryControl=HttpPostListConfig.WXquery;
        // Requests only the first page of ten records.
        var data = new JsonData()
        {
            ["page"] = 1,
            ["size"] = 10
        };
        wxQueryControl.content = data.ToJson();
        wxQueryControl.incident.OnCompleted = (s) =>
        {
            float num = 0;
            var json = JsonMapper.ToObject(s);
            if (json["code"].ToString() != "200000")
            {
                return;
            }

            if (json["data"] == null)
            {
                return;
            }

            for (int i = 0; i < json["data"]["list"].Count; i++)
            {
                // amount is parsed as a whole number and multiplied by 100 into fee, e.g. amount
                // "3" gives fee 300; a decimal amount makes Int32.Parse throw and ends the handler
                // before action.
                queries.Add(new query()
                {
                    fee = Int32.Parse(json["data"]["list"][i]["amount"].ToString())*100,
                    time_fmt = Tool.ConvertLongToDateTime(long.Parse(json["data"]["list"][i]["time"].ToString())).ToString()
                });
                num += float.Parse(json["data"]["list"][i]["fee"].ToString());
            }
            action?.Invoke(queries);
        };

        StartCoroutine(HttpRank(null,wxQueryControl));
    }
    /// <summary>
    /// 获取头像网络图片
    /// </summary>
    /// <param name="url"></param>
    /// <param name="action">满足条件的回调 返回的texture 是头像图片</param>
    public void WXGetIcon(string url,System.Action<Texture> action=null)
    {
        // Uses a fresh HttpControl built from the URL rather than a config entry; GetIcon hands
        // the downloaded texture to action.
        HttpControl control = new HttpControl(url);
        StartCoroutine(control.GetIcon((t) =>
        {
            action?.Invoke(t);
        }));
    }



/// <summary>
/// 注册用户
/// </summary>
/// <param name="action"></param>
    public void Register(System.Action action = null)
    {
        HttpControl control= HttpPostListConfig.Register;

        //传递用户的设备信息
     
        control.content = GetDeviceInfo().ToJson();
        Debug.Log(control.content);
        control.incident.OnCompleted = (returnData) =>
        {
            var lData = LitJson.JsonMapper.ToObject(returnData);
            Debug.Log(returnData);
            // Only a success reply stores TempToken, saves the model and calls action; any other
            // reply leaves TempToken unchanged and action uncalled.
            if (lData["code"].ToString() == "200000")
            {
                var data = lData["data"];
                GameDataManager.Get.GameDataModel.TempToken = data["token"].ToString();
                JsonTool.Save(GameDataManager.Get.GameDataModel);
                Debug.Log("注册成功"+GameDataManager.Get.GameDataModel.TempToken);
                action?.Invoke();
            }
        };
        StartCoroutine(HttpRank(null,control));
    }

    /// <summary>
    /// 登入游戏
    /// </summary>
    /// <param name="code"></param>
    /// <param name="action"></param>
    public void Wxbind(string code,System.Action action = null)
    {
        HttpControl control=HttpPostListConfig.Wxbind;
        // The request is sent with the TempToken stored by Register, so Register must have
        // succeeded first.
        control.token = GameDataManager.Get.GameDataModel.TempToken;
      
        control.content = new JsonData()
        {
            ["code"]=code
        }.ToJson();
        control.incident.OnCompleted = (returndata) =>
        {
            var lData = LitJson.JsonMapper.ToObject(returndata);
            // Any non-success code marks WXLoginPlane.IsLogin false and skips every later step.
            if (lData["code"].ToString() != "200000")
            {
                WXLoginPlane.IsLogin=false;
                return;
            }

            GameDataManager.Get.GameDataModel.WxName = lData["data"]["nickname"].ToString();
            GameDataManager.Get.GameDataModel.WxIconUrl = lData["data"]["avatar"].ToString();
            GameDataManager.Get.GameDataModel.Token = lData["data"]["token"].ToString();
            JsonTool.Save(GameDataManager.Get.GameDataModel);

            // Must come after Token is assigned above, because RefreshWebDownLoadTaskData returns
            // early while Token is empty.
            RefreshWebDownLoadTaskData();
            // Login receives the caller's action, so it runs only after the user data reply
            // succeeds.
            Login(action);
            // The avatar is fetched alongside Login; refreshWxData fires only once the texture
            // arrives and GameDataManager.WxIcon is set.
            WXGetIcon(GameDataManager.Get.GameDataModel.WxIconUrl, (t) =>
            {
                GameDataManager.Get.WxIcon = t;
                refreshWxData?.Invoke(GameDataManager.Get.GameDataModel.WxName,GameDataManager.Get.WxIcon);
            });

        };
        StartCoroutine(HttpRank(null,control));
    }

    /// <summary>
    /// 获取用户数据 成功后调用刷新
    /// </summary>
    /// <param name="action"></param>
    public void Login(System.Action action = null)
    {
        HttpControl control = HttpPostListConfig.WXLoin;
        control.content = GetDeviceInfo().ToJson();
        control.incident.OnCompleted = (data) =>
        {
            // isone is set for every reply, failures included.
            GameDataManager.Get.isone = true;
            var json = JsonMapper.ToObject(data);
            Debug.Log("登入后返回的用户数据"+json.ToJson());
            if (json["code"].ToString() != "200000")
            {
                WXLoginPlane.IsLogin = false;
                return;
            }
            // The native activity calls run only after a successful reply and before any field is
            // read.
            Tool.GetActivity().Call("SNCCLOGIN");
            Tool.GetActivity().Call("SNCCSetUserId",Tool.GetAppDevice_id());
            // Each field below has its own try block, so a missing or malformed entry loses only
            // that value and logs it while the rest still load.
            try
            {
                // A GuideIndex of 1 or more marks the tutorial finished; 0 or a negative value
                // marks it unfinished.
                GameDataManager.Get.GameDataModel.IsFinishGuide = int.Parse(json["data"]["game_data"]["GuideIndex"].ToString())>=1;
                Debug.Log("是否已经完成了 新手引导--"+GameDataManager.Get.GameDataModel.IsFinishGuide);
            }
            catch (Exception e)
            {
                Debug.LogError("是否已经完成了 新手引导-错误--" + e);
            }


            try
            {
                GameManager.createDateTime = Tool.ConvertLongToDateTime(long.Parse(json["data"]["create_time"].ToString())); 
                // Whole days since registration, truncated by the int cast: a create_time 2.7 days
                // ago gives createDay 2.
                GameManager.createDay = (int)(DateTime.Now.Subtract(Tool.ConvertLongToDateTime(long.Parse(json["data"]["create_time"].ToString())))).TotalDays;
                Debug.Log($"已经注册了{GameManager.createDay}天");
            }
            catch (Exception e)
            {
                Debug.Log("获取注册时间失败\n"+e.Message);
            }

            try
            {
                // last_signed_time is kept as a raw long timestamp and signed_count as the number
                // of signed days.
                ContinuousSignIn.LateSignTimeLong=Int64.Parse(json["data"]["game_common"]["sign"]["last_signed_time"].ToString());
                ContinuousSignIn.SignDay = Int32.Parse(json["data"]["game_common"]["sign"]["signed_count"].ToString());
                Debug.Log($"签到{ContinuousSignIn.SignDay}天-----上次签到时间{ContinuousSignIn.LateSignTimeLong}");
            }
            catch (Exception e)
            {
                Debug.Log("获取签到信息失败\n" + e.Message);
            }
            try
            {
                UserAdData.aid = json["data"]["aid"].ToString();

            }
            catch (Exception e)
            {
                Debug.Log("获取aid信息失败\n"+e.Message);
            }

            try
            {
                UserAdData.group = json["data"]["group"].ToString();
            }
            catch (Exception e)
            {
                Debug.Log("获取group信息失败\n"+e.Message);
            }

            try
            {
                UserAdData.promotion = bool.Parse(json["data"]["promotion"].ToString());
            }
            catch (Exception e)
            {
                Debug.Log("获取promotion信息失败\n" + e.Message);
            }


            try
            {
               UserAdData.wechat_binded = bool.Parse(json["data"]["wechat_binded"].ToString());
            }
            catch (Exception e)
            {
                Debug.Log("获取wechat_binded信息失败\n" + e.Message);
            }

            // After game_data is passed to InitConfigTool and the model saved, action runs before
            // SyncWebData applies this reply's counts and balances, so code in action still sees
            // the previous values.
            InitConfigTool.Init(typeof(InitGameDataAttribute), json[ "data"]["game_data"]);
            JsonTool.Save(GameDataManager.Get.GameDataModel);

            //调用回调 表示签到成功
            action?.Invoke();

            //同步数据
            SyncWebData(json["data"]);
        };
        StartCoroutine(HttpRank(null,control));
    }

    public void RefreshWebDownLoadTaskData()
    {
        if (string.IsNullOrEmpty(GameDataManager.Get.GameDataModel.Token))
        {
            Debug.Log("Token为空不能获取配置数据");
            return;
        }

        // Same config entry as RefreshApk and RefreshReStartApp, but the body asks for every value
        // with loadall.
        HttpControl control = HttpPostListConfig.GetGameConfigData;
       
        var sendData = new JsonData()
        {
            ["loadall"] = true,
        };
        control.content = sendData.ToJson();   
        control.incident.OnCompleted = (data) =>
        {
            var json = JsonMapper.ToObject(data);
            if (json["code"].ToString() == "200000")
            {
                json = json["data"];
                // A missing or unparsable limit falls back to 500 for common and 15000 for ad,
                // logged as an error.
                try
                {
                    GameDataManager.Get.MaxCommonHbMoney=int.Parse(json["MaxCommonHbMoney"].ToString());
                }
                catch (Exception e)
                {
                    GameDataManager.Get.MaxCommonHbMoney = 500;
                    Debug.LogError("获取每天可获取的普通最大红包数失败---"+e);
                }
                
                try
                {
                    GameDataManager.Get.MaxAdHbMoney=int.Parse(json["MaxAdHbMoney"].ToString());
                }
                catch (Exception e)
                {
                    GameDataManager.Get.MaxAdHbMoney=15000;
                    Debug.LogError("获取每天可获取的视频最大红包数失败---"+e);
                }
                if (json["adFeed"] != null)
                {
                    // adFeed 1 turns the feature on and any other number turns it off;
                    // ContinuousClickHB is updated right away only when its instance exists.
                    AdManager.Get.adFeed = Int32.Parse(json["adFeed"].ToString()) == 1;
                    if (ContinuousClickHB.ins != null)
                    {
                        ContinuousClickHB.ins.SetActive(AdManager.Get.adFeed);
                    }
                    Debug.Log(AdManager.Get.adFeed ?"开启了 右下角连点红包":"关闭了  开启了"  );
                }
                if (json["adFeedNum"] != null)
                {
                    AdManager.Get.adFeedNum = Int32.Parse(json["adFeedNum"].ToString());
                }

                // The full data object is also passed on for members tied to InitConfigAttribute.
                InitConfigTool.Init(typeof(InitConfigAttribute),json);
            }
        };
       
        StartCoroutine(HttpRank(null,control));
    }



    /// <summary>
    /// 广告事件上报
    /// </summary>
    /// <param name="platform">平台id</param>
    public void AdEvent(string trace_id,string evt_type,int ad_type,string platform,string slotid,int ecpm)
    {
        HttpControl control = HttpPostListConfig.AdEvent;
        control.content = new JsonData()
        {
            ["trace_id"] = trace_id,
            ["evt_type"]=evt_type,
            ["ad_type"]=ad_type,
            ["platform"]=PlatformIdToName(platform),
            ["slotid"]=slotid,
            ["ecpm"]=ecpm,
        }.ToJson();
        Debug.Log("广告事件接口:"+control.content);
        control.incident.OnCompleted = (s) =>
        {
            Debug.Log("广告事件接口:" + JsonMapper.ToObject(s)["msg"]);
        };
        StartCoroutine(HttpRank(null,control));
    }
    /// <summary>
    /// Maps numeric platform ids to the names sent in requests; e.g. 15 gives "csj", while an
    /// unlisted id such as 5 is sent as "5".
    /// </summary>
    string PlatformIdToName(int id)
    {
        switch (id)
        {
            case 8:
                return "ylh";
            case 15:
                return "csj";
            case 28:
                return "kwad";
            case 29:
                return "sigmob";
        }
        return id.ToString();
    }
    string PlatformIdToName(string id)
    {
        // Parses with int.Parse, so a non-numeric platform throws inside AdEvent before the
        // request is sent.
        return PlatformIdToName(int.Parse(id));
    }
    /// <summary>
    /// 获取视频奖励
    /// </summary>
    public void AdReward(string trace_id,int platform,string pos_type,int ecpm,string slotid,System.Action <int,float> rewardCallBack)
    {
        HttpControl control=HttpPostListConfig.Adreward;
        control.content = new JsonData()
        {
            ["trace_id"] = trace_id,
            ["platform"] = PlatformIdToName(platform),
            ["pos_type"] = pos_type,
            ["ecpm"] = ecpm,
            ["slotid"] = slotid,
        }.ToJson();
        Debug.Log("奖励"+ control.content);
        control.incident.OnCompleted = (s) =>
        {
            Debug.Log("奖励返回" + s);
            var json = JsonMapper.ToObject(s);
            // On failure nothing is credited and rewardCallBack is not called; code 200007 also
            // shows a tooltip.
            if (json["code"].ToString() != "200000")
            {
                Debug.LogError("获取视频奖励错误");
                if (json["code"].ToString() == "200007")
                {
                    Tooltip.ShowTooltip("以达到每日视频次数上限");
                }
                return;
            }
            json = json["data"];
            // reward and fake_packet must be whole numbers; the callback gets them before
            // SyncWebData updates the stored balances.
            int reward=int.Parse(json["reward"].ToString());
            int fakeHB = int.Parse(json["fake_packet"].ToString());
            rewardCallBack?.Invoke(reward, fakeHB);
            SyncWebData(json);
        };
        StartCoroutine(HttpRank(null,control));
    }

    /// <summary>
    /// 添加红包币
    /// </summary>
    public void AddPacket(int hbnum)
    {
        HttpControl control=HttpPostListConfig.AddPacket;
        control.content = new JsonData()
        {
            ["packet"]=hbnum,

        }.ToJson();

        control.incident.OnCompleted = (returndata) =>
        {
            var json = JsonMapper.ToObject(returndata);
            // On success the reply's data updates ad counts and balances; a failure only logs msg.
            if (json["code"].ToString() != "200000")
            {
                Debug.LogError("添加红包币错误--"+json["msg"]);
                return;
            }
            json = json["data"];
            SyncWebData(json);

          
        };

        StartCoroutine(HttpRank(null,control));
    }

    public void InitAward(double ecpm, System.Action<float, float> grantAction)
    {
        HttpControl control= HttpPostListConfig.InitAward;
        // ecpm is truncated toward zero, e.g. 123.9 is sent as 123.
        control.content = new JsonData()
        {
            ["ecpm"] = (int)ecpm,
        }.ToJson();
        Debug.Log("初始化新手奖励" + control.content);
        control.incident.OnCompleted = (returndata) =>
        {
            var json = JsonMapper.ToObject(returndata);
            if (json["code"].ToString() != "200000")
            {
                Debug.LogError("初始化新手奖励错误--" + json["msg"]);
                return;
            }
            json = json["data"];
            float realHb = float.Parse(json["remain_packet"].ToString());
            float fakeHb = float.Parse(json["remain_fake_packet"].ToString());

            // Balances are stored and saved before grantAction, which receives the same two values
            // parsed as floats.
            SyncWebHbData(json);
            grantAction?.Invoke(realHb,fakeHb);
        };
        StartCoroutine(HttpRank(null,control));
    }

    /// <summary>
    /// 同步红包的数据
    /// </summary>
    /// <param name="jsonData"></param>
    private void SyncWebHbData(JsonData jsonData)
    {
        //同步真实红包数
        try
        {
            // Real and fake balances are parsed separately, so one failing key does not block the
            // other.
            GameDataManager.Get.HbMoney=int.Parse(jsonData["remain_packet"].ToString());    
        }
        catch (Exception e)
        {
            Debug.LogError("同步真红包数失败-" + e);
            
        }

        //同步假红包数
        try
        {
            GameDataManager.Get.Gold = int.Parse(jsonData["remain_fake_packet"].ToString());
        }
        catch (Exception e)
        {
            Debug.LogError("同步假红包数失败-" + e);

        }
        // Saves even when both parses fail, persisting whatever the model already holds.
        JsonTool.Save(GameDataManager.Get.GameDataModel);
        Debug.Log($"同步数据-真红包币{GameDataManager.Get.HbMoney}-假红包币{GameDataManager.Get.Gold}");
    }

    /// <summary>
    /// 同步数据
    /// 同步真实红包 假红包
    /// 视屏观看信息
    /// 红包币信息
    /// </summary>
    public void SyncWebData(JsonData jsonData)
    {
        // Ad view counts are read first; SyncWebHbData then updates balances and performs the
        // save, so no separate save is needed here.
        try
        {
            GameDataManager.Get.GameDataModel.AllLookAdSumNum = int.Parse(jsonData["reward_total_count"].ToString());
        }
        catch (Exception e)
        {
            Debug.LogError("同步总观看激励视频数失败-"+e);

        }
        //同步当天观看次数
        try
        {
            GameDataManager.Get.GameDataModel.DayLookAdSumNum=int.Parse(jsonData["reward_today_count"].ToString());
        }
        catch (Exception e)
        {
            Debug.LogError("同步每日观看激励视频数失败-" + e);

        }

        SyncWebHbData(jsonData);

        Debug.Log($"同步数据-总观看视频次数{GameDataManager.Get.GameDataModel.AllLookAdSumNum}-每日观看视频次数{GameDataManager.Get.GameDataModel.DayLookAdSumNum}-真红包币{GameDataManager.Get.HbMoney}-假红包币{GameDataManager.Get.Gold}");
    }

    /// <summary>
    /// 获取用户当前设备信息
    /// </summary>
    /// <returns></returns>
    public JsonData GetDeviceInfo()
    {
        JsonData deviceInfo = new JsonData();

        // OS version and brand come from a native Java class; both Java handles are disposed once
        // the values are copied.
        AndroidJavaClass deviceCore = new AndroidJavaClass("com.teldalin.game.DeviceCore");
        AndroidJavaObject dInfo = deviceCore.CallStatic<AndroidJavaObject>("getDeviceInfo");
        deviceInfo["appcode"] = GameManager.WXID;
        deviceInfo["appver"] = Application.version;
        deviceInfo["imei"] = Tool.GetAppImei_id() ;
        deviceInfo["imei2"] = Tool.GetAppImei1_id();
        deviceInfo["oaid"] = Tool.GetAppOaid();
        // idfa is always empty and os always 1 in this payload.
        deviceInfo["idfa"] = "";
        deviceInfo["os"] = 1;
        deviceInfo["osv"] = dInfo.Get<string>("osVersion");
        deviceInfo["td_device_id"] = Tool.GetAppDevice_id();
        deviceInfo["brand"] = dInfo.Get<string>("brand");
        dInfo.Dispose();
        deviceCore.Dispose();
        Debug.Log("设备信息"+deviceInfo.ToJson());
        return deviceInfo;
    }
    /// <summary>
    /// 刷新是否需要关闭或者重启
    /// </summary>
    public void RefreshReStartApp(bool isStart=false)
    {
        // The PlayerPrefs key needReStartApp records that a restart request has already been
        // handled.
        HttpControl control = HttpPostListConfig.GetGameConfigData;
        var sendData = new JsonData()
        {
            ["topics"] = "needReStartApp",
        };
        control.content = sendData.ToJson();
        control.incident.OnCompleted = (data) =>
        {
            var json = JsonMapper.ToObject(data);

            if (json["code"].ToString() == "200000")
            {
                //重启应用
                json = json["data"];
                try
                {
                    // With the server value 1, a startup call (isStart true) with no stored flag
                    // only sets the flag and returns, so a later non-startup call finds the flag
                    // at 1 and does nothing; only a non-startup call with flag 0 shows the tooltip
                    // and restarts after 2 seconds, setting the flag first.
                    if (int.Parse(json["needReStartApp"].ToString()) == 1)
                    {
                        if (isStart && PlayerPrefs.GetInt("needReStartApp",0)==0)
                        {
                            PlayerPrefs.SetInt("needReStartApp", 1);
                            return;
                        }
                        else if(PlayerPrefs.GetInt("needReStartApp", 0) == 0)
                        {
                            Tooltip.ShowTooltip("应用需要更新，将在2秒后开始更新");
                            StartCoroutine(Tool.DelayedAction(() =>
                            {
                                PlayerPrefs.SetInt("needReStartApp", 1);
                                Tool.GetActivity().Call("ReStartApp");
                            }, 2));
                        }
                     

                    }
                    else
                    {
                        // Any other server value clears the stored flag, so the next reply of 1
                        // can trigger the restart sequence again.
                        PlayerPrefs.DeleteKey("needReStartApp");
                    }
                }
                catch (Exception e)
                {
                    Debug.LogError("获取是否重启应用失败--" + e);
                }
               
            }
        };
        StartCoroutine(HttpRank(null, control));
    }
    /// <summary>
    /// Record handed to WXQuery's callback: fee as computed there and the converted time as a
    /// string.
    /// </summary>
    public class query
    {
        public int fee;
        public string time_fmt;
    }
}
