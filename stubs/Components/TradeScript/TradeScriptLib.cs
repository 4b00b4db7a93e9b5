// Stand-in for TradeScriptLib, the TradeScript script engine (ModulusFE) behind alerts and expert advisors;
// not rebuilt. Validate only checks that a script is there and that its parentheses and quotes balance.
// Alert keeps its bar records as the callers expect (1-based, Julian dates as the chart's), but does not
// evaluate its script, so it never raises its Alert event.
using System.Collections.Generic;

namespace TradeScriptLib
{
    public interface IValidate
    {
        string License { set; }
        string ScriptHelp { get; }
        string Validate(string script);
    }

    public interface Validate : IValidate
    {
    }

    public class ValidateClass : Validate
    {
        private const string Help = "A TradeScript script is one condition, for example\r\n"
            + "    CROSSOVER(CLOSE, SMA(CLOSE, 14)) = TRUE AND VOLUME > 100000\r\n"
            + "made of price fields (OPEN, HIGH, LOW, CLOSE, VOLUME), numbers, functions with their arguments in\r\n"
            + "parentheses, comparisons (=, <>, <, >, <=, >=) and AND / OR / NOT. Every \"(\" needs its \")\" and\r\n"
            + "every text in quotes needs its closing quote.";

        public string License { set { } }

        public string ScriptHelp { get; private set; } = string.Empty;

        // "" when the script is accepted, otherwise the error; ScriptHelp is then set too
        public string Validate(string script)
        {
            string error = Check(script);
            ScriptHelp = error.Length == 0 ? string.Empty : Help;
            return error;
        }

        private static string Check(string script)
        {
            if (string.IsNullOrWhiteSpace(script))
            {
                return "Error: the script is empty.";
            }
            int depth = 0;
            bool quoted = false;
            for (int index = 0; index < script.Length; index++)
            {
                char c = script[index];
                if (c == '"')
                {
                    quoted = !quoted;
                }
                else if (!quoted && c == '(')
                {
                    depth++;
                }
                else if (!quoted && c == ')' && --depth < 0)
                {
                    return "Error: \")\" without \"(\" at character " + (index + 1) + ".";
                }
            }
            if (quoted)
            {
                return "Error: a quoted text is not closed.";
            }
            return depth > 0 ? "Error: " + depth + " \"(\" not closed." : string.Empty;
        }
    }

    // an alert's script has become true: the symbol and the alert's name
    public delegate void AlertEventHandler(string symbol, string alertName);

    public interface IAlert
    {
        event AlertEventHandler Alert;
        string License { set; }
        string AlertName { get; set; }
        string AlertScript { get; set; }
        string ScriptHelp { get; }
        int RecordCount { get; }
        void ClearRecords();
        void AppendRecord(double jdate, double open, double high, double low, double close, int volume);
        void AppendHistoryRecord(double jdate, double open, double high, double low, double close, int volume);
        void EditRecord(double jdate, double open, double high, double low, double close, int volume);
        bool GetRecordByIndex(int index, ref double jdate, ref double open, ref double high, ref double low, ref double close, ref int volume);
        double GetJDate(int index);
        double ToJulianDate(int year, int month, int day, int hour, int minute, int second, int millisecond);
    }

    public interface Alert : IAlert
    {
    }

    public class AlertClass : Alert
    {
        private sealed class Record
        {
            public double JDate;
            public double Open;
            public double High;
            public double Low;
            public double Close;
            public int Volume;
        }

        private readonly List<Record> records = new List<Record>();
        private string script = string.Empty;

        public event AlertEventHandler Alert;

        public string License { set { } }

        public string AlertName { get; set; } = string.Empty;

        // an empty script disables the alert; a script that does not validate sets ScriptHelp
        public string AlertScript
        {
            get
            {
                return script;
            }
            set
            {
                script = value ?? string.Empty;
                ValidateClass validator = new ValidateClass();
                validator.Validate(script);
                ScriptHelp = script.Length == 0 ? string.Empty : validator.ScriptHelp;
            }
        }

        public string ScriptHelp { get; private set; } = string.Empty;

        public int RecordCount => records.Count;

        public void ClearRecords()
        {
            records.Clear();
        }

        public void AppendRecord(double jdate, double open, double high, double low, double close, int volume)
        {
            records.Add(new Record { JDate = jdate, Open = open, High = high, Low = low, Close = close, Volume = volume });
        }

        public void AppendHistoryRecord(double jdate, double open, double high, double low, double close, int volume)
        {
            AppendRecord(jdate, open, high, low, close, volume);
        }

        // updates the record with that date (the last one that has it)
        public void EditRecord(double jdate, double open, double high, double low, double close, int volume)
        {
            Record record = records.FindLast(item => item.JDate == jdate);
            if (record != null)
            {
                record.Open = open;
                record.High = high;
                record.Low = low;
                record.Close = close;
                record.Volume = volume;
            }
        }

        public bool GetRecordByIndex(int index, ref double jdate, ref double open, ref double high, ref double low, ref double close, ref int volume)
        {
            if (index < 1 || index > records.Count)
            {
                return false;
            }
            Record record = records[index - 1];
            jdate = record.JDate;
            open = record.Open;
            high = record.High;
            low = record.Low;
            close = record.Close;
            volume = record.Volume;
            return true;
        }

        public double GetJDate(int index)
        {
            return index >= 1 && index <= records.Count ? records[index - 1].JDate : 0;
        }

        public double ToJulianDate(int year, int month, int day, int hour, int minute, int second, int millisecond)
        {
            return AxSTOCKCHARTXLib.JulianDate.From(year, month, day, hour, minute, second, millisecond);
        }
    }
}
