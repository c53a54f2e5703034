using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using XP.Command;
using XP.Misc;

using Work;

namespace UT71X {
	/// <summary>
	/// Device class for the UT715: mV, V, mA, LOOP, Freq and Cont measure through the common READ?
	/// query; the source functions poll their own value and range queries.
	/// </summary>
	public class UT715 : Dmm {
		public UT715() {
			base.CurrFunInfos = base.FunInfos_UT715;
		}

		/// <summary>
		/// Every source function has ramp control, so each one polls SOUR:RAMP? as well.
		/// </summary>
		protected override void TakeSourceCommands() {
			string[] queries = null;
			if (CurrDmmData.Func == "mV") {
				queries = new string[] { CMD_MV_RANGE_Q, CMD_SOUR_MILL_VAL_Q };
			} else if (CurrDmmData.Func == "V") {
				queries = new string[] { CMD_SOUR_VOLT_VAL_Q };
			} else if (CurrDmmData.Func == "mA") {
				queries = new string[] { CMD_SOUR_MA_RANG_Q, CMD_SOUR_MA_VAL_Q };
			} else if (CurrDmmData.Func == "SIM") {
				queries = new string[] { CMD_SOUR_SIM_VAL_Q };
			} else if (CurrDmmData.Func == "Freq") {
				queries = new string[] { CMD_FREQ_RANGE_Q, CMD_SOUR_FREQ_VAL_Q };
			} else if (CurrDmmData.Func == "PULS") {
				queries = new string[] { CMD_PULS_RANGE_Q, CMD_SOUR_PULS_VAL_Q };
			}
			if (queries != null) {
				foreach (var q in queries.Concat( new string[] { CMD_SOUR_RAMP_Q } ))
					commandPump.Add( new XP.Command.Command( Encoding.Default.GetBytes( q ), true, 500 ), CommandPump.PoolMode.Loop );
			}
			// 最后处理通用部分。
			base.TakeSourceCommands();
		}

		/// <summary>
		/// Range replies go to Range and value replies to Value, routed by the current query text.
		/// </summary>
		protected override void DecodeSource( string data ) {
			string curCmd = Encoding.Default.GetString( CurrentCmd.Content );
			if (curCmd.Contains( CMD_MV_RANGE_Q ) || curCmd.Contains( CMD_SOUR_MA_RANG_Q ) ||
				curCmd.Contains( CMD_FREQ_RANGE_Q ) || curCmd.Contains( CMD_PULS_RANGE_Q )) {
				CurrDmmData.Range = data;
			} else if (curCmd.Contains( CMD_SOUR_MILL_VAL_Q ) || curCmd.Contains( CMD_SOUR_VOLT_VAL_Q ) ||
				curCmd.Contains( CMD_SOUR_MA_VAL_Q ) || curCmd.Contains( CMD_SOUR_SIM_VAL_Q ) ||
				curCmd.Contains( CMD_SOUR_FREQ_VAL_Q ) || curCmd.Contains( CMD_SOUR_PULS_VAL_Q )) {
				CurrDmmData.Value = data;
			}
			// 最后处理通用部分。
			base.DecodeSource( data );
		}

		protected override bool TakeMeasurreDisplayData( DmmData dmmData, DisplayData displayData ) {
			base.TakeMeasurreDisplayData( dmmData, displayData );
			return TakeDisplayData( dmmData, displayData );
		}

		protected override bool TakeSourceDisplayData( DmmData dmmData, DisplayData displayData ) {
			base.TakeSourceDisplayData( dmmData, displayData );
			return TakeDisplayData( dmmData, displayData );
		}

		/// <summary>
		/// Builds the display for either mode and returns false when the function has no table
		/// entry. Measure mV and V take 3 decimals below 55 and 2 above, as on the UT714; source mV
		/// takes 3 on range 0 and 2 otherwise, source V 4. mA, LOOP and SIM show 3 decimals. Source
		/// Freq and PULS take 2, 1 or 0 decimals for range 0, 1 or higher; measured Freq follows
		/// its size. Cont shows OPEN on overload.
		/// </summary>
		private bool TakeDisplayData( DmmData dmmData, DisplayData displayData ) {
			string valStr = dmmData.Value;
			int decimals = 0;
			double val = 0.0;
			bool source = dmmData.Mode == Source_Str;
			List<string> flags = new List<string>();
			Dmm.FunctionInfo funInf = Dmm.FunctionInfo.Find( dmmData.Func, CurrFunInfos );
			if (funInf == null) return false;
			string unit = funInf.Unit;
			flags.Add( dmmData.Mode );
			flags.Add( funInf.Text );
			bool parsed = double.TryParse( valStr, out val );
			if (dmmData.Func == "mV" || dmmData.Func == "V") {
				if (parsed) {
					if (!source) decimals = Math.Abs( val ) >= 55 ? 2 : 3;
					else if (dmmData.Func == "V") decimals = 4;
					else decimals = RangeDigit( dmmData ) == 0 ? 3 : 2;
				}
				val = ConvertValue( ref valStr, funInf.Min, funInf.Max, source ? 6 : 5, 0, 0, decimals );
			} else if (dmmData.Func == "mA" || dmmData.Func == "LOOP" || dmmData.Func == "SIM") {
				val = ConvertValue( ref valStr, funInf.Min, funInf.Max, 5, 0, 0, 3 );
			} else if ((dmmData.Func == "Freq" && source) || dmmData.Func == "PULS") {
				if (parsed) {
					int range = RangeDigit( dmmData );
					decimals = range == 0 ? 2 : (range == 1 ? 1 : 0);
				}
				val = ConvertValue( ref valStr, funInf.Min, funInf.Max, 5, 0, 0, decimals );
			} else if (dmmData.Func == "Freq") {
				if (parsed) {
					if (Math.Abs( val ) <= 100) decimals = 3;
					else if (Math.Abs( val ) <= 1000) decimals = 5;
					else if (Math.Abs( val ) <= 10000) decimals = 4;
					else if (Math.Abs( val ) <= 100000) decimals = 3;
				}
				val = ConvertValue( ref valStr, funInf.Min, funInf.Max, 5, 0, 0, decimals );
			} else if (dmmData.Func == "Cont") {
				ValueMode valMode;
				GetValueStr( valStr, out valMode );
				if (valMode == ValueMode.POL) {
					valStr = "OPEN";
					unit = String.Empty;
					val = funInf.Max;
				} else {
					val = ConvertValue( ref valStr, funInf.Min, funInf.Max, 5, 0, 0, 2 );
				}
			}
			displayData.Mode = dmmData.Mode;
			displayData.Fun = dmmData.Func;
			displayData.Time = DateTime.Now;
			displayData.FunctionInf = funInf;
			displayData.ValStr = valStr;
			displayData.Value = val;
			displayData.Unit = unit;
			displayData.Flags = flags;
			return true;
		}

		/// <summary>
		/// The last character of the range reply, e.g. 1 for "RANGE1".
		/// </summary>
		private int RangeDigit( DmmData dmmData ) {
			return Convert.ToInt32( dmmData.Range.Last().ToString() );
		}
	}
}
