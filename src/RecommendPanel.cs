/*
 * Builds the recommended-games list once, at Init, from RecommendTool's data, skipping any entry
 * whose name contains this app's product name.
 */
using UnityEngine;

public class RecommendPanel : BaseUI
{
    public GameObject Grid;

    public Transform GridPanent;
    public override string UIPrefabName { get; }

    public override string UIDescribe { get; }

    public override void Init()
    {
        base.Init();
        Debug.Log(Application.productName);
        for (int i = 0; i < UnityDoDesSingle<RecommendTool>.Get._recommendDataModel.data.Count; i++)
        {
            var data = UnityDoDesSingle<RecommendTool>.Get._recommendDataModel.data[i];
            if (data.name.Contains(Application.productName))
            {
                continue;
            }

            var go = Instantiate(Grid, GridPanent);
            // The icon is taken with the same index i as the data entry, so iconList must line up
            // with data.
            go.GetComponent<RecommendGrid>().SetData(UnityDoDesSingle<RecommendTool>.Get.iconList[i], data.name, data.size,
                data.players_number, data.user_comment, data.download_url, i);
            // order is 1-based, so an order of 1 moves the entry to sibling index 0.
            go.transform.SetSiblingIndex(data.order-1);
        }
    }
}
