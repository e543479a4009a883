// Declared for the build; the Guide issue fills it.
using UnityEngine;

public class GuidanceItem : MonoBehaviour
{
    public int Id;
    public GuidanceItemEnum GuidanceItemEnum;
}
