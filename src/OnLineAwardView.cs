/*
 * Drives a timed online-reward button. Start registers InitRefresh as GameDataManager's refresh
 * callback, finds the labels and hooks the click. When attempts remain, the click shows a rewarded
 * ad and then opens AwardPanel, whose GetAction records the claim through OnLineAward.Receive and
 * restarts the view. InitRefresh sets the labels and restarts the CountDown coroutine. Each
 * second, CountDown asks OnLineAward whether a reward is ready and updates the button and
 * HomeMainPlane's hongdian4 marker to match.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OnLineAwardView : MonoBehaviour
{
    Text countDownTime_text;
    Text residueNum_text;
    Button get_But;
    Coroutine downCor;
    private HomeMainPlane mainPlane;
    void Start()
    {
        UnityDoDesSingle<GameDataManager>.Get.OnlineRefView = InitRefresh;
        countDownTime_text = transform.Find("countDownTime_text").GetComponent<Text>();
        residueNum_text = transform.Find("residueNum_text").GetComponent<Text>();
        get_But = GetComponent<Button>();
        get_But.onClick.AddListener(() =>
        {
            // Clicks are refused while a level settlement is in progress.
            if (GameManager.Ins.IsSettlement)
            {
                Tooltip.ShowTooltip("请等待结算本关");
                return;
            }
            if (UnityDoDesSingle<OnLineAward>.Get.GetresidueDegree() > 0)
            {
                UnityDoDesSingle<StatisticsManager>.Get.SetEventId(StatisticsConfig.EventId.HBOnlineVideo);
                UnityDoDesSingle<AdManager>.Get.ShowRewardAd((hbNum, fakeAward) =>
                {
                    // When more than 5 attempts remain, Range is called on the max-money award,
                    // otherwise on the min-money award.
                    if (UnityDoDesSingle<OnLineAward>.Get.GetresidueDegree() > 5)
                    {
                        GameManager.OnLineMaxMoneyAward.Range();
                    }
                    else
                    {
                        GameManager.OnLineMinMoneyAward.Range();
                    }

                    UnityDoDesSingle<UIManager>.Get.OpenUI<AwardPanel>(new AwardPanelData
                    {
                        hbMoney = (int)hbNum,
                        Gold = fakeAward,
                        getEnmu = GetEnmu.Direct,
                        GetAction = (hb, fakehb) =>
                        {
                            UnityDoDesSingle<OnLineAward>.Get.Receive();
                            // InitRefresh stops the running countdown and starts a fresh one, so
                            // the timer display resets after a claim.
                            InitRefresh();
                             if (mainPlane == null)
                            {
                                // HomeMainPlane is fetched on first need and cached in mainPlane,
                                // which the countdown loop also uses.
                                mainPlane = UnityDoDesSingle<UIManager>.Get.GetPanel<HomeMainPlane>();
                            }
                            mainPlane.hongdian4.SetActive(false);
                        }
                    });
                }, false);
            }
        });
        InitRefresh();
    }
    IEnumerator CountDown()
    {
        while (true)
        {
            // Once no attempts remain, the marker is hidden and the loop ends for good. Only
            // another InitRefresh starts it again.
            if (UnityDoDesSingle<OnLineAward>.Get.GetresidueDegree() <= 0)
            {
                if (mainPlane == null)
                    {
                        mainPlane = UnityDoDesSingle<UIManager>.Get.GetPanel<HomeMainPlane>();
                    }
                    mainPlane.hongdian4.SetActive(false);
                yield break;
            }
            float countDown = 0;
            // Refresh returns true when the reward can be taken. Otherwise it fills countDown with
            // the seconds still to wait.
            bool isPull = UnityDoDesSingle<OnLineAward>.Get.Refresh(out countDown);
            if (isPull == true)
            {
                get_But.interactable = true;
                countDownTime_text.text = "可领取";
                if (mainPlane == null)
                    {
                        mainPlane = UnityDoDesSingle<UIManager>.Get.GetPanel<HomeMainPlane>();
                    }
                    mainPlane.hongdian4.SetActive(true);
            }
            else
            {
                get_But.interactable = false;
                countDownTime_text.text = TimeConversion(countDown);
                if (mainPlane == null)
                    {
                        mainPlane = UnityDoDesSingle<UIManager>.Get.GetPanel<HomeMainPlane>();
                    }
                    mainPlane.hongdian4.SetActive(false);
                // The remaining-count label is rewritten only while waiting, not in the ready
                // branch.
                residueNum_text.text = string.Format("今日剩余次数:{0}次", UnityDoDesSingle<OnLineAward>.Get.GetresidueDegree());
            }
            yield return new WaitForSeconds(1);
        }
    }
    string TimeConversion(float num)
    {
        // Formats seconds as minutes and zero-padded seconds, so 125.7 gives "2:05".
        return string.Format("{0}:{1}", (int)(num / 60), ((int)(num%60)).ToString("00"));
    }
    void InitRefresh()
    {
        residueNum_text.text = string.Format("今日剩余次数:{0}次", UnityDoDesSingle<OnLineAward>.Get.GetresidueDegree());
        if (UnityDoDesSingle<OnLineAward>.Get.GetresidueDegree() <= 0)
        {
            countDownTime_text.text = "今日已领取完毕";
            get_But.interactable = false;
        }
        else
        {
            // OnLineAward.Init supplies the starting seconds. The button stays disabled until
            // CountDown finds the reward ready.
            countDownTime_text.text = TimeConversion(UnityDoDesSingle<OnLineAward>.Get.Init());
            get_But.interactable = false;
        }
        // Stopping the previous coroutine keeps at most one countdown loop running.
        if (downCor!=null){
            StopCoroutine(downCor);
            downCor=null;
        }
        downCor = StartCoroutine(CountDown());
    }


}
