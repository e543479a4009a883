/*
 * Prompt with a label and a button. SetData writes the text into the child "hint_text" and makes
 * the given action the button's only click handler, with both components looked up on first use
 * and cached.
 */
using UnityEngine;
using UnityEngine.UI;

public class Hint : MonoBehaviour
{
    Text hint_text;

    Text Hint_text
    {
        get
        {
            if (hint_text == null)
            {
                hint_text = transform.Find("hint_text").GetComponent<Text>();
            }
            return hint_text;
        }
    }
    Button hintButton;
    Button HintButton
    {
        get
        {
            if (hintButton == null)
            {
                hintButton = transform.GetComponentInChildren<Button>();
            }
            return hintButton;
        }
    }
   
    public void SetData(string des, System.Action action)
    {
        Hint_text.text = des;
        // Clearing the handlers first means only the latest action runs after repeated SetData
        // calls. A null action leaves a button that does nothing.
        HintButton.onClick.RemoveAllListeners();
        HintButton.onClick.AddListener(() =>
        {
            action?.Invoke();

        });
    }
}
