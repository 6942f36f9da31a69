/*
 * Static helpers shared by gameplay code. They convert server Unix timestamps to DateTime values,
 * fill localized strings looked up by ID, and load icons with per-type fallback art. They also
 * mask configured bad words, read nested JSON values and produce MD5 hex strings. Color helpers
 * and MD5Encrypt(string) each reuse one static instance, and BitFlagObject keeps an int flag value
 * in step with a cached BitArray.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Text;

using UnityEngine.UI;
using LitJson;
using UnityEngine;
using UnityEngine.Purchasing;

public static class GamePlayUtility
{
    public enum LoadIconType
    {
        None = 0,
        Ship,
        Gun,
        Item,
        Officer,
        OfficerHalf,
        BattleMessage,
        BattleMap,
        MiniMap
    }

    /// <summary>
    /// 判定誤差
    /// </summary>
    public const float FLOAT_DIFF = 0.0001f;

    /// <summary>
    /// Shared scratch color for GetDisableColor and GetNormalColor; Color is a struct, so each
    /// caller receives its own copy.
    /// </summary>
    static Color _tmpColor = new Color();

    static MD5 _md5Hash = MD5.Create();

    /// <summary>
    /// 複制物件
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="sourceObj"></param>
    public static object CloneReferenceObject<T>(T sourceObj)
    {
        // Deep-copies by a BinaryFormatter round trip through memory, so every object in the graph
        // must be serializable; the result is an object the caller has to cast back to T.
        MemoryStream stream = new MemoryStream();
        BinaryFormatter formatter = new BinaryFormatter();
        formatter.Serialize(stream, sourceObj);
        stream.Position = 0;
        return formatter.Deserialize(stream);
    }

    /// <summary>
    /// 传入服务器的时间戳.返回转化为本地时间后的时间
    /// </summary>
    /// <param name="unixTimeStamp">服务器时间戳</param>
    /// <returns></returns>
    public static DateTime UnixTimeStampToLocalDateTime(double unixTimeStamp)
    {
        // Unix timestamp is seconds past epoch
        System.DateTime dtDateTime = new DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc);
        // The epoch is UTC, so ToLocalTime applies the device's time zone.
        dtDateTime = dtDateTime.AddSeconds(unixTimeStamp).ToLocalTime();
        return dtDateTime;
    }

    /// <summary>
    /// 传入服务器的时间戳.返回转化为本地时间后的时间
    /// </summary>
    /// <param name="unixTimeStamp">服务器时间戳</param>
    /// <returns></returns>
    public static DateTime UnixTimeStampToLocalDateTimeWithOffset(double unixTimeStamp)
    {
        // Unix timestamp is seconds past epoch
        System.DateTime dtDateTime = new DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc);
        // The offset from TimeSystem is added as seconds before converting to local time.
        dtDateTime = dtDateTime.AddSeconds(unixTimeStamp + TimeSystem.Instance.GetTimeOffset()).ToLocalTime();
        return dtDateTime;
    }

    /// <summary>
    /// 新函式：UnixTimeStampToSpecificDateTime
    /// 加上玩家資料的 timeOffset (小時) 當作 Real Time
    /// </summary>
    /// <param name="unixTimeStamp"></param>
    /// <returns></returns>
    public static DateTime UnixTimeStampToSpecificDateTime(double unixTimeStamp)
    {
        // Unlike the local conversions, this keeps the UTC value and shifts it by timeOffset
        // hours. With an offset of 8, a stamp at 00:00 UTC becomes 08:00, while Kind stays Utc.
        System.DateTime dtDateTime = new DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc);
        dtDateTime = dtDateTime.AddSeconds(unixTimeStamp);
        return dtDateTime.AddHours(Wars_Values.p_data.timeOffset);
    }
    /// <summary>
    /// check current system time
    /// </summary>
    /// <param name="time"></param>
    /// <returns></returns>
    public static int CheckCurrentTime(string time)
    {

        double sTime = MonoSingleton<TimeSystem>.Instance.GetServerTime();
        System.DateTime curTime = UnixTimeStampToSpecificDateTime(sTime);
        // The string is parsed with the current culture, and a malformed value throws.
        // DateTime.Compare ignores Kind, so the shifted server time is compared as a plain clock
        // value. It returns a negative number, zero or a positive number.
        System.DateTime timeFromServer = System.DateTime.Parse(time);
        //比較時間 0時間相等 1or-1不相等Time1and 2
        return System.DateTime.Compare(curTime, timeFromServer);
    }
    /// <summary>
    /// 比較web traffic回來的兩個時間
    /// </summary>
    /// <param name="time1"></param>
    /// <param name="time2"></param>
    /// <returns>equal return 0, >1:time1 is latter , -1:time2 latter</returns>
    public static int CompareTime1ToTime2(string time1, string time2)
    {
        System.DateTime time1_ = System.DateTime.Parse(time1);
        System.DateTime time2_ = System.DateTime.Parse(time2);
        return System.DateTime.Compare(time1_, time2_);
    }

    /// <param name="strID">ID of the target string</param>
    /// <param name="replaceStr">replace num with this value</param>
    /// <returns></returns>
    public static string StringReplaceDigit(int strID, string replaceStr)
    {
        string resultString;
        Wars_Values.stringsDic.TryGetValue(strID, out resultString);

        // A missing ID is logged and treated as empty text, so the caller gets an empty string
        // rather than null.
        if (string.IsNullOrEmpty(resultString))
        {
            DebugHandler.LogWarning("Warning!! There is no such string ID in stringDic, the ID: " + strID.ToString());
            resultString = string.Empty;
        }

        // Every "$num" token in the template is replaced, not only the first.
        resultString = resultString.Replace("$num", replaceStr);
        return resultString;
    }

    /// <param name="strID">ID of the target string</param>
    /// <param name="replaceStr">replace num with this value</param>
    /// <returns></returns>
    public static string StringReplaceString(int strID, string replaceStr)
    {
        string resultString;
        Wars_Values.stringsDic.TryGetValue(strID, out resultString);

        if (string.IsNullOrEmpty(resultString))
        {
            DebugHandler.LogWarning("Warning!! There is no such string ID in stringDic, the ID: " + strID.ToString());
            resultString = string.Empty;
        }

        // Same as StringReplaceDigit, but the token replaced is "$str".
        resultString = resultString.Replace("$str", replaceStr);
        return resultString;
    }

    public static object LoadIcon(LoadIconType type, string fileName)
    {
        object tmpIconSprite;
        tmpIconSprite = Wars_Values.ab_handler.LoadObject(LoadAssetType.icons, fileName, false);
        // Fallback art is chosen only when the named icon fails to load. The battle, minimap and
        // None types have no default, and the default branch catches values outside the enum; all
        // of these return null.
        if(tmpIconSprite == null)
        {
            switch(type)
            {
                case LoadIconType.Ship:
                    tmpIconSprite = Wars_Values.ab_handler.LoadObject(LoadAssetType.icons, "DefShipIcon", false);
                    break;
                case LoadIconType.Gun:
                    tmpIconSprite = Wars_Values.ab_handler.LoadObject(LoadAssetType.icons, "DefGunIcon", false);
                    break;
                case LoadIconType.Item:
                    tmpIconSprite = Wars_Values.ab_handler.LoadObject(LoadAssetType.icons, "tongyonglibao_xiao", false);
                    break;
                case LoadIconType.Officer:
                    tmpIconSprite = Wars_Values.ab_handler.LoadObject(LoadAssetType.icons, "DefOfficerIcon", false);
                    break;
                case LoadIconType.OfficerHalf:
                    tmpIconSprite = Wars_Values.ab_handler.LoadObject(LoadAssetType.icons, "DefOfficerHalfIcon", false);
                    break;
                case LoadIconType.BattleMessage:
                    // Nothing
                    return null;
                case LoadIconType.BattleMap:
                    // Nothing
                    return null;
                case LoadIconType.MiniMap:
                    // Nothing
                    return null;
                case LoadIconType.None:
                    // Nothing
                    return null;
                default:
                    DebugHandler.LogWarning("Try to load an undefined type Icon!!");
                    return null;
            }
        }
        return tmpIconSprite;
    }

    /// <summary>
    /// bad word filter 可用guid filter
    /// </summary>
    /// <param name="source">the word waitting to be filtered</param>
    /// <param name="result">change the word* if true</param>
    /// <returns>return true or false</returns>
    public static bool BadWorldsFilter(string source, out string result)
    {
        // Returns true when nothing matched, and result then equals source. If the bad-word table
        // is missing or empty, the text passes unchanged.
        bool tmpResult = true;
        result = source;
        Dictionary<int, NorneDor.BadWordsCfg> tmpDic = NorneDor.CfgMgr.Instance.GetUniqueDic<NorneDor.BadWordsCfg>(NorneDor.CfgType.BadWords);
        if (null == tmpDic || tmpDic.Count <= 0)
        {
            DebugHandler.LogError("No BadWord data!!");
            return true;
        }
        // Matching runs on a lower-cased copy, while the masking is written into the original
        // characters, so unmatched text keeps its case.
        char[] tmpCharArray = source.ToCharArray();
        source = source.ToLower();

        string tmpCheckStr = string.Empty;
        foreach (int tmpKey in tmpDic.Keys)
        {
            int countFrontier = 0;
            tmpCheckStr = tmpDic[tmpKey].BadWordString.ToLower();
            // Every occurrence of each word is masked, searching from just past the previous
            // match. For example, "BadBAD" with the word "bad" becomes "******" and returns false.
            while (source.IndexOf(tmpCheckStr, countFrontier) != -1)
            {
                countFrontier = source.IndexOf(tmpCheckStr, countFrontier);
                tmpResult = false;
                for (int i = 0; i < tmpCheckStr.Length; i++)
                {
                    tmpCharArray[countFrontier + i] = '*';
                }
                countFrontier += tmpCheckStr.Length;
            }
        }
        result = new string(tmpCharArray);
        return tmpResult;
    }

    public static Color GetDisableColor(Color origin)
    {
        _tmpColor.r = origin.r;
        _tmpColor.g = origin.g;
        _tmpColor.b = origin.b;
        // Only alpha changes: 0.5 for a disabled look, while GetNormalColor below restores 1.
        _tmpColor.a = 0.5f;
        return _tmpColor;
    }

    public static Color GetNormalColor(Color origin)
    {
        _tmpColor.r = origin.r;
        _tmpColor.g = origin.g;
        _tmpColor.b = origin.b;
        _tmpColor.a = 1f;
        return _tmpColor;
    }
    /// <summary>
    /// 基本上統一防呆寫在這裡
    /// </summary>
    /// <param name="result"></param>
    /// <param name="data"></param>
    /// <param name="itemNames"></param>
    /// <returns></returns>
    public static bool GetJsonInt(ref int result, JsonData data, params string[] itemNames)
    {
        JsonData tmpData = null;
        tmpData = data;
        // Walks itemNames as a key path, so ("a", "b") reads data["a"]["b"]. A missing key is
        // logged and returns false with result unchanged. int.Parse can still throw if the final
        // value is not an integer.
        for (int i = 0; i < itemNames.Length; i++)
        {
            if (tmpData.HasKey(itemNames[i]))
            {
                tmpData = tmpData[itemNames[i]];
            }
            else
            {
                DebugHandler.LogError("错误:Web端返回数据解析" + itemNames[i] + "项出错!");
                return false;
            }
        }
        result = int.Parse(tmpData.ToString());
        return true;
    }
    /// <summary>
    /// jsonDate轉換一律這裡處理
    /// </summary>
    /// <param name="result"></param>
    /// <param name="data"></param>
    /// <param name="itemNames"></param>
    /// <returns></returns>
    public static bool GetJsonString(ref string result, JsonData data, params string[] itemNames)
    {
        JsonData tmpData = null;
        tmpData = data;
        for (int i = 0; i < itemNames.Length; i++)
        {
            if (tmpData.HasKey(itemNames[i]))
            {
                tmpData = tmpData[itemNames[i]];
            }
            else
            {
                DebugHandler.LogError("错误:Web端返回数据解析" + itemNames[i] + "项出错!");
                return false;
            }
        }
        // Same key-path walk as GetJsonInt, but the final value is returned as its string form.
        result = tmpData.ToString();
        return true;
    }

    /// <summary>
    /// md5防呆
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    public static string MD5Encrypt(string input)
    {
        // Reuses the one static MD5 instance.
        return MD5Encrypt(_md5Hash, input);
    }

    public static string MD5Encrypt(MD5 md5Hash, string input)
    {
        byte[] data = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(input));

        StringBuilder sBuilder = new StringBuilder();

        for (int i = 0; i < data.Length; i++)
        {
            // Each byte becomes two lowercase hex digits, so the 16-byte hash yields a
            // 32-character string.
            sBuilder.Append(data[i].ToString("x2"));
        }

        return sBuilder.ToString();
    }

    /// <summary>
    /// Keeps BitFlagValue as the source of truth and caches its bits in _statusArray. The cache is
    /// rebuilt whenever _nowStatus no longer matches the value, which also picks up direct writes
    /// to BitFlagValue or ResetBitStatus. Bit positions must be 0 to 31.
    /// </summary>
    public class BitFlagObject
    {
        public int BitFlagValue;
        System.Collections.BitArray _statusArray = new System.Collections.BitArray(new int[] { 0 });
        int[] _nowStatus = new int[] { 0 };
        public BitFlagObject()
        {

        }
        public BitFlagObject(int value)
        {
            BitFlagValue = value;
        }

        public bool GetBitStatus(int type)
        {
            if (_nowStatus[0] != BitFlagValue)
            {
                _nowStatus[0] = BitFlagValue;
                _statusArray = new System.Collections.BitArray(_nowStatus);
            }
            // For example, with BitFlagValue 5 (binary 101), GetBitStatus(0) and GetBitStatus(2)
            // are true and GetBitStatus(1) is false.
            return _statusArray.Get(type);
        }

        public void SetBitStatus(int type, bool value)
        {
            if (_nowStatus[0] != BitFlagValue)
            {
                _nowStatus[0] = BitFlagValue;
                _statusArray = new System.Collections.BitArray(_nowStatus);
            }
            _statusArray.Set(type, value);
            // Writes the changed bits back to the int; setting bit 1 on 5 gives 7, and _nowStatus
            // then matches, so the cache stays valid.
            BitFlagValue = _getIntFromBitArray();
        }

        public void ResetBitStatus()
        {
            BitFlagValue = 0;
        }

        private int _getIntFromBitArray()
        {
            _statusArray.CopyTo(_nowStatus, 0);
            return _nowStatus[0];
        }
    }
}
