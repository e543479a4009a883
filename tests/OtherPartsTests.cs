/*
 * Covers smaller pieces one at a time: the audio switch and its saved state, coin flights through
 * a pool, weapon spawning per level, the object pool and the new-role panel. It also covers
 * event-bound labels, the inverted stencil mask, the hint dialog, HideGo and the RangersAppLog
 * device call. CoinsText takes its text from the static Next when constructed, while OtherText
 * always carries "other", which the bound label must ignore.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using Xunit;

public class CoinsText : TextBindEvent { public static string Next; public CoinsText() => text = Next; }
public class OtherText : TextBindEvent { public OtherText() => text = "other"; }

public class OtherPartsTests
{
    public OtherPartsTests() => TestHost.Fresh();

    /// <summary>
    /// Reads AudioSource's non-public m_Playing field by reflection; it throws if the field is not
    /// there.
    /// </summary>
    static bool Playing(AudioSource s) => (bool)typeof(AudioSource).GetField("m_Playing", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(s);

    [Fact]
    public void AudioOffPausesMusicStopsSoundsAndSurvivesARestart()
    {
        var audio = UnityDoDesSingle<AudioManager>.Get;
        audio.PlayBg(AudioClipConfig.BgClip);
        var bg = audio.GetComponent<AudioSource>();
        Assert.True(Playing(bg) && bg.loop);
        Assert.Equal("背景音乐1", bg.clip.name);

        // With audio off, the music pauses and playing a sound adds no second AudioSource.
        audio.SetAudioOn_Off(false);
        audio.PlaySound(AudioClipConfig.WinClip);
        Assert.False(Playing(bg));
        Assert.Single(audio.GetComponents<AudioSource>());

        // After Reset, the off setting is read back, so the music does not start. Turning audio on
        // makes the first source play, and the sound adds a second source.
        Engine.Reset();
        audio = UnityDoDesSingle<AudioManager>.Get;
        audio.PlayBg(AudioClipConfig.BgClip);
        Assert.False(audio.GetAudioOn_Off());
        Assert.False(Playing(audio.GetComponent<AudioSource>()));
        audio.SetAudioOn_Off(true);
        audio.PlaySound(AudioClipConfig.WinClip);
        Assert.True(Playing(audio.GetComponent<AudioSource>()));
        Assert.Equal(2, audio.GetComponents<AudioSource>().Length);
    }

    [Fact]
    public void CoinFlightEndsWithTheFiveCoinsBackInThePool()
    {
        var panel = UnityDoDesSingle<UIManager>.Get.OpenUI<PropsPanel>();
        var start = new GameObject("start", typeof(RectTransform)).GetComponent<RectTransform>();
        var end = new GameObject("end", typeof(RectTransform)).GetComponent<RectTransform>();
        start.position = new Vector3(100, 200);
        end.position = new Vector3(-300, 900);
        // Five coins are taken from the pool and made active for the flight from start to end.
        panel.MoneyCollectionAnimation(start, end, 10);
        var coins = panel.transform.Cast<Transform>().Where(t => t.name != "moneyIcon").ToList();
        Assert.Equal(5, coins.Count(c => c.gameObject.activeSelf));

        // After 1.3 seconds every coin sits at the end and is inactive again. A second flight must
        // reuse them, leaving 6 children in all.
        Engine.Run(1.3f);
        Assert.All(coins, c => Assert.True(!c.gameObject.activeSelf && (c.position - end.position).magnitude < 0.01f));
        panel.MoneyCollectionAnimation(start, end, 10);
        Assert.Equal(6, panel.transform.childCount);
    }

    [Fact]
    public void EquipWeaponsSpawnsOnePairPerStep()
    {
        var player = new GameObject("player").AddComponent<PlayerSwitchWeapons>();
        player.head = new[] { new GameObject("head0"), new GameObject("head1") };
        var model = UnityDoDesSingle<GameDataManager>.Get.GameDataModel;
        // Level 3 gives three weapon pieces under each head, spaced 0.68 apart, so piece 2 sits at
        // 1.36. Level 5, applied through HeroUpdateWeapon, gives five pieces, with piece 4 at
        // 2.72.
        model.LevelGrade = 3;
        model.GetCurrRole().weaponPath = "1";
        player.OneSwitchWeapons();
        Assert.All(player.head, h => Assert.Equal(3, h.transform.childCount));
        Assert.Equal(0.68f * 2, player.head[1].transform.GetChild(2).localPosition.y, 3);
        // The piece's sprite is the one named by the role's weaponPath.
        Assert.Equal("1", player.head[0].GetComponentInChildren<SpriteRenderer>().sprite.name);

        model.LevelGrade = 5;
        UnityDoDesSingle<GameDataManager>.Get.HeroUpdateWeapon();
        Assert.All(player.head, h => Assert.Equal(5, h.transform.childCount));
        Assert.Equal(0.68f * 4, player.head[0].transform.GetChild(4).localPosition.y, 3);
    }

    [Fact]
    public void PoolPutsTheObjectWhereGetAsks()
    {
        var pool = new lib.pool.BaseGOPool { prefab = new GameObject("coin") };
        pool.Init("coin", new GameObject("pool").transform);
        Assert.Equal(new Vector3(1, 2, 3), pool.Get(new Vector3(1, 2, 3)).transform.position);
    }

    [Fact]
    public void NewRolePanelShowsTheRoleUntilIKnow()
    {
        // The panel shows the sprite named by newRolePath and hides itself when IKnow is clicked.
        var panel = UnityDoDesSingle<UIManager>.Get.OpenUI<NewRolePanel>(new NewRoleData { role = new Role { newRolePath = "1" } });
        Assert.Equal("1", panel.roleImage.sprite.name);
        GameObject.Find("UIRoot/NewRolePanel/IKnow").GetComponent<Button>().onClick.Invoke();
        Assert.False(panel.gameObject.activeSelf);
    }

    [Fact]
    public void TextBindEventUpdatesTheBoundTextOnly()
    {
        var go = new GameObject("label");
        go.SetActive(false);
        var label = go.AddComponent<Text>();
        // eventType holds an assembly-qualified type name and is set before the object is
        // activated.
        go.AddComponent<TextRefreshEventBind>().eventType = typeof(CoinsText).AssemblyQualifiedName;
        go.SetActive(true);
        CoinsText.Next = "12";
        TypeEventSystem.SendEvent<CoinsText>();
        // The OtherText event is sent last and must leave the label at 12.
        TypeEventSystem.SendEvent<OtherText>();
        Assert.Equal("12", label.text);
    }

    [Fact]
    public void RevertMaskComparesNotEqualAtTheMasksDepth()
    {
        var outer = new GameObject("outer", typeof(Image), typeof(Mask));
        var inner = new GameObject("inner", typeof(Image), typeof(Mask));
        var hole = new GameObject("hole");
        inner.transform.SetParent(outer.transform);
        hole.transform.SetParent(inner.transform);
        // With two masks above the hole, the reference and read mask are both 3 and the write mask
        // is 0, so the hole writes nothing to the stencil. With NotEqual it draws only where the
        // stencil is not 3.
        var m = hole.AddComponent<RevertMask>().GetModifiedMaterial(Graphic.defaultGraphicMaterial);
        Assert.Equal((int)CompareFunction.NotEqual, m.GetInt("_StencilComp"));
        Assert.Equal((3, 3, 0), (m.GetInt("_Stencil"), m.GetInt("_StencilReadMask"), m.GetInt("_StencilWriteMask")));
    }

    [Fact]
    public void HintHideGoAndRangersAppLogDoTheirJobs()
    {
        var hint = new GameObject("hint").AddComponent<Hint>();
        var text = new GameObject("hint_text").AddComponent<Text>();
        var button = new GameObject("signIn").AddComponent<Button>();
        text.transform.SetParent(hint.transform);
        button.transform.SetParent(hint.transform);
        int first = 0, second = 0;
        hint.SetData("a", () => first++);
        // The second SetData replaces the first text and callback, so the sign-in button calls
        // only the latest one.
        hint.SetData("看视频后可提现", () => second++);
        button.onClick.Invoke();
        Assert.Equal(("看视频后可提现", 0, 1), (text.text, first, second));

        hint.gameObject.AddComponent<HideGo>().hideGo();
        Assert.False(hint.gameObject.activeSelf);

        string call = null;
        // The fake device handler records the arguments of initRangersA, which must be the app id
        // and then the package name.
        AndroidDevice.Handlers["initRangersA"] = a => call = string.Join(",", a);
        RangersAppLog.Init("app-1", "com.example.game");
        AndroidDevice.Handlers.Remove("initRangersA");
        Assert.Equal("app-1,com.example.game", call);
    }
}
