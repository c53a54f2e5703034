/*
 * Wraps a serial port and ties it to a device monitor. SerialPortMonitor names each matched device
 * after the COM port in its friendly name and drops LPT entries. ExSerialPort watches the
 * GuidSerialPort class for its VID and PID, forwards arrival and removal with itself as sender,
 * and raises DataReceivedEvent with bytes read from the port.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace XP {
    public class SerialPortMonitor : Win.USBMonitor{
        public SerialPortMonitor(Guid[] ids, uint vid, uint pid) : base(ids, vid, pid) {     
           
        }

        protected override void getOtherDevInfo(Win.DeviceInfo devInfo, string param) {
            System.Text.RegularExpressions.Regex regCom = new System.Text.RegularExpressions.Regex(@"(COM\d+)");
            if(!regCom.IsMatch(param)) {
                return;
            }
            System.Text.RegularExpressions.Match ma = regCom.Match(param);
            // E.g. "USB Serial Port (COM5)" gives Name "COM5"; the first COMn match wins.
            devInfo.Name = ma.Groups[1].Value;
            
        }

        protected override bool Match(Win.DeviceInfo di) {
            if(di.FriendName.Contains("LPT")) return false;
            return base.Match(di);
        }
    }

    public class ExSerialPort : Device{
        public ExSerialPort(uint vid, uint pid) {
            this.VID = vid;
            this.PID = pid;
            this.Port = new System.IO.Ports.SerialPort();
            this.Port.DataReceived += Port_DataReceived;

            guids = new Guid[1];
            guids[0] = Win.USBMonitor.GuidSerialPort;
            
            // A VID and PID of zero make the monitor match any device.
            this.Monitor = new SerialPortMonitor(guids, this.VID, this.PID);
            this.Monitor.ArrivalEvent += Monitor_ArrivalEvent;
            this.Monitor.RemoveEvent += Monitor_RemoveEvent;
        }

        ~ExSerialPort() {
            Close();
        }

        public System.IO.Ports.SerialPort Port { get; }
        public SerialPortMonitor Monitor { get; set; }
        public UInt32 VID { get; protected set; }
        public UInt32 PID { get; protected set; }

        private Guid[] guids;

        public event EventHandler ArrivalEvent;
        public event EventHandler RemoveEvent;

        /// <summary>
        /// Opens only from Closed; a failed open shows the exception text in a message box and
        /// returns false. The buffers are emptied before State and Opened change.
        /// </summary>
        public override bool Open() {
            if(this.State != _State.Closed)
                return false;
            try {
                Port.Open();
            }
            catch(Exception e) {
                System.Windows.Forms.MessageBox.Show(e.Message);
                return false;
            }

            if(!Port.IsOpen)
                return false;
			Port.DiscardInBuffer();
			Port.DiscardOutBuffer();
			if (!base.Open())
                return false;
            DoOpened(null);
            return true;
        }

        public override void Close() {
            if(this.State == _State.Closed) return;
            Port.Close();
            base.Close();
            DoClosed(null);
        }

        /// <summary>
        /// One buffer is reused for every read: handlers get the same array each time and must copy
        /// the Count bytes before the next read overwrites them.
        /// </summary>
        private byte[] recBuff = new byte[256];
        public event EventHandler DataReceivedEvent;

        public void Write(byte[] buffer, int count) {
            // Writes are silently dropped while the port is closed.
            if(this.State == _State.Closed || !Port.IsOpen)
                return;
            Port.Write(buffer, 0, count);
        }
        
        public List<Win.DeviceInfo> Enumerate() {
            return Monitor.Enumerate();
        }

        private void Monitor_RemoveEvent(object sender, EventArgs e) {
            if(RemoveEvent != null) RemoveEvent(this, e);
        }

        private void Monitor_ArrivalEvent(object sender, EventArgs e) {
            if(ArrivalEvent != null) ArrivalEvent(this, e);
        }

        /// <summary>
        /// SerialPort raises this on a worker thread, so handlers run off the UI thread; each call
        /// reads at most 256 bytes.
        /// </summary>
        private void Port_DataReceived(object sender, System.IO.Ports.SerialDataReceivedEventArgs e) {
            if(!Port.IsOpen) return;
            int cnt = Port.BytesToRead;
            if(cnt == 0) return;
            cnt = Math.Min(cnt, recBuff.Length);
            cnt = Port.Read(recBuff, 0, cnt);
            if(DataReceivedEvent != null) DataReceivedEvent(this, new DataReceivedEventArgs(this.recBuff, cnt));


        }
    }
}
