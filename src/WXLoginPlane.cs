using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 微信登录界面; the button asks the Android side for a WeChat code, which comes back through
/// WXLoginCallback, and binds it on the server.
/// </summary>
public class WXLoginPlane : BaseUI
{
    /// <summary>
    /// True while a login is on its way; a failed bind or Login sets it back to false.
    /// </summary>
    public static bool IsLogin;

    public Button login;

    public override string UIPrefabName => "WXLoginPlane";

    public override string UIDescribe => "微信登录";

    public override void Init()
    {
        base.Init();
        login.onClick.AddListener(() =>
        {
            if (IsLogin)
            {
                return;
            }
            IsLogin = true;
            Tool.GetActivity().Call("WXLogin", gameObject.name, nameof(WXLoginCallback));
        });
    }

    /// <summary>
    /// Called by the Android side with the WeChat code.
    /// </summary>
    public void WXLoginCallback(string code)
    {
        Debug.Log("微信code" + code);
        UnityDoDesSingle<HttpTool>.Get.Wxbind(code, () =>
        {
            IsLogin = false;
            UnityDoDesSingle<UIManager>.Get.HideUI<WXLoginPlane>();
            GameManager.Ins.LoginOver();
        });
    }
}
