/*
 * Drives a USB serial instrument that can measure or source values, by queuing one-shot text
 * commands that set up a function and by running a polling loop that tracks the instrument's
 * current mode. A CommandPump hands each queued command to nextCommand, which writes it to the
 * port with a trailing newline. Replies arrive through ExPort_DataReceivedEvent, are split into
 * lines, and are routed by DecodeFrame according to CurrentCmd, the command last dispatched. Every
 * queue reset in this class is followed by initCommands, which puts the FUNC? query back into the
 * loop. When a FUNC? reply shows a new mode or function, the queue is rebuilt and the mode's
 * polling commands are added. An END pseudo-command closes each cycle, so the collected DmmData
 * can be turned into DisplayData and reported through UpdateData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO.Ports;
using System.Text.RegularExpressions;
using XP;
using static XP.Pump;
using XP.Misc;
using XP.Command;
using XP.Win;

namespace Work {
    /// <summary>
    /// Derived classes plug in through the virtual hooks. TakeMeasureCommands and
    /// TakeSourceCommands add polling commands, DecodeMeasure and DecodeSource parse replies, and
    /// TakeMeasurreDisplayData and TakeSourceDisplayData build display data. The base versions
    /// queue only READ? and END, keep raw reply text, and report every cycle as updated.
    /// </summary>
    public class Dmm : Device {
        #region Constants
        /// <summary>
        /// Together with USB_PID, this is passed to the ExSerialPort constructor. Open then picks
        /// one of the ports that ExPort.Enumerate returns.
        /// </summary>
        public const uint USB_VID = 6790;
        public const uint USB_PID = 29987;

        /// <summary>
        /// These are the two values DecodeFrame stores in CurrDmmData.Mode, chosen by the first
        /// field of the FUNC? reply. nextCommand and DecodeFrame compare Mode against them to
        /// choose measure or source handling.
        /// </summary>
        public const string Source_Str = "Source";
        public const string Measure_Str = "Measure";

        /// <summary>
        /// DecodeFrame recognises the reply to this query by checking whether the current command
        /// text contains it. It then splits the reply on commas into DmmInfo.
        /// </summary>
        public const string CMD_IDN_Q = "*IDN?";

        // Measure
        public const string CMD_CONF = "CONF:";
        /// <summary>
        /// The {0} takes a function token, as CmdMeasureRes and CmdMeasureRTD use it; for example
        /// RES_STR gives CONF:RES.
        /// </summary>
        public const string CMD_CONF_P = "CONF:{0}";
        public const string CMD_CONF_Q = "CONF?";
        /// <summary>
        /// TakeMeasureCommands adds this to the measure polling loop, and DecodeMeasure keeps the
        /// raw reply as the reading.
        /// </summary>
        public const string CMD_READ_Q = "READ?";
        /// <summary>
        /// This is the only entry of loopCommands, so initCommands re-adds it as a looping query
        /// after every queue reset. Its reply carries a numeric mode flag and the active function
        /// name.
        /// </summary>
        public const string CMD_FUNC_Q = "FUNC?";
        // Source
        public const string CMD_SOURCE_VALUE_Q = "SOUR:";

        // mV
        public const string CMD_MV = "mV";
        public const string MV_STR = "mV";
        public const string CMD_MV_RANGE_Q = "SOUR:MILL:RANG?";
        // V
        public const string CMD_V = "V";
        public const string V_STR = "V";

        // mA
        public const string CMD_MA = "mA";
        public const string MA_STR = "mA";
        public const string CMD_SIM = "SIM";
        public const string SIM_STR = "SIM";
        public const string CMD_LOOP = "LOOP";
        public const string LOOP_STR = "LOOP";
        public const string CMD_CURR = "CURR";
        public const string CURR_STR = "CURR";
        // Freq
        public const string CMD_FREQ = "Freq";
        public const string FREQ_STR = "Freq";
        public const string CMD_FREQ_RANGE_Q = "SOUR:FREQ:RANG?";
        // Ohm
        public const string CMD_RES = "CONF:RES";
        public const string CMD_TRES = "CONF:TRES";
        public const string CMD_FRES = "CONF:FRES";
        /// <summary>
        /// DecodeFrame also stores RES_STR as the function name for every resistance function it
        /// recognises, and keeps the wire variant separately in CurrDmmData.Res.Type.
        /// </summary>
        public const string RES_STR = "RES";
        public const string TRES_STR = "TRES";
        public const string FRES_STR = "FRES";

        /// <summary>
        /// DecodeFrame compares a source-mode function name against R_STR. The R2 to R4 forms are
        /// caught in either mode by the R-plus-digits pattern instead.
        /// </summary>
        public const string CMD_R = "R";
        public const string R_STR = "R";
        public const string CMD_R2 = "R2";
        public const string R2_STR = "R2";
        public const string CMD_R3 = "R3";
        public const string R3_STR = "R3";
        public const string CMD_R4 = "R4";
        public const string R4_STR = "R4";

        public const string CMD_SOUR_RES_RANG_Q = "SOUR:RES:RANG?";

        // TC
        public const string CMD_TC = "TC";
        public const string TC_STR = "TC";
        public const string CMD_TC_TYPE = "CONF:TC:TYPE";
        /// <summary>
        /// Each _P form is a format string whose {0} receives the argument of the matching Cmd
        /// method; CmdMeasureTC uses it this way for the type and the unit.
        /// </summary>
        public const string CMD_TC_TYPE_P = "CONF:TC:TYPE {0}";
        public const string CMD_TC_TYPE_Q = "CONF:TC:TYPE?";
        public const string CMD_TC_TEMP = "CONF:TC:VAL:TEMP";
        public const string CMD_TC_TEMP_Q = "CONF:TC:VAL:TEMP?";
        public const string CMD_TC_COLD = "CONF:TC:VAL:COLD";
        public const string CMD_TC_COLD_P = "CONF:TC:VAL:COLD {0}";
        public const string CMD_TC_COLD_Q = "CONF:TC:VAL:COLD?";
        public const string CMD_TC_VOLT = "CONF:TC:VAL:VOLT";
        public const string CMD_TC_VOLT_Q = "CONF:TC:VAL:VOLT?";
        public const string CMD_TC_UNIT = "CONF:TC:UNIT";
        public const string CMD_TC_UNIT_P = "CONF:TC:UNIT {0}";
        public const string CMD_TC_UNIT_Q = "CONF:TC:UNIT?";

        public const string CMD_TC_SRC_TYPE = "SOUR:TC:TYPE";
        public const string CMD_TC_SRC_TYPE_P = "SOUR:TC:TYPE {0}";
        public const string CMD_TC_SRC_TYPE_Q = "SOUR:TC:TYPE?";
        public const string CMD_TC_SRC_TEMP = "SOUR:TC:VAL:TEMP";
        public const string CMD_TC_SRC_TEMP_Q = "SOUR:TC:VAL:TEMP?";
        public const string CMD_TC_SRC_COLD = "SOUR:TC:VAL:COLD";
        public const string CMD_TC_SRC_COLD_P = "SOUR:TC:VAL:COLD {0}";
        public const string CMD_TC_SRC_COLD_Q = "SOUR:TC:VAL:COLD?";
        public const string CMD_TC_SRC_VOLT = "SOUR:TC:VAL:VOLT";
        public const string CMD_TC_SRC_VOLT_Q = "SOUR:TC:VAL:VOLT?";
        public const string CMD_TC_SRC_UNIT = "SOUR:TC:UNIT";
        public const string CMD_TC_SRC_UNIT_P = "SOUR:TC:UNIT {0}";
        public const string CMD_TC_SRC_UNIT_Q = "SOUR:TC:UNIT?";

        // RTD
        public const string CMD_RTD = "RTD";
        public const string RTD_STR = "RTD";
        public const string CMD_RTD_TYPE = "CONF:RTD:TYPE";
        public const string CMD_RTD_TYPE_P = "CONF:RTD:TYPE {0}";
        public const string CMD_RTD_TYPE_Q = "CONF:RTD:TYPE?";
        public const string CMD_RTD_RES = "CONF:RTD:VAL:RES";
        public const string CMD_RTD_RES_Q = "CONF:RTD:VAL:RES?";
        public const string CMD_RTD_TEMP = "CONF:RTD:VAL:TEMP";
        public const string CMD_RTD_TEMP_Q = "CONF:RTD:VAL:TEMP?";
        public const string CMD_RTD_UNIT = "CONF:RTD:UNIT";
        public const string CMD_RTD_UNIT_Q = "CONF:RTD:UNIT?";

        public const string CMD_RTD_SRC_TYPE = "SOUR:RTD:TYPE";
        public const string CMD_RTD_SRC_TYPE_P = "SOUR:RTD:TYPE {0}";
        public const string CMD_RTD_SRC_TYPE_Q = "SOUR:RTD:TYPE?";
        public const string CMD_RTD_SRC_RES = "SOUR:RTD:VAL:RES";
        public const string CMD_RTD_SRC_RES_Q = "SOUR:RTD:VAL:RES?";
        public const string CMD_RTD_SRC_TEMP = "SOUR:RTD:VAL:TEMP";
        public const string CMD_RTD_SRC_TEMP_Q = "SOUR:RTD:VAL:TEMP?";
        public const string CMD_RTD_SRC_UNIT = "SOUR:RTD:UNIT";
        public const string CMD_RTD_SRC_UNIT_Q = "SOUR:RTD:UNIT?";

        // TRTD
        public const string CMD_TRTD = "TRTD";
        public const string TRTD_STR = "TRTD";
        public const string CMD_TRTD_TYPE = "CONF:TRTD:TYPE";
        public const string CMD_TRTD_TYPE_P = "CONF:TRTD:TYPE {0}";
        public const string CMD_TRTD_TYPE_Q = "CONF:TRTD:TYPE?";
        public const string CMD_TRTD_RES = "CONF:TRTD:VAL:RES";
        public const string CMD_TRTD_RES_Q = "CONF:TRTD:VAL:RES?";
        public const string CMD_TRTD_TEMP = "CONF:TRTD:VAL:TEMP";
        public const string CMD_TRTD_TEMP_Q = "CONF:TRTD:VAL:TEMP?";
        public const string CMD_TRTD_UNIT = "CONF:TRTD:UNIT";
        public const string CMD_TRTD_UNIT_Q = "CONF:TRTD:UNIT?";

        public const string CMD_TRTD_SRC_TYPE = "SOUR:TRTD:TYPE";
        public const string CMD_TRTD_SRC_TYPE_P = "SOUR:TRTD:TYPE {0}";
        public const string CMD_TRTD_SRC_TYPE_Q = "SOUR:TRTD:TYPE?";
        public const string CMD_TRTD_SRC_RES = "SOUR:TRTD:VAL:RES";
        public const string CMD_TRTD_SRC_RES_Q = "SOUR:TRTD:VAL:RES?";
        public const string CMD_TRTD_SRC_TEMP = "SOUR:TRTD:VAL:TEMP";
        public const string CMD_TRTD_SRC_TEMP_Q = "SOUR:TRTD:VAL:TEMP?";
        public const string CMD_TRTD_SRC_UNIT = "SOUR:TRTD:UNIT";
        public const string CMD_TRTD_SRC_UNIT_Q = "SOUR:TRTD:UNIT?";

        // FRTD
        public const string CMD_FRTD = "FRTD";
        public const string FRTD_STR = "FRTD";
        public const string CMD_FRTD_TYPE = "CONF:FRTD:TYPE";
        public const string CMD_FRTD_TYPE_P = "CONF:FRTD:TYPE {0}";
        public const string CMD_FRTD_TYPE_Q = "CONF:FRTD:TYPE?";
        public const string CMD_FRTD_RES = "CONF:FRTD:VAL:RES";
        public const string CMD_FRTD_RES_Q = "CONF:FRTD:VAL:RES?";
        public const string CMD_FRTD_TEMP = "CONF:FRTD:VAL:TEMP";
        public const string CMD_FRTD_TEMP_Q = "CONF:FRTD:VAL:TEMP?";
        public const string CMD_FRTD_UNIT = "CONF:FRTD:UNIT";
        public const string CMD_FRTD_UNIT_Q = "CONF:FRTD:UNIT?";

        public const string CMD_FRTD_SRC_TYPE = "SOUR:FRTD:TYPE";
        public const string CMD_FRTD_SRC_TYPE_P = "SOUR:FRTD:TYPE {0}";
        public const string CMD_FRTD_SRC_TYPE_Q = "SOUR:FRTD:TYPE?";
        public const string CMD_FRTD_SRC_RES = "SOUR:FRTD:VAL:RES";
        public const string CMD_FRTD_SRC_RES_Q = "SOUR:FRTD:VAL:RES?";
        public const string CMD_FRTD_SRC_TEMP = "SOUR:FRTD:VAL:TEMP";
        public const string CMD_FRTD_SRC_TEMP_Q = "SOUR:FRTD:VAL:TEMP?";
        public const string CMD_FRTD_SRC_UNIT = "SOUR:FRTD:UNIT";
        public const string CMD_FRTD_SRC_UNIT_Q = "SOUR:FRTD:UNIT?";

        // Continuity
        public const string CMD_CONT = "Cont";
        public const string CONT_STR = "Cont";

        public const string CMD_SOURCE = "SOUR:";
        public const string CMD_RANGE  = "SOUR:";

        public const string CMD_SOURCE_VALUE = "SOUR:";
        public const string CMD_SOUR_MILL_VAL_Q = "SOUR:MILL?";
        public const string CMD_SOUR_VOLT_VAL_Q = "SOUR:VOLT?";
        public const string CMD_SOUR_RES_VAL_Q = "SOUR:RES?";
        public const string CMD_SOUR_TC_VAL_Q = "SOUR:TC:VAL?";
        public const string CMD_SOUR_MA_VAL_Q = "SOUR:CURR?";
        public const string CMD_SOUR_SIM_VAL_Q = "SOUR:SIM?";
        public const string CMD_SOUR_FREQ_VAL_Q = "SOUR:FREQ?";
        public const string CMD_SOUR_PULS_VAL_Q = "SOUR:PULS?";
        /// <summary>
        /// CmdSourceRampQ sends this query, and DecodeSource matches the current command against it
        /// so the reply is stored as the ramp mode.
        /// </summary>
        public const string CMD_SOUR_RAMP_Q = "SOUR:RAMP?";

        // Pulse
        public const string CMD_PULS = "PULS";
        public const string PULS_STR = "PULS";
        public const string CMD_PULS_RANGE_Q = "SOUR:PULS:RANG?";

        public const string CMD_SOUR_MA_RANG_Q = "SOUR:CURR:RANG?";

        /// <summary>
        /// This is never written to the port. nextCommand treats a command with exactly this text
        /// as the end of a polling cycle and acknowledges it itself.
        /// </summary>
        public const string CMD_END = "END";

        /// <summary>
        /// ConvertValue shows OL when a parsed reading is above max and -OL when it is below min.
        /// </summary>
        public const string POL_STR = "OL";
        public const string NOL_STR = "-OL";

        /// <summary>
        /// r is passed through Misc.Bound with 0 and 1 before it is appended, so r = 1 sends
        /// SOUR:MILL:RANGe RANGE1. Like the other setters here, it is added with PoolMode.Once and
        /// not with the Loop mode that the polling queries use.
        /// </summary>
        public void CmdSourceMillRange(int r = 0) {
            int range = Misc.Bound(0, r, 1);
            string cmd = "SOUR:MILL:RANGe RANGE" + range.ToString();

            commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(cmd), false, 500),
                            CommandPump.PoolMode.Once);
        }
        public void CmdMeasureMill() {
            string cmd = string.Format("CONF:MILL");

            commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(cmd), false, 500),
                            CommandPump.PoolMode.Once);
        }
        /// <summary>
        /// string.Format uses the current culture here, so the decimal separator sent follows the
        /// machine's locale. The same applies to every setter that formats a double.
        /// </summary>
        public void CmdSourceMil(double value = 0) {
            string cmd = string.Format("SOUR:MILL {0}", value);

            commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(cmd), false, 500),
                            CommandPump.PoolMode.Once);
        }

        public void CmdMeasureVolt() {
            string cmd = string.Format("CONF:VOLT");

            commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(cmd), false, 500),
                            CommandPump.PoolMode.Once);
        }
        public void CmdSourceVolt(double value = 0) {
            string cmd = string.Format("SOUR:VOLT {0}", value);

            commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(cmd), false, 500),
                            CommandPump.PoolMode.Once);
        }

        /// <summary>
        /// The wire count maps to a function token: 2 gives RES, 3 gives TRES, and any other value
        /// gives FRES. For example, wire = 3 sends CONF:TRES, and wire = 0 sends CONF:FRES.
        /// </summary>
        public void CmdMeasureRes(int wire = 2) {
            string cmd;
            if (wire == 2)
                cmd = RES_STR;
            else if (wire == 3)
                cmd = TRES_STR;
            else cmd = FRES_STR;
            cmd = string.Format(CMD_CONF_P, cmd);
            commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(cmd),
                                        false, 500),
                            CommandPump.PoolMode.Once);
        }
        public void CmdSourceRes(double value = 0) {
            string cmd = string.Format("SOUR:RES {0}", value);

            commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(cmd), false, 500),
                            CommandPump.PoolMode.Once);
        }

        /// <summary>
        /// Sends the thermocouple type and then the unit as two separate configuration commands,
        /// each followed by Misc.Delay.
        /// </summary>
        public void CmdMeasureTC(string type, string unit) {
            string cmd;
            cmd = string.Format(CMD_TC_TYPE_P, type);
            commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(cmd), false, 500),
                            CommandPump.PoolMode.Once);
            Misc.Delay(300); // 300ms

            cmd = string.Format(CMD_TC_UNIT_P, unit);
            commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(cmd), false, 500),
                            CommandPump.PoolMode.Once);
            Misc.Delay(300); // 300ms
        }
        /// <summary>
        /// Queues four source settings in a fixed order: type, unit, COLD value, then temperature,
        /// so the temperature is set last. Unlike the RTD methods, it queues them back to back with
        /// no Misc.Delay between them.
        /// </summary>
        public void CmdSourceTC(string type, string unit, double temp, double cold) {
            string cmd;
            cmd = string.Format(CMD_TC_SRC_TYPE_P, type);
            commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(cmd), false, 500),
                            CommandPump.PoolMode.Once);

            cmd = string.Format(CMD_TC_SRC_UNIT_P, unit);
            commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(cmd), false, 500),
                            CommandPump.PoolMode.Once);

            cmd = string.Format(CMD_TC_SRC_COLD_P, cold);
            commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(cmd), false, 500),
                            CommandPump.PoolMode.Once);
            cmd = string.Format("SOUR:TC:VAL:TEMP {0}", temp);
            commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(cmd), false, 500),
                            CommandPump.PoolMode.Once);
        }

        /// <summary>
        /// wire is the function token itself, not a number. For wire = TRTD the three commands are
        /// CONF:TRTD, then CONF:TRTD:TYPE with the type, then CONF:TRTD:UNIT with the unit, each
        /// followed by Misc.Delay.
        /// </summary>
        public void CmdMeasureRTD(string wire, string type, string unit) {
            string cmd;
            cmd = string.Format(CMD_CONF_P, wire);
            commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(cmd), false, 500),
                            CommandPump.PoolMode.Once);
            Misc.Delay(300); // 300ms

            cmd = string.Format("CONF:{0}:TYPE {1}", wire, type);
            commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(cmd), false, 500),
                            CommandPump.PoolMode.Once);
            Misc.Delay(300); // 300ms

            cmd = string.Format("CONF:{0}:UNIT {1}", wire, unit);
            commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(cmd), false, 500),
                            CommandPump.PoolMode.Once);
            Misc.Delay(300); // 300ms
        }
        /// <summary>
        /// Follows the same pattern as CmdMeasureRTD under SOUR, with a fourth step that sets the
        /// temperature last. For example, wire = RTD and temp = 100 ends with SOUR:RTD:VAL:TEMP
        /// 100.
        /// </summary>
        public void CmdSourceRTD(string wire, string type, string unit, double temp) {
            string cmd;
            cmd = string.Format("SOUR:{0}", wire);
            commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(cmd), false, 500),
                            CommandPump.PoolMode.Once);
            Misc.Delay(300); // 300ms

            cmd = string.Format("SOUR:{0}:TYPE {1}", wire, type);
            commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(cmd), false, 500),
                            CommandPump.PoolMode.Once);
            Misc.Delay(300); // 300ms

            cmd = string.Format("SOUR:{0}:UNIT {1}", wire, unit);
            commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(cmd), false, 500),
                            CommandPump.PoolMode.Once);
            Misc.Delay(300); // 300ms

            cmd = string.Format("SOUR:{0}:VAL:TEMP {1}", wire, temp);
            commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(cmd), false, 500),
                            CommandPump.PoolMode.Once);
            Misc.Delay(300); // 300ms
        }

        public void CmdMeasureContinuity() {
            string cmd = "CONF:CONT";

            commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(cmd), false, 500),
                            CommandPump.PoolMode.Once);
        }

        public void CmdMeasuremA() {
            string cmd = string.Format("CONF:CURR");

            commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(cmd), false, 500),
                            CommandPump.PoolMode.Once);
        }
        public void CmdSourcemA(double value = 0) {
            string cmd = string.Format("SOUR:CURR {0}", value);

            commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(cmd), false, 500),
                            CommandPump.PoolMode.Once);
        }

        public void CmdMeasureLoop() {
            string cmd = string.Format("CONF:LOOP");

            commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(cmd), false, 500),
                            CommandPump.PoolMode.Once);
        }
        public void CmdSourceSIM(double value = 0) {
            string cmd = string.Format("SOUR:SIM {0}", value);

            commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(cmd), false, 500),
                            CommandPump.PoolMode.Once);
        }

        public void CmdMeasureFreq() {
            string cmd = string.Format("CONF:FREQ");

            commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(cmd), false, 500),
                            CommandPump.PoolMode.Once);
        }
        /// <summary>
        /// Selects the frequency source function first, then a range derived from value, then the
        /// value itself, with Misc.Delay after each step.
        /// </summary>
        public void CmdSourceFreq(double value = 0) {
            string cmd;
            cmd = string.Format("SOUR:FREQ");
            commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(cmd), false, 500),
                            CommandPump.PoolMode.Once);
            Misc.Delay(300); // 300ms

            // Range bands are: up to 200 gives 0, up to 2000 gives 1, and up to 20000 gives 2. For
            // value = 1500 the command is SOUR:FREQ:RANGe RANGE1. A value above 20000 matches no
            // branch and keeps the initial 0.
            var range = 0;
            if (value <= 200) range = 0;
            else if (value <= 2000) range = 1;
            else if (value <= 20000) range = 2;
            cmd = string.Format("SOUR:FREQ:RANGe RANGE{0}", range);
            commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(cmd), false, 500),
                            CommandPump.PoolMode.Once);
            Misc.Delay(300); // 300ms

            cmd = string.Format("SOUR:FREQ {0}", value);
            commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(cmd), false, 500),
                            CommandPump.PoolMode.Once);
            Misc.Delay(300); // 300ms
        }

        /// <summary>
        /// Each of the four percent commands sends one fixed keyword and takes no argument.
        /// </summary>
        public void CmdSourcePercentMax() {
            string cmd = string.Format("SOUR:PERC:MAX");

            commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(cmd), false, 500),
                            CommandPump.PoolMode.Once);
        }
        public void CmdSourcePercentMin() {
            string cmd = string.Format("SOUR:PERC:MIN");

            commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(cmd), false, 500),
                            CommandPump.PoolMode.Once);
        }
        public void CmdSourcePercentInc() {
            string cmd = string.Format("SOUR:PERC:INC");

            commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(cmd), false, 500),
                            CommandPump.PoolMode.Once);
        }
        public void CmdSourcePercentDec() {
            string cmd = string.Format("SOUR:PERC:DEC");

            commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(cmd), false, 500),
                            CommandPump.PoolMode.Once);
        }
        /// <summary>
        /// The three ramp commands differ only in the keyword after SOURce:RAMP.
        /// </summary>
        public void CmdSourceRampSingle() {
            string cmd = string.Format("SOURce:RAMP SINGLE");

            commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(cmd), false, 500),
                            CommandPump.PoolMode.Once);
        }
        public void CmdSourceRampDouble() {
            string cmd = string.Format("SOURce:RAMP DOUBLE");

            commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(cmd), false, 500),
                            CommandPump.PoolMode.Once);
        }
        public void CmdSourceRampStep() {
            string cmd = string.Format("SOURce:RAMP STEP");

            commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(cmd), false, 500),
                            CommandPump.PoolMode.Once);
        }

        public void CmdSourceEsc() {
            string cmd = string.Format("SYST:ESC");

            commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(cmd), false, 500),
                            CommandPump.PoolMode.Once);
        }
        /// <summary>
        /// Unlike the setters, this query is built with true as the second Command argument, the
        /// same flag that initCommands and the polling queries use. DecodeSource stores the reply
        /// in CurrDmmData.RampMode while Mode is Source.
        /// </summary>
        public void CmdSourceRampQ() {
            string cmd = string.Format(CMD_SOUR_RAMP_Q);

            commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(cmd), true, 500),
                            CommandPump.PoolMode.Once);
        }

        public void CmdSourcePulse(double value = 0) {
            string cmd;
            cmd = string.Format("SOUR:PULS");
            commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(cmd), false, 500),
                            CommandPump.PoolMode.Once);
            Misc.Delay(300); // 300ms

            // Uses the same banding as CmdSourceFreq, but at 100, 1000 and 10000. For example,
            // value = 500 selects RANGE1, and a value above 10000 keeps the initial 0.
            var range = 0;
            if (value <= 100) range = 0;
            else if (value <= 1000) range = 1;
            else if (value <= 10000) range = 2;
            cmd = string.Format("SOUR:PULS:RANGe RANGE{0}", range);
            commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(cmd), false, 500),
                            CommandPump.PoolMode.Once);
            Misc.Delay(300); // 300ms

            cmd = string.Format("SOUR:PULS {0}", value);
            commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(cmd), false, 500),
                            CommandPump.PoolMode.Once);
            Misc.Delay(300); // 300ms
        }
        #endregion

        #region Events
        /// <summary>
        /// ExPort_ArrivalEvent and ExPort_RemoveEvent re-raise these from the port's own events,
        /// with this Dmm as sender.
        /// </summary>
        public event EventHandler ArrivalEvent;
        public event EventHandler RemoveEvent;
        #endregion

        #region Types

        #region FunctionInfo
        /// <summary>
        /// Describes one function of a model: its name as the tables list it, a display unit and
        /// text, a command segment, and a Min and Max range.
        /// </summary>
        public class FunctionInfo {
            public string Name { get; set; }
            public string Unit { get; set; }
            public string Text { get; set; }
            public string CmdSeg { get; set; }
            public double Min { get; set; }
            public double Max { get; set; }

            public FunctionInfo(string name = "", string unit = "", 
                string text = "", string cmdSeg = "", double min = 0, double max = 0) {
                Name = name; Unit = unit;
                Text = text; CmdSeg = cmdSeg;
                Min = min; Max = max;
            }

            /// <summary>
            /// Searches the list in order for an exact, case-sensitive Name match. It returns the
            /// first match, or null when nothing matches or the list is empty. A name listed twice,
            /// like Cont in FunInfos_UT725, always resolves to its first entry.
            /// </summary>
            public static FunctionInfo Find(string name, List<FunctionInfo> list) {
                FunctionInfo r = null;
                foreach (var f in list) {
                    if (f.Name == name) {
                        r = f;
                        break;
                    }
                }
                return r;
            }
        }
        #endregion

        #region DisplayData
        /// <summary>
        /// Holds one cycle's display result. nextCommand resets it at every END before the display
        /// hook fills it again.
        /// </summary>
        public class DisplayData {
            public string Mode { get; set; }
            public string Fun { get; set; }
            public DateTime Time { get; set; }
            public string ValStr { get; set; }
            public string Unit { get; set; }
            public double Value { get; set; }
            public List<string> Flags { get; set; } = new List<string>();
            public FunctionInfo FunctionInf { get; set; }

            /// <summary>
            /// Clears every field except Time, which keeps its last value. Flags is cleared in
            /// place, so any reference a listener kept to the list now sees it empty.
            /// </summary>
            public void Reset() {
                Mode = string.Empty;
                Fun = string.Empty;
                ValStr = string.Empty;
                Unit = string.Empty;
                Value = 0;
                Flags.Clear();
                FunctionInf = null;
            }
        }
        #endregion

        #region DmmInfo
        /// <summary>
        /// DecodeFrame fills this from the comma-separated *IDN? reply, in the field order vendor,
        /// model, serial number, firmware version.
        /// </summary>
        public class DmmInfo {
            public string Vendor { get; set; }
            public string Model { get; set; }
            public string SN { get; set; }
            public string FirmwareVer { get; set; }
        }
        #endregion

        #region ValueMode
        /// <summary>
        /// GetValueMode only ever returns Normal or POL. NOL is set only inside ConvertValue, when
        /// a parsed reading is below min.
        /// </summary>
        public enum ValueMode {
            Normal = 0,
            NOL = 1,
            POL = 2,
        }
        #endregion
        #endregion

        #region Properties

        #region Options and Info
        /// <summary>
        /// This is static, so every Dmm instance shares one DmmOptions object.
        /// </summary>
        public static DmmOptions Options { get; set; } = new DmmOptions();
        public DmmInfo Info { get; set; } = new DmmInfo();
        #endregion

        #region Device
        /// <summary>
        /// Created once in the constructor and kept for the object's lifetime. Each Open call
        /// reconfigures its Port.
        /// </summary>
        public ExSerialPort ExPort { get; }
        #endregion

        #region Func Infos
        /// <summary>
        /// Per-model function tables. Entries whose Min equals Max, such as Cont, are the case in
        /// which ConvertValue skips its range check.
        /// </summary>
        protected List<FunctionInfo> FunInfos_UT714 { get; } = new List<FunctionInfo> {
            new FunctionInfo("mV", "mV", "mV", "MILL", 0, 1000),
            new FunctionInfo("V", "V", "V", "VOLT", 0, 30),
            new FunctionInfo("R", "Ω", "RES", "", 0, 4000),
            new FunctionInfo("R2", "Ω", "RES", "", 0, 5000),
            new FunctionInfo("R3", "Ω", "RES", "", 0, 5000),
            new FunctionInfo("R4", "Ω", "RES", "", 0, 5000),
            new FunctionInfo("TC", "℃", "TC", "", 0, 1799),
            new FunctionInfo("RTD", "℃", "RTD", "", -200, 850),
            new FunctionInfo("TRTD", "℃", "TRTD", "", -200, 850),
            new FunctionInfo("FRTD", "℃", "FRTD", "", -200, 850),
            new FunctionInfo("Cont", "Ω", "Cont", "", 0, 0),
        };
        protected List<FunctionInfo> FunInfos_UT715 { get; } = new List<FunctionInfo> {
            new FunctionInfo("mV", "mV", "mV", "MILL", 0, 1000),
            new FunctionInfo("V", "V", "V", "VOLT", 0, 30),
            new FunctionInfo("mA", "mA", "mA", "mA", 0, 20),
            new FunctionInfo("SIM", "mA", "SIM", "SIM", 0, 20),
            new FunctionInfo("LOOP", "mA", "LOOP", "mA", 0, 20),
            new FunctionInfo("Freq", "Hz", "Freq", "Freq", 0, 100000),
            new FunctionInfo("Cont", "Ω", "Cont", "", 0, 0),
            new FunctionInfo("PULS", "Hz", "PULS", "", 0, 10000),
        };
        protected List<FunctionInfo> FunInfos_UT725 { get; } = new List<FunctionInfo> {
            new FunctionInfo("mV", "mV", "mV", "MILL", 0, 1000),
            new FunctionInfo("V", "V", "V", "VOLT", 0, 30),

            new FunctionInfo("R", "Ω", "RES", "", 0, 4000),
            new FunctionInfo("R2", "Ω", "RES", "", 0, 5000),
            new FunctionInfo("R3", "Ω", "RES", "", 0, 5000),
            new FunctionInfo("R4", "Ω", "RES", "", 0, 5000),

            new FunctionInfo("TC", "℃", "TC", "", 0, 1799),
            new FunctionInfo("RTD", "℃", "RTD", "", -200, 850),
            new FunctionInfo("TRTD", "℃", "TRTD", "", -200, 850),
            new FunctionInfo("FRTD", "℃", "FRTD", "", -200, 850),
            new FunctionInfo("Cont", "Ω", "Cont", "", 0, 0),

            new FunctionInfo("mA", "mA", "mA", "mA", 0, 20),
            new FunctionInfo("SIM", "mA", "SIM", "SIM", 0, 20),
            new FunctionInfo("LOOP", "mA", "LOOP", "mA", 0, 20),

            new FunctionInfo("Freq", "Hz", "Freq", "Freq", 0, 100000),
            new FunctionInfo("Cont", "Ω", "Cont", "", 0, 0),
            new FunctionInfo("PULS", "Hz", "PULS", "", 0, 10000),
        };
        /// <summary>
        /// Starts as null, and nothing in this class assigns it. The setter is protected, so a
        /// derived class chooses which table is active.
        /// </summary>
        public List<FunctionInfo> CurrFunInfos { get; protected set; } = null;
        #endregion

        #region Command
        /// <summary>
        /// nextCommand sets this before each command is written. DecodeFrame, DecodeMeasure and
        /// DecodeSource read it to decide which query an incoming reply answers. It is null until
        /// the first command is dispatched.
        /// </summary>
        public XP.Command.Command CurrentCmd { get; private set; }
        /// <summary>
        /// initCommands re-adds each entry as a looping query whenever the queue is rebuilt.
        /// </summary>
        private string[] loopCommands = new string[] { CMD_FUNC_Q }; // add device command to this
        #endregion
        #endregion

        #region Fields
        // Private Fields
        private string recBuff;

        // Protected Fields
        protected CommandPump commandPump = null;
        /// <summary>
        /// Collects the state decoded from replies: mode, function, resistance type, last reading
        /// and ramp mode. It is cleared on Open, on an ERR reply, and whenever the FUNC? reply
        /// reports a change.
        /// </summary>
        protected DmmData CurrDmmData = new DmmData();
        /// <summary>
        /// This object is reused across cycles and never replaced. nextCommand resets it before
        /// each END hook fills it.
        /// </summary>
        protected DisplayData CurrDisplayData = new DisplayData();

        // Public Fields
        public string IDN { get; private set; } 
        #endregion

        #region Events
        /// <summary>
        /// nextCommand raises this at each END whose display hook returns true, passing CurrDmmData
        /// and CurrDisplayData.
        /// </summary>
        public event EventHandler UpdateData;
        /// <summary>
        /// The handler receives the enumerated devices and sets index to the one to open. index
        /// starts at 0, and Open fails if the handler leaves it outside the array.
        /// </summary>
        public delegate void ChooseItemEventHandler(System.Array items, ref int index);
        public event ChooseItemEventHandler ChooseDeviceEvent;
        #endregion

        #region Constructors/Destructor
        /// <summary>
        /// Wires the pump's dispatch callback and all port events up front. No port is chosen or
        /// opened until Open runs.
        /// </summary>
        public Dmm() {
            commandPump = new CommandPump(30);
            commandPump.NextCommandEvent += new CommandPump.CommandEventHandler(nextCommand);

            ExPort = new ExSerialPort(USB_VID, USB_PID);
            ExPort.Opened += new EventHandler(ExPort_Opened);
            ExPort.Closed += new EventHandler(ExPort_Closed);
            ExPort.ArrivalEvent += new EventHandler(ExPort_ArrivalEvent);
            ExPort.RemoveEvent += new EventHandler(ExPort_RemoveEvent);
            ExPort.DataReceivedEvent += new EventHandler(ExPort_DataReceivedEvent);
        }
        /// <summary>
        /// Calls Close, which returns at once if the state is already Closed.
        /// </summary>
        ~Dmm() {
            Close();
        }

        #endregion

        #region Event Handlers
        /// <summary>
        /// Seeds a freshly reset queue: every loopCommands entry as a looping query, then *IDN?
        /// once, so the identity is read again after each reset. Open, an ERR reply and a mode or
        /// function change each call this right after commandPump.Reset.
        /// </summary>
        private void initCommands() {
            foreach (var cmd in loopCommands) {
                commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(cmd), true, 500), 
                    CommandPump.PoolMode.Loop);
            }

            commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(CMD_IDN_Q), true, 500),
                CommandPump.PoolMode.Once);
        }
        /// <summary>
        /// Returns false without touching the port unless the state is Closed and at least one
        /// device is found.
        /// </summary>
        public override bool Open() {
            if (State != _State.Closed) return false;
            CurrDmmData.Reset();

            List<DeviceInfo> devices = ExPort.Enumerate();
            if (devices.Count == 0) {
                return false;
            }

            var index = 0;
            // With a single device, or with no ChooseDeviceEvent handler, the first enumerated
            // device is used without asking.
            if (devices.Count > 1 && ChooseDeviceEvent != null) {
                ChooseDeviceEvent(devices.ToArray(), ref index);
                if (index >= devices.Count || index < 0) return false;
            }

            var sp = ExPort.Port;
            sp.PortName = devices[index].Name;
            // The link settings are fixed: 115200 baud, 8 data bits, no parity, one stop bit and
            // no handshake. ReceivedBytesThreshold of 1 lets the SerialPort signal received data
            // as soon as one byte is waiting.
            sp.BaudRate = 115200;
            sp.DataBits = 8;
            sp.StopBits = StopBits.One;
            sp.Parity = Parity.None;
            sp.Handshake = Handshake.None;
            sp.ReadTimeout = 500;
            sp.ReadBufferSize = 4096;
            sp.ReceivedBytesThreshold = 1;
            sp.WriteTimeout = 500;

            if (!ExPort.Open()) return false;
            // The queue is reset and reseeded before the pump starts, so polling begins with the
            // FUNC? and *IDN? queries. If the pump fails to start, the port is closed again and
            // Open returns false.
            commandPump.Reset();
            initCommands();
            if (!commandPump.start()) { ExPort.Close(); return false; }

            if (!base.Open()) return false;
            base.DoOpened(null);
            return true;
        }
        /// <summary>
        /// Does nothing when the state is already Closed. The pump is stopped before the port
        /// closes, because its callback nextCommand writes each dispatched command to that port.
        /// </summary>
        public override void Close() {
            if (State == _State.Closed) return;
            commandPump.stop();

            ExPort.Close();
            base.Close();
            base.DoClosed(null);
        }
        private void ExPort_Closed(object sender, EventArgs e) {
            base.DoClosed(e);
        }
        private void ExPort_Opened(object sender, EventArgs e) {
            base.DoOpened(e);
        }
        /// <summary>
        /// This is the pump callback for each dispatched command. Real commands are written to the
        /// port. Those that do not need a reply are acknowledged at once; the rest stay pending
        /// until ExPort_DataReceivedEvent acknowledges them after a reply line is decoded.
        /// </summary>
        private void nextCommand(XP.Command.Command cmd) {
            CurrentCmd = cmd;
            bool isUpdateResult = false;

            string str = Encoding.Default.GetString(cmd.Content);
            // END is handled locally. The display data is rebuilt from CurrDmmData and the pump is
            // acknowledged straight away, so the cycle ends without waiting for the device.
            if (str == CMD_END) {
                CurrDisplayData.Reset();
                // Any mode other than Measure goes to the source hook, including the empty mode
                // left after a reset.
                if (CurrDmmData.Mode == Measure_Str) 
                    isUpdateResult = TakeMeasurreDisplayData(CurrDmmData, CurrDisplayData);
                else isUpdateResult = TakeSourceDisplayData(CurrDmmData, CurrDisplayData);

                if (isUpdateResult)
                    UpdateData?.Invoke(this, new DmmDataEventArgs(CurrDmmData, CurrDisplayData));
                commandPump.Response(ResponseResult.Success);
            }
            else {
                writeCmd(cmd.Content);
                if (!cmd.NeedRespond)
                    commandPump.Response(ResponseResult.Success);
            }
        }
        /// <summary>
        /// The base hooks build nothing and return true. As a result, UpdateData fires at every END
        /// with reset display data unless a derived class overrides them.
        /// </summary>
        protected virtual bool TakeMeasurreDisplayData(DmmData dmmData, DisplayData displayData) {
            return true;
        }
        protected virtual bool TakeSourceDisplayData(DmmData dmmData, DisplayData displayData) {
            return true;
        }
        /// <summary>
        /// Appends a newline when the command lacks one, so every command sent ends in a newline.
        /// Linq's Last throws on an empty array.
        /// </summary>
        private void writeCmd(byte[] cmd) {
            var buff = cmd;
            if (buff.Last() != (byte)'\n') {
                var list = buff.ToList();
                list.Add((byte)'\n');
                buff = list.ToArray();
            }
            ExPort.Write(buff, buff.Length);
        }
        /// <summary>
        /// Handles one reply line. An ERR reply is checked first; otherwise the line is routed by
        /// the text of CurrentCmd, tested with Contains in the order *IDN?, FUNC?, then anything
        /// else.
        /// </summary>
        private void DecodeFrame(string data) {
            // A reply containing ERR, in any letter case, discards the decoded state and rebuilds
            // the queue from scratch. Polling then resumes with FUNC? and *IDN?.
            if (data.ToUpper().Contains("ERR")) {
                CurrDmmData.Reset();
                commandPump.Reset();
                initCommands();
            }
            else {
                string currStr = Encoding.Default.GetString(CurrentCmd.Content);
                if (currStr.Contains(CMD_IDN_Q)) {
                    IDN = data;
                    // Expects at least four comma-separated fields. Fewer fields make the indexing
                    // below throw, and any extra fields are ignored.
                    var items = data.Split(new char[] { ',' });
                    Info.Vendor = items[0];
                    Info.Model = items[1];
                    Info.SN = items[2];
                    Info.FirmwareVer = items[3];
                }
                else if (currStr.Contains(CMD_FUNC_Q)) {
                    var items = data.Split(new char[] { ',' });
                    // The first field is parsed as an integer: 0 means Measure and any other
                    // number means Source. A non-numeric field makes Convert.ToInt32 throw.
                    var mode = Convert.ToInt32(items[0]) == 0 ? Measure_Str : Source_Str;
                    var func = items[1];
                    var resType = string.Empty;

                    // Names ending in in or out lose that ending through TrimEnd, which strips any
                    // run of the listed characters from the end, not the exact suffix. For
                    // example, 0,R2in gives R2 in Measure mode, and 1,R3out gives R3 in Source
                    // mode.
                    if (func.ToLower().EndsWith("in") || func.ToLower().EndsWith("out")) {
                        func = mode == Measure_Str ? 
                            func.TrimEnd("in".ToArray()) : func.TrimEnd("out".ToArray());

                        // Resistance names collapse to RES, with the original name kept in
                        // resType. A bare R does so only in Source mode, and R followed by digits
                        // does so in either mode through the pattern. In Measure mode a bare R
                        // matches neither test and stays R.
                        if (func == R_STR && mode == Source_Str) {
                            resType = func;
                            func = RES_STR;
                        }
                        else {
                            Regex r = new Regex("^R(\\d{1,})");
                            if (r.IsMatch(func)) {
                                resType = func;
                                func = RES_STR;
                            }
                        }
                    }

                    // A change means a new mode, a new non-resistance function, or a resistance
                    // function whose type differs; for example, R2 arriving while Res.Type is R4
                    // counts as a change. On a change, the queue and data are reset, the new mode
                    // and function are recorded, and the mode's polling commands are added after
                    // those from initCommands.
                    if (mode != CurrDmmData.Mode ||
                        (func != CurrDmmData.Func && func != RES_STR) ||
                        (func == RES_STR && resType != CurrDmmData.Res.Type)) {
                        commandPump.Reset();
                        initCommands();
                        CurrDmmData.Reset();

                        CurrDmmData.Mode = mode;
                        CurrDmmData.Func = func;

                        if (CurrDmmData.Func == RES_STR) {
                            CurrDmmData.Res.Type = resType;
                        }

                        if (CurrDmmData.Mode == Measure_Str) {
                            TakeMeasureCommands();
                        }
                        else {
                            TakeSourceCommands();
                        }
                    }
                }
                else {
                    // Replies to any other command go to the current mode's decoder. While Mode is
                    // still empty after a reset, they are dropped.
                    if (CurrDmmData.Mode == Measure_Str) {
                        DecodeMeasure(data);
                    }
                    else if (CurrDmmData.Mode == Source_Str) {
                        DecodeSource(data);
                    }
                }
            }
        }
        /// <summary>
        /// Keeps the raw READ? reply text as CurrDmmData.Value and ignores replies to other
        /// commands.
        /// </summary>
        protected virtual void DecodeMeasure(string data) {
            var cmd = Encoding.Default.GetString(CurrentCmd.Content);
            if (cmd.Contains(CMD_READ_Q)) {
                CurrDmmData.Value = data;
            }
        }
        /// <summary>
        /// Keeps the raw reply to the ramp query as CurrDmmData.RampMode and ignores the rest.
        /// </summary>
        protected virtual void DecodeSource(string data) {
            var cmd = Encoding.Default.GetString(CurrentCmd.Content);
            if (cmd.Contains(CMD_SOUR_RAMP_Q)) {
                CurrDmmData.RampMode = data;
            }
        }
        /// <summary>
        /// Measure polling adds READ? and then END to the loop, in that order, after the entries
        /// added by initCommands.
        /// </summary>
        protected virtual void TakeMeasureCommands() {
            commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(CMD_READ_Q), true, 500), 
                CommandPump.PoolMode.Loop);
            commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(CMD_END), true, 500),
                CommandPump.PoolMode.Loop);
        }
        /// <summary>
        /// Source polling adds only END, so source cycles rebuild the display from whatever state
        /// is already held.
        /// </summary>
        protected virtual void TakeSourceCommands() {
            commandPump.Add(new XP.Command.Command(Encoding.Default.GetBytes(CMD_END), true, 500),
                CommandPump.PoolMode.Loop);
        }
        /// <summary>
        /// Parses a reading and clamps it to [min, max], returning the numeric value and writing
        /// the display text back through value. When min equals max, no range check is done. An
        /// out-of-range reading is shown as "OL" above max or "-OL" below min. For example, with
        /// max 30, "31.2" returns 30 and the text becomes "OL".
        /// </summary>
        protected double ConvertValue(ref string value,
            double min, double max, int strLen, int dotMin, int dotMax, int dotNum = -1) {
            ValueMode valMode = ValueMode.Normal;
            string valStr = string.Empty;
            double val = 0;

            // GetValueStr returns an empty string for an ordinary number and the raw text for an
            // overload marker. Only that overload text reaches the output unchanged.
            valStr = GetValueStr(value, out valMode);

            switch (valMode) {
            case ValueMode.Normal:
                val = Convert.ToDouble(value);
                // Equal min and max turn the range check off. Otherwise, with min -200, max 850
                // and a reading of -250, the value becomes -200 and the text becomes -OL.
                if (min != max) {
                    if (val < min) {
                        valMode = ValueMode.NOL;
                        val = min;
                    }
                    else if (val > max) {
                        valMode = ValueMode.POL;
                        val = max;
                    }
                }

                if (valMode != ValueMode.Normal) {
                    valStr = valMode == ValueMode.POL ? POL_STR : NOL_STR;
                }
                else {
                    // A dotNum of -1 selects the DoubleToStr overload that takes dotMin and
                    // dotMax. Any other dotNum is passed to the three-argument overload instead.
                    if (dotNum == -1) valStr = XP.Misc.Misc.DoubleToStr(val, strLen, dotMin, dotMax);
                    else valStr = XP.Misc.Misc.DoubleToStr(val, strLen, dotNum);
                }
                break;
            case ValueMode.NOL:
                val = min;
                break;
            // A reply that GetValueMode marks as POL, such as OL, returns max and keeps the
            // device's own text as the display string.
            case ValueMode.POL:
                val = max;
                break;
            }
            value = valStr;
            return val;
        }

        /// <summary>
        /// Reports the mode through the out parameter and returns an empty string for Normal, or
        /// the input unchanged otherwise.
        /// </summary>
        protected string GetValueStr(string value, out ValueMode mode) {
            string str = value;
            mode = GetValueMode(value);
            switch (mode) {
            case ValueMode.Normal:
                str = string.Empty;
                break;
            case ValueMode.NOL:
                str = value;
                break;
            case ValueMode.POL:
                str = value;
                break;
            }
            return str;
        }
        /// <summary>
        /// Returns POL whenever the text contains both an O and an L anywhere, in either case, so
        /// OL, -OL and ol all count; everything else is Normal.
        /// </summary>
        protected ValueMode GetValueMode(string value) {
            ValueMode mode = ValueMode.Normal;
            if (value.ToUpper().Contains("O") && value.ToUpper().Contains("L")) {
                mode = ValueMode.POL;
            }
            return mode;
        }
        /// <summary>
        /// Decodes the incoming bytes with Encoding.Default and appends them to recBuff, which
        /// persists between events so a reply split across reads is joined back together. Appending
        /// to the initial null works because string concatenation treats null as empty.
        /// </summary>
        private void ExPort_DataReceivedEvent(object sender, EventArgs e) {
            DataReceivedEventArgs dataArgs = e as DataReceivedEventArgs;
            if (dataArgs != null) {
                var str = Encoding.Default.GetString(dataArgs.Data, 0, dataArgs.Count);
                recBuff += str;

                // Every complete line in the buffer is decoded in turn, and a partial line is kept
                // until its newline shows up.
                var index = recBuff.IndexOf('\n');
                while (index >= 0) {
                    // The newline itself is dropped, but a carriage return before it stays in the
                    // frame.
                    str = recBuff.Substring(0, index);
                    recBuff = recBuff.Remove(0, index + 1);
                    DecodeFrame(str);
                    // After each decoded line, the pump is acknowledged if the current command
                    // expects a reply. When DecodeFrame has just rebuilt the queue, CurrentCmd
                    // still refers to the command that was answered.
                    if (CurrentCmd != null && CurrentCmd.NeedRespond) 
                        commandPump.Response(ResponseResult.Success);
                    index = recBuff.IndexOf('\n');
                }
            }
        }
        /// <summary>
        /// Re-raised with this Dmm as sender and the port's event arguments.
        /// </summary>
        private void ExPort_RemoveEvent(object sender, EventArgs e) {
            RemoveEvent?.Invoke(this, e);
        }

        private void ExPort_ArrivalEvent(object sender, EventArgs e) {
            ArrivalEvent?.Invoke(this, e);
        }
        #endregion 
    }
}
