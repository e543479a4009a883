/*
 * Bottom menu bar that slides up on Open and down on Hide with DOTween tweens. Init records the
 * resting position and binds each tab button to open its panel through UIManager, unless a level
 * settlement is running. It also subscribes to the task-count event that drives the badge.
 * OpenWPanel and OpenMyPanel let other screens open the withdraw or wheel panel the same way the
 * tabs do, and both set ContinuousClickHB.IsCanShow to false.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MenuPanel : BaseUI
{
    public Button TpButton;

    public Button task;

    public Button qiandao;

    public Button my;
    public Button recommend;

    public GameObject taskNumTotip;
    Vector3 point;
    private bool isone;
    public override string UIPrefabName => "MenuPanel";

    public override string UIDescribe => "下方菜单栏";

    public override UILevel UILevel => UILevel.Middle;
    public override void Init()
    {
        base.Init();
        // Captured once at Init, and Open tweens back to this Y, so the bar must be at its resting
        // place when Init runs.
        point = transform.position;
        task.onClick.AddListener(() => {
            if (GameManager.Ins.IsSettlement)
            {
                Tooltip.ShowTooltip("请等待结算本关");
                return;
            }
            UnityDoDesSingle<UIManager>.Get.OpenUI<TaskPanel>(); 
            ContinuousClickHB.IsCanShow = false;
        });
        TpButton.onClick.AddListener(() => {
            if (GameManager.Ins.IsSettlement)
            {
                Tooltip.ShowTooltip("请等待结算本关");
                return;
            }
            UnityDoDesSingle<UIManager>.Get.OpenUI<FriendListPanel>(); 
            ContinuousClickHB.IsCanShow = false;
        });
        my.onClick.AddListener(() => {
            if (GameManager.Ins.IsSettlement)
            {
                Tooltip.ShowTooltip("请等待结算本关");
                return;
            }
            // If LuckyTruntableControllerScript.Close returns false, the click is cancelled before
            // anything opens.
            if (!LuckyTruntableControllerScript.Close()) return;
            UnityDoDesSingle<UIManager>.Get.OpenUI<LuckTurntableCanvas>();
            isone = false;
            ContinuousClickHB.IsCanShow = false;
        }
                );
        qiandao.onClick.AddListener(() => {
            if (GameManager.Ins.IsSettlement)
            {
                Tooltip.ShowTooltip("请等待结算本关");
                return;
            }
            UnityDoDesSingle<UIManager>.Get.OpenUI<SinginCanvas>(); 
            isone = false;
            ContinuousClickHB.IsCanShow = false;
        });
        recommend.onClick.AddListener(() => UnityDoDesSingle<UIManager>.Get.OpenUI<RecommendPanel>());

        UnityDoDesSingle<TaskManager>.Get.RefreshTaskTotip += RefreshTaskTotip;
    }

    private void Update()
    {
    }

    public override void Open(BaseUIData data = null)
    {
        base.Open(data);
        //浮动动画        
        transform.DOMoveY(point.y, 0.3f).SetEase(Ease.OutCirc);
    }

    public override void Hide()
    {
        // Only tweens the bar to world Y -400 over 0.3 seconds; base.Hide is not run.
        transform.DOMoveY(-400, 0.3f).SetEase(Ease.OutCirc);
    }

    void RefreshTaskTotip(int num)
    {
        // A count of 0 or below hides the badge; a positive count shows it with the number.
        if (num > 0)
        {
            taskNumTotip.SetActive(true);
            taskNumTotip.GetComponentInChildren<Text>().text = num.ToString();
        }
        else
        {
            taskNumTotip.SetActive(false);
        }
    }

    public void OpenMyPanel(bool isone=false)
    {
        UnityDoDesSingle<UIManager>.Get.HideUI<TaskPanel>();
        UnityDoDesSingle<UIManager>.Get.OpenUI<LuckTurntableCanvas>();
        isone = false;
        ContinuousClickHB.IsCanShow = false;
    }

    public void OpenWPanel(bool isone=false)
    {
        // Stores the argument in the field; the next assignment targets the parameter, so the
        // field keeps the value that was passed in.
        this.isone = isone;
        UnityDoDesSingle<UIManager>.Get.OpenUI<WithdrawPanel>();
        isone = false;
        ContinuousClickHB.IsCanShow = false;
    }

    public void OpenZhuan()
    {

    }
    public void OpenPlayPanel()
    {
    }
}
