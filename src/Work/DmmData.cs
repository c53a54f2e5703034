/*
 * Holds one reading as plain strings: a set of top-level fields plus three nested groups with
 * their own fields. Reset empties every string, including the nested ones. ToString writes a
 * header line and then appends each nested group's own line, giving one multi-line text.
 */
using System;

namespace Work
{
    public class DmmData
    {
        public string Mode { get; set; }

        public string Func { get; set; }

        public string Range { get; set; }

        public string Out { get; set; }

        public string Value { get; set; }

        public string Unit { get; set; }

        public string RampMode { get; set; }

        /// <summary>
        /// The nested groups are created with each instance, so Reset and ToString can reach them
        /// on a new object. Their setters are public, so a group assigned later is the one those
        /// calls use.
        /// </summary>
        public Res_T Res { get; set; } = new Res_T();
        public TC_T TC { get; set; } = new TC_T();
        public RTD_T RTD { get; set; } = new RTD_T();

        /// <summary>
        /// Strings are set to empty rather than null, and then each nested group clears itself.
        /// </summary>
        public void Reset()
        {
            Mode = string.Empty;
            Func = string.Empty;
            Range = string.Empty;
            Out = string.Empty;
            Value = string.Empty;
            Unit = string.Empty;
            RampMode = string.Empty;

            Res.Reset();
            TC.Reset();
            RTD.Reset();
        }

        public override string ToString()
        {
            // Null properties from before any Reset also format as empty, so a new object prints
            // "Mode()" just as a reset one does. RampMode is not part of this text.
            string str = string.Format("DmmData: Mode({0}), Func({1}), RangeP({2}), Out({3}), Value({4}), Unit({5})\n",
             Mode, Func, Range, Out, Value, Unit);
            str += Res.ToString();
            str += TC.ToString();
            str += RTD.ToString();
            return str;
        }

        public class TC_T
        {
            public string Type { get; set; }
            public string Temp { get; set; }              //探头温度(℃)
            public string Cold { get; set; }              //冷端温度(℃)
            public string Volt { get; set; }              //探头电压(V)

            public void Reset()
            {
                Type = string.Empty;
                Temp = string.Empty;
                Cold = string.Empty;
                Volt = string.Empty;
            }
            public override string ToString()
            {
                // The two leading spaces and trailing newline indent this line under the DmmData
                // header.
                return string.Format("  TC_T: Type({0}), Temp({1}), Cold({2}), Volt({3})\n",
             Type, Temp, Cold, Volt);
            }
        }

        public class Res_T
        {
            public string Type { get; set; }

            public void Reset()
            {
                Type = string.Empty;
            }
            public override string ToString()
            {
                return string.Format("  Res_T: Type({0})\n", Type);
            }
        }

        public class RTD_T
        {
            public string Type { get; set; }
            public string Temp { get; set; }
            public string Res { get; set; }
            public void Reset()
            {
                Type = string.Empty;
                Temp = string.Empty;
                Res = string.Empty;
            }
            public override string ToString()
            {
                return string.Format("  RTD_T: Type({0}), Temp({1}), Res({2})\n", Type, Temp, Res);
            }
        }
    }
}
