/*
 * Draws one grid slot and plays its collection. GridItem keeps the slot's type and shows the
 * matching sprite, or hides the image for Null. FriendGridItem adds a check mark and a short pause
 * for items stolen from a friend, then opens the reward panel and clears the slot.
 */
using System;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

public class FriendGridItem : GridItem
{
    public Image checked_image;
    public override void Init(GridItemEnum bindGridItemEnum)
    {
        base.Init(bindGridItemEnum);
        checked_image.gameObject.SetActive(false);
    }
    public override async Task GetAward()
    {
        // The base only logs and has no await, so it finishes before this call returns.
        base.GetAward();
        if (bindGridItemEnum == GridItemEnum.Null)
        {
            return;
        }
        checked_image.gameObject.SetActive(true);
        await Task.Delay(TimeSpan.FromSeconds(1.4f));
        // A stolen red packet opens no panel and gives no task progress; the slot is still
        // cleared.
        if (bindGridItemEnum != GridItemEnum.Redpacket)
        {
            Debug.Log(bindGridItemEnum);
            UIManager.Get.OpenUI<GetGratherPanel>(new GetGratherPanelData() { GridItemEnum = bindGridItemEnum });
            TaskManager.Get.RefreshTask(new TaskArgs() { sign = "play", amount = 1 });
        }
        Init(GridItemEnum.Null);
    }
}

public class GridItem : MonoBehaviour
{
    protected GridItemEnum bindGridItemEnum;

    public Sprite[] gridEumSprites;
    public Image item_image;
    public virtual void Init(GridItemEnum bindGridItemEnum)
    {
        this.bindGridItemEnum = bindGridItemEnum;
        refreshView();
    }
    void refreshView()
    {
        if (bindGridItemEnum == GridItemEnum.Null)
        {
            item_image.enabled = false;
            return;
        }
        item_image.enabled = true;
        // Sprites are ordered by enum value starting at 1, so value 1 uses entry 0.
        item_image.sprite = gridEumSprites[(int)bindGridItemEnum - 1];
    }


    public virtual async Task GetAward()
    {
        if (bindGridItemEnum == GridItemEnum.Null)
        {
            return;
        }
        switch (bindGridItemEnum)
        {
            case GridItemEnum.Rolden:
                Debug.Log("领取金色能量");
                break;
            case GridItemEnum.Green:
                Debug.Log("领取绿色能量");
                break;
            case GridItemEnum.Redpacket:
                Debug.Log("领取惊喜红包");
                break;
            default:
                break;
        }
    }
}
