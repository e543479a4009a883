/*
 * Mask component for guidance highlights. AddRect and AddCircle move bg onto a target, pick the
 * matching sprite and remember the target. As an ICanvasRaycastFilter, the mask then lets clicks
 * through only inside that target's rect. AddAll just hides the mask.
 */
using UnityEngine;
using UnityEngine.UI;

public class MutiRect : MonoBehaviour, ICanvasRaycastFilter
{
    public GameObject bg;
    public Sprite Rect_Sprite;
    public Sprite Circle_Sprite;

    RectTransform currTransform;

    public void AddRect(RectTransform rectTransform)
    {
        this.gameObject.SetActive(true);

        bg.transform.position = rectTransform.position;
        bg.GetComponent<Image>().sprite = Rect_Sprite;
        currTransform = rectTransform;
    }
    public void AddCircle(RectTransform rectTransform)
    {
        bg.transform.position = rectTransform.position;
        this.gameObject.SetActive(true);
        bg.GetComponent<Image>().sprite = Circle_Sprite;
        currTransform = rectTransform;
    }
    public void AddAll()
    {
        this.gameObject.SetActive(false);
    }

    public static Rect WorldSpaceRectToMaskRelateveSpace(Rect worldSpaceRect)//屏幕坐标转遮罩面板中的UI坐标
    {
        Rect rt = new Rect();

        // Maps a world rect to 0–1 fractions of the main orthographic camera's view. Example: a
        // camera at the origin with size 5 on a 1920x1080 screen gives h 10, w about 17.78 and
        // left about -8.89, so world x 0 maps to 0.5.
        float h = Camera.main.orthographicSize * 2;
        float w = h * Screen.width / Screen.height;

        float left = Camera.main.transform.position.x - w * 0.5f;
        float bottom = Camera.main.transform.position.y - h * 0.5f;

        rt.x = (worldSpaceRect.x - left) / w;
        rt.y = (worldSpaceRect.y - bottom) / h;
        rt.width = worldSpaceRect.width / w;
        rt.height = worldSpaceRect.height / h;

        return rt;
    }

    /// <summary>
    /// 判断场景中UI穿是否透遮罩UI
    /// </summary>
    public bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
    {
        Vector2 localPositon;

        RectTransformUtility.ScreenPointToLocalPointInRectangle(currTransform, screenPoint, eventCamera, out localPositon);
        Debug.Log(currTransform.rect.ToString() + " ---" + localPositon.ToString());
        // Returning false means the mask counts as not hit here, so the click reaches the UI
        // below.
        if (currTransform.rect.Contains(localPositon))
        {
            return false;
        }
        else { return true; }
    }
}
