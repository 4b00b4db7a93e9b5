// Part of the AxStockChartX stand-in (StockChartX ActiveX chart): the indicators. StockChartX has many; this
// stand-in computes seven common ones from the chart's own series into output series named after the
// indicator's key, and reports each with IndicatorInitialized at its first calculation (the next Update).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using STOCKCHARTXLib;

namespace AxSTOCKCHARTXLib
{
    public partial class AxStockChartX
    {
        // parameter kinds as IndicatorInitialized reports them: 2 = source series (string),
        // 1 = number of periods (short), 25 = number of standard deviations (double)
        private const int SourceParameter = 2;
        private const int PeriodsParameter = 1;
        private const int DeviationsParameter = 25;

        private static readonly string[] IndicatorNames =
        {
            "Simple Moving Average", "Exponential Moving Average", "Weighted Moving Average", "Bollinger Bands",
            "Relative Strength Index", "MACD", "Momentum"
        };

        private sealed class Study
        {
            public Indicator Type;
            public string Key;
            public int Panel;
            public List<object> Params;
            public string[] ParamNames;
            public int[] ParamTypes;
            public string[] Outputs;
            public bool Reported;
        }

        private readonly List<Study> studies = new List<Study>();

        private static Study Describe(Indicator type, string key, int panel, string source)
        {
            Study study = new Study { Type = type, Key = key, Panel = panel, Outputs = new[] { key } };
            study.Params = new List<object> { source, (short)14 };
            study.ParamNames = new[] { "Source", "Periods" };
            study.ParamTypes = new[] { SourceParameter, PeriodsParameter };
            if (type == Indicator.indBollingerBands)
            {
                study.Params = new List<object> { source, (short)20, 2.0 };
                study.ParamNames = new[] { "Source", "Periods", "Standard deviations" };
                study.ParamTypes = new[] { SourceParameter, PeriodsParameter, DeviationsParameter };
                study.Outputs = new[] { key, key + " Top", key + " Bottom" };
            }
            else if (type == Indicator.indMACD)
            {
                study.Params = new List<object> { source, (short)12, (short)26, (short)9 };
                study.ParamNames = new[] { "Source", "Short cycle", "Long cycle", "Signal periods" };
                study.ParamTypes = new[] { SourceParameter, PeriodsParameter, PeriodsParameter, PeriodsParameter };
                study.Outputs = new[] { key, key + " Signal" };
            }
            return study;
        }

        public void EnumIndicators()
        {
            for (int index = 0; index < IndicatorNames.Length; index++)
            {
                EnumIndicator?.Invoke(this, new _DStockChartXEvents_EnumIndicatorEvent(IndicatorNames[index], index));
            }
        }

        public int GetIndicatorCountByType(Indicator type)
        {
            return studies.Count(item => item.Type == type);
        }

        public Indicator GetIndicatorType(string key)
        {
            Study study = studies.FirstOrDefault(item => item.Key == key);
            return study == null ? (Indicator)(-1) : study.Type;
        }

        // userParams: the real control asks for the parameters first; this one starts from the defaults
        public bool AddIndicatorSeries(Indicator type, string key, int panel, bool userParams)
        {
            if ((int)type < 0 || (int)type >= IndicatorNames.Length || studies.Any(item => item.Key == key) || Find(key) != null)
            {
                return false;
            }
            Study study = Describe(type, key, panel, Symbol + ".close");
            foreach (string name in study.Outputs)
            {
                AddSeries(name, SeriesType.stLineChart, panel);
            }
            studies.Add(study);
            Calculate(study);
            Changed = true;
            return true;
        }

        private object Parameter(string key, short number)
        {
            Study study = studies.FirstOrDefault(item => item.Key == key);
            return study != null && number >= 1 && number <= study.Params.Count ? study.Params[number - 1] : null;
        }

        private void SetParameter(string key, short number, object value)
        {
            Study study = studies.FirstOrDefault(item => item.Key == key);
            if (study != null && number >= 1 && number <= study.Params.Count)
            {
                study.Params[number - 1] = value;
                Calculate(study);
            }
        }

        public string get_IndPropStr(string key, short paramNo) => Convert.ToString(Parameter(key, paramNo), CultureInfo.InvariantCulture) ?? string.Empty;

        public short get_IndPropInt(string key, short paramNo)
        {
            object value = Parameter(key, paramNo);
            return value == null || value is string ? (short)0 : Convert.ToInt16(value);
        }

        public double get_IndPropDbl(string key, short paramNo)
        {
            object value = Parameter(key, paramNo);
            return value == null || value is string ? 0 : Convert.ToDouble(value);
        }

        public void set_IndPropStr(string key, short paramNo, string value)
        {
            SetParameter(key, paramNo, value);
        }

        public void set_IndPropInt(string key, short paramNo, short value)
        {
            SetParameter(key, paramNo, value);
        }

        public void set_IndPropDbl(string key, short paramNo, double value)
        {
            SetParameter(key, paramNo, value);
        }

        private void RecalculateIndicators()
        {
            foreach (Study study in studies.ToList())
            {
                Calculate(study);
                if (!study.Reported)
                {
                    study.Reported = true;
                    IndicatorInitialized?.Invoke(this, new _DStockChartXEvents_IndicatorInitializedEvent(study.Key, study.Outputs.ToArray(), study.ParamTypes.ToArray()));
                }
            }
        }

        private void Calculate(Study study)
        {
            Series sourceSeries = Find(Convert.ToString(study.Params[0], CultureInfo.InvariantCulture)) ?? Find(Symbol + ".close");
            double[] source = sourceSeries == null ? Filled(jdates.Count) : sourceSeries.Values.ToArray();
            int periods = Math.Max(1, Convert.ToInt32(study.Params[1], CultureInfo.InvariantCulture));
            double[][] outputs;
            switch (study.Type)
            {
                case Indicator.indExponentialMovingAverage:
                    outputs = new[] { Average(source, periods, 1) };
                    break;
                case Indicator.indWeightedMovingAverage:
                    outputs = new[] { Average(source, periods, 2) };
                    break;
                case Indicator.indBollingerBands:
                    outputs = Bands(source, periods, Convert.ToDouble(study.Params[2], CultureInfo.InvariantCulture));
                    break;
                case Indicator.indRelativeStrengthIndex:
                    outputs = new[] { StrengthIndex(source, periods) };
                    break;
                case Indicator.indMACD:
                    double[] fast = Average(source, periods, 1);
                    double[] slow = Average(source, Math.Max(1, Convert.ToInt32(study.Params[2], CultureInfo.InvariantCulture)), 1);
                    double[] macd = fast.Select((value, index) => value == EmptyValue || slow[index] == EmptyValue ? EmptyValue : value - slow[index]).ToArray();
                    outputs = new[] { macd, Average(macd, Math.Max(1, Convert.ToInt32(study.Params[3], CultureInfo.InvariantCulture)), 1) };
                    break;
                case Indicator.indMomentum:
                    outputs = new[] { source.Select((value, index) => index < periods || value == EmptyValue || source[index - periods] == EmptyValue ? EmptyValue : value - source[index - periods]).ToArray() };
                    break;
                default:
                    outputs = new[] { Average(source, periods, 0) };
                    break;
            }
            for (int index = 0; index < study.Outputs.Length; index++)
            {
                Series output = Find(study.Outputs[index]);
                if (output != null)
                {
                    output.Values.Clear();
                    output.Values.AddRange(outputs[index]);
                }
            }
        }

        private static double[] Filled(int count)
        {
            return Enumerable.Repeat(EmptyValue, count).ToArray();
        }

        // kind 0 = simple, 1 = exponential (started from the simple average), 2 = linearly weighted
        private static double[] Average(double[] values, int periods, int kind)
        {
            double[] result = Filled(values.Length);
            double previous = EmptyValue;
            for (int index = periods - 1; index < values.Length; index++)
            {
                double sum = 0;
                double weights = 0;
                int back = 0;
                for (; back < periods && values[index - back] != EmptyValue; back++)
                {
                    double weight = kind == 2 ? periods - back : 1;
                    sum += values[index - back] * weight;
                    weights += weight;
                }
                if (back < periods)
                {
                    previous = EmptyValue;
                    continue;
                }
                result[index] = kind == 1 && previous != EmptyValue ? previous + (values[index] - previous) * 2 / (periods + 1) : sum / weights;
                previous = result[index];
            }
            return result;
        }

        private static double[][] Bands(double[] values, int periods, double deviations)
        {
            double[] middle = Average(values, periods, 0);
            double[] top = Filled(values.Length);
            double[] bottom = Filled(values.Length);
            for (int index = 0; index < values.Length; index++)
            {
                if (middle[index] != EmptyValue)
                {
                    double variance = 0;
                    for (int back = 0; back < periods; back++)
                    {
                        variance += Math.Pow(values[index - back] - middle[index], 2);
                    }
                    double spread = deviations * Math.Sqrt(variance / periods);
                    top[index] = middle[index] + spread;
                    bottom[index] = middle[index] - spread;
                }
            }
            return new[] { middle, top, bottom };
        }

        // Wilder's relative strength index
        private static double[] StrengthIndex(double[] values, int periods)
        {
            double[] result = Filled(values.Length);
            double gain = 0;
            double loss = 0;
            int count = 0;
            for (int index = 1; index < values.Length; index++)
            {
                if (values[index] == EmptyValue || values[index - 1] == EmptyValue)
                {
                    gain = loss = count = 0;
                    continue;
                }
                double change = values[index] - values[index - 1];
                if (++count <= periods)
                {
                    gain += Math.Max(change, 0) / periods;
                    loss += Math.Max(-change, 0) / periods;
                    if (count < periods)
                    {
                        continue;
                    }
                }
                else
                {
                    gain = (gain * (periods - 1) + Math.Max(change, 0)) / periods;
                    loss = (loss * (periods - 1) + Math.Max(-change, 0)) / periods;
                }
                result[index] = loss == 0 ? 100 : 100 - 100 / (1 + gain / loss);
            }
            return result;
        }

        // a small parameter dialog; OK recalculates and reports the indicator again
        public void ShowIndicatorDialog(string key)
        {
            Study study = studies.FirstOrDefault(item => item.Key == key);
            if (study == null)
            {
                return;
            }
            ShowDialog?.Invoke(this, EventArgs.Empty);
            using (Form form = new Form())
            {
                form.Text = IndicatorNames[(int)study.Type] + " - " + key;
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = FormStartPosition.CenterParent;
                form.MinimizeBox = form.MaximizeBox = form.ShowInTaskbar = false;
                form.ClientSize = new Size(280, 50 + 28 * study.Params.Count);
                List<TextBox> boxes = new List<TextBox>();
                for (int index = 0; index < study.Params.Count; index++)
                {
                    form.Controls.Add(new Label { Text = study.ParamNames[index], Location = new Point(10, 14 + 28 * index), AutoSize = true });
                    TextBox box = new TextBox { Location = new Point(130, 10 + 28 * index), Width = 140, Text = Convert.ToString(study.Params[index], CultureInfo.InvariantCulture) };
                    boxes.Add(box);
                    form.Controls.Add(box);
                }
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(114, form.ClientSize.Height - 34) };
                Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(196, form.ClientSize.Height - 34) };
                form.Controls.Add(ok);
                form.Controls.Add(cancel);
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    for (int index = 0; index < boxes.Count; index++)
                    {
                        short periods;
                        double number;
                        string text = boxes[index].Text.Trim();
                        if (study.ParamTypes[index] == SourceParameter && Find(text) != null)
                        {
                            study.Params[index] = text;
                        }
                        else if (study.ParamTypes[index] == PeriodsParameter && short.TryParse(text, out periods) && periods > 0)
                        {
                            study.Params[index] = periods;
                        }
                        else if (study.ParamTypes[index] == DeviationsParameter && double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                        {
                            study.Params[index] = number;
                        }
                    }
                    study.Reported = false;
                    Changed = true;
                    Update();
                }
            }
            HideDialog?.Invoke(this, EventArgs.Empty);
        }

        private void WriteStudies(BinaryWriter writer)
        {
            writer.Write(studies.Count);
            foreach (Study study in studies)
            {
                writer.Write((int)study.Type);
                writer.Write(study.Key);
                writer.Write(study.Panel);
                foreach (object value in study.Params)
                {
                    writer.Write(Convert.ToString(value, CultureInfo.InvariantCulture));
                }
            }
        }

        // symbol: the symbol of the chart the studies were saved from; a source of that symbol becomes this chart's
        // (a template goes on other symbols). A study whose key is here already is skipped; the others get their
        // output series (a template's have none yet).
        private void ReadStudies(BinaryReader reader, string symbol)
        {
            for (int count = reader.ReadInt32(); count > 0; count--)
            {
                Study study = Describe((Indicator)reader.ReadInt32(), reader.ReadString(), reader.ReadInt32(), string.Empty);
                for (int index = 0; index < study.Params.Count; index++)
                {
                    string text = reader.ReadString();
                    study.Params[index] = study.ParamTypes[index] == SourceParameter ? (text.StartsWith(symbol + ".") ? Symbol + text.Substring(symbol.Length) : text)
                        : study.ParamTypes[index] == PeriodsParameter ? (object)short.Parse(text, CultureInfo.InvariantCulture)
                        : double.Parse(text, CultureInfo.InvariantCulture);
                }
                if (studies.Any(item => item.Key == study.Key))
                {
                    continue;
                }
                foreach (string name in study.Outputs)
                {
                    AddSeries(name, SeriesType.stLineChart, study.Panel);
                }
                studies.Add(study);
            }
        }
    }
}
