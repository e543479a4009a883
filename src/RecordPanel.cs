/*
 * Init wires the back button once; each Open asks HttpTool.WXQuery and rebuilds the rows inside
 * its callback, keeping the copies in items.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 提现记录: one row (amount in yuan, time) per withdrawal HttpTool.WXQuery returns, asked again on
/// every Open.
/// </summary>
public class RecordPanel : BaseUI
{
    public Transform content;
    public GameObject item;
    public Button back;
    List<GameObject> items = new List<GameObject>();

    public override void Init()
    {
        base.Init();
        back.onClick.AddListener(() => UnityDoDesSingle<UIManager>.Get.HideUI<RecordPanel>());
    }

    public override void Open(BaseUIData data = null)
    {
        base.Open(data);
        UnityDoDesSingle<HttpTool>.Get.WXQuery(list =>
        {
            // Destroys the rows from the previous answer first, so a reopened panel shows only the
            // latest list rather than stacking old rows.
            items.ForEach(x => Destroy(x));
            items.Clear();
            foreach (var q in list)
            {
                // Copies the item template under content and activates the copy, so it shows even
                // when the template is inactive.
                var go = Instantiate(item, content);
                go.SetActive(true);
                // fee is in red packet coins, so 12345 shows as "1.23元".
                go.transform.Find("fee").GetComponent<Text>().text = Tool.ConvertRMB(q.fee) + "元";
                go.transform.Find("time").GetComponent<Text>().text = q.time_fmt;
                items.Add(go);
            }
        });
    }
}
