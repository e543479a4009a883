/*
 * Runs a numbered guidance sequence over a full-screen mask. GuidanceItems register themselves by
 * Id through Add, and CurrId is the active step, with -1 meaning no guidance. Awake opens
 * MaskPanel and shares its MutiRect and tooltip dictionary, so tooltips are looked up by the same
 * number as items. Each StartGuid call shows one step; NextGuid only advances the counter, so
 * callers pair it with StartGuid.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuidanceManager : UnityDoDesSingle<GuidanceManager>
{
    public MutiRect MutiRect;

    public Dictionary<int, GuidanceTooltipItem> GuidanceTooltipItems = new Dictionary<int, GuidanceTooltipItem>();
    public int CurrId = -1;
    Dictionary<int, GuidanceItem> GuidanceItems = new Dictionary<int, GuidanceItem>();

    GuidanceTooltipItem last;

    private void Awake()
    {
        MutiRect = UIManager.Get.OpenUI<MaskPanel>().MutiRect;
        GuidanceTooltipItems = UIManager.Get.GetPanel<MaskPanel>().GuidanceTooltipItems;
    }

    public bool IsGuid()
    {
        if (CurrId == -1) return false;
        else return true;
    }
    public void ReStart() {
        CurrId = 0;
        StartGuid();
    }
    public bool StartGuid()
    {
        if (CurrId == -1) return false;
        // Steps must be numbered from 0 without gaps: with items 0, 1 and 3, step 2 is missing and
        // the else branch ends the whole sequence.
        if (GuidanceItems.TryGetValue(CurrId, out GuidanceItem g))
        {

            MutiRect.gameObject.SetActive(true);
            MutiRect.enabled = false;
            if (g.GuidanceItemEnum == GuidanceItemEnum.Rect)
            {
                MutiRect.AddRect(g.gameObject.GetComponent<RectTransform>());
            }
            else if (g.GuidanceItemEnum == GuidanceItemEnum.Circle)
            {
                MutiRect.AddCircle(g.gameObject.GetComponent<RectTransform>());
            }
            else
            {
                MutiRect.AddAll();
            }
            MutiRect.enabled = true;

            // If no tooltip has this id, the previous tooltip stays visible.
            if (GuidanceTooltipItems.TryGetValue(CurrId, out GuidanceTooltipItem gtI))
            {
                if (last != null) last.gameObject.SetActive(false);
                last = gtI;
                last.gameObject.SetActive(true);
            }


            return true;
        }
        else
        {
            CurrId = -1;
            MutiRect.gameObject.SetActive(false);
            if (last != null) last.gameObject.SetActive(false);
            UIManager.Get.HideUI<MaskPanel>();
            return false;
        }
    }
    public void NextGuid()
    {
        if (CurrId == -1) return;
        CurrId++;
    }
    public void Add(GuidanceItem guidanceItem) {
        // Dictionary.Add throws on a repeated Id.
        GuidanceItems.Add(guidanceItem.Id, guidanceItem);
    }
}
