using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Globalization;
using System.Data;
using System.Threading;
using System.Web.Script.Serialization;
using System.Security.Cryptography;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Management ;
using MOMS.Comm.Server;
using M4;

/// <summary>
/// مجموعه تابع کمکی
/// </summary>
public static class Helpers
{

    #region متغیر

    public static readonly string OrdersQueryFormat = StringTable.DecodeString(-1737360779);
    public static readonly string AccountQueryFormat = StringTable.DecodeString(-1737360459);
    public static readonly string TradesQueryFormat = StringTable.DecodeString(-1737360408);
    public static readonly string HistoryQueryFormat = StringTable.DecodeString(-1737360577);
    public static readonly string PositionsQueryFormat = StringTable.DecodeString(-1737360517);
    public static readonly string SymbolValueQueryFormat = StringTable.DecodeString(-1737361220);
    public static readonly string SymbolQueryFormat = StringTable.DecodeString(-1737361169);
    public static readonly string SignalsQueryFormat = StringTable.DecodeString(-1737361398);
    public static readonly string SignalChangesQueryFormat = StringTable.DecodeString(-1737361342);
    public static readonly string LogFileFragment = StringTable.DecodeString(-1737360989);

    #endregion
    #region جدول های تبدیل کد

    private static Dictionary<string, string> codeNames;
    private static Dictionary<string, string> shortCodes;

    private static readonly int[,] CodeNameIds =
    {
        { -1737374036, -1737371922 },
        { -1737374032, -1737371917 },
        { -1737373969, -1737372130 },
        { -1737374194, -1737372123 },
        { -1737374162, -1737372112 },
        { -1737374160, -1737372073 },
        { -1737374123, -1737372034 },
        { -1737374089, -1737371767 },
        { -1737373799, -1737371756 },
        { -1737373785, -1737371739 },
        { -1737373730, -1737371728 },
        { -1737373722, -1737371685 },
        { -1737373947, -1737371674 },
        { -1737373909, -1737371657 },
        { -1737373894, -1737371900 },
        { -1737373873, -1737371863 },
        { -1737373866, -1737371826 },
        { -1737373825, -1737371813 },
        { -1737374581, -1737371806 },
        { -1737374575, -1737372529 },
        { -1737374554, -1737372500 },
        { -1737374513, -1737372487 },
        { -1737374483, -1737372478 },
        { -1737374708, -1737372439 },
        { -1737374677, -1737372430 },
        { -1737374670, -1737372641 },
        { -1737374650, -1737372656 },
        { -1737374609, -1737372609 },
        { -1737374323, -1737372600 },
        { -1737374292, -1737372587 },
        { -1737374258, -1737372546 },
        { -1737374228, -1737372277 },
        { -1737374221, -1737372260 },
        { -1737374437, -1737372243 },
        { -1737374403, -1737372234 },
        { -1737374396, -1737372193 },
        { -1737374353, -1737372178 },
        { -1737374338, -1737372171 },
        { -1737375094, -1737372410 },
        { -1737375087, -1737372389 },
        { -1737375071, -1737372376 },
        { -1737375026, -1737372363 },
        { -1737375015, -1737372336 },
        { -1737375005, -1737372299 },
        { -1737375223, -1737373054 },
        { -1737375212, -1737373039 },
        { -1737375178, -1737373000 },
        { -1737375164, -1737372961 },
        { -1737375131, -1737372956 },
        { -1737374833, -1737373175 },
        { -1737374818, -1737373142 },
        { -1737374809, -1737373129 },
        { -1737374773, -1737373112 },
        { -1737374765, -1737373101 },
        { -1737374729, -1737373088 },
        { -1737374951, -1737372791 },
        { -1737374944, -1737372776 },
        { -1737374908, -1737372763 },
        { -1737374876, -1737372750 },
        { -1737375611, -1737372707 },
        { -1737375577, -1737372692 },
        { -1737375538, -1737372675 },
        { -1737375534, -1737372918 },
        { -1737375491, -1737372881 },
        { -1737375742, -1737372878 },
        { -1737375705, -1737372843 },
        { -1737375665, -1737372830 },
        { -1737375657, -1737372815 },
        { -1737375622, -1737373540 },
        { -1737375356, -1737373525 },
        { -1737375324, -1737373518 },
        { -1737375285, -1737373477 },
        { -1737375266, -1737373462 },
        { -1737375278, -1737373455 },
        { -1737375238, -1737373694 },
        { -1737375482, -1737373677 },
        { -1737375451, -1737373636 },
        { -1737375420, -1737373601 },
        { -1737375386, -1737373588 },
        { -1737372026, -1737373583 },
        { -1737371991, -1737373308 },
        { -1737371970, -1737373267 },
        { -1737371962, -1737373254 }
    };

    private static readonly int[,] ShortCodeIds =
    {
        { -1737424447, -1737393140 },
        { -1737424428, -1737392900 },
        { -1737424409, -1737393127 },
        { -1737424390, -1737393117 },
        { -1737424627, -1737393097 },
        { -1737424612, -1737393076 },
        { -1737373217, -1737393067 },
        { -1737373230, -1737393052 },
        { -1737373215, -1737392756 },
        { -1737424605, -1737392744 }
    };

    #endregion
    #region تابع خاص مربوط به پارسه کردن بار های شبکه

    /// <summary>
    /// این تابع رشته را به بایت های اسکی تبدیل می کند
    /// </summary>
    /// <param name="m"></param>
    /// <returns></returns>
    public static byte[] ToAsciiBytes(string m)
    {
        return System.Text.Encoding.ASCII.GetBytes(m);
    }
    /// <summary>
    /// این تابع بایت های موجود در بار پردازشی را به رشته تبدیل می کند
    /// </summary>
    /// <param name="b"></param>
    /// <returns></returns>
    public static string BytesToString(byte[] b)
    {
        return System.Text.Encoding.Default.GetString(b);
    }
    /// <summary>
    /// این تابع زمان را به تایم استمپ یونیکس بر حسب ثانیه تبدیل می کند
    /// </summary>
    /// <param name="time"></param>
    /// <returns></returns>
    public static Double ToUnixSeconds(DateTime time)
    {
        // Unspecified times are treated as local. The fractional part is kept, so 1970-01-01
        // 00:01:30 UTC gives 90.
        time = time.ToUniversalTime();
        DateTime date = new DateTime(1970, 1, 1, 0, 0, 0);
        return time.Subtract(date).TotalSeconds;
    }
    /// <summary>
    /// این تابع زمان فعلی را به صورت متن قالب بندی می کند
    /// </summary>
    /// <returns></returns>
    public static string FormatNowTime()
    {
        DateTime date = DateTime.Now;
        return date.ToString(StringTable.DecodeString(-1737360936));
    }

    /// <summary>
    /// s is read only when fa is 2, and it must then be non-null.
    /// </summary>
    public static string FormatNumber(double price, string s, int fa)
    {
        string format = StringTable.DecodeString(-1737360921);
        if (fa == 2)
        {
            if (s.ToLower().Contains(StringTable.DecodeString(-1737360900)) || s.ToLower() == StringTable.DecodeString(-1737360910))
                format = StringTable.DecodeString(-1737360921);
        }
        else
        {
            switch (fa)
            {
                case 1:
                case 3:
                    format = StringTable.DecodeString(-1737360921);
                    break;
            }
        }
        return price.ToString(format);
    }

    #endregion
    #region عملیات متنی روی اطلاعات

    /// <summary>
    /// این تابع برای تبدیل اشیاء به متن json بکار می رود و معکوس عمل آن دیسریالایز است
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static string SerializeToJson(RecordData value)
    {
        StreamWriter sw = new StreamWriter(new MemoryStream(), System.Text.Encoding.ASCII);
        try
        {
            JavaScriptSerializer s = new JavaScriptSerializer();
            return s.Serialize(value);
        }
        finally
        {
            if (sw != null)
                sw.Dispose();
        }
    }
    /// <summary>
    /// این تابع برای تبدیل متن خام json به شئ دات نت بکار می رود و معکوس عمل آن سریالایز است 
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    public static RecordData DeserializeFromJson(string input)
    {
        StreamWriter sw = new StreamWriter(new MemoryStream(), System.Text.Encoding.ASCII);
        try
        {
            JavaScriptSerializer s = new JavaScriptSerializer();
            // Input must be valid JSON for RecordData, otherwise JavaScriptSerializer throws.
            return s.Deserialize<RecordData>(input);
        }
        finally
        {
            if (sw != null)
                sw.Dispose();
        }
    }
    #endregion
    #region توابع مربوط به پکت های بینری

    /// <summary>
    /// این تابع برای پارسه کردن پکت های بایتی استفاده می شود
    /// یعنی پکت های بینری ارسالی به نرم افزار
    /// </summary>
    /// <typeparam name="TR"></typeparam>
    /// <param name="s"></param>
    /// <returns></returns>
    public static TR ParsePacket<TR>(byte[] s)
    {
        // The byte array must hold at least the marshalled size of TR, or default(TR) is returned.
        // Bytes past that size are ignored.
        int numBytes = Marshal.SizeOf(typeof(TR));
        if (s.Length < numBytes)
            return default(TR);

        IntPtr buff = Marshal.AllocHGlobal(numBytes);

        // The bytes are copied into unmanaged memory because PtrToStructure reads from a pointer,
        // not from a managed array.
        Marshal.Copy(s, 0, buff, numBytes);
        TR Packet = (TR)Marshal.PtrToStructure(buff, typeof(TR));
        Marshal.FreeHGlobal(buff);

        return Packet;
    }

    #endregion

    /// <summary>
    /// این تابع گزارشی از مقادیر اشیای مدیریتی سیستم و میانگین آنها تهیه می کند
    /// </summary>
    /// <returns></returns>
    public static string GetDriveInfoReport()
    {
        System.Management.ManagementObjectSearcher MgmtSrchrOS = new System.Management.ManagementObjectSearcher(StringTable.DecodeString(-1737361144));
        string Dat = string.Empty;
        int counter = 0;
        double sum = 0;
        foreach (ManagementObject mo in MgmtSrchrOS.Get())
        {
            counter = counter + 1;
            // Each value is parsed with the current culture. The report lists each value numbered
            // in order, then the average: 10 and 20 give 15.
            sum = sum + System.Convert.ToDouble(mo[StringTable.DecodeString(-1737361097)].ToString());
            Dat = Dat + string.Format(StringTable.DecodeString(-1737361086), counter, mo[StringTable.DecodeString(-1737361097)].ToString());
        }
        Dat = Dat + string.Format(StringTable.DecodeString(-1737361031), sum / counter);
        return Dat;
    }

    /// <summary>
    /// این تابع برای بدست آوردن قیمت بالا یا پایین بکار می رود
    /// </summary>
    /// <param name="symbol"></param>
    /// <param name="side"></param>
    /// <returns></returns>
    public static double GetPriceFromRecord(string symbol, MOMS.Comm.Common.BuySell side)
    {
        
        String price = String.Empty;
        try
        {                       

            // FetchSymbolLines returns null on failure. The exception that follows is swallowed,
            // so the price stays empty and the result is 0.
            String[] lines = FetchSymbolLines(symbol);

            if (lines.Length > 0)
            {
                // Only the first line is read. Column 1 is bid and column 2 is ask, and a short
                // line throws and is swallowed the same way.
                string line = lines[0];
                string[] array = line.Split('|');
                string bid = array[1];
                string ask = array[2];

                // Buy takes the ask and Sell takes the bid. For "X|1.10|1.12", Buy gives 1.12. Any
                // other side leaves the price empty, which gives 0.
                if (side == MOMS.Comm.Common.BuySell.Buy)
                {
                    price = ask;
                }
                if (side == MOMS.Comm.Common.BuySell.Sell)
                {
                    price = bid;
                }
            }
        }
        catch (Exception e)
        {
            //درصورت عدم برقراری ارتباط با سرور برگه ها بروز می کند
            //امکان دارد این خطا به دلیل عدم پیدا شدن یک برگه رخ دهد
        }
        // The text is converted with the current thread culture, which ExtractNumbers may have
        // changed.
        return CultureStrings.IsNumeric(price) ? Convert.ToDouble(price) : 0;
    }
    /// <summary>
    /// قیمت های بالا و پایین
    /// </summary>
    /// <param name="symbol"></param>
    /// <returns></returns>
    public static RecordData ParseRecordToModel(string symbol)
    {
        RecordData o = new RecordData();
        try
        {                       

            String[] lines = FetchSymbolLines(symbol);

            if (lines.Length > 0)
            {
                string line = lines[0];
                string[] array = line.Split('|');
                string bid = array[1];
                string ask = array[2];
                // Slot9 receives the ask and Slot10 the bid. On any failure both keep their
                // default values.
                o.Slot9 = ask;
                o.Slot10 = bid;
            }
        }
        catch (Exception e)
        {
            //درصورت عدم برقراری ارتباط با سرور برگه ها بروز می کند
            //امکان دارد این خطا به دلیل عدم پیدا شدن یک برگه رخ دهد
        }
        return o;
    }
    /// <summary>
    /// این تابع برای دریافت لیست برگه های قابل معامله
    /// بکار می‌رود
    /// </summary>
    /// <returns></returns>
    public static String[] FetchRecordLines()
    {
        try
        {
            String Dat = String.Empty;
            String url = String.Format(Helpers.SymbolQueryFormat, AppConfig.ApiUrl);
            Dat = new HttpDataClient().FetchText(url);           
            // Empty lines are removed. Any failure while fetching returns null rather than an
            // empty array.
            return Dat.Split(new[] { StringTable.DecodeString(-1737397666) }, StringSplitOptions.RemoveEmptyEntries);
        }
        catch (Exception e)
        {
            return null;
        }

    }
    /// <summary>
    /// Fills AppConfig.SymbolParameters from the quote list (lines "symbol|bid|ask|high|low|time|stopDistance") once.
    /// </summary>
    public static void LoadPriceSeries()
    {
        // The lock covers both the emptiness check and the filling, so concurrent callers load the
        // table only once.
        lock (AppConfig.SymbolParameters)
        {
            // A non-empty table skips the fetch, and a failed fetch (null) leaves the table empty
            // so a later call tries again.
            String[] lines = AppConfig.SymbolParameters.Count > 0 ? null : FetchRecordLines();
            foreach (String line in lines ?? new String[0])
            {
                string[] parts = line.Split('|');
                decimal ask, bid, stop;
                // A line needs at least seven fields, and bid, ask and stop must parse with the
                // invariant culture. Other lines are skipped silently.
                if (parts.Length > 6 && decimal.TryParse(parts[1], NumberStyles.Number, CultureInfo.InvariantCulture, out bid)
                    && decimal.TryParse(parts[2], NumberStyles.Number, CultureInfo.InvariantCulture, out ask)
                    && decimal.TryParse(parts[6], NumberStyles.Number, CultureInfo.InvariantCulture, out stop))
                {
                    // The spread is ask minus bid. For example, bid 1.1000 and ask 1.1002 give
                    // 0.0002. A repeated symbol overwrites the earlier entry.
                    AppConfig.SymbolParameters[parts[0]] = new PriceSeries(ask - bid, stop);
                }
            }
        }
    }
    /// <summary>
    /// این تابع برای لیست قیمت ها و شاخص یک برگه مورد استفاده قرار می گیرد
    /// قیمت های شاخص
    /// </summary>
    /// <param name="symbol"></param>
    /// <returns></returns>
    static String[] FetchSymbolLines(string symbol)
    {
        try
        {
            String Dat = String.Empty;
            String url = String.Format(Helpers.SymbolValueQueryFormat, AppConfig.ApiUrl, symbol);
            Dat = new HttpDataClient().FetchText(url);
            // Callers must handle null, which is returned on any failure.
            return Dat.Split(new[] { StringTable.DecodeString(-1737397666) }, StringSplitOptions.RemoveEmptyEntries);
        }
        catch (Exception e)
        {
            return null;
        }
    }
    /// <summary>
    /// این تابع فرایند همین برنامه را متوقف می کند
    /// </summary>
    public static void KillOwnProcess()
    {
        try
        {
            // Kill ends the process at once, and finally blocks and pending work do not run. A
            // failure to kill is ignored.
            Process.GetCurrentProcess().Kill();
        }
        catch (Exception ex)
        {
        
        }
    }
    /// <summary>
    /// این تابع برای ثبت گزارش استفاده می شود
    /// </summary>
    /// <param name="text"></param>
    /// <param name="filename"></param>
    public static void AppendLogLine(string text,string filename)
    {
        try
        {
            // Each call opens, appends and closes the file. Errors are swallowed so logging never
            // throws to the caller.
            StreamWriter sw = File.AppendText(Application.StartupPath+ StringTable.DecodeString(-1737393277)+ filename +StringTable.DecodeString(-1737402357));
            sw.WriteLine(text);
            sw.Close();  
        }
        catch
        {
        }
    }
    /// <summary>
    /// این تابع کد برگه را به نام متناظر آن تبدیل می کند
    /// </summary>
    /// <param name="code"></param>
    /// <returns></returns>
    public static string TranslateCodeToName(string code)
    {
        string ret = string.Empty;
        if (code != null)
        {
            // The table is built on first use from the id pairs.
            if (codeNames == null)
                codeNames = BuildLookup(CodeNameIds);

            string name;
            // Lookup is exact and case-sensitive. Null and unknown codes give an empty string.
            if (codeNames.TryGetValue(code, out name))
                ret = name;
        }
        return ret;
    }
    /// <summary>
    /// این تابع کد کوتاه متناظر با مقدار ورودی را برمی گرداند
    /// </summary>
    /// <param name="code"></param>
    /// <returns></returns>
    public static string LookupShortCode(string code)
    {
        string ret = string.Empty;
        if (code != null)
        {
            if (shortCodes == null)
                shortCodes = BuildLookup(ShortCodeIds);

            string shortCode;
            if (shortCodes.TryGetValue(code, out shortCode))
                ret = shortCode;
        }
        return ret;
    }
    /// <summary>
    /// این تابع جدول تبدیل را از شناسه های متن ها می سازد
    /// </summary>
    /// <param name="ids"></param>
    /// <returns></returns>
    private static Dictionary<string, string> BuildLookup(int[,] ids)
    {
        Dictionary<string, string> map = new Dictionary<string, string>(ids.GetLength(0));
        for (int i = 0; i < ids.GetLength(0); i++)
        {
            // The left column becomes the key and the right the value. A repeated key keeps the
            // last pair.
            map[StringTable.DecodeString(ids[i, 0])] = StringTable.DecodeString(ids[i, 1]);
        }
        return map;
    }
    /// <summary>
    /// این تابع کد سمت معامله را به حروف بزرگ یکسان می کند
    /// </summary>
    /// <param name="symbol"></param>
    /// <returns></returns>
    public static string NormalizeSymbol(string symbol)
    {
        string ret = string.Empty;
        // symbol must not be null. Upper-casing uses the current culture, and no match returns an
        // empty string.
        string upper = symbol.ToUpper();
        if (upper == StringTable.DecodeString(-1737418456))
            ret = StringTable.DecodeString(-1737418456);
        else if (upper == StringTable.DecodeString(-1737418435))
            ret = StringTable.DecodeString(-1737418435);
        else if (upper == StringTable.DecodeString(-1737418444))
            ret = StringTable.DecodeString(-1737418444);
        return ret;
    }
    /// <summary>
    /// این تابع کد سمت معامله را به عنوان نمایشی آن تبدیل می کند
    /// </summary>
    /// <param name="symbol"></param>
    /// <returns></returns>
    public static string MapSymbolToCode(string symbol)
    {
        // The match is exact, and an unknown symbol is returned unchanged.
        string ret = symbol;
        if (symbol == StringTable.DecodeString(-1737418456))
            ret = StringTable.DecodeString(-1737418492);
        else if (symbol == StringTable.DecodeString(-1737418435))
            ret = StringTable.DecodeString(-1737418469);
        else if (symbol == StringTable.DecodeString(-1737418444))
            ret = StringTable.DecodeString(-1737418478);
        return ret;
    }

}
/// <summary>
/// این کنترل یک عنوان و یک متن را نمایش می دهد
/// </summary>
public sealed class InfoPanel : UserControl
{
    /// <summary>
    /// متغیرهای عمومی
    /// </summary>
    Label DateLabel;
    Label QouteLabel;
    IContainer container = null;
    /// <summary>
    /// عملیات مقداردهی اولیه
    /// </summary>
    /// <param name="q"></param>
    /// <param name="t"></param>
    public InfoPanel(string q, string t)
    {
        InitializeComponent();
        // The labels are set after InitializeComponent, which would otherwise overwrite them with
        // their defaults. q goes to the top label, t to the stretched one.
        QouteLabel.Text = q;
        DateLabel.Text = t;
    }
    /// <summary>
    /// آزادسازی منابع
    /// </summary>
    /// <param name="disposing"></param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (container != null))
        {
            container.Dispose();
        }
        base.Dispose(disposing);
    }
    /// <summary>
    /// آماده سازی عناصر گرافیکی
    /// </summary>
    private void InitializeComponent()
    {
        this.DateLabel = new System.Windows.Forms.Label();
        this.QouteLabel = new System.Windows.Forms.Label();
        this.SuspendLayout();
        //
        // DateLabel
        //
        this.DateLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                    | System.Windows.Forms.AnchorStyles.Left)
                    | System.Windows.Forms.AnchorStyles.Right)));
        this.DateLabel.BackColor = System.Drawing.Color.White;
        this.DateLabel.Location = new System.Drawing.Point(8, 24);
        this.DateLabel.Name = StringTable.DecodeString(-1737373198);
        this.DateLabel.Size = new System.Drawing.Size(282, 38);
        this.DateLabel.TabIndex = 2;
        this.DateLabel.Text = StringTable.DecodeString(-1737416708);
        //
        // QouteLabel
        //
        this.QouteLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.QouteLabel.BackColor = System.Drawing.Color.White;
        this.QouteLabel.ForeColor = System.Drawing.Color.FromArgb(((System.Int32)(((System.Byte)(0)))), ((System.Int32)(((System.Byte)(0)))), ((System.Int32)(((System.Byte)(192)))));
        this.QouteLabel.Location = new System.Drawing.Point(6, 4);
        this.QouteLabel.Name = StringTable.DecodeString(-1737373438);
        this.QouteLabel.Size = new System.Drawing.Size(100, 15);
        this.QouteLabel.TabIndex = 3;
        this.QouteLabel.Text = StringTable.DecodeString(-1737397213);
        //
        // InfoPanel
        //
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.BackColor = System.Drawing.Color.White;
        this.Controls.Add(this.QouteLabel);
        this.Controls.Add(this.DateLabel);
        this.Name = StringTable.DecodeString(-1737373422);
        this.Size = new System.Drawing.Size(301, 62);
        this.ResumeLayout(false);
    }
}
/// <summary>
/// توابع کمکی متن، فرهنگ و عدد
/// </summary>
public static partial class CultureStrings
{
    #region توابع ویندوز

    [DllImport("kernel32", EntryPoint = "LCMapString", CharSet = CharSet.Auto, SetLastError = true)]
    internal static extern int LCMapString(int Locale, int dwMapFlags, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpSrcStr, int cchSrc, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpDestStr, int cchDest);
    [DllImport("kernel32", EntryPoint = "LCMapStringA", CharSet = CharSet.Ansi, ExactSpelling = true, SetLastError = true)]
    internal static extern int LCMapStringA(int Locale, int dwMapFlags, [MarshalAs(UnmanagedType.LPArray)] byte[] lpSrcStr, int cchSrc, [MarshalAs(UnmanagedType.LPArray)] byte[] lpDestStr, int cchDest);

    #endregion

    /// <summary>
    /// این تابع ارز پول را بدست می آورد
    /// </summary>
    /// <returns></returns>
    public static string CurrencySymbol()
    {
        return System.Globalization.CultureInfo.CurrentCulture.NumberFormat.CurrencySymbol;
    }

    /// <summary>
    /// این تابع اگر رشته خالی باشد مقدار پیش فرض را برمی گرداند
    /// </summary>
    /// <param name="CheckString"></param>
    /// <param name="Default"></param>
    /// <returns></returns>
    public static string OrIfEmpty(string CheckString, string Default)
    {
        return string.IsNullOrEmpty(CheckString) ? Default : CheckString;
    }
    /// <summary>
    /// این تابع در حقیقت تشخیص می دهد که آیا یک آبجکت می تواند به عدد تبدیل شود یا نه
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static bool IsNumeric(object value)
    {
        IConvertible convertible = value as IConvertible;
        if (null != convertible)
        {
            string input;
            switch (convertible.GetTypeCode())
            {
                // Booleans count as numeric, because they convert to a number.
                case TypeCode.Boolean:
                    {
                        return true;
                    }
                case TypeCode.Char:
                case TypeCode.String:
                    {
                        input = convertible.ToString(null);
                        try
                        {
                            long internalValue = 0;
                            if (TryParseVbNumber(input, ref internalValue))
                            {
                                return true;
                            }
                        }
                        catch (System.FormatException)
                        {
                            return false;
                        }
                        double num;
                        // This falls back to parsing with the current culture's number format.
                        return double.TryParse(input, out num);
                    }
                case TypeCode.SByte:
                case TypeCode.Byte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                    {
                        return true;
                    }
            }
        }
        // Null and values that are not IConvertible are not numeric.
        return false;
    }
    /// <summary>
    /// این تابع در واقع به ما می گوید که ایا یک رشته ورودی می تواند عدد هم باشد
    /// </summary>
    /// <param name="InputValue"></param>
    /// <param name="Result"></param>
    /// <returns></returns>
    internal static bool TryParseVbNumber(string InputValue, ref long Result)
    {
        int index = 0;

        int length = InputValue.Length;

        while (index < length)
        {
            char c = InputValue[index];
            // A VB-style prefix needs at least one character after "&h" or "&o". For example,
            // "&H1F" gives 31 and "  &O17" gives 15. Any other letter after '&' throws
            // FormatException, and IsNumeric turns that into false.
            if (c == '&' && index + 2 < length)
            {
                c = char.ToLower(InputValue[index + 1], CultureInfo.InvariantCulture);
                string s = ToHalfWidth(InputValue.Substring(index + 2), CurrentCultureInfo());
                switch (c)
                {
                    case 'h': // Hexadecimal
                        Result = Convert.ToInt64(s, 16);
                        return true;
                    case 'o': // Octal
                        Result = Convert.ToInt64(s, 8);
                        return true;
                    default: throw new FormatException();
                }
            }

            // Leading ASCII and ideographic spaces are skipped. Any other first character makes
            // this return false, and double.TryParse then decides.
            if (c != ' ' && c != '\u3000')
                break;

            index++;
        }

        return false;
    }
    /// <summary>
    /// این تابع نویسه های تمام عرض را برای زبان های چینی، ژاپنی و کره ای
    /// به نیم عرض تبدیل می کند
    /// </summary>
    /// <param name="Source"></param>
    /// <param name="SourceCulture"></param>
    /// <returns></returns>
    internal static string ToHalfWidth(string Source, CultureInfo SourceCulture)
    {
        // LCID & 1023 keeps the primary language ID; 4, 17 and 18 are Chinese, Japanese and
        // Korean. For example, 1041 (ja-JP) & 1023 = 17, so the text is converted to half-width,
        // and any other language returns Source unchanged.
        int primaryLangID = (SourceCulture.LCID & 1023);
        if ((primaryLangID == 4) || (primaryLangID == 17) || (primaryLangID == 18))
        {
            // 4194304 is LCMAP_HALFWIDTH.
            return ToHalfWidthCore(SourceCulture, (4194304), Source);
        }
        else return Source;
    }
    internal static string ToHalfWidthCore(CultureInfo SourceCulture, int Conversion, string Source)
    {
        int size = (Source == null) ? 0 : Source.Length;
		if (size == 0) return string.Empty;

		int sourceCultureID = SourceCulture.LCID;
		Encoding encoding = Encoding.GetEncoding(SourceCulture.TextInfo.ANSICodePage);

		// Multi-byte ANSI code pages go through the byte-based call. Single-byte code pages use
		// the wide call below, whose output has the same length as the input.
		if (!encoding.IsSingleByte)
		{
			string str = Source;
			if (str != null)
			{
				byte[] src = encoding.GetBytes(str);

				// With a null buffer and zero length, the first call only returns the size needed,
				// and the second call fills a buffer of that size.
				int destLen = LCMapStringA(sourceCultureID, Conversion, src, src.Length, null, 0);
				byte[] dest = new byte[destLen - 1 + 1];
				LCMapStringA(sourceCultureID, Conversion, src, src.Length, dest, destLen);
				return encoding.GetString(dest);
			}
		}

		string lpDestStr = new string(' ', size);
		LCMapString(sourceCultureID, Conversion, ref Source, size, ref lpDestStr, size);
		return lpDestStr;
    }
    /// <summary>
    /// این تابع فرهنگ فعال را به ما می دهد
    /// </summary>
    /// <returns></returns>
    internal static CultureInfo CurrentCultureInfo()
    {        
        return Thread.CurrentThread.CurrentCulture;
    }
    /// <summary>
    /// این تابع کدهای ای ان سی آی فعال را به صورت یک عدد صحیح برگرداند
    /// </summary>
    /// <returns></returns>
    internal static int CurrentAnsiCodePage()
    {
        return Thread.CurrentThread.CurrentCulture.TextInfo.ANSICodePage;
    }
    /// <summary>
    /// این تابع یک اینتیجر را به پرینتبل تبدیل می کند
    /// </summary>
    /// <param name="AnsiCode"></param>
    /// <returns></returns>
    public static char IntToChar(int AnsiCode)
    {
        // Accepted range is -32768..65535. Values from 0 to 127 map straight to ASCII.
        if ((AnsiCode < short.MinValue) || (AnsiCode > 65535))
            throw new ArgumentException(StringTable.DecodeString(-1737373380));

        if ((AnsiCode >= 0) && (AnsiCode <= sbyte.MaxValue))
            return Convert.ToChar(AnsiCode);

        Encoding ansiEncoding = Encoding.GetEncoding(CurrentAnsiCodePage());

        // A single-byte code page accepts only 0..255.
        if (ansiEncoding.IsSingleByte && (AnsiCode < byte.MinValue || AnsiCode > byte.MaxValue))
            throw new ArgumentException(StringTable.DecodeString(-1737373380));

        char[] chars = new char[2];
        Decoder d = ansiEncoding.GetDecoder();
        byte[] buffer = new byte[2];

        if ((AnsiCode >= 0) && (AnsiCode <= byte.MaxValue))
        {
            buffer[0] = (byte)(AnsiCode & byte.MaxValue);
            d.GetChars(buffer, 0, 1, chars, 0);
        }
        else
        {
            // Values outside 0..255 are split into a lead byte and a trail byte. For example,
            // 0x8140 gives 0x81 and 0x40. Only the first decoded char is returned.
            buffer[0] = (byte)((AnsiCode & 65280) >> 8);
            buffer[1] = (byte)(AnsiCode & byte.MaxValue);
            d.GetChars(buffer, 0, 2, chars, 0);
        }
        return chars[0];
    }
    /// <summary>
    /// این تابع اگر مقدار با مقدار دوم برابر باشد مقدار پیش فرض را برمی گرداند
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="v"></param>
    /// <param name="value"></param>
    /// <param name="defaultValue"></param>
    /// <returns></returns>
    public static T IfEquals<T>(T v, T value, T defaultValue)
    {
        // v must not be null, because Equals is called on it.
        return v.Equals(value) ? defaultValue : v;
    }
    /// <summary>
    /// این تابع تشخیص می دهد که یک آبجکت از نوع DBNull هست یا نه
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public static bool IsDbNull(object obj)
    {
        // Null is not treated as DBNull.
        if (obj == null)
            return false;

        return obj is DBNull;
    }
    /// <summary>
    /// این تابع اعداد موجود در یک رشته را جدا می کند
    /// </summary>
    /// <param name="values"></param>
    /// <returns></returns>
    public static List<double> ExtractNumbers(string values)
    {
        CultureInfo customCulture = new CultureInfo(StringTable.DecodeString(-1737398675));
        Thread.CurrentThread.CurrentCulture = customCulture;
        NumberFormatInfo nfi = new CultureInfo(StringTable.DecodeString(-1737398675), false).NumberFormat;
        char decimalpoint = nfi.NumberDecimalSeparator.ToCharArray()[0];

        List<double> rets = new List<double>();
        String s = String.Empty;

        for (int i = 0; i < values.Length; i++)
        {

            char ch = Convert.ToChar(values.Substring(i, 1));

            // Only digits and the decimal separator build a number, and any other character ends
            // it. A minus sign is dropped, so "-3" gives 3. If the separator is '.', "a1.5b20"
            // gives 1.5 and 20.
            if ((ch >= '0' && ch <= '9') || ch == decimalpoint)
            {
                s += ch.ToString();
            }
            else if (s != String.Empty && s != decimalpoint.ToString())
            {
                rets.Add(double.Parse(s));
                s = String.Empty;
            }

        }

        // A number that runs to the end of the string is flushed here.
        if (s != String.Empty && s != decimalpoint.ToString())
        {
            rets.Add(double.Parse(s));
        }
        return rets;
    }

}
/// <summary>
/// این کلاس برای نمایش پنجره تایید سفارش استفاده می شود
/// </summary>
public sealed class OrderDialogLauncher
{
    private PlaceOrderAnswer PlaceOrderAnswer1;
    /// <summary>
    /// مقداردهی مولفه های اولیه
    /// </summary>
    /// <param name="POA"></param>
    public OrderDialogLauncher(PlaceOrderAnswer POA)
    {
        PlaceOrderAnswer1 = POA;
    }
    /// <summary>
    /// این تابع برای نمایش فرم می باشد
    /// </summary>
    public void ShowOrderDialog()
    {            
        // The dialog is modal: this blocks until it closes, and the dialog is disposed on return.
        using (ConfirmationDialog ff = new ConfirmationDialog())
        {
            ff.ShowDialog();
        }
    }
}
