/*
 * Builds stacked weapon sprites on two head anchors. OneSwitchWeapons makes EquipWeapons the sole
 * handler of GameDataManager.EquipWeaponAction before calling HeroUpdateWeapon. EquipWeapons takes
 * pooled "weapon" objects for each step from s to e and gives them the current role's weapon
 * sprite. It then tints all child sprites white.
 */
using UnityEngine;

public class PlayerSwitchWeapons : MonoBehaviour
{
    public GameObject[] head;

    private SpriteRenderer[] renderers;

    private SpriteRenderer[] Renderers
    {
        get
        {
            // Re-read on each access, so it includes children added since the last call.
            renderers= GetComponentsInChildren<SpriteRenderer>();
            return renderers;
        }
    }

    public void OneSwitchWeapons()
    {
        // Clearing first drops earlier handlers, so repeated calls leave a single EquipWeapons
        // subscription.
        UnityDoDesSingle<GameDataManager>.Get.EquipWeaponAction = null;
        UnityDoDesSingle<GameDataManager>.Get.EquipWeaponAction += EquipWeapons;
        UnityDoDesSingle<GameDataManager>.Get.HeroUpdateWeapon();
    }

    public void EquipWeapons(float s,float e)
    {
        int space = 1;
        // Places one object per whole step after s; with s=2 and e=4, i takes 3 and 4, giving
        // heights 1.36 and 2.04.
        for (float i = s + space; i <= e; i++)
        {
            GameObject go = UnityDoDesSingle<GOPoolManager>.Get.GetGo("weapon", Vector2.zero, 0, head[0].transform);
            float t = 0.68f;
            go.transform.localPosition = new Vector3(0, t * (i - space), 0);
            go.SetActive(true);
            GameObject go1 = UnityDoDesSingle<GOPoolManager>.Get.GetGo("weapon", Vector2.zero, 0,head[1].transform);
            go1.transform.localPosition = new Vector3(0, t * (i - space), 0);
            go1.SetActive(true);
            string resourceName = UnityDoDesSingle<GameDataManager>.Get.GameDataModel.GetCurrRole().GetCurrRole.weaponPath;
            if (resourceName != null)
            {
                go.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Weapon/" + resourceName);
                go1.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Weapon/" + resourceName);
            }
        }
        SetColor(Color.white);
    }

    public void SetColor(Color color)
    {
        for(int i=0;i<Renderers.Length;i++)
        {
            Renderers[i].color = color;
        }
    }
}
