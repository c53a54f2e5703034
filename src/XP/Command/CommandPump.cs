using System.Collections.Generic;
using System.Threading;

namespace XP.Command {
    /// <summary>
    /// Hands out one command at a time on its own thread: the oldest Once command first (each run
    /// once), else the next Loop command in the order added, wrapping. After raising
    /// NextCommandEvent it waits up to the command's Timeout for Response, then pauses Interval ms.
    /// </summary>
    public class CommandPump : Pump {
        public enum PoolMode {
            Once,
            Loop
        }

        public delegate void CommandEventHandler(Command cmd);
        public event CommandEventHandler NextCommandEvent;

        public CommandPump(int interval) {
            Interval = interval;
        }

        /// <summary>
        /// Pause in ms between two commands, and the idle step while both lists are empty.
        /// </summary>
        public int Interval { get; }

        // Add and Reset come from other threads (Reset from the serial receive thread while the
        // pump waits), so the lists are only touched under this lock.
        private readonly object sync = new object();
        private readonly Queue<Command> onceCommands = new Queue<Command>();
        private readonly List<Command> loopCommands = new List<Command>();
        private int loopIndex = 0;
        private Thread thread = null;
        private volatile bool running = false;

        public void Add(Command cmd, PoolMode mode) {
            lock(sync) {
                if(mode == PoolMode.Once)
                    onceCommands.Enqueue(cmd);
                else
                    loopCommands.Add(cmd);
            }
        }

        /// <summary>
        /// Empties both lists; the Loop cycle starts again from its first command.
        /// </summary>
        public void Reset() {
            lock(sync) {
                onceCommands.Clear();
                loopCommands.Clear();
                loopIndex = 0;
            }
        }

        /// <summary>
        /// Returns false when the pump is already running.
        /// </summary>
        public bool start() {
            if(running) return false;
            running = true;
            WaitEvent.Reset();
            thread = new Thread(run);
            thread.IsBackground = true;
            thread.Start();
            return true;
        }

        /// <summary>
        /// Ends the thread, waking a pending Wait.
        /// </summary>
        public void stop() {
            if(!running) return;
            running = false;
            Response(ResponseResult.Stop);
            if(thread != Thread.CurrentThread) thread.Join();
            thread = null;
        }

        private Command next() {
            lock(sync) {
                if(onceCommands.Count > 0) return onceCommands.Dequeue();
                if(loopCommands.Count == 0) return null;
                if(loopIndex >= loopCommands.Count) loopIndex = 0;
                return loopCommands[loopIndex++];
            }
        }

        private void run() {
            while(running) {
                var cmd = next();
                if(cmd == null) {
                    Thread.Sleep(Interval);
                    continue;
                }
                // A late reply to an earlier command must not complete this one; a Response given
                // inside the handler still counts.
                WaitEvent.Reset();
                NextCommandEvent?.Invoke(cmd);
                Wait(cmd.Timeout);
                if(running) Thread.Sleep(Interval);
            }
        }
    }
}
