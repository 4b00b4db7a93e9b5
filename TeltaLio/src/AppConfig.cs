/*
 * Holds process-wide settings as public static fields with defaults, a few taken from
 * StringTable.DecodeString when the class is first used. It also has small conversion helpers for
 * GUID text, Unix millisecond timestamps, and lenient parsing of text into bool and decimal. Any
 * caller can reassign the fields. Each helper turns bad input into a default result (empty string,
 * 0, false or 0m) instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.Serialization.Json;
using System.Resources;
using Encoding = System.Text.Encoding;
using System.Security.Cryptography;

using System.Net;


/// <summary>
/// DLL public methods
/// </summary>
public sealed class AppConfig
{
    /// <summary>
    /// Static initializers run once, at type initialization, so these decoded defaults stay fixed
    /// until a caller assigns a new value.
    /// </summary>
    public static string DefaultSymbol = StringTable.DecodeString(-1737418492);
    public static string ServerAddress = string.Empty;
    public static string ServerPort = string.Empty;
    public static string ApiUrl = string.Empty;
    public static Dictionary<string, PriceSeries> SymbolParameters = new Dictionary<string, PriceSeries>();
    public static bool Enabled = true;
    public static byte[] Payload = new byte[0];
    public static Dictionary<string, string> Translations = new Dictionary<string, string>();
    public static Dictionary<int, string> ErrorMessages = new Dictionary<int, string>();
    public static Dictionary<string, string> Headers = new Dictionary<string, string>();
    public static Dictionary<string, string> Settings = new Dictionary<string, string>();
    public static Dictionary<string, string> Aliases = new Dictionary<string, string>();
    public static Dictionary<int, string> StatusMessages = new Dictionary<int, string>();
    /// <summary>
    /// Both dates are the local date, at midnight, at the moment the class is initialized, and they
    /// do not advance if the process runs past midnight.
    /// </summary>
    public static DateTime StartDate = DateTime.Now.Date;
    public static DateTime EndDate = DateTime.Now.Date;
    public static int MaxRecords = 180;
    public static int CacheMinutes = 60;
    public static int RetryCount = 0;
    public static string ApiPath = StringTable.DecodeString(-1737418413);
    public static ResourceManager Resources = null;
    public static IWebProxy Proxy = null;
    public static string ClientName = StringTable.DecodeString(-1737418399);
    public static string Region = string.Empty;
    public static string Currency = string.Empty;
    public static string Timezone = string.Empty;
    public static string Version = StringTable.DecodeString(-1737418381);
    public static string Notes = string.Empty;

    /// <summary>
    ///生成一個唯一的GUID碼
    /// </summary>
    /// <returns>GUID</returns>
    public static string NewGuidString()
    {
        // Guid.ToString() uses the default format: 32 hex digits in hyphen-separated groups, 36
        // characters in all.
        return Guid.NewGuid().ToString();
    }

    


    /// <summary>
    /// 將13位的時戳(1420070400000)轉化為日期格式(2015/01/01 00:00:00)
    /// </summary>
    /// <param name="timeStamp"></param>
    /// <returns></returns>
    public static string UnixMillisToDateString(string timeStamp)
    {
        string dtDateTime = string.Empty;
        try
        {
            // Milliseconds become seconds, then an offset from 1970-01-01 00:00, then 8 hours are
            // added. For example, "1420070400000" gives 1420070400 seconds, which is 2015-01-01
            // 00:00, and then 2015/01/01 08:00:00. Unparsable text leaves the empty string.
            double seconds = double.Parse(timeStamp) / 1000;
            DateTime dtStart = new DateTime(1970, 1, 1, 0, 0, 0, 0).AddSeconds(seconds);
            dtStart = dtStart.AddHours(8);
            dtDateTime = dtStart.ToString("yyyy/MM/dd HH:mm:ss");
        }
        catch
        {
            
        }
        return dtDateTime;
    }

    /// <summary>
    /// 日期時間轉換成13位數之時間戳
    /// </summary>
    /// <param name="time">日期時間</param>
    /// <returns>13位數之時間戳</returns>
    public static long DateTimeToUnixMillis(DateTime time)
    {
        long intResult = 0;            
        try
        {
            //取得時間戳
            intResult = (time.Ticks - 621355968000000000) / TimeSpan.TicksPerMillisecond;
        }
        catch
        {

        }

        return intResult;
    }

    /// <summary>
    /// 驗證字義用的Method
    /// 字串轉Bool
    /// </summary>
    /// <param name="boolStr"></param>
    /// <returns></returns>
    public static bool ParseBoolFromInt(string boolStr)
    {
        //定義回傳用Bool值初值
        bool boolResult = false;

        //用以記錄轉換後判斷用的Int值
        int intTemp = 0;

        //驗證輸入字串是否為整數 ,並存入intTemp
        if (int.TryParse(boolStr, out intTemp))
        {
            //將轉換後的值使用Convert.ToBoolean進行轉換後，回傳轉換後的結果。
            boolResult = Convert.ToBoolean(intTemp);
        }

        return boolResult;
    }

    /// <summary>
    /// 字串轉Decimal
    /// </summary>
    /// <param name="value">字串格式變數</param>
    /// <returns>小數點變數</returns>
    public static decimal ParseDecimalLenient(string value)
    {
        decimal dcmReturn = 0;
        double dReturn = 0;
        // The text is parsed as a double first, so the decimal keeps at most 15 significant
        // digits; text that fails to parse returns 0.
        if (double.TryParse(value, out dReturn))
        {
            dcmReturn = Convert.ToDecimal(dReturn);
        }
        return dcmReturn;
    }

}
