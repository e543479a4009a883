using UnityEngine;
using UnityEngine.UI;

public class RecommendGrid : MonoBehaviour
{
    /// <summary>
    /// 游戏名字
    /// </summary>
    public Text name;
    /// <summary>
    /// 游戏大小
    /// </summary>
    public Text daxiao;
    /// <summary>
    /// 游戏下载次数
    /// </summary>
    public Text downNum;
    /// <summary>
    /// 玩家评测
    /// </summary>
    public Text pingce;
    /// <summary>
    /// 下载安装按钮
    /// </summary>
    public Button install;
    /// <summary>
    /// 游戏头像
    /// </summary>
    public RawImage icon;
    string Url;
    private int id;
    RecommendTool recommendTool;
    System.Action<int, Texture> iconAction;
    public void SetData(Texture icon,string name,int daxiao,int downNum,string pingce,string Url,int id)
    {
        this.icon.texture = icon;
        this.name.text = name;
        this.daxiao.text = daxiao.ToString()+"M";
        this.downNum.text = downNum.ToString() + "次";
        this.pingce.text = pingce;
        this.Url = Url;
        this.id = id;

        // Each SetData call adds one more click listener and one more IconEvent handler.
        install.onClick.AddListener(() =>
        {
            Tooltip.ShowTooltip("已开始下载");
            UnityDoDesSingle<DownLoadTool>.Get.DownLoadInstall(this.Url);
        });
        recommendTool = UnityDoDesSingle<RecommendTool>.Get;
        recommendTool.IconEvent += iconAction = ((index,textue) => {
            Debug.Log("头像的回调事件");
            // Icons arrive asynchronously. The texture is only applied when the download index
            // equals this grid's id.
            if (this.id==index)
            {
                this.icon.texture = UnityDoDesSingle<RecommendTool>.Get.iconList[index];
            }
        });
    }

    void OnDestroy()
    {
        // The IconEvent handler goes with the grid, so no later icon touches a destroyed one.
        if (recommendTool != null)
        {
            recommendTool.IconEvent -= iconAction;
        }
    }
}
