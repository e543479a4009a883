/*
 * Plays a coin-collection effect. MoneyCollectionAnimation spawns five pooled copies of the
 * moneyIcon child at the start point. Each copy is tweened along a path in this panel's local
 * space to the end point and is returned to LeanPool when its tween completes.
 */
using DG.Tweening;
using Lean.Pool;
using UnityEngine;
using UnityEngine.UI;

public class PropsPanel : BaseUI
{
    public override string UIPrefabName { get; }

    GameObject MoneyIcon;

    public override string UIDescribe => "金币飞行动画UI";

    void Start()
    {
       
    }

    /// <summary>
    /// 收集金币动画
    /// </summary>
    /// <param name="startTransform">金币生成位置</param>
    /// <param name="endTransform">金币终止位置</param>
    public void MoneyCollectionAnimation(RectTransform startTransform, RectTransform endTransform, int money)
    {
        // The template is looked up by name on every call and then hidden.
        MoneyIcon = transform.Find("moneyIcon").gameObject;
        MoneyIcon.SetActive(false);

        for (int i = 0; i < 5; i++)
        {
            var icon = LeanPool.Spawn(MoneyIcon, transform);
            icon.GetComponent<RectTransform>().position = startTransform.position;
            Debug.Log(endTransform.position);
            Debug.Log(startTransform.position);
            // The path has two points: first a random offset from the start, with x from -200 to
            // 200 and y from 0 down to -200, then the end point; the tween lasts 1 second with
            // linear easing.
            icon.GetComponent<RectTransform>().DOLocalPath
            (
                new Vector3[]
                {
                    transform.InverseTransformPoint(startTransform.position)+
                    new Vector3(Random.Range(-200,200), Random.Range(0,-200)),
                    transform.InverseTransformPoint(endTransform.position),

                }, 1)
            .SetEase(Ease.Linear)
            .OnComplete(() =>
            {
                LeanPool.Despawn(icon, 0f);
            });

        }


    }

}
