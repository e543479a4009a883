/*
 * Shows the image of a newly unlocked role, loaded from Resources at RoleImage/ plus the role's
 * newRolePath, and hides the panel when IKnow is pressed.
 */
using UnityEngine;
using UnityEngine.UI;
public class NewRoleData:BaseUIData
{
    public Role role;
}
public class NewRolePanel : BaseUI
{
    public Button IKnow;
    public Image roleImage;
    public override string UIPrefabName => "NewRolePanel";
    public override string UIDescribe => "解锁新人物提示页面 有新的减肥顾客";
    public override void Init()
    {
        base.Init();
        IKnow?.onClick.AddListener(() => {
            UnityDoDesSingle<UIManager>.Get.HideUI<NewRolePanel>();
        });
    }

    public override void Open(BaseUIData data = null)
    {
        base.Open(data);
        NewRoleData mydata=data as NewRoleData;
        // SetNativeSize after the load resizes the image to the loaded sprite's pixel size.
        roleImage.sprite= Resources.Load<Sprite>("RoleImage/"+mydata.role.newRolePath);
        roleImage.SetNativeSize();
    }
}
