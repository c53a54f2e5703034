/*
 * Runs each meter model end to end: a Meter helper made for the model answers on the link, and a
 * Dmm made by reflection opens it and receives commands while the helper feeds readings with Input
 * and reports traffic with Log. Meter.WaitDisplay waits until a predicate on the display holds and
 * returns the display text, whose third word is the value string. The predicates match only that
 * word, so the full text, function and unit included, is then compared. Every test closes the Dmm
 * in finally, so the port is released even when an assertion fails.
 */
using System;
using Work;
using Xunit;

namespace UT71X.Tests {
    /// <summary>
    /// End to end through the program's own joining: Dmm.Open finds the stand-in's link through
    /// SetupAPI, the pump polls it, replies are decoded and UpdateData carries the display.
    /// </summary>
    public class DmmTests {
        /// <summary>
        /// The true argument lets Activator use a non-public constructor; the type name is the
        /// model prefixed with the UT71X namespace.
        /// </summary>
        internal static Dmm Create(string model) {
            // UT725 is internal to the program, so every model is made by name.
            return (Dmm)Activator.CreateInstance(typeof(FormMain).Assembly.GetType("UT71X." + model), true);
        }

        /// <summary>
        /// In the Cont case the input holds two readings split on '|', each paired with the display
        /// at the same position: OL shows as OPEN, then 5 as 005.00 Ω.
        /// </summary>
        [Theory]
        [InlineData("UT714", "", "12.345", "Measure mV 12.345 mV")]
        [InlineData("UT715", "mA", "12.5", "Measure mA 12.500 mA")]
        [InlineData("UT725", "R4", "123.456", "Measure RES 123.46 Ω")]
        [InlineData("UT725", "Cont", "OL|5", "Measure Cont OPEN |Measure Cont 005.00 Ω")]
        public void ReadingFromTheMeterIsDisplayed(string model, string function, string input, string expected) {
            using(var meter = new Meter(model)) {
                var dmm = Create(model);
                try {
                    Assert.True(dmm.Open());
                    if(function == "mA") dmm.CmdMeasuremA();
                    if(function == "R4") dmm.CmdMeasureRes(4);
                    if(function == "Cont") dmm.CmdMeasureContinuity();
                    string[] inputs = input.Split('|'), displays = expected.Split('|');
                    for(int i = 0; i < inputs.Length; i++) {
                        meter.Input(inputs[i]);
                        Assert.Equal(displays[i], Meter.WaitDisplay(dmm, a => a.Display.ValStr == displays[i].Split(' ')[2]));
                    }
                    // The model reported through Info must match the model the helper was made
                    // for.
                    Assert.Equal(model, dmm.Info.Model);
                } finally {
                    dmm.Close();
                }
                // Checked after the finally has run Close: the port itself must end in the Closed
                // state.
                Assert.Equal(XP.Device._State.Closed, dmm.ExPort.State);
            }
        }

        [Theory]
        [InlineData("UT714", "V", "Source V 05.0000 V")]
        [InlineData("UT715", "PULS", "Source PULS 0500.0 Hz")]
        [InlineData("UT725", "SIM", "Source SIM 12.000 mA")]
        [InlineData("UT725", "Freq", "Source Freq 1500.0 Hz")]
        [InlineData("UT725", "PULS", "Source PULS 005000 Hz")]
        public void SourceCommandChangesTheDisplay(string model, string function, string expected) {
            using(var meter = new Meter(model)) {
                var dmm = Create(model);
                try {
                    Assert.True(dmm.Open());
                    if(function == "V") dmm.CmdSourceVolt(5);
                    // UT715 and UT725 get different pulse values and show them in different
                    // formats, 0500.0 against 005000.
                    if(function == "PULS") dmm.CmdSourcePulse(model == "UT715" ? 500 : 5000);
                    if(function == "Freq") dmm.CmdSourceFreq(1500);
                    if(function == "SIM") dmm.CmdSourceSIM(12);
                    Assert.Equal(expected, Meter.WaitDisplay(dmm, a => a.Display.ValStr == expected.Split(' ')[2]));
                } finally {
                    dmm.Close();
                }
            }
        }
    
        [Fact]
        public void MeasureCommandSelectsTheFunctionAndItsSettings() {
            using(var meter = new Meter("UT714")) {
                var dmm = Create("UT714");
                try {
                    Assert.True(dmm.Open());
                    // The input 212 is fed before the function changes and stays in place, so the
                    // RTD display later also shows 0212.0, now with ℃.
                    meter.Input("212");
                    dmm.CmdMeasureTC("K", "℉");
                    Assert.Equal("Measure TC 0212.0 ℉", Meter.WaitDisplay(dmm, a => a.Display.Fun == "TC" && a.Display.ValStr == "0212.0"));
                    dmm.CmdMeasureRTD("FRTD", "Pt100", "℃");
                    Assert.Equal("Measure FRTD 0212.0 ℃", Meter.WaitDisplay(dmm, a => a.Display.Fun == "FRTD"));
                    meter.Input("OL");
                    Assert.Equal("Measure FRTD OL ℃", Meter.WaitDisplay(dmm, a => a.Display.ValStr == "OL"));
                } finally {
                    dmm.Close();
                }
            }
        }

        [Fact]
        public void PercentAndRampCommandsAreFollowedOnTheDisplay() {
            using(var meter = new Meter("UT714")) {
                var dmm = Create("UT714");
                try {
                    Assert.True(dmm.Open());
                    dmm.CmdSourceMil(50);
                    Meter.WaitDisplay(dmm, a => a.Display.Fun == "mV" && a.Display.Mode == "Source");
                    dmm.CmdSourcePercentMax();
                    // Percent max after a 50 mV source makes the display read 110.000 mV; percent
                    // min then brings the value to 0.
                    Assert.Equal("Source mV 110.000 mV", Meter.WaitDisplay(dmm, a => a.Display.Value == 110));
                    dmm.CmdSourcePercentMin();
                    Meter.WaitDisplay(dmm, a => a.Display.Value == 0);
                    dmm.CmdSourceRampSingle();
                    Meter.WaitDisplay(dmm, a => a.Data.RampMode == "SINGLE");
                    dmm.CmdSourceEsc();
                    Meter.WaitDisplay(dmm, a => a.Data.RampMode == "");
                } finally {
                    dmm.Close();
                }
                // The command text sent for percent max is looked for in the helper's log after
                // the Dmm is closed.
                Assert.Contains("SOUR:PERC:MAX", meter.Log());
            }
        }
    
        [Fact]
        public void ReplyMarkedErrRestartsThePollingAndTheDisplayRecovers() {
            using(var meter = new Meter("UT714")) {
                var dmm = Create("UT714");
                try {
                    Assert.True(dmm.Open());
                    meter.Input("3.3");
                    Meter.WaitDisplay(dmm, a => a.Display.ValStr == "03.300");
                    meter.Input("ERR");
                    // The fixed 1.5 s sleep gives the pump time to start over before the log is
                    // read.
                    System.Threading.Thread.Sleep(1500);
                    var log = meter.Log();
                    // After the ERR reply the pump starts over from *IDN?.
                    Assert.Contains("*IDN?", log.Substring(log.IndexOf("-> ERR")));
                    meter.Input("4.4");
                    // A new reading after the restart is shown again as a Measure mV value.
                    Assert.Equal("Measure mV 04.400 mV", Meter.WaitDisplay(dmm, a => a.Display.ValStr == "04.400"));
                } finally {
                    dmm.Close();
                }
            }
        }
    }
}
