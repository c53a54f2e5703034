/*
 * Hands a result from one thread to a waiting one: Response stores Result before setting the
 * auto-reset event, and Wait releases one waiter or returns false on timeout.
 */
using System.Threading;

namespace XP {
    public class Pump {
        public enum ResponseResult {
            Stop = 0,
            Success = 1,
            Fail = 2
        }

        public Pump() {
            this.WaitEvent = new AutoResetEvent(false);
        }

        protected AutoResetEvent WaitEvent { get; }

        public ResponseResult Result { get; set; }

        public void Response(ResponseResult result) {
            this.Result = result;
            WaitEvent.Set();
        }

        public bool Wait(int millisecondsTimeout) {
            return WaitEvent.WaitOne(millisecondsTimeout);
        }
    }
}
