/*
 * Carries the kind, a claim callback and a back callback for a new-award panel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
public class HbNewAwardPanelData : BaseUIData
{
    public HbNewAwardPaneEnum HbNewAwardPaneEnum;
    public Action GetAction;
    public Action BackAction;
}
