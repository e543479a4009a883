using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 好友列表: one friendListItem (a copy of the item template) per friend, those that can be stolen
/// from before those cooling down.
/// </summary>
public class FriendListPanel : BaseUI
{
    public Button back_button;
    public Transform content;
    public friendListItem item;

    List<friendListItem> items = new List<friendListItem>();

    public override string UIDescribe => "好友列表";

    public override void Init()
    {
        base.Init();
        back_button.onClick.AddListener(() => UIManager.Get.HideUI<FriendListPanel>());
        TypeEventSystem.Register(typeof(RefreshListSiblingEvent), e => RefreshSibling());
    }

    public override void Open(BaseUIData data = null)
    {
        base.Open(data);
        foreach (var old in items.Where(i => i != null))
        {
            Destroy(old.gameObject);
        }
        items.Clear();
        foreach (var friend in FriendDataConfigModel.Get.GetFriendModels())
        {
            friendListItem listItem = Instantiate(item, content);
            listItem.gameObject.SetActive(true);
            listItem.BindData(friend);
            items.Add(listItem);
        }
        RefreshSibling();
    }

    /// <summary>
    /// 排序: 可偷取的在前, 冷却中的在后 (each group keeps the list's order)
    /// </summary>
    void RefreshSibling()
    {
        items.RemoveAll(i => i == null);
        foreach (var listItem in items.OrderBy(i => !i.GetBindFriendModel().IsNoCoolingFinish()).ToList())
        {
            listItem.transform.SetAsLastSibling();
        }
    }
}
