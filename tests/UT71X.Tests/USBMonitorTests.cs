using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using XP.Win;
using Xunit;

namespace UT71X.Tests {
    /// <summary>
    /// Plug notices as Windows posts them to the monitor's window.
    /// </summary>
    public class USBMonitorTests {
        class Monitor : XP.SerialPortMonitor {
            public Monitor(Guid[] ids) : base(ids, Work.Dmm.USB_VID, Work.Dmm.USB_PID) {
            }

            /// <summary>
            /// Delivers WM_DEVICECHANGE with a DEV_BROADCAST_DEVICEINTERFACE naming path.
            /// </summary>
            public void Post(int code, string path) {
                // The path is written over the struct's trailing 2-byte slot, so the buffer is the
                // header without that slot, followed by the path.
                int nameOffset = Marshal.SizeOf(typeof(API.Device.DEV_BROADCAST_DEVICEINTERFACE)) - Marshal.SizeOf(typeof(UInt16));
                // The +1 keeps the terminating null; a 4-character path with 2-byte characters
                // takes 10 bytes.
                int nameSize = (path.Length + 1) * Marshal.SystemDefaultCharSize;
                IntPtr name = Marshal.StringToHGlobalAuto(path);
                IntPtr buffer = Marshal.AllocHGlobal(nameOffset + nameSize);
                try {
                    var header = new API.Device.DEV_BROADCAST_DEVICEINTERFACE { dbch_devicetype = API.Device.DBT_DEVTYP.DBT_DEVTYP_DEVICEINTERFACE };
                    Marshal.StructureToPtr(header, buffer, false);
                    var bytes = new byte[nameSize];
                    Marshal.Copy(name, bytes, 0, nameSize);
                    Marshal.Copy(bytes, 0, IntPtr.Add(buffer, nameOffset), nameSize);
                    var m = Message.Create(IntPtr.Zero, (int)API.Device.WM_DEVICECHANGE, (IntPtr)code, buffer);
                    WndProc(ref m);
                } finally {
                    // Both unmanaged blocks are freed even if WndProc throws.
                    Marshal.FreeHGlobal(buffer);
                    Marshal.FreeHGlobal(name);
                }
            }
        }

        [Fact]
        public void ArrivalOfAPortInTheSecondWatchedClassIsReported() {
            using(new Meter("UT714"))
            using(var monitor = new Monitor(new[] { USBMonitor.GuidUSBDevice, USBMonitor.GuidSerialPort })) {
                string arrived = null;
                monitor.ArrivalEvent += (s, e) => arrived = ((DeviceInfoEventArgs)e).Info.Name;
                // 0x8000 is the device-arrival code, and the monitor is expected to resolve this
                // path to COM3.
                monitor.Post(0x8000, @"\\?\USB#VID_1A86&PID_7523#5&1A2B3C4D&0&3#{a5dcbf10-6530-11d2-901f-00c04fb951ed}");
                Assert.Equal("COM3", arrived);
            }
        }
    }
}
