// Declared for the build; the Other parts issue fills it.
using UnityEngine;

public class GOPoolManager : UnityDoDesSingle<GOPoolManager>
{
    public GameObject GetGo(string poolName, Vector3 pos, float lifetime, Transform parent)
    {
        return null;
    }
}
