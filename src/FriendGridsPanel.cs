/*
 * Shows one friend's grid and lets the player steal from it, move on to the next friend who is not
 * cooling down, or close the panel. beingSteal stays set while a stolen item plays its award
 * animation, and the back, next and steal actions refuse to act until it clears. The panel gets
 * its friend from FriendGridsPanelData in Open and redraws the icon, name and grid slots from it.
 */
using UnityEngine;
using UnityEngine.UI;


public class FriendGridsPanelData : BaseUIData
{
    public FriendModel BindFriendModel;
}
public class FriendGridsPanel : BaseUI
{
    public Button back_button, get_button, nexthome_button, gohome_button;

    public Image icon_image;
    public Text name_text;
    FriendModel BindFriendModel;
    public override string UIPrefabName { get;  }
    public override string UIDescribe { get;  }

    bool beingSteal = false;

    public override void Init()
    {
        base.Init();
        back_button.onClick.AddListener(() =>
        {
            if (beingSteal)
            {
                Tooltip.ShowTooltip("正在偷能量，请稍后再试");
                return;
            }
            UIManager.Get.HideUI<FriendGridsPanel>();
        });
        // Both buttons now share one event object, so they run the same back handler, including
        // the beingSteal check.
        gohome_button.onClick = back_button.onClick;

        nexthome_button.onClick.AddListener(GoToNextHome);
        get_button.onClick.AddListener(stealItem);
        // Slot i of the friend's grid is drawn by the i-th FriendGridItem found under "grids".
        _gridItems = transform.Find("grids").GetComponentsInChildren<FriendGridItem>();
    }
    FriendGridItem[] _gridItems;
    public override void Open(BaseUIData data = null)
    {
        base.Open(data);
        var fGData = data as FriendGridsPanelData;
        BindFriendModel = fGData.BindFriendModel;
        refreshView();
    }

    void GoToNextHome()
    {
        if (beingSteal)
        {
            Tooltip.ShowTooltip("正在偷能量，请稍后再试");
            return;
        }
        var findFriendModel = FriendDataConfigModel.Get.ToNextFriend(BindFriendModel);
        if (findFriendModel != null)
        {
            BindFriendModel = findFriendModel;
            refreshView();
        }
        else
        {
            Tooltip.ShowTooltip("暂时没有可偷取的");
        }
    }

    void refreshView()
    {
        icon_image.sprite = BindFriendModel.GetIcon();
        name_text.text = BindFriendModel.name;
        for (int i = 0; i < _gridItems.Length; i++)
        {
            _gridItems[i].Init(BindFriendModel.FriendGatherDataModel.gridItemEnums[i]);
        }
    }

    async void stealItem()
    {
        if (beingSteal)
        {
            Tooltip.ShowTooltip("正在偷能量，请稍后再试");
            return;
        }
        // -1 covers both a friend still on cooldown and a grid where no filled slot was found.
        var index = FriendDataConfigModel.Get.stealItem(BindFriendModel);
        if (index == -1)
        {
            Tooltip.ShowTooltip("已达能量偷取上限，请尝试其他用户！");
            return;
        }
        beingSteal = true;
        // The model has already emptied the slot; this awaits that grid item's check mark, delay
        // and reward panel before the buttons unlock.
        await _gridItems[index].GetAward();
        beingSteal = false;
        TypeEventSystem.SendEvent<RefreshListSiblingEvent>();
    }

}
