/*
 * Follows the new-player guide. GuidanceManager keeps the current step in CurrId, and MaskPanel
 * shows the MutiRect highlight plus one tooltip per step. Claiming rewards moves the guide through
 * its steps. Two tests run the full start against a server; the others open HomeMainPlane alone
 * and set the guide state by hand.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GuideTests
{
    public GuideTests() => TestHost.Fresh();

    static GuidanceManager Guide => UnityDoDesSingle<GuidanceManager>.Get;
    static GameObject Find(string path) => GameObject.Find("UIRoot/" + path);
    static void Click(string path) => Find(path).GetComponent<Button>().onClick.Invoke();
    static bool Shown(string path) => Find(path) != null && Find(path).activeInHierarchy;

    [Fact]
    public void NewPlayerGetsTheGuideUnderTheRedPacketAndAReturningOneNone()
    {
        using var server = TestHost.Server();
        AwardTests.StartAndLogIn();
        Assert.True(Guide.IsGuid());
        Assert.True(Shown("MaskPanel/MutiRect") && Shown("MaskPanel/tip0"));
        // OpenHbPanel must come after MaskPanel among its siblings, so it draws over the mask and
        // takes the clicks.
        Assert.True(Find("OpenHbPanel").transform.GetSiblingIndex() > Find("MaskPanel").transform.GetSiblingIndex());
        // Keeps clicking open until the guide is recorded as finished, then lets delayed steps
        // run.
        TestHost.Until(() => { Click("OpenHbPanel/open"); return UnityDoDesSingle<GameDataManager>.Get.GameDataModel.IsFinishGuide; });
        Engine.Run(0.3f);

        // Engine.Reset and a scene load act as a second start with the saved data, in which the
        // guide must not appear.
        Engine.Reset();
        UnityEngine.SceneManagement.SceneManager.LoadScene(1);
        TestHost.Until(() => UnityDoDesSingle<GameDataManager>.Get.isone);
        Engine.Run(0.3f);
        Assert.False(Guide.IsGuid());
        Assert.False(Shown("MaskPanel/MutiRect") || Shown("OpenHbPanel"));
    }

    [Fact]
    public void StartGuidShowsTheStepsMaskAndTooltipAndHidesTheLastTooltip()
    {
        using var server = TestHost.Server();
        AwardTests.StartAndLogIn();
        Image bg = Guide.MutiRect.bg.GetComponent<Image>();
        Assert.True(Shown("MaskPanel/MutiRect") && Shown("MaskPanel/tip0"));
        // Step 0 uses the circle highlight, and step 1 switches to the rect one.
        Assert.Equal("Circle_Sprite", bg.sprite.name);

        // The golden cell, then the award it is claimed in.
        Click("MainPlane/core/grids/9/get_button");
        // Opens the award panel by hand with a 20 HbMoney confirm award, as claiming the golden
        // cell does during the guide.
        UnityDoDesSingle<UIManager>.Get.OpenUI<AwardPanel>(new AwardPanelData { hbMoney = 20, getEnmu = GetEnmu.Confirm });
        Assert.True(Shown("MaskPanel/tip1") && !Shown("MaskPanel/tip0"));
        Assert.Equal("Rect_Sprite", bg.sprite.name);

        Click("AwardPanel/kuang/getAward");
        Assert.Equal(2, Guide.CurrId);
        Assert.True(Shown("MaskPanel/tip2") && !Shown("MaskPanel/tip1"));
    }

    [Fact]
    public void NextGuidPastTheLastStepEndsTheGuideAndHidesMaskPanel()
    {
        UnityDoDesSingle<UIManager>.Get.OpenUI<HomeMainPlane>();
        // Enters the guide directly at step 2. StartGuid must report true and show tip2.
        Object.FindObjectOfType<GatherCore>().Isguid();
        Guide.CurrId = 2;
        Assert.True(Guide.StartGuid());
        Assert.True(Shown("MaskPanel/tip2"));

        // The next button on the last step ends the guide and hides the mask, its highlight and
        // the last tooltip.
        Click("MainPlane/core/guid_two/next");
        Assert.False(Guide.IsGuid());
        MaskPanel mask = UnityDoDesSingle<UIManager>.Get.GetPanel<MaskPanel>();
        Assert.False(mask.gameObject.activeSelf || mask.MutiRect.gameObject.activeSelf || mask.GuidanceTooltipItems[2].gameObject.activeSelf);
    }

    [Fact]
    public void MutiRectPassesClicksInsideTheHighlightedRectOnly()
    {
        UnityDoDesSingle<UIManager>.Get.OpenUI<HomeMainPlane>();
        Transform cell = Find("MainPlane/core/grids/9").transform;
        cell.position = new Vector3(300, -200, 0);
        // ReStart moves the highlight onto cell 9, so its position must equal the cell's.
        Guide.ReStart();

        MutiRect mask = Guide.MutiRect;
        Assert.Equal(cell.position, mask.bg.transform.position);
        // Inside the highlight, at the center and 40 off on both axes, the mask is not a raycast
        // target, so clicks pass through. At 60 to the right and at the origin it is a target and
        // blocks them.
        Assert.False(mask.IsRaycastLocationValid(new Vector2(300, -200), null));
        Assert.False(mask.IsRaycastLocationValid(new Vector2(340, -160), null));
        Assert.True(mask.IsRaycastLocationValid(new Vector2(360, -200), null));
        Assert.True(mask.IsRaycastLocationValid(Vector2.zero, null));
    }
}
