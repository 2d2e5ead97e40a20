/*
 * Wraps a native barcode-reader control library in a managed BarcodeReader. Each property calls
 * one or two native BCR* functions on every access and keeps no settings on the managed side.
 * Simple settings pass as uint or int. Text results come back in fixed char buffers that the
 * getters cut at the first NUL. The two whole-settings properties marshal a sequential struct
 * through unmanaged memory into a byte array and back, so callers can store or edit the raw
 * layout. Beep file and volume share one native setter, so each of those setters first reads the
 * current pair and sends back the half it is not changing.
 */
namespace Mivanix.Bcrctl
{
    using System;
    using System.Runtime.InteropServices;


    /// <summary>
    /// Barcode Reader class
    /// </summary>
    public class BarcodeReader
    {
        /// <summary>
        /// Holds the result of the last PowerOn read. The getter resets and overwrites it on every
        /// call, so it never carries a value from one read to the next.
        /// </summary>
        private bool powerOn;
        /// <summary>
        /// Together with the next two fields, keeps the text from the last read of the matching
        /// version property. Each getter queries the library again and replaces the field before
        /// returning it, so a stored value is never returned without a fresh query.
        /// </summary>
        private string firmwareVersion;
        private string driverVersion;
        private string libraryVersion;

        internal delegate void ScanDoneCallback();

        /// <summary>
        /// Default Constructor
        /// </summary>
        public BarcodeReader()
        {
        }

        #region property: Beep File

        /// <summary>
        /// Beep File of barcode reader that uses when decoding
        /// default file is system can make sound!!
        ///   Example 1
        ///   barcode.BeepFile = "C:\\My_Sound.wav";
        ///   Example 2
        ///   String sBeepFile = barcode.BeepFile;
        /// </summary>
        public string BeepFile
        {
            // Volume and file path go through one native setter, so the current volume is read
            // first and sent back unchanged alongside the new path.
            set
            {
                uint bufVolume = 0;
                char[] bufBeepFile = new char[256];

                BCRGetBuzzerStatus(ref bufVolume, bufBeepFile);

                bufBeepFile = value.ToCharArray();

                BCRSetBuzzerStatus(bufVolume, value);
            }
            // Reads volume and file path together and returns only the path, trimmed to its text
            // so the unused tail of the 256-char buffer is dropped.
            get
            {
                uint tmpVolume = 0;
                char[] tmpBeepFile = new char[256];
                int i = 0;

                BCRGetBuzzerStatus(ref tmpVolume, tmpBeepFile);

                // Counts characters up to the first NUL. For an 8-character path followed by
                // zeros, i ends at 8 and the returned string holds exactly those 8 characters.
                while (tmpBeepFile[i] != 0 && i <= 255)
                {
                    i++;
                }

                return new string(tmpBeepFile, 0, i);
            }
        }

        #endregion

        #region property: Buzzer

        /// <summary>
        /// Buzzer Volume of barcode reader that uses when decoding
        /// 
        ///    Example 1
        ///    barcode.BuzzerVolume = Volume.Medium;
        ///
        ///    Example 2
        ///    Volume vuzzerVolume = barcode.BuzzerVolume;
        /// </summary>
        public Volume BuzzerVolume
        {
            // The current beep file is read first so that the combined native setter receives it
            // again, with only the volume changed.
            set
            {
                uint tmpVolume = 0;
                char[] tmpBeepFile = new char[256];

                BCRGetBuzzerStatus(ref tmpVolume, tmpBeepFile);

                // The whole 256-char buffer becomes the string, including any trailing NULs, and
                // is sent back together with the new volume.
                BCRSetBuzzerStatus((uint)value, new string(tmpBeepFile));
            }
            // Discards the file path from the shared native call and keeps only the volume.
            get
            {
                uint tmpVolume = 0;
                char[] tmpBeepFile = new char[256];

                BCRGetBuzzerStatus(ref tmpVolume, tmpBeepFile);

                // A raw number that matches no Volume member still casts, giving an unnamed enum
                // value rather than an error.
                return (Volume)tmpVolume;
            }
        }

        #endregion

        #region property: Driver Version

        /// <summary>
        /// Driver Version of barcode driver
        /// 
        ///    Example
        ///    String sDriverVersion = barcode.DriverVersion;
        /// </summary>
        public string DriverVersion
        {
            // Each read calls the library into a fresh 255-char buffer, counts up to the first
            // NUL, stores the result in driverVersion and returns it. FwVersion and LibraryVersion
            // follow the same steps with their own native query.
            get
            {
                char[] tmpDriverVersion = new char[255];
                int i = 0;
                
                BCRGetDriverVersion(tmpDriverVersion);
                
                while (tmpDriverVersion[i] != 0 && i <= 255)
                {
                    i++;
                }
                driverVersion = new string(tmpDriverVersion, 0, i);
                return driverVersion;
            }
        }

        #endregion

        #region property: Firmware Version

        /// <summary>
        /// Firmware Version of barcode reader (Read Only)
        /// 
        ///    Example
        ///    String sFirmwareVersion = barcode.FwVersion;
        /// </summary>
        public string FwVersion
        {
            // Same buffer-and-NUL steps as DriverVersion, using the firmware query and
            // firmwareVersion.
            get
            {
                char[] tmpFwVersion = new char[255];
                int i = 0;

                BCRGetFirmwareVersion(tmpFwVersion);

                while (tmpFwVersion[i] != 0 && i <= 255)
                {
                    i++;
                }
                firmwareVersion = new string(tmpFwVersion, 0, i);
                return firmwareVersion;
            }
        }

        #endregion

        #region property: Library Version

        /// <summary>
        /// Version of Barcode Library (Read Only)
        /// 
        ///    Example
        ///    String sVer = barcode.LibraryVersion;
        /// </summary>
        public string LibraryVersion
        {
            // Same buffer-and-NUL steps as DriverVersion, using the library query and
            // libraryVersion.
            get
            {
                char[] tmpLibraryVersion = new char[255];
                int i = 0;

                BCRGetLibraryVersion(tmpLibraryVersion);

                while (tmpLibraryVersion[i] != 0 && i <= 255)
                {
                    i++;
                }
                libraryVersion = new string(tmpLibraryVersion, 0, i);
                return libraryVersion;
            }
        }

        #endregion

        #region property: Output Mode

        /// <summary>
        /// Output Mode of barcode reader
        ///
        ///    Example 1
        ///    barcode.OutputMode = DataOutput.KEYCODE;
        ///
        ///    Example 2
        ///    DataOutput OutputMode = barcode.OutputMode;
        /// </summary>
        public DataOutput OutputMode
        {
            // The native output mode is a single bit, not the enum number. 1 is shifted left by
            // the DataOutput value, so BUFFER (0) sends 1, KEYCODE (1) sends 2 and CLIPBOARD (2)
            // sends 4.
            set
            {
                uint tmpOutputMode = 1;

                tmpOutputMode <<= (int)value;

                BCRSetOutputMode(tmpOutputMode);
            }
            // Turns the bit back into an enum number by counting right shifts until the value is 1
            // or less, which yields the position of the highest set bit.
            get
            {
                uint tmpOutputMode = 0;
                uint retOutputMode = 0;

                BCRGetOutputMode(ref tmpOutputMode);

                // Example: 4 shifts to 2 and then to 1, giving 2, which is CLIPBOARD. A raw 0 or 1
                // skips the loop and gives BUFFER. With several bits set only the highest counts,
                // so 6 also ends at CLIPBOARD.
                while (tmpOutputMode > 1)
                {
                    tmpOutputMode >>= 1;
                    retOutputMode++;
                }
                return (DataOutput)retOutputMode;
            }
        }

        #endregion

        #region property: Power On

        /// <summary>
        /// Power Status of barcode reader
        ///
        ///    Example 1
        ///    barcode.PowerOn = true
        ///
        ///    Example 2
        ///    bool BPowerOn = barcode.PowerOn
        /// </summary>
        public bool PowerOn
        {
            // true calls BCRPowerOn and false calls BCRPowerOff. The call is made on every
            // assignment, whatever the current power state.
            set
            {
                if (value == true)
                    BCRPowerOn();
                else
                    BCRPowerOff();
            }
            get
            {
                // Resets the field before the query, so each call starts from false rather than
                // from the previous read's value.
                powerOn = false;

                BCRGetPowerStatus(ref powerOn);

                return powerOn;
            }
        }

        #endregion

        #region property: Trigger Key

        /// <summary>
        /// Get or Set Trigger Key of barcode reader
        ///
        ///    Example 1
        ///    barcode.TriggerKeySetting = TriggerKey.CTRL;
        ///
        ///    Example 2
        ///    TriggerKey nTriggerKeySetting = barcode.TriggerKeySetting;
        /// </summary>
        public TriggerKey TriggerKeySetting
        {
            // Sends the TriggerKey member's number straight to the library. The getter casts the
            // stored number back, so a number with no matching member gives an unnamed TriggerKey
            // value.
            set
            {
                BCRSetTriggerKey((uint)value);
            }
            get
            {
                uint triggerKeySetting = 0;

                BCRGetTriggerKey(ref triggerKeySetting);

                return (TriggerKey)triggerKeySetting;
            }
        }

        #endregion

        #region property: Barcode Settings_BP

        /// <summary>
        /// Exposes the whole settings block as the raw bytes of a marshalled BCR_Settings, 1624
        /// bytes. The getter fills a struct from the library and flattens it with StructToBytes;
        /// the setter rebuilds the struct with BytesToStruct and writes it back. Callers who edit
        /// bytes must keep that layout, for example PowerState as the int at offset 0 and
        /// BeepFile's 512 bytes starting at offset 20.
        /// </summary>
        public byte[] BCRSettings
        {
            get
            {
                BCR_Settings settings = new BCR_Settings();

                BCRGetSettings(ref settings);

                return StructToBytes(settings);
            }
            set
            {
                BCR_Settings settings = BytesToStruct(value);

                BCRSetSettings(ref settings);
            }
        }

        #endregion
    
        #region property: Barcode Settings

        /// <summary>
        /// Same round trip as BCRSettings but over BCR_Settings_Ex. Its marshalled form is 1664
        /// bytes with dwSize first, so every field the two layouts share sits 4 bytes later here.
        /// </summary>
        public byte[] BCRSettingsEx
        {
            get
            {
                BCR_Settings_Ex settings = new BCR_Settings_Ex();
                BCRGetSettingsEx(ref settings);

                return StructToBytesEx(settings);
            }
            set
            {
                BCR_Settings_Ex settings = BytesToStructEx(value);

                BCRSetSettingsEx(ref settings);
            }
        }

        public bool TriggerKeyEnabled
        {
            get
            {
                int nEnabled = 0;

                BCRGetTriggerKeyStatus(ref nEnabled);
                // Any non-zero status from the library reads as enabled; only 0 gives false.
                if (nEnabled == 0)
                    return false;
                else
                    return true;
            }
            // Enabling and disabling are two separate native calls that take no arguments.
            set
            {
                if (value == true)
                    BCREnableTriggerKey();
                else
                    BCRDisableTriggerKey();
            }
        }

        /// <summary>
        /// The int passes to and from the library unchanged in both directions, with no conversion
        /// on the managed side.
        /// </summary>
        public int VibratorState
        {
            get
            {
                int tmpVibratorTime = 0;

                BCRGetVibratorState(ref tmpVibratorTime);

                return tmpVibratorTime;
            }
            set
            {
                BCRSetVibratorState(value);
            }
        }

        /// <summary>
        /// Get the current module type, LASER or CMOS.
        ///
        ///     Example
        ///     BCRModuleType ModuleType = barcode.ModuleType
        /// </summary>
        public BCRModuleType ModuleType
        {
            get
            {
                uint retModuleType = 0;

                BCRGetModuleType(ref retModuleType);

                // 1 maps to LASER and 2 to CMOS. Any other raw number casts to an unnamed
                // BCRModuleType value.
                return (BCRModuleType)retModuleType;
            }
        }
        
        #endregion

        #region Interface
        /// <summary>
        /// Press The Trigger
        /// </summary>
        /// <returns>Success or not</returns>
        public bool TriggerPress()
        {
            // Forwards the library's bool result unchanged. TriggerRelease and SetDefault do the
            // same for their own calls.
            return BCRTriggerPress();
        }

        /// <summary>
        /// Release The Trigger
        /// </summary>
        /// <returns>Success or not</returns>
        public bool TriggerRelease()
        {
            return BCRTriggerRelease();
        }

        /// <summary>
        /// Set To Default Settings
        /// </summary>
        /// <returns>Success or not</returns>
        public bool SetDefault()
        {
            // Resets settings inside the library only. Byte arrays obtained earlier from
            // BCRSettings or BCRSettingsEx are separate copies that this call does not touch, so
            // read the properties again afterwards.
            return BCRSetDefault();
        }
    
        #endregion
    
        #region CLR_struct - BCR_Settings_BP

        #region BCR_Settings

        /// <summary>
        /// Sequential layout with Unicode charset, so each ByValTStr field is 256 UTF-16 chars, 512
        /// bytes, and every other field is 4 bytes. This leaves no padding. Offsets: five ints take
        /// bytes 0–19, BeepFile runs to 532, eight ints to 564, four uints to 580, nineteen groups
        /// of seven uints (532 bytes) to 1112, and AdditionalCommandString to 1624. StructToBytes
        /// depends on these offsets.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal struct BCR_Settings
        {
            // : long;
            public int PowerState;
            // : long;
            public int TriggerKeyState;
            // : long;
            public int TriggerKey;
            // : long;
            public int OutputMode;
            // : long;
            public int BuzzerVolume;
            // : ARRAY[0..BARCODE_FILENAME_MAX-1] OF AnsiChar;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string BeepFile;
            // : long;
            public int VibratorState;
            // : long;
            public int SuffixChar;
            // : long;
            public int ReadMode;
            // : long;
            public int ReadTime;
            // : long;
            public int Margin;
            // : long;
            public int Redundancy;
            // : long;
            public int NegativeBarcode;
            // : long;
            public int ScanAngle;
            // : ULONG;
            public uint ReadableCode_Size;
            // : ULONG;
            public uint ReadableCode_ValidFileds;
            // : ULONGLONG;
            public uint ReadableCode_1;
            /// <summary>
            /// ReadableCode_1 and ReadableCode_2 together fill the 8 bytes of the ULONGLONG noted
            /// above. The groups that follow repeat seven uints each, 28 bytes per group, for
            /// groups 1 to 19.
            /// </summary>
            public uint ReadableCode_2;

            // : ULONG;   
            public uint Symbology_1;
            // : ULONG;
            public uint Mode_1;
            // : ULONG;
            public uint CheckDigit_1;
            // : ULONG;
            public uint TransmitCD_1;
            // : ULONG;
            public uint TransmitSTSP_1;
            // : ULONG;
            public uint SpecialOptions_1;
            // : ULONG;
            public uint Reserved_1;

            // : ULONG;   
            public uint Symbology_2;
            // : ULONG;
            public uint Mode_2;
            // : ULONG;
            public uint CheckDigit_2;
            // : ULONG;
            public uint TransmitCD_2;
            // : ULONG;
            public uint TransmitSTSP_2;
            // : ULONG;
            public uint SpecialOptions_2;
            // : ULONG;
            public uint Reserved_2;

            // : ULONG;   
            public uint Symbology_3;
            // : ULONG;
            public uint Mode_3;
            // : ULONG;
            public uint CheckDigit_3;
            // : ULONG;
            public uint TransmitCD_3;
            // : ULONG;
            public uint TransmitSTSP_3;
            // : ULONG;
            public uint SpecialOptions_3;
            // : ULONG;
            public uint Reserved_3;

            // : ULONG;   
            public uint Symbology_4;
            // : ULONG;
            public uint Mode_4;
            // : ULONG;
            public uint CheckDigit_4;
            // : ULONG;
            public uint TransmitCD_4;
            // : ULONG;
            public uint TransmitSTSP_4;
            // : ULONG;
            public uint SpecialOptions_4;
            // : ULONG;
            public uint Reserved_4;

            // : ULONG;   
            public uint Symbology_5;
            // : ULONG;
            public uint Mode_5;
            // : ULONG;
            public uint CheckDigit_5;
            // : ULONG;
            public uint TransmitCD_5;
            // : ULONG;
            public uint TransmitSTSP_5;
            // : ULONG;
            public uint SpecialOptions_5;
            // : ULONG;
            public uint Reserved_5;

            // : ULONG;   
            public uint Symbology_6;
            // : ULONG;
            public uint Mode_6;
            // : ULONG;
            public uint CheckDigit_6;
            // : ULONG;
            public uint TransmitCD_6;
            // : ULONG;
            public uint TransmitSTSP_6;
            // : ULONG;
            public uint SpecialOptions_6;
            // : ULONG;
            public uint Reserved_6;

            // : ULONG;   
            public uint Symbology_7;
            // : ULONG;
            public uint Mode_7;
            // : ULONG;
            public uint CheckDigit_7;
            // : ULONG;
            public uint TransmitCD_7;
            // : ULONG;
            public uint TransmitSTSP_7;
            // : ULONG;
            public uint SpecialOptions_7;
            // : ULONG;
            public uint Reserved_7;

            // : ULONG;   
            public uint Symbology_8;
            // : ULONG;
            public uint Mode_8;
            // : ULONG;
            public uint CheckDigit_8;
            // : ULONG;
            public uint TransmitCD_8;
            // : ULONG;
            public uint TransmitSTSP_8;
            // : ULONG;
            public uint SpecialOptions_8;
            // : ULONG;
            public uint Reserved_8;

            // : ULONG;   
            public uint Symbology_9;
            // : ULONG;
            public uint Mode_9;
            // : ULONG;
            public uint CheckDigit_9;
            // : ULONG;
            public uint TransmitCD_9;
            // : ULONG;
            public uint TransmitSTSP_9;
            // : ULONG;
            public uint SpecialOptions_9;
            // : ULONG;
            public uint Reserved_9;

            // : ULONG;   
            public uint Symbology_10;
            // : ULONG;
            public uint Mode_10;
            // : ULONG;
            public uint CheckDigit_10;
            // : ULONG;
            public uint TransmitCD_10;
            // : ULONG;
            public uint TransmitSTSP_10;
            // : ULONG;
            public uint SpecialOptions_10;
            // : ULONG;
            public uint Reserved_10;

            // : ULONG;   
            public uint Symbology_11;
            // : ULONG;
            public uint Mode_11;
            // : ULONG;
            public uint CheckDigit_11;
            // : ULONG;
            public uint TransmitCD_11;
            // : ULONG;
            public uint TransmitSTSP_11;
            // : ULONG;
            public uint SpecialOptions_11;
            // : ULONG;
            public uint Reserved_11;

            // : ULONG;   
            public uint Symbology_12;
            // : ULONG;
            public uint Mode_12;
            // : ULONG;
            public uint CheckDigit_12;
            // : ULONG;
            public uint TransmitCD_12;
            // : ULONG;
            public uint TransmitSTSP_12;
            // : ULONG;
            public uint SpecialOptions_12;
            // : ULONG;
            public uint Reserved_12;

            // : ULONG;   
            public uint Symbology_13;
            // : ULONG;
            public uint Mode_13;
            // : ULONG;
            public uint CheckDigit_13;
            // : ULONG;
            public uint TransmitCD_13;
            // : ULONG;
            public uint TransmitSTSP_13;
            // : ULONG;
            public uint SpecialOptions_13;
            // : ULONG;
            public uint Reserved_13;

            // : ULONG;   
            public uint Symbology_14;
            // : ULONG;
            public uint Mode_14;
            // : ULONG;
            public uint CheckDigit_14;
            // : ULONG;
            public uint TransmitCD_14;
            // : ULONG;
            public uint TransmitSTSP_14;
            // : ULONG;
            public uint SpecialOptions_14;
            // : ULONG;
            public uint Reserved_14;

            // : ULONG;   
            public uint Symbology_15;
            // : ULONG;
            public uint Mode_15;
            // : ULONG;
            public uint CheckDigit_15;
            // : ULONG;
            public uint TransmitCD_15;
            // : ULONG;
            public uint TransmitSTSP_15;
            // : ULONG;
            public uint SpecialOptions_15;
            // : ULONG;
            public uint Reserved_15;

            // : ULONG;   
            public uint Symbology_16;
            // : ULONG;
            public uint Mode_16;
            // : ULONG;
            public uint CheckDigit_16;
            // : ULONG;
            public uint TransmitCD_16;
            // : ULONG;
            public uint TransmitSTSP_16;
            // : ULONG;
            public uint SpecialOptions_16;
            // : ULONG;
            public uint Reserved_16;

            // : ULONG;   
            public uint Symbology_17;
            // : ULONG;
            public uint Mode_17;
            // : ULONG;
            public uint CheckDigit_17;
            // : ULONG;
            public uint TransmitCD_17;
            // : ULONG;
            public uint TransmitSTSP_17;
            // : ULONG;
            public uint SpecialOptions_17;
            // : ULONG;
            public uint Reserved_17;

            // : ULONG;   
            public uint Symbology_18;
            // : ULONG;
            public uint Mode_18;
            // : ULONG;
            public uint CheckDigit_18;
            // : ULONG;
            public uint TransmitCD_18;
            // : ULONG;
            public uint TransmitSTSP_18;
            // : ULONG;
            public uint SpecialOptions_18;
            // : ULONG;
            public uint Reserved_18;

            // : ULONG;   
            public uint Symbology_19;
            // : ULONG;
            public uint Mode_19;
            // : ULONG;
            public uint CheckDigit_19;
            // : ULONG;
            public uint TransmitCD_19;
            // : ULONG;
            public uint TransmitSTSP_19;
            // : ULONG;
            public uint SpecialOptions_19;
            // : ULONG;
            public uint Reserved_19;

            /// <summary>
            /// Last field of the struct, so its 512 bytes are the final 512 bytes of the marshalled
            /// form. StructToBytes locates it at Marshal.SizeOf minus 512, which is offset 1112.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string AdditionalCommandString;
        }
        #endregion

        #region BCR_Settings_Ex

        /// <summary>
        /// Holds the same fields as BCR_Settings, plus a leading uint dwSize and nine trailing
        /// uints after AdditionalCommandString. The marshalled size is 4 + 1624 + 36 = 1664 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal struct BCR_Settings_Ex
        {
            /// <summary>
            /// Shifts every later field 4 bytes further on, which is why StructToBytesEx starts
            /// BeepFile at offset 24 instead of 20.
            /// </summary>
            public uint dwSize;                                     // ULONG;
            public int PowerState;                                  // : long;
            public int TriggerKeyState;                             // : long;
            public int TriggerKey;                                  // : long;
            public int OutputMode;                                  // : long;
            public int BuzzerVolume;                                // : long;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string BeepFile;                                 // : ARRAY[0..BARCODE_FILENAME_MAX-1] OF AnsiChar;
            public int VibratorState;                               // : long;
            public int SuffixChar;                                  // : long;
            public int ReadMode;                                    // : long;
            public int ReadTime;                                    // : long;
            public int Margin;                                      // : long;
            public int Redundancy;                                  // : long;
            public int NegativeBarcode;                             // : long;
            public int ScanAngle;                                   // : long;
            public uint ReadableCode_Size;                          // : ULONG;
            public uint ReadableCode_ValidFileds;                   // : ULONG;
            public uint ReadableCode_1;                             // : ULONGLONG;
            public uint ReadableCode_2;                             // : ULONG;
            public uint Symbology_1;                                // : ULONG;   
            public uint Mode_1;                                     // : ULONG;
            public uint CheckDigit_1;                               // : ULONG;
            public uint TransmitCD_1;                               // : ULONG;
            public uint TransmitSTSP_1;                             // : ULONG;
            public uint SpecialOptions_1;                           // : ULONG;
            public uint Reserved_1;                                 // : ULONG;
            public uint Symbology_2;                                // : ULONG;   
            public uint Mode_2;                                     // : ULONG;
            public uint CheckDigit_2;                               // : ULONG;
            public uint TransmitCD_2;                               // : ULONG;
            public uint TransmitSTSP_2;                             // : ULONG;
            public uint SpecialOptions_2;                           // : ULONG;
            public uint Reserved_2;                                 // : ULONG;
            public uint Symbology_3;                                // : ULONG;   
            public uint Mode_3;                                     // : ULONG;
            public uint CheckDigit_3;                               // : ULONG;
            public uint TransmitCD_3;                               // : ULONG;
            public uint TransmitSTSP_3;                             // : ULONG;
            public uint SpecialOptions_3;                           // : ULONG;
            public uint Reserved_3;                                 // : ULONG;
            public uint Symbology_4;                                // : ULONG;   
            public uint Mode_4;                                     // : ULONG;
            public uint CheckDigit_4;                               // : ULONG;
            public uint TransmitCD_4;                               // : ULONG;
            public uint TransmitSTSP_4;                             // : ULONG;
            public uint SpecialOptions_4;                           // : ULONG;
            public uint Reserved_4;                                 // : ULONG;
            public uint Symbology_5;                                // : ULONG;   
            public uint Mode_5;                                     // : ULONG;
            public uint CheckDigit_5;                               // : ULONG;
            public uint TransmitCD_5;                               // : ULONG;
            public uint TransmitSTSP_5;                             // : ULONG;
            public uint SpecialOptions_5;                           // : ULONG;
            public uint Reserved_5;                                 // : ULONG;
            public uint Symbology_6;                                // : ULONG;   
            public uint Mode_6;                                     // : ULONG;
            public uint CheckDigit_6;                               // : ULONG;
            public uint TransmitCD_6;                               // : ULONG;
            public uint TransmitSTSP_6;                             // : ULONG;
            public uint SpecialOptions_6;                           // : ULONG;
            public uint Reserved_6;                                 // : ULONG;
            public uint Symbology_7;                                // : ULONG;   
            public uint Mode_7;                                     // : ULONG;
            public uint CheckDigit_7;                               // : ULONG;
            public uint TransmitCD_7;                               // : ULONG;
            public uint TransmitSTSP_7;                             // : ULONG;
            public uint SpecialOptions_7;                           // : ULONG;
            public uint Reserved_7;                                 // : ULONG;
            public uint Symbology_8;                                // : ULONG;   
            public uint Mode_8;                                     // : ULONG;
            public uint CheckDigit_8;                               // : ULONG;
            public uint TransmitCD_8;                               // : ULONG;
            public uint TransmitSTSP_8;                             // : ULONG;
            public uint SpecialOptions_8;                           // : ULONG;
            public uint Reserved_8;                                 // : ULONG;
            public uint Symbology_9;                                // : ULONG;   
            public uint Mode_9;                                     // : ULONG;
            public uint CheckDigit_9;                               // : ULONG;
            public uint TransmitCD_9;                               // : ULONG;
            public uint TransmitSTSP_9;                             // : ULONG;
            public uint SpecialOptions_9;                           // : ULONG;
            public uint Reserved_9;                                 // : ULONG;
            public uint Symbology_10;                               // : ULONG;   
            public uint Mode_10;                                    // : ULONG;
            public uint CheckDigit_10;                              // : ULONG;
            public uint TransmitCD_10;                              // : ULONG;
            public uint TransmitSTSP_10;                            // : ULONG;
            public uint SpecialOptions_10;                          // : ULONG;
            public uint Reserved_10;                                // : ULONG;
            public uint Symbology_11;                               // : ULONG;   
            public uint Mode_11;                                    // : ULONG;
            public uint CheckDigit_11;                              // : ULONG;
            public uint TransmitCD_11;                              // : ULONG;
            public uint TransmitSTSP_11;                            // : ULONG;
            public uint SpecialOptions_11;                          // : ULONG;
            public uint Reserved_11;                                // : ULONG;
            public uint Symbology_12;                               // : ULONG;   
            public uint Mode_12;                                    // : ULONG;
            public uint CheckDigit_12;                              // : ULONG;
            public uint TransmitCD_12;                              // : ULONG;
            public uint TransmitSTSP_12;                            // : ULONG;
            public uint SpecialOptions_12;                          // : ULONG;
            public uint Reserved_12;                                // : ULONG;
            public uint Symbology_13;                               // : ULONG;   
            public uint Mode_13;                                    // : ULONG;
            public uint CheckDigit_13;                              // : ULONG;
            public uint TransmitCD_13;                              // : ULONG;
            public uint TransmitSTSP_13;                            // : ULONG;
            public uint SpecialOptions_13;                          // : ULONG;
            public uint Reserved_13;                                // : ULONG;
            public uint Symbology_14;                               // : ULONG;   
            public uint Mode_14;                                    // : ULONG;
            public uint CheckDigit_14;                              // : ULONG;
            public uint TransmitCD_14;                              // : ULONG;
            public uint TransmitSTSP_14;                            // : ULONG;
            public uint SpecialOptions_14;                          // : ULONG;
            public uint Reserved_14;                                // : ULONG;
            public uint Symbology_15;                               // : ULONG;   
            public uint Mode_15;                                    // : ULONG;
            public uint CheckDigit_15;                              // : ULONG;
            public uint TransmitCD_15;                              // : ULONG;
            public uint TransmitSTSP_15;                            // : ULONG;
            public uint SpecialOptions_15;                          // : ULONG;
            public uint Reserved_15;                                // : ULONG;
            public uint Symbology_16;                               // : ULONG;   
            public uint Mode_16;                                    // : ULONG;
            public uint CheckDigit_16;                              // : ULONG;
            public uint TransmitCD_16;                              // : ULONG;
            public uint TransmitSTSP_16;                            // : ULONG;
            public uint SpecialOptions_16;                          // : ULONG;
            public uint Reserved_16;                                // : ULONG;
            public uint Symbology_17;                               // : ULONG;   
            public uint Mode_17;                                    // : ULONG;
            public uint CheckDigit_17;                              // : ULONG;
            public uint TransmitCD_17;                              // : ULONG;
            public uint TransmitSTSP_17;                            // : ULONG;
            public uint SpecialOptions_17;                          // : ULONG;
            public uint Reserved_17;                                // : ULONG;
            public uint Symbology_18;                               // : ULONG;   
            public uint Mode_18;                                    // : ULONG;
            public uint CheckDigit_18;                              // : ULONG;
            public uint TransmitCD_18;                              // : ULONG;
            public uint TransmitSTSP_18;                            // : ULONG;
            public uint SpecialOptions_18;                          // : ULONG;
            public uint Reserved_18;                                // : ULONG;
            public uint Symbology_19;                               // : ULONG;   
            public uint Mode_19;                                    // : ULONG;
            public uint CheckDigit_19;                              // : ULONG;
            public uint TransmitCD_19;                              // : ULONG;
            public uint TransmitSTSP_19;                            // : ULONG;
            public uint SpecialOptions_19;                          // : ULONG;
            public uint Reserved_19;                                // : ULONG;
            /// <summary>
            /// Not the last field in this layout: 36 bytes of uints follow it. StructToBytesEx
            /// therefore locates it at the fixed offset 1116 (24 + 512 + 32 + 16 + 532) rather than
            /// counting back from the end.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string AdditionalCommandString;                  // : ARRAY[0..BARCODE_STR_LENGTH_MAX-1] OF AnsiChar;

            /// <summary>
            /// This field and the eight uints after it exist only in the Ex layout and fill its
            /// last 36 bytes.
            /// </summary>
            public uint CentralReading;                             // ULONG;
            public uint dwCollectiveLabelNumber;                      // ULONG;
            public uint CapDecParallelMode;                         // ULONG;
            public uint TriggerRepeat;                              // ULONG;
            public uint Reserved;                                   // ULONG;

            public uint dwCameraLEDMode;                            // ULONG;
            public uint dwAimerMode;                                // ULONG;
            public uint Reserved1;                                  // ULONG;
            public uint Reserved2;                                  // ULONG;
        }
        #endregion

        #region BCR_Options

        #region BCR_Read_Options

        /// <summary>
        /// Six ints in the same order as ReadMode through ScanAngle in the settings structs, 24
        /// bytes when marshalled.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal struct BCR_Read_Options
        {
            // : long;   
            public int ReadMode;
            // : long;
            public int ReadTime;
            // : long;
            public int Margin;
            // : long;
            public int Redundancy;
            // : long;
            public int NegativeBarcode;
            // : long;
            public int ScanAngle;
        }
        #endregion

        #region BCR_Readable_Code

        /// <summary>
        /// Two ints followed by an Int64. With sequential layout the long starts at offset 8, which
        /// is already 8-aligned, so the struct is 16 bytes with no padding.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal struct BCR_Readable_Code
        {
            // : long;
            public int Size;
            // : long;   
            public int ValidFileds;
            // : Int64;   
            public long ReadableCode;
        }
        #endregion

        #region BCR_Code_Options

        /// <summary>
        /// Mirrors one seven-field symbology group of the settings structs, except that the first
        /// field is typed as SYMBOLOGY_ID instead of uint.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal struct BCR_Code_Options
        {
            // : SYMBOLGY_ID;
            public SYMBOLOGY_ID Symbology;
            // : long;
            public uint Mode;
            // : long;
            public uint CheckDigit;
            // : long;
            public uint TransmitCD;
            // : long;
            public uint TransmitSTSP;
            // : long;   
            public uint SpecialOptions;
            // : long;
            public uint Reserved;
        }
        #endregion

        #endregion

        /// <summary>
        /// Three ints in this order, 12 bytes when marshalled.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal struct BCR_MsgQ_Header
        {
            // : long;
            public int Status;
            // : long;   
            public int BarcodeLength;
            // : long;
            public int BarcodeType;
        }

        /// <summary>
        /// The bool field marshals by default as a 4-byte Win32 BOOL, so with the four ints before
        /// it the struct is 20 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal struct MessageQueueOptions
        {
            // : long;  
            public int dwSize;
            // : long;
            public int dwFlags;
            // : long;
            public int dwMaxMessages;
            // : long;
            public int cbMaxMessage;
            // : Boolean;
            public bool bReadAccess;
        }

        #endregion
        
        #region DLL-Import

        /// <summary>
        /// Marshals the struct into an unmanaged buffer of exactly Marshal.SizeOf bytes, copies
        /// that into a managed array and frees the buffer. It then zeroes the unused tail of both
        /// string fields, at 2 bytes per char. BeepFile starts at 20 (five 4-byte ints) and
        /// AdditionalCommandString at the array length minus 512. Example: a 5-char BeepFile clears
        /// bytes 30 to 531, 502 bytes ending exactly where its 512-byte field ends.
        /// </summary>
        internal byte[] StructToBytes(BCR_Settings s)
        {
            int tmplen = Marshal.SizeOf(s);

            byte[] arr = new byte[tmplen];

            // AllocHGlobal memory is not zeroed, so bytes past the marshalled text may hold
            // leftover content until the loops below clear them in the managed copy.
            IntPtr tmpBuf = Marshal.AllocHGlobal(tmplen);

            Marshal.StructureToPtr(s, tmpBuf, false);

            Marshal.Copy(tmpBuf, arr, 0, arr.Length);

            // Freed before the loops run, because the loops only write to the managed array.
            Marshal.FreeHGlobal(tmpBuf);

            // BeepFile
            int tmpPos = 20 + (s.BeepFile.Length * 2);
            for (int i = 0; (i < (512 - (s.BeepFile.Length * 2))); i++)
            {
                arr[tmpPos + i] = 0;
            }

            // AdditionalCommandString
            tmpPos = tmplen - 512 + (s.AdditionalCommandString.Length * 2);
            // Length in chars times 2 gives the bytes of text. An empty AdditionalCommandString
            // starts clearing at the field's first byte and clears all 512 bytes.
            for (int i = 0; (i < (512 - (s.AdditionalCommandString.Length * 2))); i++)
            {
                arr[tmpPos + i] = 0;
            }

            return arr;
        }

        /// <summary>
        /// Reverse of StructToBytes: copies the bytes into an unmanaged buffer of the struct's
        /// marshalled size and reads the struct back with PtrToStructure. The array is expected to
        /// be exactly that size, 1624 bytes, as BCRSettings returns it.
        /// </summary>
        internal BCR_Settings BytesToStruct(byte[] arr)
        {
            BCR_Settings s = new BCR_Settings();

            int tmplen = Marshal.SizeOf(s);

            IntPtr tmpBuf = Marshal.AllocHGlobal(tmplen);

            Marshal.Copy(arr, 0, tmpBuf, arr.Length);
            // s serves both Marshal.SizeOf and GetType; all of its field values are replaced by
            // the read.
            s = (BCR_Settings)Marshal.PtrToStructure(tmpBuf, s.GetType());

            Marshal.FreeHGlobal(tmpBuf);

            return s;
        }

        /// <summary>
        /// Same steps as StructToBytes for the 1664-byte Ex layout, but with fixed offsets for both
        /// strings. BeepFile starts at 24, after dwSize and five ints. AdditionalCommandString
        /// starts at 1116, since nine uints follow it.
        /// </summary>
        internal byte[] StructToBytesEx(BCR_Settings_Ex s)
        {
            int tmplen = Marshal.SizeOf(s);

            byte[] arr = new byte[tmplen];

            IntPtr tmpBuf = Marshal.AllocHGlobal(tmplen);

            Marshal.StructureToPtr(s, tmpBuf, false);

            Marshal.Copy(tmpBuf, arr, 0, arr.Length);

            Marshal.FreeHGlobal(tmpBuf);

            // BeepFile
            int tmpPos = 24 + (s.BeepFile.Length * 2);
            for (int i = 0; (i < (512 - (s.BeepFile.Length * 2))); i++)
            {
                arr[tmpPos + i] = 0;
            }

            // AdditionalCommandString
            tmpPos = 1116 + (s.AdditionalCommandString.Length * 2);
            // Example: a 3-char AdditionalCommandString clears from byte 1122 for 506 bytes, up to
            // byte 1627, the last byte of its field.
            for (int i = 0; (i < (512 - (s.AdditionalCommandString.Length * 2))); i++)
            {
                arr[tmpPos + i] = 0;
            }

            return arr;
        }

        /// <summary>
        /// Mirror of BytesToStruct for BCR_Settings_Ex. The incoming array should hold the full
        /// 1664 bytes that StructToBytesEx produces.
        /// </summary>
        internal BCR_Settings_Ex BytesToStructEx(byte[] arr)
        {
            BCR_Settings_Ex s = new BCR_Settings_Ex();

            int tmplen = Marshal.SizeOf(s);

            IntPtr tmpBuf = Marshal.AllocHGlobal(tmplen);

            Marshal.Copy(arr, 0, tmpBuf, arr.Length);
            s = (BCR_Settings_Ex)Marshal.PtrToStructure(tmpBuf, s.GetType());

            Marshal.FreeHGlobal(tmpBuf);

            return s;
        }

        /// <summary>
        /// Each import below is resolved by name from BCRCTL.DLL. SetLastError=true lets
        /// Marshal.GetLastWin32Error read the library's error code right after a call. The bool
        /// results marshal from a 4-byte Win32 BOOL.
        /// </summary>
        [DllImport("BCRCTL.DLL", SetLastError = true)]
        private static extern bool BCRPowerOn();

        [DllImport("BCRCTL.DLL", SetLastError = true)]
        private static extern bool BCRPowerOff();

        /// <summary>
        /// ref bool is passed as a pointer to a 4-byte BOOL; PowerOn's field receives the result.
        /// </summary>
        [DllImport("BCRCTL.DLL", SetLastError = true)]
        private static extern bool BCRGetPowerStatus(ref bool PowerStatus);

        /// <summary>
        /// With no CharSet on the import, the string parameter is marshalled as an ANSI string.
        /// </summary>
        [DllImport("BCRCTL.DLL", SetLastError = true)]
        private static extern bool BCRSetBuzzerStatus(uint volume, string BeepFile);

        [DllImport("BCRCTL.DLL", SetLastError = true)]
        private static extern bool BCRGetBuzzerStatus(ref uint volume, char[] BeepFile);

        [DllImport("BCRCTL.DLL", SetLastError = true)]
        private static extern bool BCRSetTriggerKey(uint Triggers);

        [DllImport("BCRCTL.DLL", SetLastError = true)]
        private static extern bool BCRGetTriggerKey(ref uint lpTriggers);

        [DllImport("BCRCTL.DLL", SetLastError = true)]
        private static extern bool BCRSetOutputMode(uint OutputMode);

        [DllImport("BCRCTL.DLL", SetLastError = true)]
        private static extern bool BCRGetOutputMode(ref uint lpOutputMode);

        [DllImport("BCRCTL.DLL", SetLastError = true)]
        private static extern bool BCRSetVibratorState(int VibratorTime);

        [DllImport("BCRCTL.DLL", SetLastError = true)]
        private static extern bool BCRGetVibratorState(ref int VibratorTime);

        [DllImport("BCRCTL.DLL", SetLastError = true)]
        private static extern bool BCRGetLibraryVersion(char[] LibraryVersion);

        [DllImport("BCRCTL.DLL", SetLastError = true)]
        private static extern bool BCRGetDriverVersion(char[] DriverVersion);

        [DllImport("BCRCTL.DLL", SetLastError = true)]
        private static extern bool BCRGetFirmwareVersion(char[] FirmwareVersion);

        [DllImport("BCRCTL.DLL", SetLastError = true)]
        private static extern bool BCREnableTriggerKey();

        [DllImport("BCRCTL.DLL", SetLastError = true)]
        private static extern bool BCRDisableTriggerKey();

        [DllImport("BCRCTL.DLL", SetLastError = true)]
        private static extern bool BCRGetTriggerKeyStatus(ref int TriggerkeyState);

        [DllImport("BCRCTL.DLL", SetLastError = true)]
        private static extern bool BCRTriggerPress();

        [DllImport("BCRCTL.DLL", SetLastError = true)]
        private static extern bool BCRTriggerRelease();

        [DllImport("BCRCTL.DLL", SetLastError = true)]
        private static extern bool BCRSetDefault();

        /// <summary>
        /// The struct travels by reference in both directions. Because it holds ByValTStr strings
        /// it is copied into a temporary native form rather than pinned, and any changes are copied
        /// back after the call.
        /// </summary>
        [DllImport("BCRCTL.DLL", SetLastError = true)]
        private static extern bool BCRSetSettings(ref BCR_Settings SettingsData);

        [DllImport("BCRCTL.DLL", SetLastError = true)]
        private static extern bool BCRGetSettings(ref BCR_Settings SettingsData);
        
        [DllImport("BCRCTL.DLL", SetLastError = true)]
        private static extern bool BCRSetSettingsEx(ref BCR_Settings_Ex SettingsDataEx);

        [DllImport("BCRCTL.DLL", SetLastError = true)]
        private static extern bool BCRGetSettingsEx(ref BCR_Settings_Ex SettingsDataEx);

        [DllImport("BCRCTL.DLL", SetLastError = true)]
        private static extern bool BCRGetModuleType(ref uint ModuleType);
        #endregion
    }
}
