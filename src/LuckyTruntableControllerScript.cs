// Declared for the build; the Daily features issue fills it.
using UnityEngine;

public class LuckyTruntableControllerScript : MonoBehaviour
{
    public static bool Close()
    {
        return false;
    }
}
