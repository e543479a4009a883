// Declared for the build; the Daily features issue fills it.
using UnityEngine;

public class ContinuousClickHB : MonoBehaviour
{
    public static bool IsCanShow;
    public static GameObject ins;
}
