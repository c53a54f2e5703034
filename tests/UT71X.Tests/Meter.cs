using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Work;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UT71X.Tests {
    /// <summary>
    /// Runs stubs/meter.py for a model in a fresh folder that becomes the working directory, where
    /// the SetupAPI stand-in finds its COMn link and the serial stand-in opens it.
    /// </summary>
    sealed class Meter : IDisposable {
        public string Dir { get; }
        readonly Process process;
        readonly string oldDir = Environment.CurrentDirectory;

        public Meter(string model, bool start = true) {
            Dir = Path.Combine(Path.GetTempPath(), "ut71x-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Dir);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "options.xml"), Path.Combine(Dir, "options.xml"));
            Environment.CurrentDirectory = Dir;
            if(!start) return;
            var psi = new ProcessStartInfo("python3", string.Format("\"{0}\" {1} --log meter.log", Script(), model)) {
                WorkingDirectory = Dir, UseShellExecute = false, RedirectStandardInput = true
            };
            process = Process.Start(psi);
            for(int i = 0; i < 100 && !File.Exists(Path.Combine(Dir, "COM3")); i++) Thread.Sleep(50);
            Assert.True(File.Exists(Path.Combine(Dir, "COM3")), "the meter stand-in published no link");
        }

        static string Script() {
            for(var d = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); d != null; d = d.Parent) {
                var f = Path.Combine(d.FullName, "stubs", "meter.py");
                if(File.Exists(f)) return f;
            }
            throw new FileNotFoundException("stubs/meter.py");
        }

        /// <summary>
        /// Sets the measured input, as a line typed on the stand-in's standard input.
        /// </summary>
        public void Input(string line) {
            process.StandardInput.WriteLine(line);
            process.StandardInput.Flush();
        }

        public string Log() {
            return File.ReadAllText(Path.Combine(Dir, "meter.log"));
        }

        public void Dispose() {
            Environment.CurrentDirectory = oldDir;
            if(process != null && !process.HasExited) {
                process.Kill();
                process.WaitForExit(5000);
            }
        }

        /// <summary>
        /// Waits for an UpdateData that matches, and returns "mode fun valStr unit" of it.
        /// </summary>
        public static string WaitDisplay(Dmm dmm, Func<DmmDataEventArgs, bool> match, int ms = 15000) {
            string last = "(no update)", found = null;
            var done = new ManualResetEventSlim();
            EventHandler handler = (s, e) => {
                var args = (DmmDataEventArgs)e;
                var d = args.Display;
                last = string.Format("{0} {1} {2} {3}", d.Mode, d.Fun, d.ValStr, d.Unit);
                if(found == null && match(args)) { found = last; done.Set(); }
            };
            dmm.UpdateData += handler;
            done.Wait(ms);
            dmm.UpdateData -= handler;
            Assert.True(found != null, "display never matched; last: " + last);
            return found;
        }
    }
}
