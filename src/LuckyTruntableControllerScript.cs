using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 幸运转盘: start turns the wheel for one of today's draws (PlayerPrefs LuckyDrow, restored by the
/// daily reset) and pays a common red packet when it stops; the wheel is left only while it is not
/// turning.
/// </summary>
public class LuckyTruntableControllerScript : MonoBehaviour
{
    public Button start;
    public Button back;
    public Text drawNum_text;

    /// <summary>
    /// 每天的抽奖次数 / 转动的秒数
    /// </summary>
    public static int MaxDrawNum = 10;
    public float TurnTime = 3;

    static bool isTurning;

    /// <summary>
    /// 可以离开转盘 (not turning)
    /// </summary>
    public static bool Close()
    {
        return !isTurning;
    }

    [DailyReset]
    public static void DailyReset()
    {
        PlayerPrefs.SetInt("LuckyDrow", MaxDrawNum);
    }

    void Awake()
    {
        isTurning = false;
        back.onClick.AddListener(() =>
        {
            if (Close())
            {
                UnityDoDesSingle<UIManager>.Get.HideUI<LuckTurntableCanvas>();
            }
        });
        start.onClick.AddListener(Turn);
    }

    void OnEnable()
    {
        drawNum_text.text = $"今日剩余{PlayerPrefs.GetInt("LuckyDrow", MaxDrawNum)}次";
    }

    void Turn()
    {
        int num = PlayerPrefs.GetInt("LuckyDrow", MaxDrawNum);
        if (isTurning || num <= 0)
        {
            if (num <= 0) Tooltip.ShowTooltip("今日抽奖次数已用完！");
            return;
        }
        isTurning = true;
        PlayerPrefs.SetInt("LuckyDrow", --num);
        drawNum_text.text = $"今日剩余{num}次";
        StartCoroutine(Tool.DelayedAction(() =>
        {
            isTurning = false;
            UnityDoDesSingle<UIManager>.Get.GetPanel<HomeMainPlane>().hongdian1.SetActive(num > 0);
            int award = (int)GameManager.GetCommonGetHb();
            UnityDoDesSingle<HttpTool>.Get.AddPacket(award);
            UnityDoDesSingle<UIManager>.Get.OpenUI<AwardPanel>(new AwardPanelData
            {
                hbMoney = award,
                getEnmu = GetEnmu.Direct,
            });
        }, TurnTime));
    }
}
