using UnityEngine;

/// <summary>
/// MonoBehaviour singleton: Get answers the live instance, or makes a GameObject named after T
/// that is kept across scene loads. A panel (BaseUI) is the one UIManager builds under UIRoot.
/// </summary>
public class UnityDoDesSingle<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T ins;

    public static T Get
    {
        get
        {
            if (ins == null)
            {
                if (typeof(BaseUI).IsAssignableFrom(typeof(T)))
                {
                    ins = UIManager.Get.GetPanel(typeof(T)) as T;
                }
                else
                {
                    ins = FindObjectOfType<T>();
                    if (ins == null)
                    {
                        GameObject go = new GameObject(typeof(T).Name);
                        ins = go.AddComponent<T>();
                        DontDestroyOnLoad(go);
                    }
                }
            }
            return ins;
        }
    }
}
