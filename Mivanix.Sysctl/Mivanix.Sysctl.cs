/*
 * Wraps the native functions exported by SYSCTL.DLL in managed classes for vibration, power,
 * Bluetooth, backlight, wireless LAN, device info, touch panel and keyboard settings. Each class
 * declares private static imports and exposes properties whose setters call a Sys*Set function and
 * whose getters call the matching Sys*Get function on every access, so no value is cached between
 * reads even where a field keeps the last one read. Enums carry the numeric codes, cast to and
 * from uint or byte at the call. Strings cross as fixed-size UTF-16 char buffers or as inline
 * fixed-length fields of WLAN_Profile_Data and are cut at the first NUL when read back. Property
 * setters discard the native bool result, while the plain methods return it.
 */
using System;
using System.Runtime.InteropServices;

[module: DefaultCharSet(CharSet.Unicode)]

namespace Mivanix.Sysctl
{
    /// <summary>
    /// Starts and stops the vibrator through two native calls, each returning the native success
    /// flag unchanged.
    /// </summary>
    public class Vibrator
    {
        /// <summary>
        /// SetLastError = true, used on every import here, makes the runtime keep the native
        /// last-error code, so after a false result Marshal.GetLastWin32Error tells why.
        /// </summary>
        [DllImport("SYSCTL.DLL", SetLastError = true)]
        static extern bool SysSetVibrator(UInt32 TimeMilliSecond);

        [DllImport("SYSCTL.DLL", SetLastError = true)]
        static extern bool SysStopVibrator();

        /// <summary>
        /// The count is passed unchanged as milliseconds; no range check is made here, so 0 or a
        /// very large value reaches the driver as is.
        /// </summary>
        public Boolean SetVibrator(uint milliseconds)
        {
            return SysSetVibrator(milliseconds);
        }

        public Boolean StopVibrator()
        {
            return SysStopVibrator();
        }
    }

    /// <summary>
    /// Values are minutes, as the names show: FIVE_MIN is 5. A native value not listed, such as 3,
    /// still casts in without error and comes back as an unnamed SuspendTime_AC.
    /// </summary>
    public enum SuspendTime_AC : uint
    {
        INDEFINITELY = 0,
        ONE_MIN = 1,
        TWO_MIN = 2,
        FIVE_MIN = 5,
        TEN_MIN = 10,
        FIFTEEN_MIN = 15,
        THIRTY_MIN = 30
    }
    
    /// <summary>
    /// The battery list has 3 and 4 minutes where the AC list has 15, so the two enums differ even
    /// where numbers match; each property casts only to its own type.
    /// </summary>
    public enum SuspendTime_Battery : uint
    {
        INDEFINITELY = 0,
        ONE_MIN = 1,
        TWO_MIN = 2,
        THREE_MIN = 3,
        FOUR_MIN = 4,
        FIVE_MIN = 5,
        TEN_MIN = 10,
        THIRTY_MIN = 30
    }

    /// <summary>
    /// Backlight timeouts count seconds, unlike the suspend enums: ONE_MIN is 60 and FIVE_MIN is
    /// 300.
    /// </summary>
    public enum BacklightTimeout_Battery : uint
    {
        INDEFINITELY = 0,
        TEN_SEC = 10,
        THIRTY_SEC = 30,
        ONE_MIN = 60,
        TWO_MIN = 120,
        THREE_MIN = 180,
        FOUR_MIN = 240,
        FIVE_MIN = 300
    }

    /// <summary>
    /// Runs from 60 to 600 seconds in one-minute steps, plus INDEFINITELY at 0.
    /// </summary>
    public enum BacklightTimeout_AC : uint
    {
        INDEFINITELY = 0,
        ONE_MIN = 60,
        TWO_MIN = 120,
        THREE_MIN = 180,
        FOUR_MIN = 240,
        FIVE_MIN = 300,
        SIX_MIN = 360,
        SEVEN_MIN = 420,
        EIGHT_MIN = 480,
        NINE_MIN = 540,
        TEN_MIN = 600
    }

    /// <summary>
    /// The numeric value is what PowerDown hands to SysPowerDown.
    /// </summary>
    public enum OnMode : uint
    {
        Resume = 0,
        Reset = 1
    }

    /// <summary>
    /// Reads and changes suspend time, backlight timeout, the power-down disable flag and the wake
    /// sources, and can power the device down. Suspend and backlight calls share one native
    /// function per setting and pick battery or external power with the PowerMode code.
    /// </summary>
    public class PowerControl
    {
        /// <summary>
        /// Battery properties pass 1 and AC properties pass 2 as the first native argument.
        /// </summary>
        protected enum PowerMode : uint
        {
            Battery = 1,
            External = 2
        }

        [DllImport("SYSCTL.DLL", SetLastError = true)]
        static extern bool SysGetSuspendTime(
            UInt32 PowerMode,
            out UInt32 SuspendTime
            );

        [DllImport("SYSCTL.DLL", SetLastError = true)]
        static extern bool SysSetSuspendTime(
            UInt32 PowerMode,
            UInt32 SuspendTime
            );

        [DllImport("SYSCTL.DLL", SetLastError = true)]
        static extern bool SysGetBacklightTimeout(
            UInt32 PowerMode,
            out UInt32 BacklightTimeout
            );

        [DllImport("SYSCTL.DLL", SetLastError = true)]
        static extern bool SysSetBacklightTimeout(
            UInt32 PowerMode,
            UInt32 BacklightTimeout
            );

        [DllImport("SYSCTL.DLL", SetLastError = true)]
        static extern bool SysGetPowerDownDisableMode(out Boolean DisableMode);


        [DllImport("SYSCTL.DLL", SetLastError = true)]
        static extern bool SysSetPowerDownDisableMode(Boolean DisableMode);

        [DllImport("SYSCTL.DLL", SetLastError = true)]
        static extern bool SysPowerDown(UInt32 OnMode);

        [DllImport("SYSCTL.DLL", SetLastError = true)]
        static extern bool SysSetWakeSources(uint SourceFlag);

        [DllImport("SYSCTL.DLL", SetLastError = true)]
        static extern bool SysGetWakeSources(ref UInt32 SourceFlag);

        /// <summary>
        /// These fields only receive the last value a getter read; setters do not update them, and
        /// the getters always query the driver again instead of returning them.
        /// </summary>
        protected Boolean powerDownDisableMode;
        protected uint batterySuspendTime;
        protected uint batteryBKLTimeout;
        protected uint externalSuspendTime;
        protected uint externalBKLTimeout;

        /// <summary>
        /// The setter ignores the native result, so a caller cannot tell from this property whether
        /// the value took effect.
        /// </summary>
        public SuspendTime_Battery BatterySuspendTime
        {
            set { SysSetSuspendTime((uint)PowerMode.Battery, (uint)value); }
            get
            {
                SysGetSuspendTime((uint)PowerMode.Battery, out batterySuspendTime);
                return (SuspendTime_Battery)batterySuspendTime;
            }
        }

        public SuspendTime_AC ACSuspendTime
        {
            set { SysSetSuspendTime((uint)PowerMode.External, (uint)value); }
            get
            {
                SysGetSuspendTime((uint)PowerMode.External, out externalSuspendTime);
                return (SuspendTime_AC)externalSuspendTime;
            }
        }

        /// <summary>
        /// Same pattern as the suspend properties through the backlight-timeout calls; a read of 60
        /// returns ONE_MIN and a read of 90 returns an unnamed value.
        /// </summary>
        public BacklightTimeout_Battery BatteryBacklightTimeout
        {
            set { SysSetBacklightTimeout((uint)PowerMode.Battery, (uint)value); }
            get
            {
                SysGetBacklightTimeout((uint)PowerMode.Battery, out batteryBKLTimeout);
                return (BacklightTimeout_Battery)batteryBKLTimeout;
            }
        }

        public BacklightTimeout_AC ACBacklightTimeout
        {
            set { SysSetBacklightTimeout((uint)PowerMode.External, (uint)value); }
            get
            {
                SysGetBacklightTimeout((uint)PowerMode.External, out externalBKLTimeout);
                return (BacklightTimeout_AC)externalBKLTimeout;
            }
        }

        /// <summary>
        /// A Boolean parameter marshals by default as a 4-byte Win32 BOOL, so any nonzero native
        /// value reads as true.
        /// </summary>
        public Boolean PowerDownDisableMode
        {
            set { SysSetPowerDownDisableMode(value); }
            get 
            { 
                SysGetPowerDownDisableMode(out powerDownDisableMode); 
                return powerDownDisableMode; 
            }
        }

        /// <summary>
        /// Read-modify-write over the wake-source word: with sources at 6, setting true writes 7,
        /// and setting false from 7 writes 6, since ~1u is 0xFFFFFFFE.
        /// </summary>
        public Boolean USBWakeup
        {
            set 
            {
                // Only the USB bit (1) of the wake-source flag word is set or cleared; the other
                // wake sources in it are kept.
                UInt32 sources = 0;
                SysGetWakeSources(ref sources);
                if (value)
                {
                    SysSetWakeSources(sources | 1);
                }
                else
                {
                    SysSetWakeSources(sources & ~1u);
                }
            }

            get
            {
                UInt32 PreservedSourceStatus = 0;
                SysGetWakeSources(ref PreservedSourceStatus);
                // Only the USB bit (1) counts. Because the value starts at 0, a failed read
                // returns false.
                if ((PreservedSourceStatus & 1) == 0)
                    return false;
                else
                    return true;
            }
        }

        /// <summary>
        /// Resume passes 0 and Reset passes 1; the return is the native success flag.
        /// </summary>
        public bool PowerDown(OnMode onMode)
        {
            return SysPowerDown((uint)onMode);
        }
    }

    public class Bluetooth
    {
        [DllImport("SYSCTL.DLL", SetLastError = true)]
        static extern bool SysGetBluetoothPower(out Boolean PowerStatus);

        [DllImport("SYSCTL.DLL", SetLastError = true)]
        static extern bool SysSetBluetoothPower(Boolean PowerStatus);

        protected Boolean isPowerOn;

        /// <summary>
        /// Each read queries the driver and stores the answer in isPowerOn before returning it.
        /// </summary>
        public Boolean PowerOn
        {
            set { SysSetBluetoothPower(value); }
            get
            {
                SysGetBluetoothPower(out isPowerOn);
                return isPowerOn;
            }
        }
    }

    /// <summary>
    /// Levels 0 to 5 are cast to a byte for the native call; a read outside that range still casts
    /// into an unnamed BacklightLevel.
    /// </summary>
    public enum BacklightLevel : uint
    {
        Minimum = 0,
        One = 1,
        Two = 2,
        Three = 3,
        Four = 4,
        Maximum = 5
    }

    public class Backlight
    {
        [DllImport("SYSCTL.DLL", SetLastError = true)]
        static extern bool SysGetBacklightLevel(out byte Level);

        [DllImport("SYSCTL.DLL", SetLastError = true)]
        static extern bool SysSetBacklightLevel(byte Level);

        public BacklightLevel Level
        {
            set { SysSetBacklightLevel((byte)value); }
            get
            {
                byte level = 0;
                SysGetBacklightLevel(out level);
                return (BacklightLevel)level;
            }
        }
    }

    /// <summary>
    /// The codes go to and from the driver unchanged as UInt32; a value not listed comes back as an
    /// unnamed member.
    /// </summary>
    public enum WirelessLAN_Regulatory : uint
    {
        US = 0x00000010,       	    
        CANADA = 0x00000020,       	
        EU = 0x00000030,       		
        SPAIN = 0x00000031,       	
        FRANCE = 0x00000032,      	
        JAPAN = 0x00000040
    }

    /// <summary>
    /// Numbering starts at 1, so the 0 that the ConnectStatus getter starts from is not a named
    /// status.
    /// </summary>
    public enum WirelessLAN_ConnectStatus : uint
    {
        Connected       = 0x00000001,
        Disconnected    = 0x00000002,
        Unavailable     = 0x00000003
    }

    /// <summary>
    /// Controls the wireless radio and its settings and manages stored connection profiles. Scalar
    /// reads go through a local or field the driver writes; profile calls pass WLAN_Profile_Data by
    /// reference so the marshaler copies it in and back out.
    /// </summary>
    public class WirelessLAN
    {
        [DllImport("SYSCTL.DLL", SetLastError = true)]
        static extern bool SysGetWLANPower(out Boolean PowerStatus);

        [DllImport("SYSCTL.DLL", SetLastError = true)]
        static extern bool SysSetWLANPower(Boolean PowerStatus);

        [DllImport("SYSCTL.DLL", SetLastError = true)]
        static extern bool SysSetWLANRegulatory(UInt32 Regulatory);

        [DllImport("SYSCTL.DLL", SetLastError = true)]
        static extern bool SysGetWLANRegulatory(ref UInt32 Regulatory);

        [DllImport("SYSCTL.DLL", SetLastError = true)]
        static extern bool SysGetWLANConnectStatus(ref UInt32 ConnectStatus);

        [DllImport("SYSCTL.DLL", SetLastError = true)]
        static extern bool SysGetWLANSignalLevel(ref UInt32 Level);


        [DllImport("SYSCTL.DLL", SetLastError = true)]
        static extern bool SysWLANGetProfileNumber(ref UInt32 ProfileNumber);

        [DllImport("SYSCTL.DLL", SetLastError = true)]
        static extern bool SysWLANGetProfileData(UInt32 Index, ref WLAN_Profile_Data ProfileData);

        [DllImport("SYSCTL.DLL", SetLastError = true)]
        static extern bool SysWLANSetProfileData(UInt32 Index, ref WLAN_Profile_Data ProfileData);

        [DllImport("SYSCTL.DLL", SetLastError = true)]
        static extern bool SysWLANSetCurrentProfile(UInt32 Index);

        [DllImport("SYSCTL.DLL", SetLastError = true)]
        static extern bool SysWLANGetCurrentProfile(ref Int32 Index, ref WLAN_Profile_Data ProfileData);

        [DllImport("SYSCTL.DLL", SetLastError = true)]
        static extern bool SysWLANDeleteProfile(UInt32 Index);

        [DllImport("SYSCTL.DLL", SetLastError = true)]
        static extern bool SysWLANAddProfile(ref WLAN_Profile_Data ProfileData);
        
        protected Boolean powerOn;

        public Boolean PowerOn
        {
            set { SysSetWLANPower(value); }
            get
            {
                SysGetWLANPower(out powerOn);
                return powerOn;
            }
        }

        public WirelessLAN_Regulatory Regulatory
        {
            set { SysSetWLANRegulatory((UInt32)value); }
            get
            {
                // Starting at 0 means a read the driver leaves untouched yields
                // (WirelessLAN_Regulatory)0, which matches no listed code.
                UInt32 Regulatory = 0;
                SysGetWLANRegulatory(ref Regulatory);
                return (WirelessLAN_Regulatory)Regulatory;
            }
        }

        public WirelessLAN_ConnectStatus ConnectStatus
        {
            get
            {
                UInt32 Status = 0;
                SysGetWLANConnectStatus(ref Status);
                return (WirelessLAN_ConnectStatus)Status;
            }
        }  

        /// <summary>
        /// Raw level from the driver with no scaling; 0 if the call writes nothing.
        /// </summary>
        public uint SignalLevel
        {
            get
            {
                UInt32 Level = 0;
                SysGetWLANSignalLevel(ref Level);
                return Level;
            }
        }      
  

        /// <summary>
        /// Returns the number the driver reports, 0 if the call writes nothing.
        /// </summary>
        public uint ProfileNumber
        {
            get
            {
                UInt32 Result = 0;
                SysWLANGetProfileNumber(ref Result);
                return Result;
            }
        }     

        /// <summary>
        /// ref lets the marshaler copy the caller's struct in and the filled struct back out.
        /// </summary>
        public Boolean GetProfileData(UInt32 Index, ref WLAN_Profile_Data ProfileData)
        {
            return SysWLANGetProfileData(Index, ref ProfileData);
        }

        /// <summary>
        /// The struct arrives by value, so the ref passed on points at this local copy and any
        /// native change to it never reaches the caller.
        /// </summary>
        public Boolean SetProfileData(UInt32 Index, WLAN_Profile_Data ProfileData)
        {
            return SysWLANSetProfileData(Index, ref ProfileData);
        }

        /// <summary>
        /// Index is signed here while the other profile calls take UInt32; both arguments come back
        /// through ref.
        /// </summary>
        public Boolean GetCurrentProfile(ref Int32 Index, ref WLAN_Profile_Data ProfileData)
        {
            return SysWLANGetCurrentProfile(ref Index, ref ProfileData);
        }

        public Boolean SetCurrentProfile(UInt32 Index)
        {
            return SysWLANSetCurrentProfile(Index);
        }

        public Boolean DeleteProfile(UInt32 Index)
        {
            return SysWLANDeleteProfile(Index);
        }

        /// <summary>
        /// By ref, so fields the driver changes during the add are copied back to the caller.
        /// </summary>
        public Boolean AddProfile(ref WLAN_Profile_Data ProfileData)
        {
            return SysWLANAddProfile(ref ProfileData);
        }

    }

    /// <summary>
    /// The sequential Unicode layout must match the native profile record field for field;
    /// reordering, resizing or adding a member shifts the offsets the driver reads. ByValTStr
    /// strings are inline UTF-16 arrays of SizeConst chars including the NUL, so SSID holds at most
    /// 31 characters and longer text is cut. Each Boolean takes 4 bytes as a Win32 BOOL.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct WLAN_Profile_Data
    {
        //General
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string ProfileName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string SSID;
        public int NetworkMode;
        /// <summary>
        /// Offsets with default packing: ProfileName takes 512 bytes, SSID 64 more, so NetworkMode
        /// sits at 576, DSChannel at 580, TXRate at 582 and PowerMode at 584.
        /// </summary>
        public Int16 DSChannel;
        public Int16 TXRate;
        public int PowerMode;

        //Security
        public Boolean UsePrivacy;

        //WPA
        public int WPAEncryptionStatus;
        public int WPAAuthenticationMode;
        public Boolean WPAUseUniqueKey;
        public Boolean Is8021XEnabled;
        
        //802.1x
        public Boolean isWPAEnabled;

        //Key
        public int DefaultKeyID;
        public int KeySize;

        /// <summary>
        /// Four key slots share one shape: a 128-char inline string followed by its int type code.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string Key0;
        public int Key0Type;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string Key1;
        public int Key1Type;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string Key2;
        public int Key2Type;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string Key3;
        public int Key3Type;

        public int WPAType;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string WPAUniqueKey;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string WPAKey;

        //Authentication
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string UserName;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string Password;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string CertificateName;
    }

    /// <summary>
    /// Reads model name, serial number, config number and library version as strings. Each getter
    /// hands a zero-filled char buffer to the driver, then builds a string up to the first NUL or
    /// the buffer end and stores it in the matching field.
    /// </summary>
    public class SystemInfo
    {
        /// <summary>
        /// EntryPoint maps the managed name to the exported Sys* function. CharSet.Unicode hands
        /// the char[] buffer over as UTF-16, as the driver expects.
        /// </summary>
        [DllImport("SYSCTL.DLL", EntryPoint = "SysGetModelName", SetLastError = true, CharSet = CharSet.Unicode)]
        static extern bool GetModelName(char[] ModelName);

        [DllImport("SYSCTL.DLL", EntryPoint = "SysGetSerialNumber", SetLastError = true, CharSet = CharSet.Unicode)]
        static extern bool GetSerialNumber(char[] pSerialNumber);

        [DllImport("SYSCTL.DLL", EntryPoint = "SysGetConfigNumber", SetLastError = true, CharSet = CharSet.Unicode)]
        static extern bool GetConfigNumber(char[] pConfigNumber);

        /// <summary>
        /// No EntryPoint is needed because the managed name equals the export; the char set comes
        /// from the module-level DefaultCharSet Unicode.
        /// </summary>
        [DllImport("SYSCTL.DLL", SetLastError = true)]
        static extern bool SysGetLibraryVersion(char[] LibVersion);

        protected string libraryVersion;
        protected string modelName;
        protected string serialNumber;
        protected string configNumber;

        /// <summary>
        /// A constant may be used before its declaration further down, so this is 260.
        /// </summary>
        private const int MaxBufferLength = MAX_PATH;

        public string ModelName
        {
            get
            {
                // New char arrays are zero-filled, so if the driver writes nothing the scan stops
                // at index 0 and the result is empty.
                char[] tmpCString = new char[MaxBufferLength];
                GetModelName(tmpCString);
                int StringLength;
                // Finds the first NUL: for "XY\0" the loop stops with StringLength 2. If all 260
                // slots are nonzero, the bound stops it at 260 and the whole buffer becomes the
                // string.
                for (StringLength = 0; 
                    StringLength < MaxBufferLength
                        && tmpCString[StringLength] != 0; 
                    StringLength++)
                    ;
                modelName = new string(tmpCString, 0, StringLength);
                return modelName;
            }

        }

        public string SerialNumber
        {
            get
            {
                // No length is passed, so the driver must write at most 32 characters, terminator
                // included, into this buffer.
                char[] tmpCString = new char[32];
                GetSerialNumber(tmpCString);
                int StringLength;
                for (StringLength = 0; 
                    StringLength < 32
                        && tmpCString[StringLength] != 0; 
                    StringLength++)
                    ;
                serialNumber = new string(tmpCString, 0, StringLength);
                return serialNumber;
            }

        }

        public string ConfigNumber
        {
            get
            {
                // Same 32-char buffer rule and NUL scan as SerialNumber.
                char[] tmpCString = new char[32];
                GetConfigNumber(tmpCString);
                int StringLength;
                for (StringLength = 0; 
                    StringLength < 32
                        && tmpCString[StringLength] != 0; 
                    StringLength++)
                    ;
                configNumber = new string(tmpCString, 0, StringLength);
                return configNumber;
            }

        }

        public string LibraryVersion
        {
            get
            {
                // Same 32-char buffer rule and NUL scan as SerialNumber.
                char[] tmpCString = new char[32];
                SysGetLibraryVersion(tmpCString);
                int StringLength;
                for (StringLength = 0; 
                    StringLength < 32
                        && tmpCString[StringLength] != 0; 
                    StringLength++)
                    ;
                libraryVersion = new string(tmpCString, 0, StringLength);
                return libraryVersion;
            }
        }

        const int MAX_PATH = 260;
    }

    /// <summary>
    /// Turns touch input on or off and reads its current state.
    /// </summary>
    public class TouchPanel
    {
        [DllImport("SYSCTL.DLL", SetLastError = true)]
        static extern bool SysSetTouchPanelState(Boolean bEnable);

        [DllImport("SYSCTL.DLL", SetLastError = true)]
        static extern bool SysGetTouchPanelState(ref Boolean pbEnable);

        public Boolean Enabled
        {
            set {  SysSetTouchPanelState(value); }
            get 
            {
                // Starts false, so a read the driver leaves untouched reports the panel as
                // disabled.
                Boolean pbEnable = false;
                SysGetTouchPanelState(ref pbEnable);
                if (pbEnable)
                    return true;
                else
                    return false;
            }
        }
    }

    /// <summary>
    /// Codes go to the native calls as UInt32; the numbering has gaps, with 4 to 8 and 0x0E not
    /// named.
    /// </summary>
    public enum FunctionKey : uint
    {
        F1      = 0x0001,
        F2      = 0x0002,
        F3      = 0x0003,
        Q1      = 0x0009,
        Q2      = 0x000A,
        FN_F1   = 0x000B,
        FN_F2   = 0x000C,
        FN_F3   = 0x000D,
        FN_Q1   = 0x000F,
        FN_Q2   = 0x0010,
        FN_1    = 0x0011,
        FN_2    = 0x0012,
        FN_3    = 0x0013,
        FN_4    = 0x0014,
        FN_5    = 0x0015,
        FN_6    = 0x0016,
        FN_7    = 0x0017,
        FN_8    = 0x0018,
        FN_9    = 0x0019,
        FN_0    = 0x001A,
        FN_PERIOD   = 0x001B,
        FN_MINUS    = 0x001C
    }

    /// <summary>
    /// Switches function-key handling on or off, flips alternate key codes for two keys picked by
    /// KEYSEL constants, and reads or sets the program and parameters bound to a function key.
    /// Program strings cross as NUL-terminated UTF-16 char arrays.
    /// </summary>
    public class Keyboard
    {
        [DllImport("SYSCTL.DLL", SetLastError = true)]
        static extern bool SysSetFunctionKeySettingState(Boolean Enable);
        [DllImport("SYSCTL.DLL", SetLastError = true)]
        static extern Boolean SysGetFunctionKeySettingState(ref Boolean Enable);


        [DllImport("SYSCTL.DLL", SetLastError = true)]
        static extern bool SysSetAlternateKeyCode(UInt32 Key,Boolean Alternate);
        [DllImport("SYSCTL.DLL", SetLastError = true)]
        static extern bool SysGetAlternateKeyCode(UInt32 Key, ref Boolean Alternate);



        [DllImport("SYSCTL.DLL", SetLastError = true)]
        static extern bool SysGetFunctionKeyPrograms(UInt32 FuncKey, char [] AppName, char [] Parameters);
        [DllImport("SYSCTL.DLL", SetLastError = true)]
        static extern bool SysSetFunctionKeyPrograms(UInt32 FuncKey, char[] AppName, char[] Parameters);


        public bool FunctionKeyEnable
        {
            set { SysSetFunctionKeySettingState(value); }
            get 
            {
                Boolean FunctionKeyState = false;
                SysGetFunctionKeySettingState(ref FunctionKeyState);
                return FunctionKeyState;
            }
        }

        /// <summary>
        /// KEYSEL_ACTION (1) picks which key the shared alternate-key-code calls act on;
        /// EnterKeyCodeAlternated uses the same calls with 2.
        /// </summary>
        public bool ActionKeyCodeAlternated
        {
            set { SysSetAlternateKeyCode(KEYSEL_ACTION, value); }
            get 
            {
                Boolean Alternated = false;
                SysGetAlternateKeyCode(KEYSEL_ACTION, ref Alternated);
                return Alternated;
            }
        }

        public bool EnterKeyCodeAlternated
        {
            set { SysSetAlternateKeyCode(KEYSEL_ENTER, value); }
            get 
            {
                Boolean Alternated = false;
                SysGetAlternateKeyCode(KEYSEL_ENTER, ref Alternated);
                return Alternated;
            }
        }

        /// <summary>
        /// AppName and Parameters must not be null, since their Length is read, and the method
        /// never assigns them despite ref. An empty string sends 260 zeroed chars, an empty C
        /// string; "calc" sends five chars ending in '\0'. Non-empty text is sent at its own
        /// length, not fitted to 260.
        /// </summary>
        public bool SetFunctionKeySetting(FunctionKey Index, ref string AppName, ref string Parameters)
        {

            char[] appName = new char[MAX_PATH];
            char[] parameters = new char[MAX_PATH];

            if (AppName.Length != 0)
            {
                appName = (AppName + "\0").ToCharArray();
            }
            if (Parameters.Length != 0)
            {
                parameters = (Parameters + "\0").ToCharArray();
            }

            return SysSetFunctionKeyPrograms((UInt32)Index, appName, parameters);
        }

        /// <summary>
        /// Both strings are rebuilt whatever ret says; a buffer the driver leaves untouched stays
        /// zeroed and yields an empty string. The driver must not write more than 260 chars into
        /// either buffer.
        /// </summary>
        public bool GetFunctionKeySetting(FunctionKey Index, ref string AppName, ref string Parameters)
        {
            char[] appName = new char[MAX_PATH];
            char[] parameters = new char[MAX_PATH];
            bool ret;
            
            ret = SysGetFunctionKeyPrograms((UInt32)Index, appName, parameters);

            int StringLength;
            for (StringLength = 0; StringLength < MAX_PATH && appName[StringLength] != 0; StringLength++)
                ;
            AppName = new string(appName, 0, StringLength);
            for (StringLength = 0; StringLength < MAX_PATH && parameters[StringLength] != 0; StringLength++)
                ;
            Parameters = new string(parameters, 0, StringLength);	

            return ret;
        }

        /// <summary>
        /// Separate from SystemInfo's constant of the same name; both buffers in the function-key
        /// methods use it.
        /// </summary>
        const Int32 MAX_PATH = 260;
        const uint KEYSEL_ACTION    = 1;
        const uint KEYSEL_ENTER     = 2;
    }
}
