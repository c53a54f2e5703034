/*
 * Specializes the Dmm base for the UT714 by handling the queries and replies that differ per
 * function in measure and source modes. TakeMeasureCommands and TakeSourceCommands queue looping
 * queries for the current function. DecodeMeasure and DecodeSource match each reply against the
 * text of CurrentCmd and store it in the shared CurrDmmData. The two Take...DisplayData methods
 * turn a DmmData into a DisplayData with value, unit and flags. Each override adds its own work
 * and calls the base method for the common part: the command and decode methods call it after
 * their own work, the display methods before it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using XP.Command;
using XP.Misc;

using Work;

namespace UT71X {
	/// <summary>
	/// Only the per-function steps are overridden here; the command constants, CurrDmmData,
	/// commandPump, CurrentCmd and ConvertValue are not declared in this class.
	/// </summary>
	public class UT714 : Dmm {
		/// <summary>
		/// 功能信息
		/// </summary>
		public UT714() {
			// The display methods search this table with FunctionInfo.Find, and any function
			// missing from it makes them return false.
			base.CurrFunInfos = base.FunInfos_UT714;
		}
		/// <summary>
		/// Only TC and the three RTD variants add queries of their own here; mV, V, resistance and
		/// Cont rely on the base queries alone.
		/// </summary>
		protected override void TakeMeasureCommands() {
			if (CurrDmmData.Func == "mV") {
			} else if (CurrDmmData.Func == "V") {
			} else if (CurrDmmData.Func == RES_STR) {
			} else if (CurrDmmData.Func == "TC") {
				// Each query is its constant encoded with Encoding.Default and queued in Loop mode
				// with true and 500 as the other arguments, the same settings every query in this
				// class uses.
				commandPump.Add( new XP.Command.Command( Encoding.Default.GetBytes( CMD_TC_TYPE_Q ), true, 500 ), CommandPump.PoolMode.Loop );
				commandPump.Add( new XP.Command.Command( Encoding.Default.GetBytes( CMD_TC_TEMP_Q ), true, 500 ), CommandPump.PoolMode.Loop );
				commandPump.Add( new XP.Command.Command( Encoding.Default.GetBytes( CMD_TC_COLD_Q ), true, 500 ), CommandPump.PoolMode.Loop );
				commandPump.Add( new XP.Command.Command( Encoding.Default.GetBytes( CMD_TC_VOLT_Q ), true, 500 ), CommandPump.PoolMode.Loop );
				commandPump.Add( new XP.Command.Command( Encoding.Default.GetBytes( CMD_TC_UNIT_Q ), true, 500 ), CommandPump.PoolMode.Loop );
			} else if (CurrDmmData.Func == "RTD") {
				// TRTD and FRTD below follow the same four-query pattern as RTD with their own
				// constants, and DecodeMeasure writes all three into the same RTD fields.
				commandPump.Add( new XP.Command.Command( Encoding.Default.GetBytes( CMD_RTD_TYPE_Q ), true, 500 ), CommandPump.PoolMode.Loop );
				commandPump.Add( new XP.Command.Command( Encoding.Default.GetBytes( CMD_RTD_TEMP_Q ), true, 500 ), CommandPump.PoolMode.Loop );
				commandPump.Add( new XP.Command.Command( Encoding.Default.GetBytes( CMD_RTD_RES_Q ), true, 500 ), CommandPump.PoolMode.Loop );
				commandPump.Add( new XP.Command.Command( Encoding.Default.GetBytes( CMD_RTD_UNIT_Q ), true, 500 ), CommandPump.PoolMode.Loop );
			} else if (CurrDmmData.Func == "TRTD") {
				commandPump.Add( new XP.Command.Command( Encoding.Default.GetBytes( CMD_TRTD_TYPE_Q ), true, 500 ), CommandPump.PoolMode.Loop );
				commandPump.Add( new XP.Command.Command( Encoding.Default.GetBytes( CMD_TRTD_TEMP_Q ), true, 500 ), CommandPump.PoolMode.Loop );
				commandPump.Add( new XP.Command.Command( Encoding.Default.GetBytes( CMD_TRTD_RES_Q ), true, 500 ), CommandPump.PoolMode.Loop );
				commandPump.Add( new XP.Command.Command( Encoding.Default.GetBytes( CMD_TRTD_UNIT_Q ), true, 500 ), CommandPump.PoolMode.Loop );
			} else if (CurrDmmData.Func == "FRTD") {
				commandPump.Add( new XP.Command.Command( Encoding.Default.GetBytes( CMD_FRTD_TYPE_Q ), true, 500 ), CommandPump.PoolMode.Loop );
				commandPump.Add( new XP.Command.Command( Encoding.Default.GetBytes( CMD_FRTD_TEMP_Q ), true, 500 ), CommandPump.PoolMode.Loop );
				commandPump.Add( new XP.Command.Command( Encoding.Default.GetBytes( CMD_FRTD_RES_Q ), true, 500 ), CommandPump.PoolMode.Loop );
				commandPump.Add( new XP.Command.Command( Encoding.Default.GetBytes( CMD_FRTD_UNIT_Q ), true, 500 ), CommandPump.PoolMode.Loop );
			} else if (CurrDmmData.Func == "Cont") {

			}
			// 最后处理通用部分。
			base.TakeMeasureCommands();
		}

		/// <summary>
		/// Source mode adds queries for mV, V, resistance, TC and RTD only. The ramp query is
		/// queued for mV, V and TC but not for resistance or RTD.
		/// </summary>
		protected override void TakeSourceCommands() {
			if (CurrDmmData.Func == "mV") {
				commandPump.Add( new XP.Command.Command( Encoding.Default.GetBytes( CMD_MV_RANGE_Q ), true, 500 ), CommandPump.PoolMode.Loop );
				commandPump.Add( new XP.Command.Command( Encoding.Default.GetBytes( CMD_SOUR_MILL_VAL_Q ), true, 500 ), CommandPump.PoolMode.Loop );
				commandPump.Add( new XP.Command.Command( Encoding.Default.GetBytes( CMD_SOUR_RAMP_Q ), true, 500 ), CommandPump.PoolMode.Loop );
			} else if (CurrDmmData.Func == "V") {
				commandPump.Add( new XP.Command.Command( Encoding.Default.GetBytes( CMD_SOUR_VOLT_VAL_Q ), true, 500 ), CommandPump.PoolMode.Loop );
				commandPump.Add( new XP.Command.Command( Encoding.Default.GetBytes( CMD_SOUR_RAMP_Q ), true, 500 ), CommandPump.PoolMode.Loop );
			} else if (CurrDmmData.Func == RES_STR) {
				commandPump.Add( new XP.Command.Command( Encoding.Default.GetBytes( CMD_SOUR_RES_RANG_Q ), true, 500 ), CommandPump.PoolMode.Loop );
				commandPump.Add( new XP.Command.Command( Encoding.Default.GetBytes( CMD_SOUR_RES_VAL_Q ), true, 500 ), CommandPump.PoolMode.Loop );
			} else if (CurrDmmData.Func == "TC") {
				// TC source adds six queries: the five TC source readings plus the ramp query
				// shared with mV and V.
				commandPump.Add( new XP.Command.Command( Encoding.Default.GetBytes( CMD_TC_SRC_TYPE_Q ), true, 500 ), CommandPump.PoolMode.Loop );
				commandPump.Add( new XP.Command.Command( Encoding.Default.GetBytes( CMD_TC_SRC_TEMP_Q ), true, 500 ), CommandPump.PoolMode.Loop );
				commandPump.Add( new XP.Command.Command( Encoding.Default.GetBytes( CMD_TC_SRC_COLD_Q ), true, 500 ), CommandPump.PoolMode.Loop );
				commandPump.Add( new XP.Command.Command( Encoding.Default.GetBytes( CMD_TC_SRC_VOLT_Q ), true, 500 ), CommandPump.PoolMode.Loop );
				commandPump.Add( new XP.Command.Command( Encoding.Default.GetBytes( CMD_TC_SRC_UNIT_Q ), true, 500 ), CommandPump.PoolMode.Loop );
				commandPump.Add( new XP.Command.Command( Encoding.Default.GetBytes( CMD_SOUR_RAMP_Q ), true, 500 ), CommandPump.PoolMode.Loop );
			} else if (CurrDmmData.Func == "RTD") {
				commandPump.Add( new XP.Command.Command( Encoding.Default.GetBytes( CMD_RTD_SRC_TYPE_Q ), true, 500 ), CommandPump.PoolMode.Loop );
				commandPump.Add( new XP.Command.Command( Encoding.Default.GetBytes( CMD_RTD_SRC_TEMP_Q ), true, 500 ), CommandPump.PoolMode.Loop );
				commandPump.Add( new XP.Command.Command( Encoding.Default.GetBytes( CMD_RTD_SRC_RES_Q ), true, 500 ), CommandPump.PoolMode.Loop );
				commandPump.Add( new XP.Command.Command( Encoding.Default.GetBytes( CMD_RTD_SRC_UNIT_Q ), true, 500 ), CommandPump.PoolMode.Loop );
			}
			// 最后处理通用部分。
			base.TakeSourceCommands();
		}
		/// <summary>
		/// A reply carries no tag of its own, so it is routed by the text of the command that
		/// produced it. Matching uses Contains, so the first branch whose constant occurs in that
		/// text wins, and branch order would decide the field if one constant were a substring of
		/// another.
		/// </summary>
		protected override void DecodeMeasure( string data ) {
			string curCmd = Encoding.Default.GetString( CurrentCmd.Content );
			// mV没有特殊量。
			// V 没有特殊量。
			// TC
			if (curCmd.Contains( CMD_TC_TYPE_Q )) {
				// TC replies fill the TC sub-record, except the unit, which goes to the top-level
				// Unit shared with all RTD variants.
				CurrDmmData.TC.Type = data;
			} else if (curCmd.Contains( CMD_TC_TEMP_Q )) {
				CurrDmmData.TC.Temp = data;
			} else if (curCmd.Contains( CMD_TC_COLD_Q )) {
				CurrDmmData.TC.Cold = data;
			} else if (curCmd.Contains( CMD_TC_VOLT_Q )) {
				CurrDmmData.TC.Volt = data;
			} else if (curCmd.Contains( CMD_TC_UNIT_Q )) {
				CurrDmmData.Unit = data;
			}

			// RTD
			else if (curCmd.Contains( CMD_RTD_TYPE_Q )) {
				CurrDmmData.RTD.Type = data;
			} else if (curCmd.Contains( CMD_RTD_TEMP_Q )) {
				CurrDmmData.RTD.Temp = data;
			} else if (curCmd.Contains( CMD_RTD_RES_Q )) {
				CurrDmmData.RTD.Res = data;
			} else if (curCmd.Contains( CMD_RTD_UNIT_Q )) {
				CurrDmmData.Unit = data;
			}

			// TRTD
			else if (curCmd.Contains( CMD_TRTD_TYPE_Q )) {
				// TRTD and FRTD replies go into the same RTD fields as plain RTD, so those fields
				// hold whichever of the three replies was decoded last.
				CurrDmmData.RTD.Type = data;
			} else if (curCmd.Contains( CMD_TRTD_TEMP_Q )) {
				CurrDmmData.RTD.Temp = data;
			} else if (curCmd.Contains( CMD_TRTD_RES_Q )) {
				CurrDmmData.RTD.Res = data;
			} else if (curCmd.Contains( CMD_TRTD_UNIT_Q )) {
				CurrDmmData.Unit = data;
			}

			// FRTD
			else if (curCmd.Contains( CMD_FRTD_TYPE_Q )) {
				CurrDmmData.RTD.Type = data;
			} else if (curCmd.Contains( CMD_FRTD_TEMP_Q )) {
				CurrDmmData.RTD.Temp = data;
			} else if (curCmd.Contains( CMD_FRTD_RES_Q )) {
				CurrDmmData.RTD.Res = data;
			} else if (curCmd.Contains( CMD_FRTD_UNIT_Q )) {
				CurrDmmData.Unit = data;
			}

			// Cont 没有附加值
			// 最后处理通用部分。
			base.DecodeMeasure( data );
	
		}

		/// <summary>
		/// The mV checks form one if-chain, and the checks from the V value onward form a second,
		/// so every reply is tested against both. The resistance source value and range branches
		/// sit inside the second chain among the TC branches.
		/// </summary>
		protected override void DecodeSource( string data ) {
			string curCmd = Encoding.Default.GetString( CurrentCmd.Content );
			// mV
			if (curCmd.Contains( CMD_SOUR_MILL_VAL_Q )) {
				CurrDmmData.Value = data;
			} else if (curCmd.Contains( CMD_MV_RANGE_Q )) {
				CurrDmmData.Range = data;
			}

			// V
			if (curCmd.Contains( CMD_SOUR_VOLT_VAL_Q )) {
				CurrDmmData.Value = data;
			}


			// TC
			else if (curCmd.Contains( CMD_TC_SRC_VOLT_Q )) {
				CurrDmmData.TC.Volt = data;
			} else if (curCmd.Contains( CMD_TC_SRC_TYPE_Q )) {
				CurrDmmData.TC.Type = data;
			} else if (curCmd.Contains( CMD_TC_SRC_TEMP_Q )) {
				// Source temperature replies set both Value and the temperature field, here and in
				// each RTD variant below, so the generic value follows the temperature being
				// sourced.
				CurrDmmData.Value = data;
				CurrDmmData.TC.Temp = data;
			} else if (curCmd.Contains( CMD_TC_SRC_COLD_Q )) {
				CurrDmmData.TC.Cold = data;
			} else if (curCmd.Contains( CMD_TC_SRC_UNIT_Q )) {
				CurrDmmData.Unit = data;
			} else if (curCmd.Contains( CMD_SOUR_RES_VAL_Q )) {
				CurrDmmData.Value = data;
			} else if (curCmd.Contains( CMD_SOUR_RES_RANG_Q )) {
				CurrDmmData.Range = data;
			}

			// RTD
			else if (curCmd.Contains( CMD_RTD_SRC_TYPE_Q )) {
				CurrDmmData.RTD.Type = data;
			} else if (curCmd.Contains( CMD_RTD_SRC_TEMP_Q )) {
				CurrDmmData.Value = data;
				CurrDmmData.RTD.Temp = data;
			} else if (curCmd.Contains( CMD_RTD_SRC_RES_Q )) {
				CurrDmmData.RTD.Res = data;
			} else if (curCmd.Contains( CMD_RTD_SRC_UNIT_Q )) {
				CurrDmmData.Unit = data;
			}

			// TRTD
			else if (curCmd.Contains( CMD_TRTD_SRC_TYPE_Q )) {
				CurrDmmData.RTD.Type = data;
			} else if (curCmd.Contains( CMD_TRTD_SRC_TEMP_Q )) {
				CurrDmmData.Value = data;
				CurrDmmData.RTD.Temp = data;
			} else if (curCmd.Contains( CMD_TRTD_SRC_RES_Q )) {
				CurrDmmData.RTD.Res = data;
			} else if (curCmd.Contains( CMD_TRTD_SRC_UNIT_Q )) {
				CurrDmmData.Unit = data;
			}

			// FRTD
			else if (curCmd.Contains( CMD_FRTD_SRC_TYPE_Q )) {
				CurrDmmData.RTD.Type = data;
			} else if (curCmd.Contains( CMD_FRTD_SRC_TEMP_Q )) {
				CurrDmmData.Value = data;
				CurrDmmData.RTD.Temp = data;
			} else if (curCmd.Contains( CMD_FRTD_SRC_RES_Q )) {
				CurrDmmData.RTD.Res = data;
			} else if (curCmd.Contains( CMD_FRTD_SRC_UNIT_Q )) {
				CurrDmmData.Unit = data;
			}

			// 最后处理通用部分。
			base.DecodeSource( data );
		}

		/// <summary>
		/// Calls the base first, then sets every DisplayData field at the end. Returns false before
		/// that point when the function is missing from CurrFunInfos, leaving whatever the base
		/// set.
		/// </summary>
		protected override bool TakeMeasurreDisplayData( DmmData dmmData, DisplayData displayData ) {
			base.TakeMeasurreDisplayData( dmmData, displayData );
			// 各种用到的临时变量先声明。
			string valStr = string.Empty;
			bool parsed = false;
			// When a value does not parse, decimals stays 0 and that 0 is passed on to
			// ConvertValue.
			int decimals = 0;
			string unit = string.Empty;
			double val = 0.0;
			string strMode = string.Empty;
			List<string> flags = new List<string>();
			Dmm.FunctionInfo funInf;
			string strFun = string.Empty;
			// ------------

			strMode = dmmData.Mode;
			// Flags always begin with the mode and then the function text. Later branches append
			// the sensor type, side readings or the wire count.
			flags.Add( dmmData.Mode );
			// For resistance the table is keyed by the resistance type rather than by the generic
			// function name.
			if (dmmData.Func == RES_STR) strFun = dmmData.Res.Type;
			else strFun = dmmData.Func;
			funInf = Dmm.FunctionInfo.Find( strFun, CurrFunInfos );
			if (funInf == null) return false;
			unit = funInf.Unit;
			flags.Add( funInf.Text );
			if (dmmData.Func == "mV" || dmmData.Func == "V") {
				valStr = dmmData.Value;
				parsed = double.TryParse( valStr, out val );
				// The else binds to the inner if, so a parse failure leaves decimals at 0. For
				// example, "60.123" gives 2 decimals and "12.5" gives 3.
				if (parsed) if (Math.Abs( val ) >= 55) decimals = 2; else decimals = 3;
				val = ConvertValue( ref valStr, funInf.Min, funInf.Max, 5, 0, 0, decimals );
			} else if (dmmData.Func == RES_STR) {
				// Fun is reset to the generic resistance name, although the lookup above used
				// Res.Type.
				strFun = dmmData.Func;
				// The wire flag is the second character of Res.Type followed by W, so a type whose
				// second character is 4 yields "4W". A type shorter than two characters throws
				// here.
				var wires = String.Format( "{0}W", dmmData.Res.Type[1] );
				flags.Add( wires );
				valStr = dmmData.Value;
				parsed = double.TryParse( valStr, out val );
				// For example, 750.0 gives 1 decimal and 120 gives 2.
				if (parsed) if (Math.Abs( val ) >= 500) decimals = 1; else decimals = 2;
				val = ConvertValue( ref valStr, funInf.Min, funInf.Max, 5, 0, 0, decimals );
			} else if (dmmData.Func == "TC") {
				// The unit comes from the device reply, not from the function table. The TC
				// voltage and cold-junction strings are appended as flags without conversion.
				unit = dmmData.Unit;
				flags.Add( dmmData.TC.Type );
				valStr = dmmData.TC.Volt;
				flags.Add( valStr );
				flags.Add( dmmData.TC.Cold );
				// R and S get 0 decimals and every other type gets 1. The count is passed twice
				// with -1 as the last argument, unlike the other branches.
				if (dmmData.TC.Type == "R" || dmmData.TC.Type == "S") decimals = 0; else decimals = 1;
				// Per-type limits replace the function-table limits. The comparison is exact, so
				// an unlisted type, including a lowercase letter, keeps funInf.Min and funInf.Max.
				double max = funInf.Max, min = funInf.Min;
				if (dmmData.TC.Type == "R") {
					max = 1767;
					min = 0;
				} else if (dmmData.TC.Type == "S") {
					max = 1767;
					min = 0;
				} else if (dmmData.TC.Type == "K") {
					max = 1372;
					min = -200;
				} else if (dmmData.TC.Type == "E") {
					max = 1000;
					min = -200;
				} else if (dmmData.TC.Type == "J") {
					max = 1200;
					min = -200;
				} else if (dmmData.TC.Type == "T") {
					max = 400;
					min = -250;
				} else if (dmmData.TC.Type == "N") {
					max = 1300;
					min = -200;
				} else if (dmmData.TC.Type == "B") {
					max = 1820;
					min = 600;
				} else if (dmmData.TC.Type == "L") {
					max = 900;
					min = -200;
				} else if (dmmData.TC.Type == "U") {
					max = 600;
					min = -200;
				}
				// The limits pass through C2F only when the reported unit is ℉. In any other unit,
				// K for example keeps -200 and 1372.
				min = dmmData.Unit == "℉" ? min.C2F() : min;
				max = dmmData.Unit == "℉" ? max.C2F() : max;
				// The displayed value is the TC temperature; the voltage read into valStr earlier
				// only went into the flags.
				valStr = dmmData.TC.Temp;
				val = ConvertValue( ref valStr, min, max, 5, decimals, decimals, -1 );
			} else if (dmmData.Func == "RTD" || dmmData.Func == "TRTD" || dmmData.Func == "FRTD") {
				unit = dmmData.Unit;
				flags.Add( dmmData.RTD.Type );
				valStr = dmmData.Value;
				// Value is converted with the function-table limits, and the resulting valStr,
				// which ConvertValue can rewrite through ref, becomes a flag. val itself is then
				// overwritten by the temperature conversion below.
				val = ConvertValue( ref valStr, funInf.Min, funInf.Max, 5, 0, 0, 2 );
				flags.Add( valStr );
				valStr = dmmData.RTD.Res;
				flags.Add( valStr );
				double max = funInf.Max, min = funInf.Min;
				// RTD types are compared after ToUpper, so case does not matter, but a null
				// RTD.Type throws. Unlisted types keep the function-table limits.
				if (dmmData.RTD.Type.ToUpper() == "PT100") {
					max = 850;
					min = -200;
				} else if (dmmData.RTD.Type.ToUpper() == "PT200") {
					max = 630;
					min = -200;
				} else if (dmmData.RTD.Type.ToUpper() == "PT500") {
					max = 500;
					min = -200;
				} else if (dmmData.RTD.Type.ToUpper() == "PT1000") {
					max = 650;
					min = -200;
				} else if (dmmData.RTD.Type.ToUpper() == "CU10") {
					max = 260;
					min = -100;
				} else if (dmmData.RTD.Type.ToUpper() == "CU50") {
					max = 150;
					min = -50;
				} else if (dmmData.RTD.Type.ToUpper() == "CU100") {
					max = 150;
					min = -50;
				} else if (dmmData.RTD.Type.ToUpper() == "PT100-392") {
					max = 630;
					min = -200;
				} else if (dmmData.RTD.Type.ToUpper() == "PT100-JIS") {
					max = 630;
					min = -200;
				} else if (dmmData.RTD.Type.ToUpper() == "NI120") {
					max = 260;
					min = -80;
				}
				min = dmmData.Unit == "℉" ? min.C2F() : min;
				max = dmmData.Unit == "℉" ? max.C2F() : max;
				valStr = dmmData.RTD.Temp;
				// The RTD temperature is the displayed value and is converted with the per-type
				// limits.
				val = ConvertValue( ref valStr, min, max, 5, 0, 0, 1 );
			} else if (dmmData.Func == "Cont") {
				valStr = dmmData.Value;
				ValueMode valMode;
				// Only the mode from GetValueStr is used. A POL reading shows as OPEN with no unit
				// and takes the function maximum as its numeric value.
				GetValueStr( valStr, out valMode );
				if (valMode == ValueMode.POL) {
					valStr = "OPEN";
					unit = String.Empty;
					val = funInf.Max;
				} else {
					val = ConvertValue( ref valStr, funInf.Min, funInf.Max, 5, 0, 0, 2 );
				}
			}
			displayData.Mode = strMode;
			displayData.Fun = strFun;
			// The timestamp is taken when the display data is built, not when the reply arrived.
			displayData.Time = DateTime.Now;
			displayData.FunctionInf = funInf;
			displayData.ValStr = valStr;
			displayData.Value = val;
			displayData.Unit = unit;
			displayData.Flags = flags;
			return true;
		}

		/// <summary>
		/// Follows the same steps as TakeMeasurreDisplayData except for how mV and V choose
		/// decimals, the 6 passed to ConvertValue for them, the missing wire flag and the numeric
		/// value of an open Cont reading.
		/// </summary>
		protected override bool TakeSourceDisplayData( DmmData dmmData, DisplayData displayData ) {
			base.TakeSourceDisplayData( dmmData, displayData );
			// 各种用到的临时变量先声明。
			string valStr = string.Empty;
			bool parsed = false;
			int decimals = 0;
			string unit = string.Empty;
			double val = 0.0;
			string strMode = string.Empty;
			List<string> flags = new List<string>();
			Dmm.FunctionInfo funInf;
			string strFun = string.Empty;
			// ------------

			strMode = dmmData.Mode;
			flags.Add( dmmData.Mode );
			if (dmmData.Func == RES_STR)
				strFun = dmmData.Res.Type;
			else
				strFun = dmmData.Func;
			funInf = FunctionInfo.Find( strFun, CurrFunInfos );
			if (funInf == null)
				return false;
			unit = funInf.Unit;
			flags.Add( funInf.Text );
			if (dmmData.Func == "mV") {
				valStr = dmmData.Value;
				parsed = double.TryParse( valStr, out val );
				if (parsed) {
					// Decimals come from the last character of Range: 0 gives 3 and any other
					// digit gives 2. An empty Range throws from Last, and a last character that is
					// not a digit throws from Convert.ToInt32.
					var rangeStr = dmmData.Range.Last().ToString();
					int range = Convert.ToInt32( rangeStr );
					if (range == 0)
						decimals = 3;
					else
						decimals = 2;
				}
				val = ConvertValue( ref valStr, funInf.Min, funInf.Max, 6, 0, 0, decimals );
			} else if (dmmData.Func == "V") {
				valStr = dmmData.Value;
				parsed = double.TryParse( valStr, out val );
				if (parsed) {
					// V uses 4 decimals whenever the value parses, whatever its size.
					decimals = 4;
				}
				val = ConvertValue( ref valStr, funInf.Min, funInf.Max, 6, 0, 0, decimals );
			} else if (dmmData.Func == RES_STR) {
				// Unlike measure mode, no wire-count flag is added for resistance in source mode.
				strFun = dmmData.Func;
				valStr = dmmData.Value;
				parsed = double.TryParse( valStr, out val );
				if (parsed) {
					if (Math.Abs( val ) >= 500)
						decimals = 1;
					else
						decimals = 2;
				}
				val = ConvertValue( ref valStr, funInf.Min, funInf.Max, 5, 0, 0, decimals );
			} else if (dmmData.Func == "TC") {
				unit = dmmData.Unit;
				flags.Add( dmmData.TC.Type );
				valStr = dmmData.TC.Volt;
				flags.Add( valStr );
				flags.Add( dmmData.TC.Cold );
				if (dmmData.TC.Type == "R" || dmmData.TC.Type == "S")
					decimals = 0;
				else
					decimals = 1;
				// Uses the same per-type limits and ℉ handling as measure mode.
				double max = funInf.Max, min = funInf.Min;
				if (dmmData.TC.Type == "R") {
					max = 1767;
					min = 0;
				} else if (dmmData.TC.Type == "S") {
					max = 1767;
					min = 0;
				} else if (dmmData.TC.Type == "K") {
					max = 1372;
					min = -200;
				} else if (dmmData.TC.Type == "E") {
					max = 1000;
					min = -200;
				} else if (dmmData.TC.Type == "J") {
					max = 1200;
					min = -200;
				} else if (dmmData.TC.Type == "T") {
					max = 400;
					min = -250;
				} else if (dmmData.TC.Type == "N") {
					max = 1300;
					min = -200;
				} else if (dmmData.TC.Type == "B") {
					max = 1820;
					min = 600;
				} else if (dmmData.TC.Type == "L") {
					max = 900;
					min = -200;
				} else if (dmmData.TC.Type == "U") {
					max = 600;
					min = -200;
				}
				min = dmmData.Unit == "℉" ? min.C2F() : min;
				max = dmmData.Unit == "℉" ? max.C2F() : max;
				valStr = dmmData.TC.Temp;
				val = ConvertValue( ref valStr, min, max, 5, decimals, decimals, -1 );
			} else if (dmmData.Func == "RTD" || dmmData.Func == "TRTD" || dmmData.Func == "FRTD") {
				unit = dmmData.Unit;
				flags.Add( dmmData.RTD.Type );
				valStr = dmmData.Value;
				val = ConvertValue( ref valStr, funInf.Min, funInf.Max, 5, 0, 0, 2 );
				flags.Add( valStr );
				valStr = dmmData.RTD.Res;
				flags.Add( valStr );
				double max = funInf.Max, min = funInf.Min;
				if (dmmData.RTD.Type.ToUpper() == "PT100") {
					max = 850;
					min = -200;
				} else if (dmmData.RTD.Type.ToUpper() == "PT200") {
					max = 630;
					min = -200;
				} else if (dmmData.RTD.Type.ToUpper() == "PT500") {
					max = 500;
					min = -200;
				} else if (dmmData.RTD.Type.ToUpper() == "PT1000") {
					max = 650;
					min = -200;
				} else if (dmmData.RTD.Type.ToUpper() == "CU10") {
					max = 260;
					min = -100;
				} else if (dmmData.RTD.Type.ToUpper() == "CU50") {
					max = 150;
					min = -50;
				} else if (dmmData.RTD.Type.ToUpper() == "CU100") {
					max = 150;
					min = -50;
				} else if (dmmData.RTD.Type.ToUpper() == "PT100-392") {
					max = 630;
					min = -200;
				} else if (dmmData.RTD.Type.ToUpper() == "PT100-JIS") {
					max = 630;
					min = -200;
				} else if (dmmData.RTD.Type.ToUpper() == "NI120") {
					max = 260;
					min = -80;
				}
				min = dmmData.Unit == "℉" ? min.C2F() : min;
				max = dmmData.Unit == "℉" ? max.C2F() : max;
				valStr = dmmData.RTD.Temp;
				val = ConvertValue( ref valStr, min, max, 5, 0, 0, 1 );
			} else if (dmmData.Func == "Cont") {
				valStr = dmmData.Value;
				ValueMode valMode;
				GetValueStr( valStr, out valMode );
				if (valMode == ValueMode.POL) {
					valStr = "OPEN";
					unit = String.Empty;
					// An open reading here takes the function minimum as its numeric value, where
					// measure mode uses the maximum.
					val = funInf.Min;
				} else {
					val = ConvertValue( ref valStr, funInf.Min, funInf.Max, 5, 0, 0, 2 );
				}
			}
			displayData.Mode = strMode;
			displayData.Fun = strFun;
			displayData.Time = DateTime.Now;
			displayData.FunctionInf = funInf;
			displayData.ValStr = valStr;
			displayData.Value = val;
			displayData.Unit = unit;
			displayData.Flags = flags;
			return true;
		}
	}
}
