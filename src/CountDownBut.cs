using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 倒计时按钮: each time it shows, it stays locked for time seconds while its text counts down; then a
/// tap runs ClickAction.
/// </summary>
public class CountDownBut : MonoBehaviour
{
    public Action ClickAction;
    public float time = 3;
    public Text text;
    Button button;
    string label;
    CountDownTimer timer;

    void Awake()
    {
        button = GetComponent<Button>();
        label = text.text;
        button.onClick.AddListener(() => ClickAction?.Invoke());
    }

    void OnEnable()
    {
        timer = new CountDownTimer(time);
        button.interactable = false;
    }

    void Update()
    {
        if (button.interactable) return;
        float t = timer.GetTime();
        button.interactable = t <= 0;
        text.text = t > 0 ? Math.Ceiling(t) + "s" : label;
    }
}
