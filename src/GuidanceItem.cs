using UnityEngine;

/// <summary>
/// 引导目标: the object a guide step points at; it adds itself to GuidanceManager under Id when it
/// wakes, and GuidanceItemEnum gives the mask's shape.
/// </summary>
public class GuidanceItem : MonoBehaviour
{
    public int Id;
    public GuidanceItemEnum GuidanceItemEnum;

    private void Awake()
    {
        GuidanceManager.Get.Add(this);
    }
}
