/*
 * Guidance overlay panel: Init hides the mask and every child tooltip, and indexes the tooltips by
 * CorrespondenceId for GuidanceManager.
 */
using System.Collections.Generic;

public class MaskPanel : BaseUI
{
    public MutiRect MutiRect;
    public Dictionary<int, GuidanceTooltipItem> GuidanceTooltipItems = new Dictionary<int, GuidanceTooltipItem>();
    public override string UIPrefabName => base.UIPrefabName;

    public override string UIDescribe => base.UIDescribe;

    public override void Init()
    {
        base.Init();
        MutiRect.gameObject.SetActive(false);
        // Only children active at Init are found, since GetComponentsInChildren skips inactive
        // ones by default.
        foreach (GuidanceTooltipItem gti in transform.GetComponentsInChildren<GuidanceTooltipItem>())
        {
            gti.gameObject.SetActive(false);
            // A repeated CorrespondenceId makes Dictionary.Add throw, stopping Init.
            GuidanceTooltipItems.Add(gti.CorrespondenceId, gti);
        }
    }
}
