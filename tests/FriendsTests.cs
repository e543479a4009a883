/*
 * Exercises the friend list, stealing and cooldowns through FriendDataConfigModel.Get. The
 * constructor clears the private static friendsModel by reflection, so each test loads friends
 * afresh. Tests either sign in to the local server, which supplies two friends, or call NewPlayer
 * to build the default two from empty game data. AddFriend then appends more friends after those
 * two.
 */
using System;
using System.Linq;
using System.Reflection;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FriendsTests
{
    /// <summary>A new engine and no friend data loaded, as a new process has it.</summary>
    public FriendsTests()
    {
        TestHost.Fresh();
        // Passing null as the target sets the static field; without this, a list loaded by an
        // earlier test would be reused.
        typeof(FriendDataConfigModel).GetField("friendsModel", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
    }

    static FriendDataConfigModel Friends => FriendDataConfigModel.Get;
    static void Click(string path) => GameObject.Find(path).GetComponent<Button>().onClick.Invoke();
    static bool Shown(string path) => GameObject.Find(path) != null;

    /// <summary>A player with no saved friends: game_data without FriendsData.</summary>
    static void NewPlayer() => FriendDataConfigModel.InitConfig(JsonMapper.ToObject("{}"));

    [Fact]
    public void MenuOpensTheListAndAStealPaysAndIsKeptByTheServer()
    {
        using var server = TestHost.Server();
        TestHost.SignIn("code-friends");
        UnityDoDesSingle<UIManager>.Get.OpenUI<MenuPanel>();

        Click("UIRoot/MenuPanel/TpButton");
        var items = GameObject.Find("UIRoot/FriendListPanel/content").GetComponentsInChildren<friendListItem>();
        Assert.Equal(2, items.Length);
        Assert.All(items, i => Assert.NotEqual("", i.name_text.text));
        // The grids panel opened from the first row must carry the name of items[0].
        Click("UIRoot/FriendListPanel/content/item(Clone)/go_button");
        Assert.Equal(items[0].name_text.text, GameObject.Find("UIRoot/FriendGridsPanel/name_text").GetComponent<Text>().text);

        int hb = UnityDoDesSingle<GameDataManager>.Get.HbMoney;
        Click("UIRoot/FriendGridsPanel/get_button");
        TestHost.Until(() => Shown("UIRoot/GetGratherPanel"));
        Click("UIRoot/GetGratherPanel/get_button");
        Click("UIRoot/AwardPanel/kuang/getAward");
        Assert.True(UnityDoDesSingle<GameDataManager>.Get.HbMoney > hb);

        // Reloading from empty data and signing in again shows that the first friend's steal count
        // and name come back from the server.
        NewPlayer();
        TestHost.SignInAgain();
        Assert.Equal(1, Friends.GetFriendModels()[0].stealNum);
        Assert.Equal(items[0].name_text.text, Friends.GetFriendModels()[0].name);
    }

    [Fact]
    public void EachStealEmptiesOneCellAndTheThirdStartsTheCooldown()
    {
        NewPlayer();
        var list = UnityDoDesSingle<UIManager>.Get.OpenUI<FriendListPanel>();
        var friend = Friends.GetFriendModels()[0];
        for (int steal = 1; steal <= 3; steal++)
        {
            Assert.True(friend.IsNoCoolingFinish());
            // Each steal returns an index other than -1 and empties one more cell. After the
            // third, the friend is in cooldown for 8 hours, and a fourth steal returns -1.
            Assert.NotEqual(-1, Friends.stealItem(friend));
            Assert.Equal(steal, friend.FriendGatherDataModel.gridItemEnums.Count(g => g == GridItemEnum.Null));
        }
        Assert.False(friend.IsNoCoolingFinish());
        Assert.InRange((DateTime.Parse(friend.coolingFinishTime) - DateTime.Now).TotalHours, 7.99, 8.01);
        Assert.Equal(-1, Friends.stealItem(friend));

        // After the refresh event, the friend in cooldown is expected in the second row.
        TypeEventSystem.SendEvent<RefreshListSiblingEvent>();
        Assert.Same(friend, list.content.GetChild(1).GetComponent<friendListItem>().GetBindFriendModel());
    }

    [Fact]
    public void ToNextFriendSkipsFriendsInCooldownAndEndsForOneNotListed()
    {
        NewPlayer();
        Friends.AddFriend(2);
        var f = Friends.GetFriendModels();
        // Only f[1] is cooling, so from f[0] the next friend is f[2]. From the last one, f[3], the
        // search wraps round to f[0].
        f[1].coolingFinishTime = DateTime.Now.AddHours(1).ToString();
        Assert.Same(f[2], Friends.ToNextFriend(f[0]));
        Assert.Same(f[0], Friends.ToNextFriend(f[3]));
        f[2].coolingFinishTime = f[3].coolingFinishTime = f[1].coolingFinishTime;
        // With every friend but f[0] cooling, there is no other friend to move to, and the result
        // is null.
        Assert.Null(Friends.ToNextFriend(f[0]));

        // A friend no longer listed (the list was loaded again) while all are in cooldown.
        f[0].coolingFinishTime = f[1].coolingFinishTime;
        var friends = Friends;
        // Runs on another task with a two-second wait, so an endless search fails the test instead
        // of hanging it.
        var search = System.Threading.Tasks.Task.Run(() => friends.ToNextFriend(new FriendModel()));
        Assert.True(search.Wait(2000), "ToNextFriend never ends");
        Assert.Null(search.Result);
    }

    [Fact]
    public void ATemporaryFriendExpiresFromTheList()
    {
        NewPlayer();
        Friends.AddFriend(1);
        var list = UnityDoDesSingle<UIManager>.Get.OpenUI<FriendListPanel>();
        var temp = Friends.GetFriendModels()[2];
        Assert.Equal(3, list.content.childCount);

        // A vanish time one second in the past is due, so a single frame removes both the row and
        // the model.
        temp.vanishTime = DateTime.Now.AddSeconds(-1).ToString();
        Engine.Tick(0.02f);
        Assert.Equal(2, list.content.childCount);
        Assert.DoesNotContain(temp, Friends.GetFriendModels());
    }
}
