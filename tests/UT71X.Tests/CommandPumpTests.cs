/*
 * Drives a real CommandPump thread through its event and checks the order and timing of the
 * commands it hands out. Each test adds commands, subscribes to NextCommandEvent, starts the pump,
 * waits on an event set from the handler with a five-second cap, and stops the pump before
 * asserting. Interval is 1 ms so the cycle runs quickly.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using XP.Command;
using Xunit;

namespace UT71X.Tests {
    /// <summary>
    /// The pump rules Dmm rests on: one command outstanding, Once before Loop, the Loop cycle,
    /// Reset, and a timeout moving on.
    /// </summary>
    public class CommandPumpTests {
        /// <summary>
        /// Every test command awaits a reply, so the pump always waits on it; its name is the ASCII
        /// text of the bytes, which Name reads back.
        /// </summary>
        static Command Cmd(string s, int timeout = 1000) {
            return new Command(Encoding.ASCII.GetBytes(s), true, timeout);
        }

        static string Name(Command c) {
            return Encoding.ASCII.GetString(c.Content);
        }

        /// <summary>
        /// Runs the pump, answering every command inside the handler, until count commands ran.
        /// </summary>
        static List<string> Run(CommandPump pump, int count) {
            var seen = new List<string>();
            var done = new ManualResetEventSlim();
            pump.NextCommandEvent += c => {
                lock(seen) {
                    // The pump keeps handing out commands until stop returns, so names past count
                    // are dropped and done is set only once.
                    if(seen.Count < count) seen.Add(Name(c));
                    if(seen.Count == count) done.Set();
                }
                // Answering inside the handler still ends the pump's wait, because the pump clears
                // its event before it raises NextCommandEvent.
                pump.Response(XP.Pump.ResponseResult.Success);
            };
            Assert.True(pump.start());
            Assert.True(done.Wait(5000));
            pump.stop();
            return seen;
        }

        [Fact]
        public void OnceCommandsRunFirstInOrderThenLoopWraps() {
            var pump = new CommandPump(1);
            pump.Add(Cmd("L1"), CommandPump.PoolMode.Loop);
            pump.Add(Cmd("L2"), CommandPump.PoolMode.Loop);
            pump.Add(Cmd("O1"), CommandPump.PoolMode.Once);
            pump.Add(Cmd("O2"), CommandPump.PoolMode.Once);
            // Both Once commands leave the queue in the order added, then the Loop list wraps from
            // L2 back to L1.
            Assert.Equal(new[] { "O1", "O2", "L1", "L2", "L1", "L2" }, Run(pump, 6));
        }

        [Fact]
        public void ResetEmptiesBothListsAndRestartsTheCycle() {
            var pump = new CommandPump(1);
            pump.Add(Cmd("L1"), CommandPump.PoolMode.Loop);
            pump.Add(Cmd("L2"), CommandPump.PoolMode.Loop);
            pump.Add(Cmd("O1"), CommandPump.PoolMode.Once);
            var seen = new List<string>();
            var done = new ManualResetEventSlim();
            pump.NextCommandEvent += c => {
                seen.Add(Name(c));
                // After the first loop command the lists are replaced, as Dmm does on a new FUNC?.
                if(Name(c) == "L1" && !seen.Contains("N1")) {
                    pump.Reset();
                    pump.Add(Cmd("N1"), CommandPump.PoolMode.Loop);
                    pump.Add(Cmd("N2"), CommandPump.PoolMode.Loop);
                }
                if(seen.Count == 5) done.Set();
                pump.Response(XP.Pump.ResponseResult.Success);
            };
            pump.start();
            Assert.True(done.Wait(5000));
            pump.stop();
            // Only the first five are compared, since the handler can still add names between done
            // being set and stop.
            Assert.Equal(new[] { "O1", "L1", "N1", "N2", "N1" }, seen.Take(5));
        }

        [Fact]
        public void UnansweredCommandTimesOutAndOnlyOneIsOutstanding() {
            var pump = new CommandPump(1);
            pump.Add(Cmd("A", 300), CommandPump.PoolMode.Once);
            pump.Add(Cmd("B", 300), CommandPump.PoolMode.Once);
            var times = new List<long>();
            var watch = System.Diagnostics.Stopwatch.StartNew();
            var done = new ManualResetEventSlim();
            // The handler never answers, so each command holds the pump for its full 300 ms
            // Timeout.
            pump.NextCommandEvent += c => {
                times.Add(watch.ElapsedMilliseconds);
                if(times.Count == 2) done.Set();
            };
            pump.start();
            Assert.True(done.Wait(5000));
            pump.stop();
            // B is handed out only after A's 300 ms wait ran out.
            Assert.InRange(times[1] - times[0], 280, 2000);
        }

        [Fact]
        public void StopWakesAPendingWaitAndStartRunsAgain() {
            var pump = new CommandPump(1);
            var entered = new ManualResetEventSlim();
            pump.NextCommandEvent += c => entered.Set();
            // With a 60 s timeout, only the Response that stop gives can end the wait within the
            // five-second bound; stop leaves the Loop list alone, so the restarted pump hands the
            // same command out again.
            pump.Add(Cmd("SLOW", 60000), CommandPump.PoolMode.Loop);
            pump.start();
            Assert.True(entered.Wait(5000));
            var watch = System.Diagnostics.Stopwatch.StartNew();
            pump.stop();
            Assert.True(watch.ElapsedMilliseconds < 5000);
            entered.Reset();
            Assert.True(pump.start());
            Assert.True(entered.Wait(5000));
            pump.stop();
        }
    }
}
