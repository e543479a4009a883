/*
 * Makes a slot on the player's own grid clickable and, on click, hands out the reward and tells
 * GatherCore which slot was emptied. A red packet waits for the reward panel's get or back action
 * before collecting; any other item advances the guide, opens the reward panel and collects at
 * once.
 */
using DG.Tweening;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

public class HomeGridItem : GridItem
{
    public Button get_button;
    public override void Init(GridItemEnum bindGridItemEnum)
    {
        base.Init(bindGridItemEnum);
        // Init runs again on every redraw; clearing first keeps just one listener on the button.
        get_button.onClick.RemoveAllListeners();
        get_button.onClick.AddListener(() =>
        {
            GetAward();
        });
    }

    public override async Task GetAward()
    {
        base.GetAward();
        if (bindGridItemEnum == GridItemEnum.Null)
        {
            return;
        }
        if (bindGridItemEnum == GridItemEnum.Redpacket)
        {
            UIManager.Get.OpenUI<HbNewAwardPanel>(new HbNewAwardPanelData()
            {
                GetAction = () =>
                {
                    // The sibling index is used as the slot index, so the slots must be direct
                    // children in grid order.
                    GetComponentInParent<GatherCore>().Get(transform.GetSiblingIndex());
                    Init(GridItemEnum.Null);
                },
                BackAction = () =>
                {
                    // Closing the panel collects the red packet the same way as taking it.
                    GetComponentInParent<GatherCore>().Get(transform.GetSiblingIndex());
                    Init(GridItemEnum.Null);
                },
                HbNewAwardPaneEnum = HbNewAwardPaneEnum.Surprise
            });
        }
        else
        {
            GuidanceManager.Get.NextGuid();    //进行下一步
            UIManager.Get.OpenUI<GetGratherPanel>(new GetGratherPanelData() { GridItemEnum = bindGridItemEnum });
            GetComponentInParent<GatherCore>().Get(transform.GetSiblingIndex());
            Init(GridItemEnum.Null);
            TaskManager.Get.RefreshTask(new TaskArgs() { sign = "play", amount = 1 });
        }
    }

}
