/*
 * One sign-in day cell. SetData resets it to the unclaimed look with empty award text. SetGet
 * shows getImage, hides the award text and swaps the background to get_icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class SingInGrid : MonoBehaviour
{
    public Text day;
    public Text awardNum;
    public Sprite get_icon;
    public GameObject getImage;
    public void SetData()
    {
        getImage.SetActive(false);
        awardNum.text = "";
    }

    public void SetGet()
    {
        getImage.SetActive(true);
        awardNum.gameObject.SetActive(false);
        GetComponent<Image>().sprite = get_icon;
    }
}
