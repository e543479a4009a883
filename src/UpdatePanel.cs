using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 强制更新界面; its button downloads and installs the new apk.
/// </summary>
public class UpdatePanel : BaseUI
{
    public Button update;

    public override string UIPrefabName => "UpdatePanel";

    public override string UIDescribe => "强制更新";

    public override void Init()
    {
        base.Init();
        update.onClick.AddListener(() =>
        {
            UnityDoDesSingle<DownLoadTool>.Get.DownLoadInstall(CoerceUpdate.DownLoadApkUrl);
        });
    }
}
