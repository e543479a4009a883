/*
 * Gives a public method that deactivates the GameObject this component is on.
 */
using UnityEngine;

public class HideGo : MonoBehaviour
{
    public void hideGo()
    {
        gameObject.SetActive(false);
    }
}
