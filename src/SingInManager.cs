/*
 * Singleton holding fixed sign-in and online reward amounts plus a SingInModel stored through
 * JsonTool. The model is read from storage on first use of the property, and AddTime adds one to
 * its online time and saves right away.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SingInManager : UnityDoDesSingle<SingInManager>
{
    public List<int> SingInAward;
    List<int> OnlineRewards;
    public SingInManager()
    {
        // Seven entries, one per sign-in day, ending at 100.
        SingInAward = new List<int>
        {
            40,40,40,50,50,60,100
        };
        OnlineRewards = new List<int>
        {
            40,50,60,70
        };

    }
    SingInModel singInModel;

    SingInModel SingInModel
    {
        get {
            if (singInModel == null)
            {
                singInModel = JsonTool.Read<SingInModel>();
            }
            return singInModel;
        }
        set {
            singInModel = value;
        }
    }

    public void Init()
    {

    }



    IEnumerator AddTime()
    {
        // Each run adds one and writes the whole model before the one-second wait; it does not
        // loop.
        SingInModel.OnlineTime++;
        Save();
        yield return new WaitForSeconds(1);

    }


    void Save()
    {
       JsonTool.Save(SingInModel);
    }
}

public class SingInModel
{
    public int SingInDayNum;
    public DateTime LastSingInTime;
    public int OnlineTime;
    public int OnlineGetNum;
}
