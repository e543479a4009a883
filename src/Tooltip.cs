using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 提示框: shows a text over the UI for a moment.
/// </summary>
public class Tooltip : MonoBehaviour
{
    public Text text;

    static Tooltip ins;
    Coroutine hideCoroutine;

    /// <summary>
    /// Shows str for 2 seconds; a new text replaces the one showing and starts the 2 seconds again.
    /// </summary>
    public static void ShowTooltip(string str)
    {
        Debug.Log("提示:" + str);
        if (ins == null)
        {
            GameObject go = Instantiate(Resources.Load<GameObject>("Tooltip"), UIManager.Get.UIRoot);
            go.name = "Tooltip";
            ins = go.GetComponent<Tooltip>();
        }
        ins.transform.SetAsLastSibling();
        ins.gameObject.SetActive(true);
        ins.text.text = str;
        if (ins.hideCoroutine != null)
        {
            ins.StopCoroutine(ins.hideCoroutine);
        }
        ins.hideCoroutine = ins.StartCoroutine(ins.Hide());
    }

    IEnumerator Hide()
    {
        yield return new WaitForSeconds(2);
        hideCoroutine = null;
        gameObject.SetActive(false);
    }
}
