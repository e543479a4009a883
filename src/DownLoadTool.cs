/*
 * DownLoadInstall starts a coroutine that fetches url, writes its bytes under persistentDataPath
 * and hands that path to the Android InstallApk call. On error it shows a tooltip and writes
 * nothing.
 */
using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// 下载安装: 把文件下载到应用目录, 再交给安卓端安装.
/// </summary>
public class DownLoadTool : UnityDoDesSingle<DownLoadTool>
{
    public void DownLoadInstall(string url)
    {
        StartCoroutine(DownLoad(url));
    }

    IEnumerator DownLoad(string url)
    {
        WWW www = new WWW(url);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            Tooltip.ShowTooltip("下载失败");
            Debug.LogError("下载失败--" + url + "--" + www.error);
            yield break;
        }
        // The query is dropped, so ".../game.apk?v=2" saves as game.apk, overwriting any earlier
        // file of that name.
        string path = Path.Combine(Application.persistentDataPath, Path.GetFileName(new System.Uri(url).LocalPath));
        File.WriteAllBytes(path, www.bytes);
        Debug.Log("下载完成--" + path);
        Tool.GetActivity().Call("InstallApk", path);
    }
}
