/*
 * Singleton that fetches the recommended-games list and its icons. InitWebData requests the list,
 * and on code 200000 AnalysisData stores the model and shows or hides the menu entry. It then
 * builds one HttpControl per entry, whose texture callback fills iconList at that index and raises
 * IconEvent. The icons are downloaded through HttpTool only when the list is non-empty.
 */
using System;
using LitJson;
using UnityEngine;

public class RecommendTool : UnityDoDesSingle<RecommendTool>
{
    public RecommendDataModel _recommendDataModel;
    bool isWancheng = false;
    HttpControl[] getIconList;
    public Texture[] iconList;
    public Action<int, Texture> IconEvent;
    public bool IsOpenRecommend
    {
        get
        {
            // This is false before any reply has been stored and when the list is empty.
            return _recommendDataModel != null && _recommendDataModel.data.Count > 0;
        }
    }


    /// <summary>
    /// 从服务器获取推荐游戏
    /// </summary>
    public void InitWebData()
    {
        HttpControl control = new HttpControl(HttpPostListConfig.ServerUrl + "GetRecommendData");
        control.incident.OnCompleted = (data) =>
        {
            RecommendDataModel model = JsonMapper.ToObject<RecommendDataModel>(data);
            // Replies with any other code are dropped, leaving the previous model in place.
            if (model.code == 200000)
            {
                AnalysisData(model);
            }
        };
        StartCoroutine(UnityDoDesSingle<HttpTool>.Get.HttpRank(null, control));
    }

    void AnalysisData(RecommendDataModel dataModel)
    {
        _recommendDataModel = dataModel;
        if (GameManager.IsGoMain)
        {//如果展示在主页
            UnityDoDesSingle<UIManager>.Get.GetPanel<MenuPanel>().recommend.gameObject
            .SetActive(IsOpenRecommend);

        }
        Debug.Log(dataModel);
        getIconList = new HttpControl[_recommendDataModel.data.Count];
        iconList = new Texture[_recommendDataModel.data.Count];
        for (int i = 0; i < _recommendDataModel.data.Count; i++)
        {
            // The index given to HttpControl comes back in TextureCompleted, so each texture lands
            // in its own slot whatever order the downloads finish in.
            HttpControl httpControl = new HttpControl(_recommendDataModel.data[i].icon_url,i);
            httpControl.incident.TextureCompleted = (index, texture) => {
                iconList[index] = texture;
                IconEvent?.Invoke(index, texture); };
            getIconList[i] = httpControl;
        }
        if (IsOpenRecommend)
        {
            // isWancheng becomes true once HttpTool reports the whole batch finished.
            StartCoroutine(UnityDoDesSingle<HttpTool>.Get.HttpTextureRank(() => { Debug.Log("头像都获取完毕"); isWancheng = true; }, getIconList));
        }

    }
}
