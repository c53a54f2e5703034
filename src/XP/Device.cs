/*
 * Base device with a two-value open state and Opened/Closed events. The base Open and Close only
 * change State, so subclasses override them and call DoOpened or DoClosed themselves once the real
 * device has changed.
 */
using System;

namespace XP {
    public class Device : IDevice {
        public enum _State {
            Closed = 0,
            Opend = 1
        };

        public event EventHandler Opened;
        public event EventHandler Closed;

        public virtual bool Open() {
            this.State = _State.Opend;
            return this.State != _State.Closed;
        }

        public virtual void Close() {
            this.State = _State.Closed;
        }

        public void DoOpened(EventArgs e) {
            if(Opened != null) Opened(this, e);
        }

        public void DoClosed(EventArgs e) {
            if(Closed != null) Closed(this, e);
        }

        public _State State { get; set; } = _State.Closed;
    }
}
