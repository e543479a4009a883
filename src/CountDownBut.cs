// Declared for the build; the Withdraw issue fills it.
using System;
using UnityEngine;

public class CountDownBut : MonoBehaviour
{
    public Action ClickAction;
}
