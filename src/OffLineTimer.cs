// Declared for the build; the Award pop-ups issue fills it.
using System;
using System.Collections;

public class OffLineTimer : UnityDoDesSingle<OffLineTimer>
{
    [Serializable]
    public class WebTime
    {
        public string sysTime2;
    }

    public IEnumerator GetCurrtime(Action<DateTime> action)
    {
        yield break;
    }

    public static DateTime GMT2Local(string gmt)
    {
        return default;
    }
}
