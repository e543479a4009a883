/*
 * A close-only popup that shows maxGo when any data is passed and defGo otherwise. It keeps feed
 * ad 2 up until Hide removes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContinuousClickData: BaseUIData
{
    public int planeenum;
}

public class ContinuousClickPanel : BaseUI
{
    public override string UIPrefabName { get; }

    public override string UIDescribe { get; }

    public Button hide_button;

    public Transform maxGo;//max
    public Transform defGo;//100

    public override void Init()
    {
        hide_button.onClick.AddListener(() => 
        {
            UnityDoDesSingle<UIManager>.Get.HideUI<ContinuousClickPanel>();
        });
    }

    public override void Open(BaseUIData data = null)
    {
        base.Open(data);

        // Only the presence of data matters; its contents, including planeenum, are never read.
        maxGo.gameObject.SetActive(data!=null);
        defGo.gameObject.SetActive(data == null);

        UnityDoDesSingle<AdManager>.Get.ShowFeedAd(2);
    }

    public override void Hide()
    {
        base.Hide();
        UnityDoDesSingle<AdManager>.Get.DisFeedAd();
    }
}
