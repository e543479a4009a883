/*
 * Wraps a UI Toggle so that switching it on reports its sibling index through refreshAction. RefUI
 * sets the child "Text" label, and SetToggle sets the state directly.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SelectAwardToggle : MonoBehaviour
{
    public int id = -1;

    public Action<int> refreshAction;
    private void Start()
    {
        Bind();
    }
    public void Bind()
    {
        gameObject.SetActive(true);
        // Removing the old listeners first lets Bind run again without stacking handlers.
        // Switching a toggle off reports nothing.
        GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
        GetComponent<Toggle>().onValueChanged.AddListener(b =>
        {
            if (!b)
            {
                return;
            }
            refreshAction?.Invoke(transform.GetSiblingIndex());
        });
    }
    public void RefUI(string str)
    {
        transform.Find("Text").GetComponent<Text>().text = str;
    }
    public void SetToggle(bool isOn)
    {
        GetComponent<Toggle>().isOn = isOn;
    }
}
