using GARLELIX;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 任务页面: one row per task (its id as the row's name) with progress and a claim button.
/// </summary>
public class TaskPanel : BaseUI
{
    public override string UIDescribe => "任务页面";

    public Button back;
    public Transform content;
    /// <summary>
    /// 任务条模板 (inactive, the first child of content)
    /// </summary>
    public GameObject item;

    public override void Init()
    {
        base.Init();
        back.onClick.AddListener(() =>
        {
            UnityDoDesSingle<UIManager>.Get.HideUI<TaskPanel>();
        });
        UnityDoDesSingle<TaskManager>.Get.RefreshTaskTotip += (num) => { if (gameObject.activeInHierarchy) Refresh(); };
    }

    public override void Open(BaseUIData data = null)
    {
        base.Open(data);
        Refresh();
    }

    void Refresh()
    {
        List<Task> tasks = UnityDoDesSingle<TaskManager>.Get.GetTasks();
        for (int i = 0; i < tasks.Count; i++)
        {
            Task task = tasks[i];
            Transform row = i + 1 < content.childCount ? content.GetChild(i + 1) : Instantiate(item, content).transform;
            row.name = task.taskTest.id.ToString();
            row.gameObject.SetActive(true);
            row.Find("describe").GetComponent<Text>().text = task.taskTest.describe;
            row.Find("progress").GetComponent<Text>().text = task.GetProgress();
            row.Find("award").GetComponent<Text>().text = $"金币+{task.taskTest.awardGold} 红包币+{task.taskTest.hbMoney}";
            Button get = row.Find("get").GetComponent<Button>();
            get.interactable = task.IsCanGet();
            get.GetComponentInChildren<Text>().text = task.isGet ? "已领取" : !task.IsAccomplish() ? "未完成" : task.taskTest.isMustLookAds ? "看视频领取" : "领取";
            get.onClick.RemoveAllListeners();
            get.onClick.AddListener(() => GetAward(task));
        }
        for (int i = tasks.Count + 1; i < content.childCount; i++)
        {
            content.GetChild(i).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 领取: pays awardGold and hbMoney through AwardPanel, after a rewarded video when the task
    /// asks for one.
    /// </summary>
    void GetAward(Task task)
    {
        if (task.taskTest.isMustLookAds)
        {
            UnityDoDesSingle<AdManager>.Get.ShowRewardAd((hbNum, fakeAward) => Pay(task));
            return;
        }
        Pay(task);
    }

    void Pay(Task task)
    {
        if (!UnityDoDesSingle<TaskManager>.Get.Receive(task)) return;
        // The server books the red packet coins, as HbAwardPanel's claim does.
        UnityDoDesSingle<HttpTool>.Get.AddPacket(task.taskTest.hbMoney);
        UnityDoDesSingle<UIManager>.Get.OpenUI<AwardPanel>(new AwardPanelData()
        {
            Gold = task.taskTest.awardGold,
            hbMoney = task.taskTest.hbMoney,
            getEnmu = GetEnmu.Direct
        });
    }
}
