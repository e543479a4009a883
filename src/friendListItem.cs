/*
 * One row of the friend list: shows the bound friend's name and icon, opens FriendGridsPanel for
 * that friend, and rebuilds a countdown text each frame. A temporary friend whose expiry has
 * passed is removed from the model and its row destroyed. When a friend's cooldown has passed, the
 * friend gets a fresh grid and a RefreshListSiblingEvent is sent.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

//内容预制
public class friendListItem : MonoBehaviour
{
    public Text name_text;

    public Text downTiem_text;

    public Button go_button;

    public Image icon_image;

    FriendModel BindFriendModel;
    public FriendModel GetBindFriendModel()
    {
        return BindFriendModel;
    }
    public void BindData(FriendModel BindFriendModel)
    {
        this.BindFriendModel = BindFriendModel;
        name_text.text = this.BindFriendModel.name;
        icon_image.sprite = this.BindFriendModel.GetIcon();
        // BindData can run again on the same row, so old listeners are dropped first.
        go_button.onClick.RemoveAllListeners();
        go_button.onClick.AddListener(() =>
        {
            UIManager.Get.OpenUI<FriendGridsPanel>(new FriendGridsPanelData() { BindFriendModel = this.BindFriendModel });
        });


    }

    private void Update()
    {
        if (BindFriendModel != null)
        {
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
            if (!string.IsNullOrEmpty(BindFriendModel.vanishTime))
            {
                downTiem_text.enabled = true;
                var time = DateTime.Parse(BindFriendModel.vanishTime).Subtract(DateTime.Now).TotalSeconds;
                // Hours do not wrap at 24: 90061 seconds left shows 25:01:01.
                var hours = (int)time / 3600;
                var minutes = ((int)time % 3600) / 60;
                var seconds = ((int)time % 3600) % 60;
                stringBuilder.AppendLine("临时好友" + String.Format("{0:D2}:{1:D2}:{2:D2}", hours, minutes, seconds) + "后移除");
                // Expiry removes the friend, which uploads the list, and destroys this row in the
                // same frame.
                if (time < 0)
                {
                    FriendDataConfigModel.Get.RemoveFriend(BindFriendModel);
                    Destroy(gameObject);
                    return;
                }
            }
            else
            {
                downTiem_text.enabled = false;
            }



            if (!string.IsNullOrEmpty(BindFriendModel.coolingFinishTime))
            {
                downTiem_text.enabled = true;
                var time = DateTime.Parse(BindFriendModel.coolingFinishTime).Subtract(DateTime.Now).TotalSeconds;
                var hours = (int)time / 3600;
                var minutes = ((int)time % 3600) / 60;
                var seconds = ((int)time % 3600) % 60;
                stringBuilder.AppendLine(String.Format("{0:D2}:{1:D2}:{2:D2}", hours, minutes, seconds) + "后冷却");
                // The go button stays disabled while the cooldown runs.
                go_button.interactable = false;
                if (time < 0)
                {
                    go_button.interactable = true;
                    // CoolingFinish empties coolingFinishTime, so this branch runs once per
                    // cooldown.
                    FriendDataConfigModel.Get.CoolingFinish(BindFriendModel);
                    TypeEventSystem.SendEvent<RefreshListSiblingEvent>();
                    return;
                }
            }
            else
            {
                go_button.interactable = true;
            }
            downTiem_text.enabled = true;
            downTiem_text.text = stringBuilder.ToString();
        }
    }
}
