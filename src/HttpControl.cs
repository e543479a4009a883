using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// One server endpoint: content is posted as JSON with the player's token in the header, and the
/// reply body goes to incident.OnCompleted. The same object also downloads an image by url.
/// </summary>
public class HttpControl
{
    public class Incident
    {
        public Action<string> OnCompleted;
        public Action<int, Texture> TextureCompleted;
    }

    public string url;
    public string content;
    public int index;
    public Incident incident = new Incident();
    private string _token;
    private bool isWancheng;

    /// <summary>
    /// The player's token unless one was set, as Wxbind sets the temporary one.
    /// </summary>
    public string token
    {
        get { return _token ?? UnityDoDesSingle<GameDataManager>.Get.GameDataModel.Token; }
        set { _token = value; }
    }

    public bool GetIsWancheng => isWancheng;

    public HttpControl(string url)
    {
        this.url = url;
    }

    public HttpControl(string url, int index)
    {
        this.url = url;
        this.index = index;
    }

    /// <summary>
    /// Posts content; the reply goes to the handler set when it was sent, so a shared endpoint
    /// can carry several requests at once.
    /// </summary>
    public IEnumerator SendMsg()
    {
        isWancheng = false;
        Action<string> onCompleted = incident.OnCompleted;
        var headers = new Dictionary<string, string>()
        {
            ["Content-Type"] = "application/json",
            ["token"] = token ?? "",
        };
        WWW www = new WWW(url, Encoding.UTF8.GetBytes(content ?? "{}"), headers);
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            onCompleted?.Invoke(www.text);
        }
        else
        {
            Debug.LogError("请求失败--" + url + "--" + www.error);
        }
        isWancheng = true;
    }

    public IEnumerator GetIcon()
    {
        return GetIcon(null);
    }

    public IEnumerator GetIcon(Action<Texture> action)
    {
        isWancheng = false;
        WWW www = new WWW(url);
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            Texture texture = www.texture;
            incident.TextureCompleted?.Invoke(index, texture);
            action?.Invoke(texture);
        }
        else
        {
            Debug.LogError("图片下载失败--" + url + "--" + www.error);
        }
        isWancheng = true;
    }
}
