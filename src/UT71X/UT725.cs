/*
 * Adapts the Work.Dmm base class to one instrument model by deciding which text queries to poll,
 * where each reply is stored, and how stored values are formatted for display. TakeMeasureCommands
 * and TakeSourceCommands look at CurrDmmData.Func and queue query commands on commandPump.
 * DecodeMeasure and DecodeSource match each reply to the command in CurrentCmd and copy the reply
 * string into a field of CurrDmmData. TakeMeasurreDisplayData and TakeSourceDisplayData read a
 * DmmData and look up its FunctionInfo in CurrFunInfos. They then choose decimals and bounds per
 * function and sensor type, and fill a DisplayData. Every override also calls the matching base
 * method, so this class only adds to what Work.Dmm already does.
 */
namespace UT71X
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    /// <summary>
    /// Two paths run in parallel: measure and source. Each has its own query constants, decoder and
    /// display builder, but both write to the same CurrDmmData fields, such as TC, RTD, Value, Unit
    /// and Range.
    /// </summary>
    internal class UT725 : Work.Dmm
    {
        /// <summary>
        /// The base constructor runs first; only after that is the function table swapped for this
        /// model's table.
        /// </summary>
        public UT725() : base()
        {
            // Every FunctionInfo.Find lookup in the display methods searches this table. A
            // function missing from it makes those methods return false.
            this.CurrFunInfos = this.FunInfos_UT725;
        }

        /// <summary>
        /// Queues the measure-mode queries for the function currently stored in CurrDmmData.Func.
        /// Each query string is encoded with Encoding.Default and added in PoolMode.Loop.
        /// </summary>
        protected override void TakeMeasureCommands()
        {
            // The mV, V, resistance, Cont, mA, LOOP and Freq branches add nothing here. Only the
            // TC, RTD, TRTD and FRTD branches queue function-specific queries in measure mode.
            if (this.CurrDmmData.Func == "mV")
            {
            }
            else if (this.CurrDmmData.Func == "V")
            {
            }
            else if (this.CurrDmmData.Func == RES_STR)
            {
            }
            else if (this.CurrDmmData.Func == "TC")
            {
				// Four TC queries: type, temperature, cold and unit. DecodeMeasure stores their
				// replies in TC.Type, TC.Temp, TC.Cold and Unit, which the TC case of
				// TakeMeasurreDisplayData reads back.
				this.commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(UT725.CMD_TC_TYPE_Q), true, 500, null), XP.Command.CommandPump.PoolMode.Loop);
				this.commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(UT725.CMD_TC_TEMP_Q), true, 500, null), XP.Command.CommandPump.PoolMode.Loop);
				this.commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(UT725.CMD_TC_COLD_Q), true, 500, null), XP.Command.CommandPump.PoolMode.Loop);
				this.commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(UT725.CMD_TC_UNIT_Q), true, 500, null), XP.Command.CommandPump.PoolMode.Loop);
            }
            else if (this.CurrDmmData.Func == "RTD")
            {
				// The RTD queries fetch type, temperature, resistance and unit. Their replies land
				// in RTD.Type, RTD.Temp, RTD.Res and Unit.
				this.commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(UT725.CMD_RTD_TYPE_Q), true, 500, null), XP.Command.CommandPump.PoolMode.Loop);
				this.commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(UT725.CMD_RTD_TEMP_Q), true, 500, null), XP.Command.CommandPump.PoolMode.Loop);
				this.commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(UT725.CMD_RTD_RES_Q), true, 500, null), XP.Command.CommandPump.PoolMode.Loop);
				this.commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(UT725.CMD_RTD_UNIT_Q), true, 500, null), XP.Command.CommandPump.PoolMode.Loop);
            }
            else if (this.CurrDmmData.Func == "TRTD")
            {
				// TRTD uses its own query constants, but DecodeMeasure writes the replies into the
				// same RTD fields as plain RTD. That lets the display code treat RTD, TRTD and
				// FRTD in one shared case.
				this.commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(UT725.CMD_TRTD_TYPE_Q), true, 500, null), XP.Command.CommandPump.PoolMode.Loop);
				this.commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(UT725.CMD_TRTD_TEMP_Q), true, 500, null), XP.Command.CommandPump.PoolMode.Loop);
				this.commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(UT725.CMD_TRTD_RES_Q), true, 500, null), XP.Command.CommandPump.PoolMode.Loop);
				this.commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(UT725.CMD_TRTD_UNIT_Q), true, 500, null), XP.Command.CommandPump.PoolMode.Loop);
            }
            else if (this.CurrDmmData.Func == "FRTD")
            {
				// FRTD follows the same pattern: its own constants, and replies stored in the
				// shared RTD fields.
				this.commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(UT725.CMD_FRTD_TYPE_Q), true, 500, null), XP.Command.CommandPump.PoolMode.Loop);
				this.commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(UT725.CMD_FRTD_TEMP_Q), true, 500, null), XP.Command.CommandPump.PoolMode.Loop);
				this.commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(UT725.CMD_FRTD_RES_Q), true, 500, null), XP.Command.CommandPump.PoolMode.Loop);
				this.commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(UT725.CMD_FRTD_UNIT_Q), true, 500, null), XP.Command.CommandPump.PoolMode.Loop);
            }
            else if (this.CurrDmmData.Func == "Cont")
            {
            }
            else if (this.CurrDmmData.Func == RES_STR)
            {
            }
            else if (this.CurrDmmData.Func == "mA")
            {
            }
            else if (this.CurrDmmData.Func == "LOOP")
            {
            }
            else if (this.CurrDmmData.Func == "Freq")
            {

            }
            // The base implementation runs only after the function-specific queries above have
            // been added.
            base.TakeMeasureCommands();
        }

        /// <summary>
        /// Source-mode counterpart of TakeMeasureCommands. Several functions here also poll a range
        /// query and CMD_SOUR_RAMP_Q.
        /// </summary>
        protected override void TakeSourceCommands()
        {
            if (this.CurrDmmData.Func == "mV")
            {
                // The mV range reply is stored in CurrDmmData.Range. TakeSourceDisplayData later
                // takes the last character of Range to choose decimals.
                this.commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(UT725.CMD_MV_RANGE_Q), true, 500, null), XP.Command.CommandPump.PoolMode.Loop);
				this.commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(UT725.CMD_SOUR_MILL_VAL_Q), true, 500, null), XP.Command.CommandPump.PoolMode.Loop);
				// DecodeSource in this class has no branch naming CMD_SOUR_RAMP_Q, so its reply
				// only reaches base.DecodeSource.
				this.commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(UT725.CMD_SOUR_RAMP_Q), true, 500, null), XP.Command.CommandPump.PoolMode.Loop);
            }
            else if (this.CurrDmmData.Func == "V")
            {
				this.commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(UT725.CMD_SOUR_VOLT_VAL_Q), true, 500, null), XP.Command.CommandPump.PoolMode.Loop);
				this.commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(UT725.CMD_SOUR_RAMP_Q), true, 500, null), XP.Command.CommandPump.PoolMode.Loop);
            }
            else if (this.CurrDmmData.Func == RES_STR)
            {
				// The resistance source polls only its value. Its reply is copied into Value.
				this.commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(UT725.CMD_SOUR_RES_VAL_Q), true, 500, null), XP.Command.CommandPump.PoolMode.Loop);
            }
            else if (this.CurrDmmData.Func == "TC")
            {
				// The TC source queries type, temperature, cold and unit, plus a volt query.
				this.commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(UT725.CMD_TC_SRC_TYPE_Q), true, 500, null), XP.Command.CommandPump.PoolMode.Loop);
				this.commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(UT725.CMD_TC_SRC_TEMP_Q), true, 500, null), XP.Command.CommandPump.PoolMode.Loop);
				this.commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(UT725.CMD_TC_SRC_COLD_Q), true, 500, null), XP.Command.CommandPump.PoolMode.Loop);
				this.commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(UT725.CMD_TC_SRC_UNIT_Q), true, 500, null), XP.Command.CommandPump.PoolMode.Loop);
				// DecodeSource puts the reply to this volt query into Value. In source mode,
				// TakeSourceDisplayData shows that Value as a flag before the temperature.
				this.commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(UT725.CMD_TC_SRC_VOLT_Q), true, 500, null), XP.Command.CommandPump.PoolMode.Loop);
				this.commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(UT725.CMD_SOUR_RAMP_Q), true, 500, null), XP.Command.CommandPump.PoolMode.Loop);
            }
            else if (this.CurrDmmData.Func == "RTD")
            {
				// As in measure mode, the three RTD variants each poll type, temperature,
				// resistance and unit.
				this.commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(UT725.CMD_RTD_SRC_TYPE_Q), true, 500, null), XP.Command.CommandPump.PoolMode.Loop);
				this.commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(UT725.CMD_RTD_SRC_TEMP_Q), true, 500, null), XP.Command.CommandPump.PoolMode.Loop);
				this.commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(UT725.CMD_RTD_SRC_RES_Q), true, 500, null), XP.Command.CommandPump.PoolMode.Loop);
				this.commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(UT725.CMD_RTD_SRC_UNIT_Q), true, 500, null), XP.Command.CommandPump.PoolMode.Loop);
            }
            else if (this.CurrDmmData.Func == "TRTD")
            {
				this.commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(UT725.CMD_TRTD_SRC_TYPE_Q), true, 500, null), XP.Command.CommandPump.PoolMode.Loop);
				this.commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(UT725.CMD_TRTD_SRC_TEMP_Q), true, 500, null), XP.Command.CommandPump.PoolMode.Loop);
				this.commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(UT725.CMD_TRTD_SRC_RES_Q), true, 500, null), XP.Command.CommandPump.PoolMode.Loop);
				this.commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(UT725.CMD_TRTD_SRC_UNIT_Q), true, 500, null), XP.Command.CommandPump.PoolMode.Loop);
            }
            else if (this.CurrDmmData.Func == "FRTD")
            {
				this.commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(UT725.CMD_FRTD_SRC_TYPE_Q), true, 500, null), XP.Command.CommandPump.PoolMode.Loop);
				this.commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(UT725.CMD_FRTD_SRC_TEMP_Q), true, 500, null), XP.Command.CommandPump.PoolMode.Loop);
				this.commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(UT725.CMD_FRTD_SRC_RES_Q), true, 500, null), XP.Command.CommandPump.PoolMode.Loop);
				this.commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(UT725.CMD_FRTD_SRC_UNIT_Q), true, 500, null), XP.Command.CommandPump.PoolMode.Loop);
            }
            else if (this.CurrDmmData.Func == RES_STR)
            {
            }
            else if (this.CurrDmmData.Func == "mA")
            {
				// The mA source value goes into Value, and the ramp query is polled after it.
				this.commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(UT725.CMD_SOUR_MA_VAL_Q), true, 500, null), XP.Command.CommandPump.PoolMode.Loop);
				this.commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(UT725.CMD_SOUR_RAMP_Q), true, 500, null), XP.Command.CommandPump.PoolMode.Loop);
            }
            else if (this.CurrDmmData.Func == "SIM")
            {
				// The SIM value also goes into Value. TakeSourceDisplayData formats SIM the same
				// way as mA.
				this.commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(UT725.CMD_SOUR_SIM_VAL_Q), true, 500, null), XP.Command.CommandPump.PoolMode.Loop);
				this.commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(UT725.CMD_SOUR_RAMP_Q), true, 500, null), XP.Command.CommandPump.PoolMode.Loop);
            }
            else if (this.CurrDmmData.Func == "Freq")
            {
				// The Freq range reply goes into Range. Its last digit picks the decimals in
				// TakeSourceDisplayData.
				this.commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(UT725.CMD_FREQ_RANGE_Q), true, 500, null), XP.Command.CommandPump.PoolMode.Loop);
				this.commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(UT725.CMD_SOUR_FREQ_VAL_Q), true, 500, null), XP.Command.CommandPump.PoolMode.Loop);
				this.commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(UT725.CMD_SOUR_RAMP_Q), true, 500, null), XP.Command.CommandPump.PoolMode.Loop);
            }
            else if (this.CurrDmmData.Func == "PULS")
            {
				// PULS shares the Freq range handling. Its range reply is also stored in Range.
				this.commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(UT725.CMD_PULS_RANGE_Q), true, 500, null), XP.Command.CommandPump.PoolMode.Loop);
				this.commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(UT725.CMD_SOUR_PULS_VAL_Q), true, 500, null), XP.Command.CommandPump.PoolMode.Loop);
				this.commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(UT725.CMD_SOUR_RAMP_Q), true, 500, null), XP.Command.CommandPump.PoolMode.Loop);
            }
            // The base implementation runs after all of this model's source queries have been
            // queued.
            base.TakeSourceCommands();
        }

        /// <summary>
        /// The reply string alone does not say which query produced it. The method therefore
        /// decodes the bytes of CurrentCmd back to text and routes the reply by which query
        /// constant that text contains.
        /// </summary>
        protected override void DecodeMeasure(string data)
        {
            // Decoding with the same Encoding.Default used when the command was built lets the
            // Contains checks below compare the original query text.
            var cmd = Encoding.Default.GetString(this.CurrentCmd.Content);
            // Only the first matching check runs. If one query constant's text is contained in
            // another, the one tested first wins, so reordering these branches can misroute
            // replies.
            if (cmd.Contains(UT725.CMD_TC_TYPE_Q))
            {
                this.CurrDmmData.TC.Type = data;
            }
            else if (cmd.Contains(UT725.CMD_TC_TEMP_Q))
            {
                this.CurrDmmData.TC.Temp = data;
            }
            else if (cmd.Contains(UT725.CMD_TC_COLD_Q))
            {
                this.CurrDmmData.TC.Cold = data;
            }
            else if (cmd.Contains(UT725.CMD_TC_UNIT_Q))
            {
                // Every unit query, for TC and for each RTD variant, overwrites the single shared
                // Unit field.
                this.CurrDmmData.Unit = data;
            }
            else if (cmd.Contains(UT725.CMD_RTD_TYPE_Q))
            {
                this.CurrDmmData.RTD.Type = data;
            }
            else if (cmd.Contains(UT725.CMD_RTD_TEMP_Q))
            {
                this.CurrDmmData.RTD.Temp = data;
            }
            else if (cmd.Contains(UT725.CMD_RTD_RES_Q))
            {
                this.CurrDmmData.RTD.Res = data;
            }
            else if (cmd.Contains(UT725.CMD_RTD_UNIT_Q))
            {
                this.CurrDmmData.Unit = data;
            }
            else if (cmd.Contains(UT725.CMD_TRTD_TYPE_Q))
            {
                // TRTD and FRTD replies overwrite the same RTD fields as plain RTD. Whichever
                // function was polled last is what those fields hold.
                this.CurrDmmData.RTD.Type = data;
            }
            else if (cmd.Contains(UT725.CMD_TRTD_TEMP_Q))
            {
                this.CurrDmmData.RTD.Temp = data;
            }
            else if (cmd.Contains(UT725.CMD_TRTD_RES_Q))
            {
                this.CurrDmmData.RTD.Res = data;
            }
            else if (cmd.Contains(UT725.CMD_TRTD_UNIT_Q))
            {
                this.CurrDmmData.Unit = data;
            }
            else if (cmd.Contains(UT725.CMD_FRTD_TYPE_Q))
            {
                this.CurrDmmData.RTD.Type = data;
            }
            else if (cmd.Contains(UT725.CMD_FRTD_TEMP_Q))
            {
                this.CurrDmmData.RTD.Temp = data;
            }
            else if (cmd.Contains(UT725.CMD_FRTD_RES_Q))
            {
                this.CurrDmmData.RTD.Res = data;
            }
            else if (cmd.Contains(UT725.CMD_FRTD_UNIT_Q))
            {
                this.CurrDmmData.Unit = data;
            }
            // A reply that matches no constant leaves CurrDmmData unchanged here. Every reply,
            // matched or not, is still passed on to the base decoder.
            base.DecodeMeasure(data);
        }

        /// <summary>
        /// Routes source-mode replies the same way DecodeMeasure does: by the text of the command
        /// that was sent. The first matching branch wins.
        /// </summary>
        protected override void DecodeSource(string data)
        {
            var cmd = Encoding.Default.GetString(this.CurrentCmd.Content);
            if (cmd.Contains(UT725.CMD_MV_RANGE_Q))
            {
                this.CurrDmmData.Range = data;
            }
            else if (cmd.Contains(UT725.CMD_TC_SRC_TYPE_Q))
            {
                this.CurrDmmData.TC.Type = data;
            }
            else if (cmd.Contains(UT725.CMD_TC_SRC_TEMP_Q))
            {
                this.CurrDmmData.TC.Temp = data;
            }
            else if (cmd.Contains(UT725.CMD_TC_SRC_COLD_Q))
            {
                this.CurrDmmData.TC.Cold = data;
            }
            else if (cmd.Contains(UT725.CMD_TC_SRC_UNIT_Q))
            {
                this.CurrDmmData.Unit = data;
            }
            else if (cmd.Contains(UT725.CMD_RTD_SRC_TYPE_Q))
            {
                this.CurrDmmData.RTD.Type = data;
            }
            else if (cmd.Contains(UT725.CMD_RTD_SRC_TEMP_Q))
            {
                // In source mode, the RTD set temperature is written both to RTD.Temp and to
                // Value. The same holds for TRTD and FRTD below.
                this.CurrDmmData.RTD.Temp = data;
                this.CurrDmmData.Value = data;
            }
            else if (cmd.Contains(UT725.CMD_RTD_SRC_RES_Q))
            {
                this.CurrDmmData.RTD.Res = data;
            }
            else if (cmd.Contains(UT725.CMD_RTD_SRC_UNIT_Q))
            {
                this.CurrDmmData.Unit = data;
            }
            else if (cmd.Contains(UT725.CMD_TRTD_SRC_TYPE_Q))
            {
                this.CurrDmmData.RTD.Type = data;
            }
            else if (cmd.Contains(UT725.CMD_TRTD_SRC_TEMP_Q))
            {
                this.CurrDmmData.RTD.Temp = data;
                this.CurrDmmData.Value = data;
            }
            else if (cmd.Contains(UT725.CMD_TRTD_SRC_RES_Q))
            {
                this.CurrDmmData.RTD.Res = data;
            }
            else if (cmd.Contains(UT725.CMD_TRTD_SRC_UNIT_Q))
            {
                this.CurrDmmData.Unit = data;
            }
            else if (cmd.Contains(UT725.CMD_FRTD_SRC_TYPE_Q))
            {
                this.CurrDmmData.RTD.Type = data;
            }
            else if (cmd.Contains(UT725.CMD_FRTD_SRC_TEMP_Q))
            {
                this.CurrDmmData.RTD.Temp = data;
                this.CurrDmmData.Value = data;
            }
            else if (cmd.Contains(UT725.CMD_FRTD_SRC_RES_Q))
            {
                this.CurrDmmData.RTD.Res = data;
            }
            else if (cmd.Contains(UT725.CMD_FRTD_SRC_UNIT_Q))
            {
                this.CurrDmmData.Unit = data;
            }
            else if (cmd.Contains(UT725.CMD_FREQ_RANGE_Q) || cmd.Contains(UT725.CMD_PULS_RANGE_Q))
            {
                // The Freq and PULS range replies share the Range field with the mV range.
                this.CurrDmmData.Range = data;
            }
            else if (cmd.Contains(UT725.CMD_SOUR_MILL_VAL_Q) || cmd.Contains(UT725.CMD_SOUR_VOLT_VAL_Q) ||
                cmd.Contains(UT725.CMD_SOUR_RES_VAL_Q) || cmd.Contains(UT725.CMD_TC_SRC_VOLT_Q) ||
                cmd.Contains(UT725.CMD_SOUR_MA_VAL_Q) || cmd.Contains(UT725.CMD_SOUR_SIM_VAL_Q) ||
                cmd.Contains(UT725.CMD_SOUR_FREQ_VAL_Q) || cmd.Contains(UT725.CMD_SOUR_PULS_VAL_Q))
            {
                // Every plain source value query ends up in Value, including the TC volt query.
                // That is why TakeSourceDisplayData reads Value for each function.
                this.CurrDmmData.Value = data;
            }
            // The base source decoder runs for every reply, whether or not a branch above matched.
            base.DecodeSource(data);
        }

        /// <summary>
        /// Builds the measure-mode display from a DmmData snapshot. It returns false only when no
        /// FunctionInfo exists for the function; otherwise it fills displayData and returns true.
        /// </summary>
        protected override bool TakeMeasurreDisplayData(Work.DmmData dmmData, Work.Dmm.DisplayData displayData)
        {
            // The base method runs first. Whatever it set in the eight displayData fields assigned
            // at the end is replaced. On the false return those fields keep what the base wrote.
            base.TakeMeasurreDisplayData(dmmData, displayData);

            var valstr = string.Empty;
            bool parsed = false;
            int decimals = 0;
            var unit = string.Empty;
            double val = 0;
            var mode = string.Empty;
            var flags = new List<string>();
            Work.Dmm.FunctionInfo funInf;
            
            string funstr = string.Empty;
            mode = dmmData.Mode;
            // Flags always start with the mode, then funInf.Text. The cases below append
            // function-specific entries after those two.
            flags.Add(dmmData.Mode);
            // For resistance, the table is searched by Res.Type rather than Func, so each
            // resistance sub-type can have its own FunctionInfo.
            if (dmmData.Func == RES_STR)
                funstr = dmmData.Res.Type;
            else
                funstr = dmmData.Func;
            funInf = Work.Dmm.FunctionInfo.Find(funstr, this.CurrFunInfos);
            if (funInf == null)
                return false;
            // This table unit is the default. The TC and RTD cases replace it with the unit
            // reported by the device, and Cont may clear it.
            unit = funInf.Unit;
            flags.Add(funInf.Text);
            switch (dmmData.Func)
            {
                case "mV":
                case "V":
                    valstr = dmmData.Value;
                    parsed = double.TryParse(valstr, out val);
                    if (parsed)
                    {
                        // The threshold depends on the parsed value. For example, "60.123" gives
                        // 60.123 ≥ 55, so 2 decimals, while "12.5" gives 3. If parsing fails,
                        // decimals stays 0.
                        if (Math.Abs(val) >= 55)
                            decimals = 2;
                        else
                            decimals = 3;
                    }
                    // Whatever ConvertValue leaves in valstr through the ref parameter is the
                    // string shown. Its return value becomes the numeric display value.
                    val = this.ConvertValue(ref valstr, funInf.Min, funInf.Max, 5, 0, 0, decimals);
                    break;
                case RES_STR:
                    // The lookup used Res.Type, but the displayed function name is reset to Func
                    // here.
                    funstr = dmmData.Func;
                    // The second character of Res.Type becomes a wires flag; a type whose second
                    // character is '4' yields "4W". A Res.Type shorter than two characters throws
                    // IndexOutOfRangeException here.
                    var wires = string.Format("{0}W", dmmData.Res.Type[1]);
                    flags.Add(wires);
                    valstr = dmmData.Value;
                    parsed = double.TryParse(valstr, out val);
                    if (parsed)
                    {
                        // For example, 750 ohms gets 1 decimal and 120.5 gets 2. An unparsable
                        // value keeps 0.
                        if (Math.Abs(val) >= 500)
                            decimals = 1;
                        else
                            decimals = 2;
                    }
                    val = this.ConvertValue(ref valstr, funInf.Min, funInf.Max, 5, 0, 0, decimals);
                    break;
                case "TC":
                    // The unit comes from the device reply stored in dmmData.Unit, not from the
                    // table.
                    unit = dmmData.Unit;
                    flags.Add(dmmData.TC.Type);
                    valstr = dmmData.Value;

                    #region Cold
                    // Value is converted with funInf.Min as the lower bound and 0 as the upper
                    // bound. The formatted string is kept as a flag, and the numeric result is
                    // overwritten further down.
                    val = this.ConvertValue(ref valstr, funInf.Min, 0, 6, 0, 0, 3);
                    flags.Add(valstr);
                    flags.Add(dmmData.TC.Cold);
                    // Types R and S show whole degrees; every other TC type gets 1 decimal.
                    if ((dmmData.TC.Type == "R") || (dmmData.TC.Type == "S"))
                        decimals = 0;
                    else
                        decimals = 1;
                    // The table bounds are only the fallback. Any TC type not named below,
                    // including an empty type, keeps funInf.Min and funInf.Max.
                    var funMax = funInf.Max;
                    var funMin = funInf.Min;

                    // The per-type bounds are written in °C. For example, type K gives -200 to
                    // 1372 and type B gives 600 to 1820.
                    if (dmmData.TC.Type == "R")
                    {
                        funMax = 1767;
                        funMin = 0;
                    }
                    else if (dmmData.TC.Type == "S")
                    {
                        funMax = 1767;
                        funMin = 0;
                    }
                    else if (dmmData.TC.Type == "K")
                    {
                        funMax = 1372;
                        funMin = -200;
                    }
                    else if (dmmData.TC.Type == "E")
                    {
                        funMax = 1000;
                        funMin = -200;
                    }
                    else if (dmmData.TC.Type == "J")
                    {
                        funMax = 1200;
                        funMin = -200;
                    }
                    else if (dmmData.TC.Type == "T")
                    {
                        funMax = 400;
                        funMin = -250;
                    }
                    else if (dmmData.TC.Type == "N")
                    {
                        funMax = 1300;
                        funMin = -200;
                    }
                    else if (dmmData.TC.Type == "B")
                    {
                        funMax = 1820;
                        funMin = 600;
                    }
                    else if (dmmData.TC.Type == "L")
                    {
                        funMax = 900;
                        funMin = -200;
                    }
                    else if (dmmData.TC.Type == "U")
                    {
                        funMax = 600;
                        funMin = -200;
                    }

                    // The bounds go through XP.Misc.Misc.C2F only when Unit is exactly the single
                    // character "℉". Any other unit text keeps the °C bounds.
                    funMin = dmmData.Unit == "℉" ? XP.Misc.Misc.C2F(funMin) : funMin;
                    funMax = dmmData.Unit == "℉" ? XP.Misc.Misc.C2F(funMax) : funMax;


                    // The temperature replaces the cold-stage string, so the main displayed value
                    // for TC is TC.Temp. The same decimals count is passed in both positions, with
                    // -1 last.
                    valstr = dmmData.TC.Temp;
                    val = this.ConvertValue(ref valstr, funMin, funMax, 5, decimals, decimals, -1);
                    #endregion

                    break;
                case "RTD":
                case "TRTD":
                case "FRTD":
                    // RTD, TRTD and FRTD share this case, because DecodeMeasure stores all three
                    // into the same RTD fields.
                    unit = dmmData.Unit;
                    flags.Add(dmmData.RTD.Type);
                    valstr = dmmData.Value;
                    // Value is formatted to 2 decimals and added as a flag. It is not the main
                    // displayed value.
                    val = this.ConvertValue(ref valstr, funInf.Min, funInf.Max, 5, 0, 0, 2);
                    flags.Add(valstr);

                    // The resistance reply is added as a flag exactly as received, with no
                    // conversion.
                    valstr = dmmData.RTD.Res;
                    flags.Add(valstr);

                    var rtdMax = funInf.Max;
                    var rtdMin = funInf.Min;

                    // Types are compared after ToUpper, so "pt100" matches and gets -200 to 850. A
                    // null RTD.Type throws NullReferenceException here. Unlisted types keep the
                    // table bounds.
                    if (dmmData.RTD.Type.ToUpper() == "PT100")
                    {
                        rtdMax = 850;
                        rtdMin = -200;
                    }
                    else if (dmmData.RTD.Type.ToUpper() == "PT200")
                    {
                        rtdMax = 630;
                        rtdMin = -200;
                    }
                    else if (dmmData.RTD.Type.ToUpper() == "PT500")
                    {
                        rtdMax = 500;
                        rtdMin = -200;
                    }
                    else if (dmmData.RTD.Type.ToUpper() == "PT1000")
                    {
                        rtdMax = 650;
                        rtdMin = -200;
                    }
                    else if (dmmData.RTD.Type.ToUpper() == "CU10")
                    {
                        rtdMax = 260;
                        rtdMin = -100;
                    }
                    else if (dmmData.RTD.Type.ToUpper() == "CU50")
                    {
                        rtdMax = 150;
                        rtdMin = -50;
                    }
                    else if (dmmData.RTD.Type.ToUpper() == "CU100")
                    {
                        rtdMax = 150;
                        rtdMin = -50;
                    }
                    else if (dmmData.RTD.Type.ToUpper() == "PT100-392")
                    {
                        rtdMax = 630;
                        rtdMin = -200;
                    }
                    else if (dmmData.RTD.Type.ToUpper() == "PT100-JIS")
                    {
                        rtdMax = 630;
                        rtdMin = -200;
                    }
                    else if (dmmData.RTD.Type.ToUpper() == "NI120")
                    {
                        rtdMax = 260;
                        rtdMin = -80;
                    }
                    // The °C bounds are converted in the same way as in the TC case, only when
                    // Unit is "℉".
                    rtdMin = dmmData.Unit == "℉" ? XP.Misc.Misc.C2F(rtdMin) : rtdMin;
                    rtdMax = dmmData.Unit == "℉" ? XP.Misc.Misc.C2F(rtdMax) : rtdMax;

                    // The temperature, with 1 decimal, becomes both the last flag and the
                    // displayed value. Flags end up as mode, text, type, value, resistance,
                    // temperature.
                    valstr = dmmData.RTD.Temp;
                    val = this.ConvertValue(ref valstr, rtdMin, rtdMax, 5, 0, 0, 1);
                    flags.Add(valstr);

                    break;
                case "Cont":
                    valstr = dmmData.Value;
                    ValueMode valmode;
                    // Only the ValueMode output of GetValueStr is used; its return value is
                    // ignored.
                    this.GetValueStr(valstr, out valmode);
                    // When GetValueStr reports ValueMode.POL, the reading is shown as "OPEN" with
                    // no unit, and the value is pinned to the table minimum.
                    if (valmode == ValueMode.POL)
                    {
                        valstr = "OPEN";
                        unit = string.Empty;
                        val = funInf.Min;
                    }
                    else
                        val = this.ConvertValue(ref valstr, funInf.Min, funInf.Max, 5, 0, 0, 2);
                    break;
                case "mA":
                case "LOOP":
                    valstr = dmmData.Value;
                    // mA and LOOP always use 3 decimals, whether or not the value parses.
                    decimals = 3;
                    val = this.ConvertValue(ref valstr, funInf.Min, funInf.Max, 5, 0, 0, decimals);
                    break;
                case "Freq":
                    valstr = dmmData.Value;
                    parsed = double.TryParse(valstr, out val);
                    if (parsed)
                    {
                        // The bands are checked in order. For example, 80 gives 3, 500 gives 5,
                        // 5000 gives 4 and 50000 gives 3. Values above 100000, or values that do
                        // not parse, keep 0 decimals.
                        if (Math.Abs(val) <= 100)
                            decimals = 3;
                        else if (Math.Abs(val) <= 1000)
                            decimals = 5;
                        else if (Math.Abs(val) <= 10000)
                            decimals = 4;
                        else if (Math.Abs(val) <= 100000)
                            decimals = 3;
                    }
                    val = this.ConvertValue(ref valstr, funInf.Min, funInf.Max, 5, 0, 0, decimals);
                    break;
            }

            // A function with a table entry but no case above still reaches this point, with
            // valstr empty and val 0.
            displayData.Mode = mode;

            displayData.Fun = funstr;
            // The timestamp is taken when the display data is built, not when the reply arrived.
            displayData.Time = DateTime.Now;
            displayData.FunctionInf = funInf;
            displayData.ValStr = valstr;
            displayData.Value = val;
            displayData.Unit = unit;
            displayData.Flags = flags;
            // true means displayData was filled, even if a conversion above produced an empty or
            // out-of-range string.
            return true;
        }

        /// <summary>
        /// Source-mode counterpart of TakeMeasurreDisplayData. mV, Freq and PULS take their
        /// decimals from the polled range instead of the value. V, SIM and PULS have their own
        /// cases.
        /// </summary>
        protected override bool TakeSourceDisplayData(Work.DmmData dmmData, Work.Dmm.DisplayData displayData)
        {
            // As in the measure path, the base method runs first and its values for the eight
            // fields set at the end are replaced.
            base.TakeSourceDisplayData(dmmData, displayData);

            var valstr = string.Empty;
            bool parsed = false;
            int decimals = 0;
            var unit = string.Empty;
            double val = 0;
            var mode = string.Empty;
            var flags = new List<string>();
            Work.Dmm.FunctionInfo funInf;

            string funstr = string.Empty;
            mode = dmmData.Mode;
            flags.Add(dmmData.Mode);
            if (dmmData.Func == RES_STR)
                funstr = dmmData.Res.Type;
            else
                funstr = dmmData.Func;
            // The lookup keys are the same as in measure mode: Res.Type for resistance, Func
            // otherwise.
            funInf = Work.Dmm.FunctionInfo.Find(funstr, this.CurrFunInfos);
            if (funInf == null)
                return false;
            unit = funInf.Unit;
            flags.Add(funInf.Text);
            switch (dmmData.Func)
            {
                case "mV":
                    valstr = dmmData.Value;
                    parsed = double.TryParse(valstr, out val);
                    if (parsed)
                    {
                        // Only the last character of Range is used, as an integer. For example, a
                        // Range ending in '0' gives 3 decimals and one ending in '1' gives 2. An
                        // empty Range throws InvalidOperationException, and a non-digit last
                        // character makes Convert.ToInt32 throw FormatException.
                        var rangeStr = dmmData.Range.Last().ToString();
                        var range = Convert.ToInt32(rangeStr);
                        if (range == 0)
                            decimals = 3;
                        else
                            decimals = 2;
                    }
                    // The fifth argument here is 6, where the measure path passes 5 for mV and V.
                    val = this.ConvertValue(ref valstr, funInf.Min, funInf.Max, 6, 0, 0, decimals);
                    break;
                case "V":
                    valstr = dmmData.Value;
                    parsed = double.TryParse(valstr, out val);
                    if (parsed)
                    {
                        // V source always uses 4 decimals when the value parses, and 0 otherwise.
                        decimals = 4;
                    }
                    val = this.ConvertValue(ref valstr, funInf.Min, funInf.Max, 6, 0, 0, decimals);
                    break;
                case RES_STR:
                    // The display name goes back to Func after the lookup by Res.Type, as in
                    // measure mode. Unlike measure mode, no wires flag is added.
                    funstr = dmmData.Func;
                    valstr = dmmData.Value;
                    parsed = double.TryParse(valstr, out val);
                    if (parsed)
                    {
                        if (Math.Abs(val) >= 500)
                            decimals = 1;
                        else
                            decimals = 2;
                    }
                    val = this.ConvertValue(ref valstr, funInf.Min, funInf.Max, 5, 0, 0, decimals);
                    break;
                case "TC":
                    unit = dmmData.Unit;
                    flags.Add(dmmData.TC.Type);
                    valstr = dmmData.Value;
                    
                    #region Cold
                    // In source mode Value holds the reply to the TC volt query. Here it becomes
                    // the first TC flag, bounded above by 0.
                    val = this.ConvertValue(ref valstr, funInf.Min, 0, 6, 0, 0, 3);
                    flags.Add(valstr);
                    flags.Add(dmmData.TC.Cold);
                    if ((dmmData.TC.Type == "R") || (dmmData.TC.Type == "S"))
                        decimals = 0;
                    else
                        decimals = 1;
                    var funMax = funInf.Max;
                    var funMin = funInf.Min;

                    // These TC bounds in °C match the measure path exactly, so a change to one
                    // table should be made in both.
                    if (dmmData.TC.Type == "R")
                    {
                        funMax = 1767;
                        funMin = 0;
                    }
                    else if (dmmData.TC.Type == "S")
                    {
                        funMax = 1767;
                        funMin = 0;
                    }
                    else if (dmmData.TC.Type == "K")
                    {
                        funMax = 1372;
                        funMin = -200;
                    }
                    else if (dmmData.TC.Type == "E")
                    {
                        funMax = 1000;
                        funMin = -200;
                    }
                    else if (dmmData.TC.Type == "J")
                    {
                        funMax = 1200;
                        funMin = -200;
                    }
                    else if (dmmData.TC.Type == "T")
                    {
                        funMax = 400;
                        funMin = -250;
                    }
                    else if (dmmData.TC.Type == "N")
                    {
                        funMax = 1300;
                        funMin = -200;
                    }
                    else if (dmmData.TC.Type == "B")
                    {
                        funMax = 1820;
                        funMin = 600;
                    }
                    else if (dmmData.TC.Type == "L")
                    {
                        funMax = 900;
                        funMin = -200;
                    }
                    else if (dmmData.TC.Type == "U")
                    {
                        funMax = 600;
                        funMin = -200;
                    }

                    funMin = dmmData.Unit == "℉" ? XP.Misc.Misc.C2F(funMin) : funMin;
                    funMax = dmmData.Unit == "℉" ? XP.Misc.Misc.C2F(funMax) : funMax;


                    // The final displayed value is again TC.Temp, bounded by the per-type range in
                    // the device's unit.
                    valstr = dmmData.TC.Temp;
                    val = this.ConvertValue(ref valstr, funMin, funMax, 5, decimals, decimals, -1);
                    #endregion

                    break;
                case "RTD":
                case "TRTD":
                case "FRTD":
                    unit = dmmData.Unit;
                    flags.Add(dmmData.RTD.Type);
                    valstr = dmmData.Value;
                    // In source mode DecodeSource copied the set temperature into Value too. With
                    // 2 decimals, this flag will normally repeat the temperature.
                    val = this.ConvertValue(ref valstr, funInf.Min, funInf.Max, 5, 0, 0, 2);
                    flags.Add(valstr);

                    valstr = dmmData.RTD.Res;
                    flags.Add(valstr);

                    var rtdMax = funInf.Max;
                    var rtdMin = funInf.Min;

                    // Same case-insensitive per-type ranges as in measure mode; a null RTD.Type
                    // throws here too.
                    if (dmmData.RTD.Type.ToUpper() == "PT100")
                    {
                        rtdMax = 850;
                        rtdMin = -200;
                    }
                    else if (dmmData.RTD.Type.ToUpper() == "PT200")
                    {
                        rtdMax = 630;
                        rtdMin = -200;
                    }
                    else if (dmmData.RTD.Type.ToUpper() == "PT500")
                    {
                        rtdMax = 500;
                        rtdMin = -200;
                    }
                    else if (dmmData.RTD.Type.ToUpper() == "PT1000")
                    {
                        rtdMax = 650;
                        rtdMin = -200;
                    }
                    else if (dmmData.RTD.Type.ToUpper() == "CU10")
                    {
                        rtdMax = 260;
                        rtdMin = -100;
                    }
                    else if (dmmData.RTD.Type.ToUpper() == "CU50")
                    {
                        rtdMax = 150;
                        rtdMin = -50;
                    }
                    else if (dmmData.RTD.Type.ToUpper() == "CU100")
                    {
                        rtdMax = 150;
                        rtdMin = -50;
                    }
                    else if (dmmData.RTD.Type.ToUpper() == "PT100-392")
                    {
                        rtdMax = 630;
                        rtdMin = -200;
                    }
                    else if (dmmData.RTD.Type.ToUpper() == "PT100-JIS")
                    {
                        rtdMax = 630;
                        rtdMin = -200;
                    }
                    else if (dmmData.RTD.Type.ToUpper() == "NI120")
                    {
                        rtdMax = 260;
                        rtdMin = -80;
                    }
                    rtdMin = dmmData.Unit == "℉" ? XP.Misc.Misc.C2F(rtdMin) : rtdMin;
                    rtdMax = dmmData.Unit == "℉" ? XP.Misc.Misc.C2F(rtdMax) : rtdMax;

                    // The temperature, with 1 decimal, is both the last flag and the displayed
                    // value.
                    valstr = dmmData.RTD.Temp;
                    val = this.ConvertValue(ref valstr, rtdMin, rtdMax, 5, 0, 0, 1);
                    flags.Add(valstr);

                    break;
                case "Cont":
                    valstr = dmmData.Value;
                    ValueMode valmode;
                    this.GetValueStr(valstr, out valmode);
                    // Same OPEN handling as in measure mode: no unit, and the table minimum as the
                    // value.
                    if (valmode == ValueMode.POL)
                    {
                        valstr = "OPEN";
                        unit = string.Empty;
                        val = funInf.Min;
                    }
                    else
                        val = this.ConvertValue(ref valstr, funInf.Min, funInf.Max, 5, 0, 0, 2);
                    break;
                case "mA":
                case "LOOP":
                // SIM shares the fixed 3-decimal formatting of mA and LOOP.
                case "SIM":
                    valstr = dmmData.Value;
                    decimals = 3;
                    val = this.ConvertValue(ref valstr, funInf.Min, funInf.Max, 5, 0, 0, decimals);
                    break;
                case "Freq":
                case "PULS":
                    valstr = dmmData.Value;
                    parsed = double.TryParse(valstr, out val);
                    if (parsed)
                    {
                        // Freq and PULS read the last character of Range in the same way as mV,
                        // with the same exceptions for an empty Range or a non-digit last
                        // character.
                        var rangeStr = dmmData.Range.Last().ToString();
                        var range = Convert.ToInt32(rangeStr);
                        // For example, range digit 0 gives 2 decimals, 1 gives 1, and any other
                        // digit gives 0. If the value does not parse, the range is not read and
                        // decimals stays 0.
                        if (range == 0)
                            decimals = 2;
                        else if (range == 1)
                            decimals = 1;
                        else
                            decimals = 0;
                    }
                    val = this.ConvertValue(ref valstr, funInf.Min, funInf.Max, 5, 0, 0, decimals);
                    break;
            }

            // The same eight fields are filled as in the measure path, with Time again taken from
            // the local clock.
            displayData.Mode = mode;

            displayData.Fun = funstr;
            displayData.Time = DateTime.Now;
            displayData.FunctionInf = funInf;
            displayData.ValStr = valstr;
            displayData.Value = val;
            displayData.Unit = unit;
            displayData.Flags = flags;
            // false is returned only for a function missing from CurrFunInfos; every other path
            // ends here with true.
            return true;
        }
    }
}
