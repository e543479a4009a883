/*
 * Tags a tooltip with the guidance step number that reveals it.
 */
using UnityEngine;

public class GuidanceTooltipItem : MonoBehaviour
{
    public int CorrespondenceId = -1;
}
