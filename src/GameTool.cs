/*
 * Static helpers and extension methods used across the game: localized text lookup, abbreviated
 * number formatting, a server-time sync with a local fallback, and small UI, tween, navigation,
 * camera and conversion utilities. The time helpers share static state. GetServetTime downloads a
 * reference time and stores it in ServerTime together with the game time of that moment. GetTime
 * then advances that stored time by the elapsed game time, and it falls back to DateTime.Now until
 * a download has succeeded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Tween;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Networking;
using UnityEngine.UI;

public static class GameTool
{
    private static LanguageDataModule languageDataModule = null;
    /// <summary>
    /// Fills the suffix table and resets the time-sync state before any helper is used.
    /// </summary>
    static GameTool()
    {
        // Keys are the number of divisions by 1000 that UnitConversion made, so GoldToString needs
        // a count from 1 to 60, which covers values below 1e183.
        dicUnitAbbreviate = new Dictionary<int, string>()
        {
        { 1, "K" },//1000
        { 2, "M" },//1000000
        { 3, "B" },//1000000000
        { 4, "T" },//1000000000000
        { 5, "aa"},//1e15
        { 6, "ab"},//1e18
        { 7, "ac"},//1e21
        { 8, "ad"},//1e24
        { 9, "ae"},//1e27
        { 10, "af"},//1e30
        { 11, "ag"},//1e33
        { 12, "ah"},//1e36
        { 13, "ai"},//1e39
        { 14, "aj"},//1e42
        { 15, "ak"},//1e45
        { 16, "al"},//1e48
        { 17, "am"},//1e51
        { 18, "an"},//1e54
        { 19, "ao"},//1e57
        { 20, "ap"},//1e60
        { 21, "aq"},//1e63
        { 22, "ar"},//1e66
        { 23, "as"},//1e69
        { 24, "at"},//1e72
        { 25, "au"},//1e75
        { 26, "av"},//1e78
        { 27, "aw"},//1e81
        { 28, "ax"},//1e84
        { 29, "ay"},//1e87
        { 30, "az"},//1e90
        { 31, "ba"},//1e93
        { 32, "bb"},//1e96
        { 33, "bc"},//1e99
        { 34, "bd"},//1e102
        { 35, "be"},//1e105
        { 36, "bf"},//1e108
        { 37, "bg"},//1e111
        { 38, "bh"},//1e114
        { 39, "bi"},//1e117
        { 40, "bj"},//1e120
        { 41, "bk"},//1e123
        { 42, "bl"},//1e126
        { 43, "bm"},//1e129
        { 44, "bn"},//1e132
        { 45, "bo"},//1e135
        { 46, "bp"},//1e138
        { 47, "bq"},//1e141
        { 48, "br"},//1e144
        { 49, "bs"},//1e147
        { 50, "bt"},//1e150
        { 51, "bu"},//1e153
        { 52, "bv"},//1e156
        { 53, "bw"},//1e159
        { 54, "bx"},//1e162
        { 55, "by"},//1e165
        { 56, "bz"},//1e168
        { 57, "ca"},//1e171
        { 58, "cb"},//1e174
        { 59, "cc"},//1e177
        { 60, "cd"},//1e180
        };
        GameTimerScend = 0;
        IsServerTimeDownload = false;
        isGetServerTiming = false;
    }
    /// <summary>
    /// Gives 0 for a string that fails to parse, including null, and parses with the current
    /// culture.
    /// </summary>
    public static double ToDouble(this string str)
    {
        double value = 0;
        double.TryParse(str, out value);
        return value;
    }
    /// <summary>
    /// 根据LanguageID获取对应值
    /// </summary>
    /// <param name="languageID"></param>
    /// <returns></returns>
    public static string ToLangeuage(this int languageID)
    {
        // Fetches the language module once and reuses it for all later lookups.
        if (languageDataModule == null)
            languageDataModule = DataModuleManger.GetDataModule<LanguageDataModule>();
        var languageData = languageDataModule.GetItemDataById(languageID);
        // A missing id or empty row returns a fixed placeholder text instead of throwing.
        if (languageData == null)
            return "please check the config!!!";
        var language = languageData.DataTemp;
        if (language == null)
            return "please check the config!!!";
        // Any language other than English or Chinese falls through to an empty string.
        switch (LanguageManager.NowLanguage)
        {
            case LanguageType.English:
                return language.english;
            case LanguageType.Chinese:
                return language.chinese;
        }
        return "";
    }
    public static T FindObj<T>(this Transform transform, string n)
    {
        // Transform.Find gives null for a missing child, so a wrong path fails here on the
        // GetComponent call.
        return transform.Find(n).GetComponent<T>();
    }
    /// <summary>
    /// Formats with three significant digits and a suffix. For example, 1234567 is divided twice to
    /// 1.234567 with count 2, giving "1.23M". 45678 gives 45.678 with count 1, giving "45.7K".
    /// 123456 gives 123.456, giving "123K".
    /// </summary>
    public static string GoldToString(this double gold)
    {
        string str = "";
        int count = 0;
        var newGold = UnitConversion(gold, ref count);
        if (count > 0)
        {
            var wholePart = System.Math.Floor(newGold);
            // UnitConversion stops below 1000, so the whole part has at most three digits here.
            if (wholePart.ToString().Length >= 3)
                str = string.Format("{0}{1}", wholePart.ToString(), dicUnitAbbreviate[count]);
            else
            {
                switch (wholePart.ToString().Length)
                {
                    case 1:
                        str = string.Format("{0}{1}", newGold.ToString("0.00"), dicUnitAbbreviate[count]);
                        break;
                    case 2:
                        str = string.Format("{0}{1}", newGold.ToString("0.0"), dicUnitAbbreviate[count]);
                        break;
                }
            }
        }
        else
            str = newGold.ToString("0");
        return str;
    }

    /// <summary>
    /// 单位转换
    /// </summary>
    /// <param name="value"></param>
    /// <param name="count"></param>
    /// <returns></returns>
    static double UnitConversion(double value, ref int count)
    {
        if (value >= 1000)
        {
            count++;
            value /= 1000;
            value = UnitConversion(value, ref count);
        }
        return value;
    }
    static Dictionary<int, string> dicUnitAbbreviate;

    /// <summary>
    /// 服务器无时间时，采取本地时间，如果有时间，取服务器时间，为了避免玩家修改手机时间而对游戏内系统造成影响
    /// </summary>
    public static DateTime ServerTime;

    /// <summary>
    /// GameApp.GameTime at the moment ServerTime was stored.
    /// </summary>
    static double GameTimerScend = 0;

    public static bool IsServerTimeDownload = false;
    /// <summary>
    /// 获取时间（单位不是毫秒=
    /// </summary>
    /// <returns></returns>
    public static long GetTime()
    {
        long time = 0;
        if (IsServerTimeDownload)
        {
            // Adds the game seconds elapsed since the sync to the downloaded time instead of
            // reading the device clock.
            DateTime serverNow = ServerTime.AddSeconds(GameApp.GameTime - GameTimerScend);
            time = (serverNow.Ticks - 621355968000000000L) / 10000000;
        }
        else
        {
            time = (DateTime.Now.Ticks - 621355968000000000L) / 10000000;
        }
        return time;
    }
    static bool isGetServerTiming = false;
    /// <summary>
    /// The flag lets only one request run at a time. Calls made while one is running return at
    /// once, and their callbacks are never invoked.
    /// </summary>
    public static void GetServetTime(Action<bool, DateTime> callBack)
    {
        if (!isGetServerTiming)
        {
            isGetServerTiming = true;
            TaskManager.CreateTask(GetSeverTime(callBack), true);
        }
       
    }

    private static IEnumerator GetSeverTime(Action<bool, DateTime> callBack)
    {
        // The SERVER_TIME_URL environment variable, when set, replaces the built-in endpoint.
        string url = Environment.GetEnvironmentVariable("SERVER_TIME_URL") ?? "https://www.hko.gov.hk/cgi-bin/gts/time5a.pr?a=1";
        using (UnityWebRequest www = UnityWebRequest.Get(url))
        {
            // The request timeout is two seconds, so a slow response counts as a failure.
            www.timeout = 2;
            yield return www.SendWebRequest();
            // On failure the callback gets false and the device time, and the flag is cleared so a
            // later call can retry.
            if (www.error != null || www.isNetworkError || www.isHttpError)
            {
                IsServerTimeDownload = false;
                callBack(IsServerTimeDownload, DateTime.Now);
                isGetServerTiming = false;
                yield break;
            }
            else
            {
                // The flag is cleared before parsing. If the request is not done or has no
                // handler, the callback never runs.
                isGetServerTiming = false;
                if (www.isDone && www.downloadHandler != null)
                {
                    string hkTime = www.downloadHandler.text;
                    hkTime = hkTime.Substring(2, hkTime.Length - 2);
                    DateTime startTime = DateTime.MinValue;
                    // The epoch is shifted to local time so that ServerTime has the same basis as
                    // the DateTime.Now fallback.
                    startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1)).AddMilliseconds(Convert.ToDouble(hkTime));

                    ServerTime = startTime;
                    IsServerTimeDownload = true;
                    // Must be recorded together with ServerTime, because GetTime subtracts it to
                    // find the elapsed game time.
                    GameTimerScend = GameApp.GameTime;
                    callBack(IsServerTimeDownload, ServerTime);
                }
            }
        }
    }
    /// <summary>
    /// 设置按钮的函数
    /// </summary>
    /// <param name="btn"></param>
    /// <param name="events"></param>
    /// <returns></returns>
    public static Button SetBtnFunc(this Button btn, Action events)
    {
        // Removes earlier listeners so that calling this again replaces the handler instead of
        // stacking it.
        btn.onClick.RemoveAllListeners();
        // Plays the click sound before running the given action. The button is returned so calls
        // can be chained.
        btn.onClick.AddListener(() =>
        {
            SingleBase<SoundManager>.getInstance.PlaySound(SoundName.Click, false);
            events();
        });
        return btn;
    }
    /// <summary>
    /// 获得对应group的tween
    /// </summary>
    /// <param name="tran"></param>
    /// <param name="groupId"></param>
    /// <returns></returns>
    public static List<TweenBase> GetTweenByGroup(this Transform tran, int groupId)
    {
        List<TweenBase> groupTween = new List<TweenBase>();
        // Searches this object and its active descendants and returns every tween whose
        // TriggerGroup matches. The list is empty if none match.
        var tweens = tran.GetComponentsInChildren<TweenBase>();
        for (int i = 0; i < tweens.Length; i++)
        {
            if (tweens[i].TriggerGroup == groupId)
            {
                groupTween.Add(tweens[i]);
            }
        }
        return groupTween;
    }

    /// <summary>
    /// The same filter applied to an existing array, keeping the array order.
    /// </summary>
    public static List<T> GetTweenByGroup<T>(this T[] t, int groupId) where T : TweenBase
    {
        List<T> groupTween = new List<T>();
        for (int i = 0; i < t.Length; i++)
        {
            if (t[i].TriggerGroup == groupId)
            {
                groupTween.Add(t[i]);
            }
        }
        return groupTween;
    }

    public static T GetTweenByGroup<T>(this Transform t, int groupId) where T : TweenBase
    {
        // Looks only at this transform's own components and returns the first match, or null.
        T[] group = t.GetComponents<T>();
        for (int i = 0; i < group.Length; i++)
        {
            if (group[i].TriggerGroup == groupId)
                return group[i];
        }
        return null;
    }

    /// <summary>
    /// 将世界坐标系转换成UI坐标系
    /// </summary>
    /// <param name="woldPos">世界坐标</param>
    /// <param name="uiParent">UI父节点</param>
    /// <returns>UI的localPosition</returns>
    public static Vector2 WorldToUI(this Vector3 woldPos, RectTransform uiParent)
    {
        // Projects through Camera.main to screen space, then maps into uiParent's local space
        // using the UI camera. The result is meant for a child's localPosition under uiParent.
        Vector3 screenPos = Camera.main.WorldToScreenPoint(woldPos);
        Vector2 screenPoint;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(uiParent, new Vector2(screenPos.x, screenPos.y), SingleBase<UIManager>.getInstance.UiCamera, out screenPoint);
        return screenPoint;
    }
    public static Color HexToColor(string hex)
    {
        // Expects at least eight hex digits as RRGGBBAA, with no leading '#'. For example,
        // "FF000080" gives red 1, green 0, blue 0 and alpha 128/255 ≈ 0.502.
        byte br = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
        byte bg = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
        byte bb = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);
        byte ba = byte.Parse(hex.Substring(6, 2), NumberStyles.HexNumber);
        float r = br / 255f;
        float g = (float)(bg) / 255;
        float b = (float)(bb) / 255;
        float a = (float)(ba) / 255;
        return new Color(r, g, b, a);
    }
    public static void SetCallBack(this NavMeshAgent nav, Transform trans, Action callBack)
    {
        // Runs the polling below as a task and returns at once.
        TaskManager.CreateTask(YieldCheckNavCallBack(nav, trans, callBack), true);
    }

    private static IEnumerator YieldCheckNavCallBack(this NavMeshAgent nav, Transform trans, Action callBack)
    {
        // Compares only x and z, and re-reads the agent's destination every frame. The callback
        // fires once the horizontal gap is 0.05 or less, and the loop keeps polling for as long as
        // that gap stays larger.
        float distance = Vector3.Distance(new Vector3(nav.destination.x, 0, nav.destination.z), new Vector3(trans.position.x, 0, trans.position.z));
        while (distance > 0.05f)
        {
            distance = Vector3.Distance(new Vector3(nav.destination.x, 0, nav.destination.z), new Vector3(trans.position.x, 0, trans.position.z));
            yield return null;
        }
        if (callBack != null)
        {
            callBack();
        }
    }
    public static void InitTrans(this Transform t)
    {
        // Resets the local transform to the parent's origin, with no rotation and unit scale.
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
    }
    /// <summary>
    /// Returns the corners of the view rectangle at the given distance, in the order top-left,
    /// top-right, bottom-left, bottom-right. The field of view and aspect come from cam, and the
    /// pose comes from cameraTrans.
    /// </summary>
    public static Vector3[] GetCameraFovPositionByDistance(this Camera cam,float distance,Transform cameraTrans)
    {
        Vector3[] positions = new Vector3[4];
        //参数1 垂直可视角度
        float halfFov = cam.fieldOfView * 0.5f * Mathf.Deg2Rad;
        float aspect =  cam.aspect;

        // These are half-extents. For example, a 60° field of view at distance 10 gives a
        // half-height of 10·tan 30° ≈ 5.77, and an aspect of 16/9 gives a half-width of ≈ 10.26.
        float height = distance * Mathf.Tan(halfFov);
        float width = height * aspect;


        Transform camera = cameraTrans;

        positions[0] = camera.position - camera.right * width; positions[0] += camera.up * height; positions[0] += camera.forward * distance;

        positions[1] = camera.position + camera.right * width; positions[1] += camera.up * height; positions[1] += camera.forward * distance;

        positions[2] = camera.position - camera.right * width; positions[2] -= camera.up * height; positions[2] += camera.forward * distance;

        positions[3] = camera.position + camera.right * width; positions[3] -= camera.up * height; positions[3] += camera.forward * distance;
        return positions;
    }
    /// <summary>
    /// Maps each attribute to a fixed language id. Any other value returns an empty string.
    /// </summary>
    public static string GetAttributeAdditionName(this AttributeAddition type)
    {
        var str = "";
        switch (type)
        {
            case AttributeAddition.AttackDamage:
                str = 1031.ToLangeuage();
                break;
            case AttributeAddition.AttackDistance:
                str = 1032.ToLangeuage();
                break;
            case AttributeAddition.AttackInterval:
                str = 1033.ToLangeuage();
                break;
            case AttributeAddition.Hp:
                str = 1034.ToLangeuage();
                break;
            case AttributeAddition.MoveSpeed:
                str = 1035.ToLangeuage();
                break;
        }
        return str;
    }
    /// <summary>
    /// Reads the matching stat from the actor's config row. Any other attribute returns 0.
    /// </summary>
    public static float GetAttributeAdditionValue(this AttributeAddition type, ActorDataItem actorDataItem)
    {
        float value = 0;
        switch (type)
        {
            case AttributeAddition.AttackDamage:
                value = actorDataItem.DataTemp.AttackDamage;
                break;
            case AttributeAddition.AttackDistance:
                value = actorDataItem.DataTemp.AttackDistance;
                break;
            case AttributeAddition.AttackInterval:
                value = actorDataItem.DataTemp.AttackInterval;
                break;
            case AttributeAddition.Hp:
                value = actorDataItem.DataTemp.Hp;
                break;
            case AttributeAddition.MoveSpeed:
                value = actorDataItem.DataTemp.MoveSpeed;
                break;
        }
        return value;
    }

    /// <summary>
    /// Rounds each axis to two decimals and joins them with commas. The number formatting uses the
    /// current culture, as does the parsing in StringToVector3.
    /// </summary>
    public static string Vector3ToString(this Vector3 from)
    {
        string x = ((float)Math.Round(from.x, 2)).ToString();
        string y = ((float)Math.Round(from.y, 2)).ToString();
        string z = ((float)Math.Round(from.z, 2)).ToString();
        return string.Format("{0},{1},{2}",x, y, z);
    }
    public static Vector3 StringToVector3(this string from)
    {
        // Needs at least three comma-separated parts. Any extra parts are ignored.
        string[] parts = from.Split(',');
        return new Vector3(float.Parse(parts[0]), float.Parse(parts[1]), float.Parse(parts[2]));
    }
    /// <summary>
    /// Drops the height, keeping only the ground-plane x and z.
    /// </summary>
    public static Vector3 GetPosition(this Vector3 v)
    {
        return new Vector3(v.x, 0, v.z);
    }
    public static string DateTimeToString(this DateTime time)
    {
        // Uses no zero padding, so month 3 appears as "3", not "03".
        return string.Format("{0}_{1}_{2}",time.Year,time.Month,time.Day);
    }
}
