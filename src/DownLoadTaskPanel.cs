/*
 * Front end for DownLoadTaskTool. The start button claims the award once the tool reports the task
 * accomplished, and starts the task otherwise. Init hands the tool a refreshView callback that
 * swaps the button sprite between get and s. Open sets the same sprite from IsAccomplish, shows
 * the remaining-count text and an interstitial.
 */
using UnityEngine;
using UnityEngine.UI;

public class DownLoadTaskPanel  : BaseUI
{
    public override string UIPrefabName { get; }

    public override string UIDescribe { get; }

    public Button back;
    public Button start;
    public Text tooltip;
    public Sprite s;
    public Sprite get;

    public override void Init()
    {
        base.Init();
        start.onClick.AddListener(Click);
        back.onClick.AddListener(() => 
        {
            UnityDoDesSingle<UIManager>.Get.HideUI<DownLoadTaskPanel>();
        });

        // Set once in Init and held by the tool, so the tool can update the sprite whenever it
        // calls it.
        UnityDoDesSingle<DownLoadTaskTool>.Get.refreshView = (b) => 
        {
            start.GetComponent<Image>().sprite = b ? get : s;
        };
    }

    public override void Open(BaseUIData data = null)
    {
        base.Open(data);
        start.GetComponent<Image>().sprite = UnityDoDesSingle<DownLoadTaskTool>.Get.IsAccomplish? get : s;

        refreshCiShuView();

        UnityDoDesSingle<AdManager>.Get.ShowInterstitialAd(false, false, false);
    }

    public void refreshCiShuView() 
    {
        // Remaining count is 5 minus today's completed count; for example, 2 done shows 3. The
        // text only changes when refreshCiShuView is called.
        tooltip.text = $"今日剩余{5 - UnityDoDesSingle<GameDataManager>.Get.GameDataModel.AccomplishDownLoadTaskNum}次";
    }

    void Click() 
    {
        // Once accomplished, a tap claims the award instead of starting another task.
        if (UnityDoDesSingle<DownLoadTaskTool>.Get.IsAccomplish) { UnityDoDesSingle<DownLoadTaskTool>.Get.GetAward(); return; }

        StartTask();
    }
    void StartTask() 
    {
        UnityDoDesSingle<DownLoadTaskTool>.Get.StartTask();
    }

}
