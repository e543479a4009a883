/*
 * Keeps the player's friend list in a static FriendsModel loaded from saved game JSON, and offers
 * the operations the friend screens call: filling in missing names, icons and grids, finding the
 * next friend to visit, adding temporary friends, removing friends, ending a cooldown and stealing
 * one grid item. Each change ends in Save, which serializes the whole list under the "FriendsData"
 * key and uploads it, the same key InitConfig reads back. Friend times are stored as
 * DateTime.ToString text and read back with DateTime.Parse, so both sides use the current
 * culture's format.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Carries no data; it is sent as a signal after a steal or after a finished cooldown.
/// </summary>
public class RefreshListSiblingEvent
{

}

public class FriendDataConfigModel : UnityDoDesSingle<FriendDataConfigModel>
{

    [InitGameData]
    public static void InitConfig(JsonData jsonData)
    {
        // Bad JSON only logs the error, so FriendsModel keeps its previous value.
        try
        {
            var infoJson = jsonData.ContainsKey("FriendsData") ? jsonData["FriendsData"].ToString().Trim() : "";
            // A missing or empty saved string means no friend data yet; the FriendsModel constructor
            // then seeds two permanent friends.
            if(string.IsNullOrEmpty(infoJson))
            {
                FriendsModel = new FriendsModel();
            }
            else
            {
                FriendsModel = JsonMapper.ToObject<FriendsModel>(infoJson);
            }
            Debug.Log("好友数据转换成功" + infoJson);
        }
        catch (Exception e)
        {
            Debug.LogError("好友数据转换错误" + e);
        }
    }

    const float RefreshInterval = 8;
    const float TemporaryFriendsVanishTime = 24;  //临时好友过期时间

    const string namesConfig = "一夜奈良山_若即若离_陪你演戏_风里有诗句_花开一夜_小萝卜_放羊的星星_假正经_君临天下_回忆丶不想忘_巛巛巛灭世丶征服_残花冷月_熬到风起时_七月茶花为谁挽纱_我是限量版全球仅一款_如此可爱_爱你根深蒂固_思钱想厚_熟悉的侧脸_不装逼我们还是好朋友_电玩女神_纵享丝滑_放下所有痛_１切、都變勒_落花伊人_手稳词又狠_幻墨如烟_☆樱花仙子☆_脚踏实地_七分倦瘾_ぐ身虽存〃心已死_十年后谁还记得谁_太阳太远太烫_毕竟我不懂你i_一曲思君赋_北巷栀酒_悲催小せRen╮_执着的形状i_稳妥一个酷妹儿彤_暧昧高手_污之入骨_四裤全输_踏骨征王_曾经拥有._穷追一个梦_说太多不如沉默ヽ_追我者格杀勿论_喜提和谐号_命运野心家_浅蓝淡雅_倾心所爱_余生长醉_赶紧十八_我要娶她_我是比逗不是逗比！_烧了情书毁了爱_你连垃圾桶都比不过_不服输的倔强_浪子无家_余生爱自己_保护你到末日_久衬人心_枪硬情浓_隐身守候_旧梦已逝ぢ_忍住眼泪_吹散了故事_墓北_续梦_献世礼_梦里山川_黑米哥哥_狸猫半梦_犯的小青年_旧街凉风_年轻要闯_明月下西楼_VIP女神经_溢目灼眼_沧海桑田_拯救胡萝卜计划_Ean景天_割舍@_拔剑暗中杀_花絮粉红回忆_一生无所求_有长相没对象_孤央_吃污藕丑_盲得盲失_靈魂狗友_厌遇_佳音_顽活_常愿花色新_夏风不燥_软绵绵的软妹子_对象的祖宗_栀眠_时澄";

    /// <summary>
    /// Splits the name string on each underscore at every read, so GetFriendModels splits it twice
    /// for each unnamed friend.
    /// </summary>
    private string[] NameList// 名称随机
    {
        get
        {
            return namesConfig.Split('_');
        }
    }

    private static FriendsModel friendsModel;

    private static FriendsModel FriendsModel
    {
        get
        {
            return friendsModel;
        }
        set
        {
            friendsModel = value;
        }
    }



    /// <summary>
    /// Grid mix for friends: 4 green and 8 gold fill the 12 slots RandGridItemEnum makes, with no
    /// red packet.
    /// </summary>
    private RandItemEunmModel _friendRandItemEunmModel = new RandItemEunmModel()
    {
        GreenNum = 4,
        RedpacketNum = 0,
        RoldenNum = 8
    };

    /// <summary>
    /// Loads every sprite under the Resources folder "Icon" on each access; a friend's iconIndex
    /// indexes into this array.
    /// </summary>
    public static Sprite[] Icons
    {
        get
        {
            return Resources.LoadAll<Sprite>("Icon");
        }
    }

    /// <summary>
    /// Fills any field a friend still lacks: an empty name gets a random NameList entry, iconIndex
    /// -1 gets a random icon, and a null grid gets a freshly rolled one. Integer Random.Range
    /// excludes its upper bound, so both picks stay inside their arrays. Save runs once per friend
    /// in the list.
    /// </summary>
    public List<FriendModel> GetFriendModels()
    {
        foreach (var item in FriendsModel.FriendModels)
        {
            if (string.IsNullOrEmpty(item.name))
            {
                item.name = NameList[UnityEngine.Random.Range(0, NameList.Length)];
            }
            if (item.iconIndex == -1)
            {
                item.iconIndex = UnityEngine.Random.Range(0, Icons.Length);
            }
            if (item.FriendGatherDataModel.gridItemEnums == null)
            {
                item.FriendGatherDataModel.gridItemEnums = GatherCore.RandGridItemEnum(_friendRandItemEunmModel);
            }
            Save();
        }
        return FriendsModel.FriendModels;
    }


    public FriendModel ToNextFriend(FriendModel friendModel)//去下一个好友
    {
        int index, indexStart, checkedNum = 0;
        // If the friend is not in the list, IndexOf gives -1, so the search starts at 0 and each
        // friend is checked once.
        index = indexStart = FriendsModel.FriendModels.IndexOf(friendModel);
        // Starts one past the given friend and wraps after the last; with 3 friends and the given
        // one at index 2, the search checks 0 and 1 and stops on reaching 2 again.
        index = (index + 1) % FriendsModel.FriendModels.Count;
        while (index != indexStart && checkedNum++ < FriendsModel.FriendModels.Count)
        {
            if (index >= FriendsModel.FriendModels.Count)
            {
                index = 0;
            }
            // Only a friend whose cooldown is unset or over is returned; when the given friend is
            // in the list, it is not rechecked.
            if (FriendsModel.FriendModels[index].IsNoCoolingFinish())
            {
                return FriendsModel.FriendModels[index];
            }
            index++;
            if (index >= FriendsModel.FriendModels.Count)
            {
                index = 0;
            }
        }
        return null;
    }

    public void AddFriend(int num)
    {
        for (int i = 0; i < num; i++)
        {
            // A new friend gets only an expiry 24 hours ahead; its name, icon and grid are filled
            // later by GetFriendModels.
            FriendsModel.FriendModels.Add(new FriendModel() { vanishTime = DateTime.Now.AddHours(TemporaryFriendsVanishTime).ToString() });
        }
        Save();
    }

    public void RemoveFriend(FriendModel friendModel)
    {
        FriendsModel.FriendModels.Remove(friendModel);
        Save();
    }

    /// <summary>
    /// Clears the cooldown and rolls a new grid, so the friend can be stolen from again.
    /// </summary>
    public void CoolingFinish(FriendModel friendModel)
    {
        friendModel.coolingFinishTime = "";
        friendModel.FriendGatherDataModel.gridItemEnums = GatherCore.RandGridItemEnum(_friendRandItemEunmModel);
        Save();
    }

    /// <summary>
    /// Returns the stolen slot index, or -1 when the friend is still cooling down or 30 random
    /// picks all hit empty slots. Each hit empties that slot and counts a steal, and every third
    /// steal starts a cooldown of 8 hours and 1 second; for example, stealNum going from 5 to 6
    /// sets it.
    /// </summary>
    public int stealItem(FriendModel BindFriendModel)
    {
        if (BindFriendModel.IsNoCoolingFinish() == false)
        {
            return -1;
        }
        int returnValue = -1;
        int num = 0;
        while (num < 30)
        {
            num++;
            returnValue = UnityEngine.Random.Range(0, BindFriendModel.FriendGatherDataModel.gridItemEnums.Length);
            if (BindFriendModel.FriendGatherDataModel.gridItemEnums[returnValue] != GridItemEnum.Null)
            {
                BindFriendModel.FriendGatherDataModel.gridItemEnums[returnValue] = GridItemEnum.Null;
                BindFriendModel.stealNum++;
                if (BindFriendModel.stealNum % 3 == 0)
                {
                    BindFriendModel.coolingFinishTime = DateTime.Now.AddHours(8).AddSeconds(1).ToString();
                }
                break;
            }
            else
            {
                returnValue = -1;
            }
        }
        // Uploads even when nothing was taken.
        Save();
        return returnValue;
    }

    void Save()
    {
        var upData = new JsonData
        {
            ["FriendsData"] = JsonMapper.ToJson(FriendsModel),
        };
        HttpTool.Get.UploadingGameData(upData);
    }
}


public class FriendsModel
{
    public List<FriendModel> FriendModels;

    /// <summary>
    /// Both friends made here have no vanishTime, so the list row's expiry check never removes
    /// them.
    /// </summary>
    public FriendsModel()
    {
        var listFriendModels = new List<FriendModel>();
        listFriendModels.Add(new FriendModel());
        listFriendModels.Add(new FriendModel());
        FriendModels = listFriendModels;
    }
}

[Serializable]
public class FriendModel
{
    /// <summary>
    /// -1 marks an icon not yet chosen; GetFriendModels replaces it.
    /// </summary>
    public int iconIndex = -1;
    public string coolingFinishTime;
    public string name = "";
    public string vanishTime;//淘汰时间,为空则不会被淘汰
    public int stealNum = 0;

    public GatherDataModel FriendGatherDataModel = new GatherDataModel();
    public Sprite GetIcon()
    {
        return FriendDataConfigModel.Icons[iconIndex];
    }
    /// <summary>
    /// True when the friend can be visited or stolen from: either no cooldown is set or its end
    /// time has already passed.
    /// </summary>
    public bool IsNoCoolingFinish()
    {
        if (String.IsNullOrEmpty(coolingFinishTime))
        {
            return true;
        }
        return (DateTime.Parse(coolingFinishTime).Subtract(DateTime.Now).TotalSeconds < 0);
    }
}
