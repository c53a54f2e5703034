/*
 * Finds and watches Windows devices in chosen setup classes. As a Control it owns a window that
 * receives WM_DEVICECHANGE after Scout registers for notifications. Interface arrivals and
 * removals are filtered by VID and PID, mapped back to a SetupAPI device and raised as
 * ArrivalEvent or RemoveEvent carrying a DeviceInfo. Enumerate lists present devices through the
 * same getDetails and getProperty path, and subclasses shape the results through getOtherDevInfo
 * and Match. UnScout, which the finalizer also runs, releases the registrations.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;   // for DllImport()

namespace XP.Win {
    public class USBMonitor:Control {
        public static readonly Guid GuidSerialPort = new Guid("{0x4D36E978, 0xE325, 0x11CE, {0xBF, 0xC1, 0x08, 0x00, 0x2B, 0xE1, 0x03, 0x18}}");
        public static readonly Guid GuidVirSerialPort = new Guid("{0xDF799E12, 0x3C56, 0x421B, {0xB2, 0x98, 0xB6, 0xD3, 0x64, 0x2B, 0xC8, 0x78}}");
        public static readonly Guid GuidUSBDevice = new Guid("{0xA5DCBF10, 0x6530, 0x11D2, { 0x90, 0x1F, 0x00, 0xC0, 0x4F, 0xB9, 0x51, 0xED }}");
        public static readonly Guid GuidComPort = new Guid("{0x86e0d1e0, 0x8089, 0x11d0, { 0x9c, 0xe4, 0x08, 0x00, 0x3e, 0x30, 0x1f, 0x73 }}");

        private USBMonitor() {
            this.Width = 0;
            this.Height = 0;
            this.Hide();
        }

        /// <summary>
        /// The id array is copied, so later edits to the caller's array don't change which classes
        /// are searched.
        /// </summary>
        public USBMonitor(Guid[] ids, UInt32 vid, UInt32 pid) {
            Guids = new Guid[ids.Length];
            Array.Copy(ids, this.Guids, ids.Length);
            VID = vid;
            PID = pid;
        }

        ~USBMonitor() {
            UnScout();
        }

        public Guid[] Guids {
            get;
            protected set;
        }

        /// <summary>
        /// Zero for both VID and PID means any device matches.
        /// </summary>
        public UInt32 VID { get; set; } = 0;
        public UInt32 PID { get; set; } = 0;

        public event EventHandler ArrivalEvent;
        public event EventHandler RemoveEvent;

        /// <summary>
        /// Registers first, then reports every device already present as an arrival, so listeners
        /// see both the current set and later changes. Calling it again replaces the earlier
        /// registration.
        /// </summary>
        public void Scout() {
            RegisterDeviceChange();
            var list = this.Enumerate();
            foreach(var dev in list) {
                if(ArrivalEvent != null) ArrivalEvent(this, new DeviceInfoEventArgs(dev));
            }
        }
        public void UnScout() {
            UnRegisterDeviceChange();
        }

        /// <summary>
        /// Device changes are consumed here with result 1 and never reach the base handler.
        /// </summary>
        protected override void WndProc(ref Message m) {
            switch((uint)m.Msg) {
                case API.Device.WM_DEVICECHANGE:
                    OnDeviceChanged(m.LParam, m.WParam);
                    m.Result = (IntPtr)1;
                    return;
                default:
                    break;
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// Only wParam 0x8000 and 0x8004 are handled, and the dispatch below raises ArrivalEvent
        /// and RemoveEvent for them. Only interface broadcasts carry a device path, which supplies
        /// the VID and PID used for filtering.
        /// </summary>
        private void OnDeviceChanged(IntPtr LParam, IntPtr WParam) {
            if(0x8000 == WParam.ToInt32() || 0x8004 == WParam.ToInt32()) {
                API.Device.DEV_BROADCAST_HDR broadCast = new API.Device.DEV_BROADCAST_HDR();
                Marshal.PtrToStructure(LParam, broadCast);

                if(API.Device.DBT_DEVTYP.DBT_DEVTYP_DEVICEINTERFACE == broadCast.dbch_devicetype) {
                    // Reads the name string at the end of the interface broadcast struct.
                    string deviceId = Marshal.PtrToStringAuto(IntPtr.Add(LParam, Marshal.SizeOf(typeof(API.Device.DEV_BROADCAST_DEVICEINTERFACE)) - Marshal.SizeOf(typeof(UInt16))));
                    UInt16 vid = 0;
                    UInt16 pid = 0;
                    GetHardwareIDFromPath(deviceId, ref vid, ref pid);
                    if((VID == 0 && PID == 0) || (vid == VID && pid == PID)) {
                        // Turns the path into instance-ID form so that instance IDs can be found
                        // inside it, e.g. \\?\USB#VID_1234&PID_ABCD#5&1A#{...} becomes
                        // \\?\USB\VID_1234&PID_ABCD\5&1A\{...}, which contains
                        // USB\VID_1234&PID_ABCD\5&1A.
                        deviceId = deviceId.Replace('#', '\\').ToUpper();
                        foreach(Guid i in Guids) {
                            // Stops at the first class that holds the device.
                            if(matchAndDispatchChangedDevice(deviceId, i, WParam)) {
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Looks the changed device up in one class by instance ID, raises the event for every
        /// match and returns whether any device matched. Arrival searches present devices only,
        /// while removal passes the all-classes flag instead. UInt32.MaxValue is the result for a
        /// list that failed to open.
        /// </summary>
        bool matchAndDispatchChangedDevice(string deviceID, Guid guid, IntPtr WParam) {
            bool dispatched = false;

            uint hDevInfo = 0;
            var p = 0x8000 == WParam.ToInt32() ? API.Device.SetupDiGetClassDevs_Flag.DIGCF_PRESENT : API.Device.SetupDiGetClassDevs_Flag.DIGCF_ALLCLASSES;
            if((hDevInfo = API.Device.SetupDiGetClassDevs(ref guid, 0U, IntPtr.Zero, (uint)p)) == System.UInt32.MaxValue) {
                return false;
            } else {
                API.Device.SP_DEVINFO_DATA devInfoData = new API.Device.SP_DEVINFO_DATA();
                for(UInt32 i = 0; API.Device.SetupDiEnumDeviceInfo(hDevInfo, i, devInfoData); i++) {
                    UInt32 RequiredSize;
                    // Instance IDs are read into a fixed 256-byte buffer; an ID that doesn't fit
                    // makes the call fail, and that device is skipped. The buffer is freed on each
                    // pass.
                    IntPtr pDeviceId = Marshal.AllocHGlobal(256);
                    try {
                        if(API.Device.SetupDiGetDeviceInstanceId(hDevInfo, devInfoData, pDeviceId, 256, out RequiredSize)) {
                            string pStrDeviceId = Marshal.PtrToStringAuto(pDeviceId).ToUpper();
                            // Uses Contains rather than equality, because the path holds the
                            // instance ID plus a prefix and the interface GUID.
                            if(deviceID.Contains(pStrDeviceId)) {
                                // do the dispatch
                                dispatched = true;
                                var t = new DeviceInfo();
                                getDetails(t, hDevInfo, devInfoData);
                                getOtherDevInfo(t, t.FriendName);
                                if(0x8000 == (int)WParam) {
                                    ArrivalEvent?.Invoke(this, new DeviceInfoEventArgs(t));
                                } else if(0x8004 == (int)WParam) {
                                    RemoveEvent?.Invoke(this, new DeviceInfoEventArgs(t));
                                }
                            }
                        }
                    } finally {
                        Marshal.FreeHGlobal(pDeviceId);
                    }

                }
                API.Device.SetupDiDestroyDeviceInfoList(hDevInfo);

                return dispatched;
            }
        }

        /// <summary>
        /// The base version clears Name; subclasses read a name out of param, which callers pass as
        /// the friendly name.
        /// </summary>
        protected virtual void getOtherDevInfo(DeviceInfo devInfo, string param) {
            devInfo.Name = string.Empty;
        }

        /// <summary>
        /// The name starts at the fixed offset 28, after the header and the class GUID.
        /// </summary>
        private string DecodeDeviceType(IntPtr LParam) {
            string s = string.Empty;
            API.Device.DEV_BROADCAST_HDR broadCast = new API.Device.DEV_BROADCAST_HDR();
            Marshal.PtrToStructure(LParam, broadCast);
            switch(broadCast.dbch_devicetype) {
                case API.Device.DBT_DEVTYP.DBT_DEVTYP_DEVICEINTERFACE:
                    s = Marshal.PtrToStringAuto(IntPtr.Add(LParam, 28));
                    break;
                default:
                    break;
            }
            return s;
        }

        /// <summary>
        /// Unregisters first, so repeated calls keep a single registration. The
        /// all-interface-classes flag asks for every interface class rather than the one in the
        /// filter, and Handle ties notifications to this control's window. The returned handle is
        /// kept for UnRegisterDeviceChange.
        /// </summary>
        private void RegisterDeviceChange() {
            UnRegisterDeviceChange();

            API.Device.DEV_BROADCAST_DEVICEINTERFACE DevBD = new API.Device.DEV_BROADCAST_DEVICEINTERFACE();
            DevBD.dbch_devicetype = API.Device.DBT_DEVTYP.DBT_DEVTYP_DEVICEINTERFACE;
            DevBD.dbcc_classguid = new Guid();
            IntPtr buffer = Marshal.AllocHGlobal((int)DevBD.dbch_size);

            try {
                Marshal.StructureToPtr(DevBD, buffer, false);

                API.Device.RegisterDeviceNotification_Flags dwFlags = API.Device.RegisterDeviceNotification_Flags.DEVICE_NOTIFY_ALL_INTERFACE_CLASSES | API.Device.RegisterDeviceNotification_Flags.DEVICE_NOTIFY_WINDOW_HANDLE;
                var h = API.Device.RegisterDeviceNotification((uint)Handle, buffer, (uint)dwFlags);
                registerHandles.Add(h);
            } finally {
                Marshal.FreeHGlobal(buffer);
            }

        }

        private void UnRegisterDeviceChange() {
            foreach(var h in registerHandles)
                API.Device.UnregisterDeviceNotification(h);
            registerHandles.Clear();
        }

        private List<uint> registerHandles = new List<uint>();

        /// <summary>
        /// Lists present devices of each class in Guids, filling each DeviceInfo through getDetails
        /// and getOtherDevInfo and keeping only those the virtual Match accepts. A class whose list
        /// can't be opened is skipped, and each list is destroyed in the finally block.
        /// </summary>
        public List<DeviceInfo> Enumerate() {
            List<DeviceInfo> devInfoList = new List<DeviceInfo>();

            uint hDevInfo = 0;
            for(int i = 0; i < Guids.Length; ++i) {
                Guid g = Guids[i];
                hDevInfo = API.Device.SetupDiGetClassDevs(ref g, 0, IntPtr.Zero, (uint)API.Device.SetupDiGetClassDevs_Flag.DIGCF_PRESENT);
                try {
                    if(hDevInfo == System.UInt32.MaxValue) {
                        continue;
                    } else {
                        API.Device.SP_DEVINFO_DATA devInfoData = new API.Device.SP_DEVINFO_DATA();
                        for(uint j = 0; API.Device.SetupDiEnumDeviceInfo(hDevInfo, j, devInfoData); j++) {
                            DeviceInfo devInfo = new DeviceInfo();
                            if(getDetails(devInfo, hDevInfo, devInfoData, 0x8000)) {
                                getOtherDevInfo(devInfo, devInfo.FriendName);
                                if(Match(devInfo))
                                    devInfoList.Add(devInfo);
                            }
                        }
                    }
                } finally {
                    API.Device.SetupDiDestroyDeviceInfoList(hDevInfo);
                }
            }

            return devInfoList;
        }

        /// <summary>
        /// Static variant that filters on VID and PID alone. It calls neither getOtherDevInfo, so
        /// Name stays null, nor the virtual Match, so subclass rules don't apply.
        /// </summary>
        public static List<DeviceInfo> Enumerate(Guid[] guids, uint vid = 0, uint pid = 0) {
            List<DeviceInfo> devInfoList = new List<DeviceInfo>();

            uint hDevInfo = 0;
            for(int i = 0; i < guids.Length; ++i) {
                Guid g = guids[i];
                hDevInfo = API.Device.SetupDiGetClassDevs(ref g, 0, IntPtr.Zero, (uint)API.Device.SetupDiGetClassDevs_Flag.DIGCF_PRESENT);
                if(hDevInfo == System.UInt32.MaxValue) {
                    continue;
                } else {
                    API.Device.SP_DEVINFO_DATA devInfoData = new API.Device.SP_DEVINFO_DATA();
                    for(uint j = 0; API.Device.SetupDiEnumDeviceInfo(hDevInfo, j, devInfoData); j++) {
                        DeviceInfo devInfo = new DeviceInfo();
                        if(getDetails(devInfo, hDevInfo, devInfoData)) {
                            if((vid == 0 && pid == 0) || (vid == devInfo.VID && pid == devInfo.PID))
                                devInfoList.Add(devInfo);
                        }
                    }
                    API.Device.SetupDiDestroyDeviceInfoList(hDevInfo);
                }
            }

            return devInfoList;
        }

        protected virtual bool Match(DeviceInfo di) {
            return MatchHardwareID(di, VID, PID);
        }

        protected virtual bool MatchHardwareID(DeviceInfo di, UInt32 vid, UInt32 pid) {
            return (vid == 0 && pid == 0) || (vid == di.VID && pid == di.PID);
        }

        /// <summary>
        /// Reads hex numbers after VID_ and PID_; \w+ stops at &amp;, so
        /// "USB\VID_1234&amp;PID_ABCD&amp;REV_0100" gives 0x1234 and 0xABCD. Values are cut to 16
        /// bits. Without a match it returns false and leaves vid and pid untouched.
        /// </summary>
        public static bool GetHardwareIDFromPath(string path, ref UInt16 vid, ref UInt16 pid) {
            System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(@"VID_(\w+)&PID_(\w+)");
            if(reg.IsMatch(path)) {
                System.Text.RegularExpressions.Match ma = reg.Match(path);
                vid = (UInt16)Int32.Parse(ma.Groups[1].Value, System.Globalization.NumberStyles.HexNumber);
                pid = (UInt16)Int32.Parse(ma.Groups[2].Value, System.Globalization.NumberStyles.HexNumber);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Fills the properties one at a time and always returns true. HardwareIDs is read as a
        /// single string, so only the first ID in the list is kept. A device with no parseable
        /// VID/PID keeps 0 for both, which only the all-zero filter accepts.
        /// </summary>
        private static bool getDetails(DeviceInfo portInfo, uint devinfo, API.Device.SP_DEVINFO_DATA devInfoData, uint WParam = 0x8000) {
            portInfo.FriendName = getProperty(devinfo, devInfoData, API.Device.SPDRP_FRIENDLYNAME);
            // The physical object name is read only when WParam is 0x8000, which every call in
            // this class uses.
            if(WParam == 0x8000)
                portInfo.PhysName = getProperty(devinfo, devInfoData, API.Device.SPDRP_PHYSICAL_DEVICE_OBJECT_NAME);
            portInfo.EnumName = getProperty(devinfo, devInfoData, API.Device.SPDRP_ENUMERATOR_NAME);
            portInfo.HardwareIDs = getProperty(devinfo, devInfoData, API.Device.SPDRP_HARDWAREID);
            UInt16 vid = 0, pid = 0;
            GetHardwareIDFromPath(portInfo.HardwareIDs, ref vid, ref pid);
            portInfo.VID = vid;
            portInfo.PID = pid;

            return true;
        }

        /// <summary>
        /// Uses a two-call pattern: the first call, with no buffer, only reports RequiredSize, and
        /// zero means the property is absent, giving an empty string. The second call fills a
        /// buffer of that size, which is freed on both paths.
        /// </summary>
        static string getProperty(uint devinfo, API.Device.SP_DEVINFO_DATA devInfoData, uint property) {
            string ret = string.Empty;
            bool success = false;
            uint prop_type = 0;
            uint RequiredSize = 0;

            success = API.Device.SetupDiGetDeviceRegistryProperty(devinfo, devInfoData, property, ref prop_type, IntPtr.Zero, 0, out RequiredSize);
            if(RequiredSize == 0) return ret;

            IntPtr pBuffer = Marshal.AllocHGlobal((int)RequiredSize);
            success = API.Device.SetupDiGetDeviceRegistryProperty(devinfo, devInfoData, property, ref prop_type, pBuffer, RequiredSize, out RequiredSize);
            if(!success) {
                Marshal.FreeHGlobal(pBuffer);
                return ret;
            }
            ret = Marshal.PtrToStringAuto(pBuffer);
            Marshal.FreeHGlobal(pBuffer);

            return ret;

        }
    }

    public class DeviceInfoEventArgs : EventArgs {
        public DeviceInfoEventArgs(DeviceInfo di) {
            Info = di;
        }

        public DeviceInfo Info { get; set; }
    }

    /// <summary>
    /// Filled by getDetails; Name comes from getOtherDevInfo, and VID and PID stay 0 when none is
    /// parsed.
    /// </summary>
    public class DeviceInfo {
        public string FriendName { get; set; }
        public string PhysName { get; set; }
        public string EnumName { get; set; }
        public string Name { get; set; }
        public string HardwareIDs { get; set; }
        public UInt16 VID { get; set; }
        public UInt16 PID { get; set; }
    }
}
