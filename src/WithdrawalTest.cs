/*
 * Serializable task data. TaskTest holds one task's targets for plays, upgrades, ads and turntable
 * spins, plus its gold and hbMoney rewards. GameTaskModel groups main and daily Task lists and a
 * single TenEveryTask, all created non-null.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using GARLELIX;
using DG.Tweening;
using UnityEngine.SceneManagement;
[Serializable]
public class TaskTest 
{
    public int id;
    public string describe;
    public int play_target_num;
    public int upgrade_target_num;
    public int adv_target_num;
    public int turntable_target_num;
    public int awardGold;
    public int hbMoney;
    public bool isMustLookAds = false;
} 
[Serializable]
public class GameTaskModel
{
    public List<Task> principalTask = new List<Task>();
    public List<Task> everydayTask = new List<Task>();
    public Task TenEveryTask = new Task();
}
