/*
 * Profile panel that shows gold, the red-envelope balance, and the WeChat name and avatar, with
 * buttons to withdraw and to view records. Init subscribes the labels to GameDataManager events,
 * then calls AddGlod(0) and AddHb(0) so the events fire and fill the labels at once. Open reads
 * MyPanelData.isOne. When it is true, the withdraw button is reparented under the hand pointer
 * shou; otherwise the button goes back to the original parent saved in Init.
 */
using UnityEngine;
using UnityEngine.UI;
public class MyPanelData:BaseUIData
{
    public bool isOne;
}
public class MyPanel : BaseUI
{
    public Text hb;
    public Text glod;
    public Text name;
    public InputField code;
    public Button TiXian;
    public Button record;

    public GameObject shou;
    public RawImage icon;

    /// <summary>
    /// Original parent of TiXian, saved before any reparenting so that Open and the click handler
    /// can put the button back.
    /// </summary>
    Transform tixianParant;
    bool isone;
    public override string UIPrefabName { get; }

    public override string UIDescribe { get; }

    public override void Init()
    {
        base.Init();
        
        tixianParant = TiXian.transform.parent;
        UnityDoDesSingle<GameDataManager>.Get.GlodUpdateAction += (float g) =>
        {
            glod.text=g.ToString();
        }; UnityDoDesSingle<GameDataManager>.Get.HbMoneyUpdateAction += (int g) =>
        {
            hb.text=g.ToString();
        };  UnityDoDesSingle<GameDataManager>.Get.AddGlod(0);UnityDoDesSingle<GameDataManager>.Get.AddHb(0);
        TiXian.onClick.AddListener(() =>
        {
            if (!GameManager.IsHaveWifi)
            {
                Tooltip.ShowTooltip("网络连接不可用");
                return;
            }
            // Passes the isOne flag from the last Open to WithdrawPanel, then hides the hand hint
            // and restores the button's parent.
            UnityDoDesSingle<UIManager>.Get.OpenUI<WithdrawPanel>(new WithdrawPanelData(){isOne=isone});
            shou.SetActive(false);
            if (TiXian.transform.parent != tixianParant) TiXian.transform.SetParent(tixianParant);
        });
        record.onClick.AddListener(() =>
        {
            if (!GameManager.IsHaveWifi)
            {
                Tooltip.ShowTooltip("网络连接不可用");
                return;
            }
            UnityDoDesSingle<UIManager>.Get.OpenUI<RecordPanel>();
        });
        UnityDoDesSingle<HttpTool>.Get.refreshWxData += (s, t) =>
        {
            name.text = s;
            icon.texture = t;
        };
        name.text = UnityDoDesSingle<GameDataManager>.Get.GameDataModel.WxName;
    }
    public override void Open(BaseUIData data = null)
    {
        base.Open(data);
        isone = false;
        icon.texture = UnityDoDesSingle<GameDataManager>.Get.WxIcon;
        // Any data that is not MyPanelData makes myPanelData null, and reading isOne then throws.
        if (data!=null)
        {
            var myPanelData = data as MyPanelData;
            if(myPanelData.isOne)
            {
                shou.SetActive(true);
                TiXian.transform.SetParent(shou.transform);
                // As the first sibling inside shou, the button is drawn before the hand graphic,
                // so the hand appears on top of it.
                TiXian.transform.SetAsFirstSibling();
            }
            else
            {
                shou.SetActive(false);
                if (TiXian.transform.parent != tixianParant) TiXian.transform.SetParent(tixianParant);
            }
            isone=myPanelData.isOne;
        }
        else 
        {
            shou.SetActive(false);
            if (TiXian.transform.parent != tixianParant) TiXian.transform.SetParent(tixianParant);
        }
    }
    public override void Hide()
    {
        base.Hide();
    }
}
