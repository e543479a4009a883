/*
 * Asks for four Android permissions one at a time and then loads scene 1. Each step either
 * requests a permission that is not yet granted and rechecks it after a short wait, or moves on to
 * the next one. A shared step counter caps the whole process at 20 steps, after which the scene
 * loads with whatever was granted.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Android;
using UnityEngine.SceneManagement;

public class InitWebData : MonoBehaviour
{
    public static List<string> permissionList = new List<string>();

    int index;
    int num;

    void Start()
    {
        Debug.Log("设备id"+Tool.GetAppDevice_id());
        Init();
    }

    public void Init()
    {
        permissionList.Add("android.permission.READ_PHONE_STATE");
        permissionList.Add(Permission.ExternalStorageRead);
        permissionList.Add(Permission.ExternalStorageWrite);
        permissionList.Add(Permission.FineLocation);

        StartCheckPermission(0.02f);
    }

    public void StartCheckPermission(float time)
    {
        if (permissionList.Count >0)
        {
            Get(permissionList[index], time);
        }
    }

    void Get(string type, float time)
    {
        // num counts requests and advances together; if all four permissions are already granted,
        // index runs from 0 to 3 with num reaching 3, then the scene loads.
        if (!Permission.HasUserAuthorizedPermission(type) && num < 20)
        {
            Permission.RequestUserPermission(type);
            // Rechecks after time seconds, and if the permission is still denied it is requested
            // again.
            StartCoroutine(Check(type, time));
            num += 1;
        }
        else
        {
            if (index < permissionList.Count - 1 && num < 20)
            {
                index += 1;
                num += 1;
                Get(permissionList[index], time);
            }
            else
            {
                SceneManager.LoadScene(1);
            }
        }
    }

    System.Collections.IEnumerator Check(string type, float time)
    {
        yield return new WaitForSeconds(time);
        Get(type, time);
    }
}
