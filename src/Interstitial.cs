/*
 * Computes a red-packet reward for one ad view from its ecpm and today's view count, using
 * configurable tables. The ecpm table maps an ecpm range to a share that differs for day-one and
 * later users, giving ecpm × 10 × share. The floor table picks a row by user day, then a minimum
 * by view count, and GetRedPackageNumber returns the larger of the two values.
 * JosnEcpmDateManager's constructor supplies the built-in tables, which Init can replace from the
 * "EcpmDataManager" config key.
 */
using System.Collections.Generic;

public class EcpmDataManager
{
    /// <summary>
    /// Holds the constructor's built-in tables until a successful Init swaps in a new object.
    /// </summary>
    public static JosnEcpmDateManager jsondata = new JosnEcpmDateManager();

    [InitConfig]
    public static void Init(LitJson.JsonData json)
    {
        // A missing or unreadable key keeps the built-in tables.
        try
        {
            jsondata = LitJson.JsonMapper.ToObject<JosnEcpmDateManager>(json["EcpmDataManager"].ToJson());
        }
        catch (System.Exception e)
        {
            UnityEngine.Debug.LogError("解析ecpm红包配置错误--" + e);
        }
    }






    /// <summary>
    /// Day count starting at 1: createDay 0 is day 1, which GetEcpmRedNumber treats as a new user
    /// and the floor table matches to "1-1".
    /// </summary>
    public static int userDays { get => GameManager.createDay + 1; }

    /// <summary>
    /// 输出ecpm下红包值
    /// </summary>
    /// <param name="ecpm"></param>
    /// <returns></returns>
    public static int GetRedPackageNumber(double ecpm, int lookVideoNum)
    {
        int ecpmRedNumber = GetEcpmRedNumber(jsondata, ecpm);
        int floorOptionDayRedNumber = GetFloorOptionDayRedNumber(jsondata, lookVideoNum);

        // Trace for day 1, one video, ecpm 5: the new-user share for "1-19" is 0.65, giving
        // (int)(5 × 10 × 0.65) = 32, while the floor for "1-1" and "1-2" is 300, so 300 is
        // returned.
        if (ecpmRedNumber <= floorOptionDayRedNumber)
        {
            return floorOptionDayRedNumber;
        }
        else
        {
            return ecpmRedNumber;
        }
    }

    /// <summary>
    /// 获取ecpm 底线
    /// </summary>
    /// <param name="jsondata"></param>
    /// <returns></returns>
    private static int GetFloorOptionDayRedNumber(JosnEcpmDateManager jsondata, int lookVideoNum)
    {
        List<JsonEcpmFloorOptionDay> EcpmFloorOptionDay_Arr = jsondata.EcpmFloorOptionDay_Arr;//游戏天数
        JsonEcpmFloorOptionDay floorOptionDay = null;
        // Later matches overwrite earlier ones, so with overlapping ranges the last entry wins. No
        // matching day range leaves floorOptionDay null.
        for (var i = 0; i < EcpmFloorOptionDay_Arr.Count; i++)
        {
            // Each dayNumber must be two integers around '-'; int.Parse throws on anything else at
            // lookup time, not in Init.
            var nameN = EcpmFloorOptionDay_Arr[i].dayNumber.Split('-');
            var min = int.Parse(nameN[0]);
            var max = int.Parse(nameN[1]);
            if (GetSection(userDays, min, max) == true)
            {
                floorOptionDay = EcpmFloorOptionDay_Arr[i];
            }
        }

        JsonEcpmFloorOption floorOption = null;
        // Video counts above 1000, or below 1 including 0, match no option and have no floor.
        for (var i = 0; i < floorOptionDay.EcpmFloorOption_Arr.Count; i++)
        {
            var nameN = floorOptionDay.EcpmFloorOption_Arr[i].lookVideoNumber.Split('-');
            var min = int.Parse(nameN[0]);
            var max = int.Parse(nameN[1]);
            if (GetSection(lookVideoNum, min, max) == true)
            {
                floorOption = floorOptionDay.EcpmFloorOption_Arr[i];
            }
        }
        return floorOption == null ? 0 : floorOption.option1RedPage;
    }

    /// <summary>
    ///获取ecmp红包
    /// </summary>
    /// <param name="jsondata"></param>
    /// <param name="ecpm"></param>
    /// <returns></returns>
    private static int GetEcpmRedNumber(JosnEcpmDateManager jsondata, double ecpm)
    {
        JsonEcpmDivideInto ecpmDivideInto = null;
        List<JsonEcpmDivideInto> EcpmDivideInto_Arr = jsondata.EcpmDivideInto_Arr;//每日看视频ecpm
        UnityEngine.Debug.Log("JosnEcpmDateManager" + EcpmDivideInto_Arr.Count);
        // Each range takes its whole numbers and the fractions up to the next one (299.5 is in
        // 200-299); ecpm outside all ranges yields 0, leaving only the floor.
        for (var i = 0; i < EcpmDivideInto_Arr.Count; i++)
        {
            var nameN = EcpmDivideInto_Arr[i].ecpmNumber.Split('-');
            var min = int.Parse(nameN[0]);
            var max = int.Parse(nameN[1]);
            if (GetSection(ecpm, min, max) == true)
            {
                ecpmDivideInto = EcpmDivideInto_Arr[i];
            }
        }

        if (ecpmDivideInto == null)
        {
            return 0;
        }

        float divideInto;
        // Example: ecpm 400 falls in "300-1000", so a day-one user gets 400 × 10 × 0.25 = 1000 and
        // a later user 400 × 10 × 0.2 = 800.
        if (userDays > 1)//老用户
        {
            divideInto = float.Parse(ecpmDivideInto.oldUserDivideInto);
        }
        else//新用户
        {
            divideInto = float.Parse(ecpmDivideInto.newUserDivideInto);
        }
        return (int)(ecpm * 10 * divideInto);
    }

    /// <summary>
    /// Accepts current in [min, max + 1), so "20-50" takes 20 through just under 51; for whole days
    /// and view counts this means min to max inclusive.
    /// </summary>
    private static bool GetSection(double current, int min, int max)
    {
        if (current >= min && current < max + 1)
        {
            return true;
        }
        return false;
    }

}
/// <summary>
/// The shape LitJson maps the config into; field names serve as the JSON keys.
/// </summary>
public class JosnEcpmDateManager
{
    public List<JsonEcpmDivideInto> EcpmDivideInto_Arr;
    public List<JsonEcpmFloorOptionDay> EcpmFloorOptionDay_Arr;

    /// <summary>
    /// Builds one day row's seven view-count bands from the values in order, number[0] for 1-2
    /// videos through number[6] for 101-1000. Fewer than seven values throws
    /// IndexOutOfRangeException, and extra values are ignored.
    /// </summary>
    public static List<JsonEcpmFloorOption> SaveDay(params int[] number)
    {
        List<JsonEcpmFloorOption> json = new List<JsonEcpmFloorOption>();
        json.Add(new JsonEcpmFloorOption("1-2", number[0]));
        json.Add(new JsonEcpmFloorOption("3-9", number[1]));
        json.Add(new JsonEcpmFloorOption("10-19", number[2]));
        json.Add(new JsonEcpmFloorOption("20-29", number[3]));
        json.Add(new JsonEcpmFloorOption("30-50", number[4]));
        json.Add(new JsonEcpmFloorOption("51-100", number[5]));
        json.Add(new JsonEcpmFloorOption("101-1000", number[6]));
        return json;
    }

    /// <summary>
    /// Built-in tables: ecpm rows give new-user then old-user shares ("51-99": 0.5 and 0.4), and
    /// floor rows cover day 1, days 2-7, 8-30 and 31 onward. For example, day 10 with 25 videos
    /// gives a floor of 80.
    /// </summary>
    public JosnEcpmDateManager()
    {
        EcpmDivideInto_Arr = new List<JsonEcpmDivideInto>
        {
            new JsonEcpmDivideInto("300-1000", 0.25f.ToString(), 0.2f.ToString()),
            new JsonEcpmDivideInto("200-299", 0.3f.ToString(), 0.3f.ToString()),
            new JsonEcpmDivideInto("100-199", 0.35f.ToString(), 0.35f.ToString()),
            new JsonEcpmDivideInto("51-99", 0.5f.ToString(), 0.4f.ToString()),
            new JsonEcpmDivideInto("20-50", 0.55f.ToString(), 0.65f.ToString()),
            new JsonEcpmDivideInto("1-19", 0.65f.ToString(), 0.8f.ToString())
        };

        EcpmFloorOptionDay_Arr = new List<JsonEcpmFloorOptionDay>
        {
            new JsonEcpmFloorOptionDay("1-1", SaveDay(300, 120, 105, 75, 60, 30, 8)),
            new JsonEcpmFloorOptionDay("2-7", SaveDay(260, 160, 112, 80, 64, 30, 8)),
            new JsonEcpmFloorOptionDay("8-30", SaveDay(221, 128, 96, 80, 40, 16, 8)),
            new JsonEcpmFloorOptionDay("31-1000000", SaveDay(182, 112, 88, 56, 40, 16, 8))
        };
    }
}
/// <summary>
/// Shares are kept as strings and parsed with float.Parse only when GetEcpmRedNumber uses them.
/// </summary>
public class JsonEcpmDivideInto
{
    public string ecpmNumber;
    public string newUserDivideInto;
    public string oldUserDivideInto;

    /// <summary>
    /// Empty constructor so JsonMapper can create the object before filling its fields.
    /// </summary>
    public JsonEcpmDivideInto()
    {
    }

    public JsonEcpmDivideInto(string _ecpmNumber, string _newUserDivideInto, string _oldUserDivideInto)
    {
        ecpmNumber = _ecpmNumber;
        newUserDivideInto = _newUserDivideInto;
        oldUserDivideInto = _oldUserDivideInto;
    }
}
public class JsonEcpmFloorOptionDay
{
    public string dayNumber;
    public List<JsonEcpmFloorOption> EcpmFloorOption_Arr;

    public JsonEcpmFloorOptionDay()
    {
    }

    public JsonEcpmFloorOptionDay(string _dayNumber, List<JsonEcpmFloorOption> _EcpmFloorOption_Arr)
    {
        dayNumber = _dayNumber;
        EcpmFloorOption_Arr = _EcpmFloorOption_Arr;
    }
}
public class JsonEcpmFloorOption
{
    /// <summary>
    /// lookVideoNumber is a "min-max" view-count band, and option1RedPage is the floor returned
    /// when the count falls in it.
    /// </summary>
    public string lookVideoNumber;
    public int option1RedPage;

    public JsonEcpmFloorOption()
    {
    }

    public JsonEcpmFloorOption(string _lookVideoNumber, int _option1RedPage)
    {
        lookVideoNumber = _lookVideoNumber;
        option1RedPage = _option1RedPage;
    }
}
