using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 右下角连点红包 on the home view, shown while the server's adFeed is on: a streak of
/// AdManager.adFeedNum taps opens ContinuousClickPanel. Opening a panel from the menu ends the
/// streak (IsCanShow).
/// </summary>
public class ContinuousClickHB : MonoBehaviour
{
    /// <summary>
    /// 连点中: the taps so far count toward the panel
    /// </summary>
    public static bool IsCanShow;
    public static GameObject ins;

    int clickNum;

    void Awake()
    {
        ins = gameObject;
        gameObject.SetActive(UnityDoDesSingle<AdManager>.Get.adFeed);
        GetComponent<Button>().onClick.AddListener(() =>
        {
            clickNum = IsCanShow ? clickNum + 1 : 1;
            IsCanShow = true;
            if (clickNum >= UnityDoDesSingle<AdManager>.Get.adFeedNum)
            {
                IsCanShow = false;
                UnityDoDesSingle<UIManager>.Get.OpenUI<ContinuousClickPanel>();
            }
        });
    }
}
