/*
 * Provides an SI prefix table with lookup and scaling, plus clamping, a sorted-list search, hex
 * dumps, fixed-width number formatting, temperature conversion and a message-pumping delay.
 * ValueAndUnits runs from the largest multiplier to the smallest, and both Matching and
 * GetValueUnit depend on that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;   // for DllImport()

namespace XP.Misc {
    public class ValueAndUnit {
        public ValueAndUnit(double value, string unit) {
            this.Value = value;
            this.Unit = unit;
        }

        public double Value { get; set; }
        public string Unit { get; set; }

        /// <summary>
        /// Exact, case-sensitive match on unit; the first hit wins, and null means no entry has
        /// that unit.
        /// </summary>
        public static ValueAndUnit Find(string unit, List<ValueAndUnit> datas) {
            foreach(var v in datas) {
                if(v.Unit == unit) {
                    return v;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first entry whose multiplier is at most value, so datas must run from large
        /// to small: 4700 against ValueAndUnits passes T, G and M and stops at k. Zero is looked up
        /// by unit name instead, and a value below every entry, negatives included, gets the last
        /// entry.
        /// </summary>
        public static ValueAndUnit Matching(double value, List<ValueAndUnit> datas) {
            if(value == 0) {
                return Find("", datas);
            }

            for(int i = 0; i < datas.Count; ++i) {
                var vu = datas[i];
                if(vu.Value <= value) {
                    return vu;
                }
            }
            return datas.Last();
        }
    }

    public class Misc {
        [DllImport("kernel32.dll", EntryPoint = "SetProcessWorkingSetSize")] // Ram
        public extern static int SetProcessWorkingSetSize(IntPtr process, IntPtr minSize, IntPtr maxSize);
        /// <summary>
        /// Runs a full collection and the finalizers, then on NT-family Windows calls
        /// SetProcessWorkingSetSize with -1 for both sizes, which asks the system to trim the
        /// process working set.
        /// </summary>
        public static void ClearMemory() {
            GC.Collect();
            GC.WaitForPendingFinalizers();
            if(Environment.OSVersion.Platform == PlatformID.Win32NT) {
                SetProcessWorkingSetSize(System.Diagnostics.Process.GetCurrentProcess().Handle, (IntPtr)(-1), (IntPtr)(-1));
            }
        }

        /// <summary>
        /// For exactly 1000 or 1, the first of each duplicate pair wins, so the result is k rather
        /// than K, and the space unit rather than the empty one.
        /// </summary>
        public static List<ValueAndUnit> ValueAndUnits = new List<ValueAndUnit> {
            new ValueAndUnit(1E12, "T"),
            new ValueAndUnit(1E9, "G"),
            new ValueAndUnit(1E6, "M"),
            new ValueAndUnit(1E3, "k"),
            new ValueAndUnit(1E3, "K"),
            new ValueAndUnit(1E0, " "),
            new ValueAndUnit(1E0, ""),
            new ValueAndUnit(1E-3, "m"),
            new ValueAndUnit(1E-6, "u"),
            new ValueAndUnit(1E-9, "n"),
            new ValueAndUnit(1E-12, "p"),
        };

        /// <summary>
        /// Clamps val into [min, max], e.g. Bound(0, 12, 10) gives 10; if min exceeds max, the
        /// outer Math.Max makes min win.
        /// </summary>
        public static int Bound(int min, int val, int max) {
            return Math.Max(min, Math.Min(max, val));
        }

        public static double Bound(double min, double val, double max) {
            return Math.Max(min, Math.Min(max, val));
        }

        /// <summary>
        /// For an ascending list, returns the index of the first element &gt;= f, or -1 when none
        /// exists or the list is empty. Loop one finds any index at or below f, loop two narrows
        /// towards one &gt;= f, and the final scan finds the earliest such element.
        /// </summary>
        public static int FirstMaxSearch(double f, List<double> list) {
            int start = 0;
            int end = 0;
            int mid = 0;
            int result = -1;
            //find >=f
            end = list.Count - 1;
            result = -1;
            while(start <= end) {
                mid = start + ((end - start) >> 1);
                var val = list[mid];
                if(val <= f) {
                    result = mid;
                    break;
                } else if(val > f) {
                    end = mid - 1;
                }
            }
            start = result == -1 ? 0 : result;
            end = list.Count - 1;
            result = -1;
            while(start <= end) {
                mid = start + ((end - start) >> 1);
                var val = list[mid];
                if(val >= f) {
                    result = mid;
                    break;
                } else if(val < f) {
                    start = mid + 1;
                }
            }
            end = result == -1 ? list.Count - 1 : result;
            result = -1;
            // The scan starts where loop two left start. With [1,3,5,7] and f = 4, loop one stops
            // at index 1, loop two at 2, and the scan from 1 returns 2.
            mid = start;
            while(mid <= end) {
                if(list[mid] >= f) {
                    result = mid;
                    break;
                }
                mid++;
            }
            return result;
        }
        /// <summary>
        /// {0x0A, 0xFF} gives "0A FF ", trailing space included; both overloads work the same way.
        /// </summary>
        public static string bytesToHexStr(List<byte> d) {
            string s = string.Empty;
            foreach(byte b in d) s += string.Format("{0:X2} ", b);
            return s;
        }
        public static string bytesToHexStr(byte[] d) {
            string s = string.Empty;
            foreach(byte b in d) s += string.Format("{0:X2} ", b);
            return s;
        }
        
        /// <summary>
        /// Truncates toward zero: 4700 in base 10 gives 3, but 0.05 gives -1, not -2. Zero counts
        /// as 1 and gives 0.
        /// </summary>
        public static int GetExp(double value, double x) {
            if(value == 0) value = 1;
            return (int)(Math.Log(Math.Abs(value)) / Math.Log(x));
        }

        /// <summary>
        /// Decimals that leave cnt significant digits: 4700 with cnt 5 gives 5 - 3 - 1 = 1.
        /// </summary>
        public static int GetDotNum(double value, int cnt) {
            return cnt - GetExp(value, 10) - 1;
        }

        public static string DoubleToStr(double value, int cnt, int minN, int maxN) {
            String str = string.Empty;
            int p = GetDotNum(value, cnt);
            p = Math.Max(0, Math.Min(cnt - 1, p));
            p = Math.Min(maxN, Math.Max(minN, p));
            string fmt = ".";
            // With 12.3456 and cnt 5, p is 3, the format becomes "00.000" and the result is
            // "12.346". The minN/maxN clamp runs last, so it can override the [0, cnt-1] range.
            fmt = fmt.PadRight(p + 1, '0');
            fmt = fmt.PadLeft(cnt + 1, '0');
            str = value.ToString(fmt);
            return str;
        }

        /// <summary>
        /// Pads the magnitude first and adds the sign afterwards, so -3.5 with cnt 5 and dotNum 2
        /// gives "-003.50".
        /// </summary>
        public static string DoubleToStr(double value, int cnt, int dotNum) {
            bool neg = value < 0;
            String str = string.Empty;
            str = Math.Abs(value).ToString($"F{dotNum}");
            str = str.PadLeft(cnt + 1, '0');
            if(neg) str = $"-{str}";
            return str;
        }

        public static double GetMulWithUnit(string unit) {
            double mul = 1;
            ValueAndUnit d;
            if((d=ValueAndUnit.Find(unit, ValueAndUnits)) != null) {
                return d.Value;
            }
            return mul;
        }

        /// <summary>
        /// Divides by the prefix multiplier: 4700 with "k" gives 4.7; an unknown unit leaves src
        /// unchanged.
        /// </summary>
        public static double GetValueWithUnit(double src, string unit) {
            double mul = 1;
            ValueAndUnit vau;
            if((vau = ValueAndUnit.Find(unit, ValueAndUnits)) != null) {
                mul = 1 / vau.Value;
            }
            return src*mul;
        }

        /// <summary>
        /// Picks the first entry in the filter range that is not above |src|, moves it by
        /// adjustStep towards smaller prefixes and clamps it to the table; mul is 1/m. E.g. 0.0047
        /// gives m, mul 1000 and 4.7, or u and 4700 with adjustStep 1; zero gives a space unit.
        /// </summary>
        public static double GetValueUnit(double src, out double mul, out string unit, int adjustStep = 0, int filterStart = -1, int filterEnd = -1) {
            int start = 0;
            double m = 0;
            string u;
            double value = Math.Abs(src);
            mul = 1;
            if(src == 0) {
                unit = " ";
                return src;
            }
            int cnt = ValueAndUnits.Count;
            if(filterStart < 0) filterStart = 0;
            if(filterEnd == -1 || filterEnd >= cnt) filterEnd = cnt - 1;
            for(start = filterStart; start <= filterEnd; ++start) {
                if(ValueAndUnits[start].Value <= value) {
                    break;
                }
            }
            start = start + adjustStep;
            start = Bound(0, start, cnt - 1);
            m = ValueAndUnits[start].Value;
            u = ValueAndUnits[start].Unit;
            mul = m / (m * m);
            unit = u;
            return src * mul;
        }

        public static double C2F(double value) {
            return value * 1.8 + 32;
        }
        public static double F2C(double value) {
            return (value - 32) / 1.8;
        }

        /// <summary>
        /// Pumps messages while it waits, so other event handlers can run inside this call.
        /// </summary>
        public static void Delay(int ms) {
            DateTime dat = DateTime.Now;
            while(DateTime.Now.Subtract(dat).TotalMilliseconds < ms) Application.DoEvents();
        }
    }

    public class TransStringEventArgs : EventArgs {
        public TransStringEventArgs(string str) {
            this.Str = str;
        }

        public string Str { get; set; }
    }
}
