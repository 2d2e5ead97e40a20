/*
 * Defines the event data for one scan and the named number sets used with the reader's settings.
 * ScanEventArgs owns an 8192-byte buffer; its internal GetBarcode fills it through the native
 * BCRGetBarcode call, along with a length and a flag. ReadStatus asks the library for the last
 * read's status on every get. The enums name the raw uint and long numbers the library uses, and
 * several sets reuse the same small numbers, such as 5 and 6 in each TransmitCD set.
 */
namespace Mivanix.Bcrctl
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Only code in this assembly can fill the buffer from the library, since GetBarcode is
    /// internal. Outside code can read or replace the buffer and the length.
    /// </summary>
    public class ScanEventArgs : EventArgs
    {
        private byte[] m_BarcodeData;
        private uint m_DataLength;
        private uint m_Flag;
        private LastReadStatusList readStatus;

        public ScanEventArgs()
        {
            // The array keeps this length whatever a read returns. The native call reports the
            // length separately, in m_DataLength.
            this.m_BarcodeData = new byte[8192];
            this.m_DataLength = 0;
            this.m_Flag = 0;
        }

        public byte[] BarcodeData
        {
            get
            {
                return this.m_BarcodeData;
            }
            set
            {
                // Replacing the array also changes what GetBarcode hands to the library, so a
                // smaller array gives the next read less space.
                this.m_BarcodeData = value;
            }
        }

        public uint DataLength
        {
            get
            {
                return this.m_DataLength;
            }
            set
            {
                this.m_DataLength = value;
            }
        }

        internal bool GetBarcode()
        {
            // byte[] is blittable, so the array is pinned and the library writes straight into it.
            // The two ref fields receive the length and the flag.
            return BCRGetBarcode(this.m_BarcodeData, ref this.m_DataLength, ref this.m_Flag);
        }

        public LastReadStatusList ReadStatus
        {
            // Every get queries the library again and overwrites readStatus, so a value given to
            // the setter is replaced at the next get.
            get
            {
                uint tmpStatus = 0;

                BCRGetLastReadEventStatus(ref tmpStatus);

                this.readStatus = (LastReadStatusList)tmpStatus;
                return this.readStatus;
            }
            set
            {
                this.readStatus = value;
            }
        }

        [DllImport("BCRCTL.DLL", SetLastError = true)]
        private static extern bool BCRGetBarcode(byte[] DecodeData, ref uint Length, ref uint Flag);

        [DllImport("BCRCTL.DLL", SetLastError = true)]
        private static extern bool BCRGetLastReadEventStatus(ref uint Status);
    }

    #region enum

    /// <summary>
    /// Starts at 1, so the values run from LED_ON = 1 to LED_REFLECTION = 4.
    /// </summary>
    public enum BCRScanLEDMode : uint
    {
        LED_ON = 1,
        LED_OFF,
        LED_ALTERNATIVE,
        LED_REFLECTION
    }

    /// <summary>
    /// Runs from One = 1 to Ten = 10, so each number matches the word in its name.
    /// </summary>
    public enum BCRCollectiveLabelNumber : uint
    {
        One = 1,
        Two,
        Three,
        Four,
        Five,
        Six,
        Seven,
        Eight,
        Nine,
        Ten
    }

    public enum BCRScanParallelMode : uint
    {
        PARALLEL_MODE_OFF = 0,
        PARALLEL_MODE_ON = 1
    }

    public enum BCRScanCentralMode : uint
    {
        CENTRAL_MODE_OFF = 0,
        CENTRAL_MODE_ON = 1
    }

    /// <summary>
    /// Starts at 1, giving NOT_READY = 1 through ABORT = 6. A raw 0 casts to an unnamed value.
    /// </summary>
    public enum LastReadStatusList : uint
    {
        NOT_READY = 1,
        GOOD,
        NO_DATA,
        TIMEOUT,
        DISABLED,
        ABORT
    }

    /// <summary>
    /// Flags on a 64-bit base, each member a single bit. UPC is bit 0 through PDF417 at bit 31,
    /// then MicroPDF417 at bit 32 through AustralianPostal at bit 44. Members combine with bitwise
    /// OR, and the upper 13 need the long base.
    /// </summary>
    public enum CodeList : long
    {
        UPC = 0x00000001,
        UPC_2 = 0x00000002,
        UPC_5 = 0x00000004,
        EAN = 0x00000008,
        EAN_2 = 0x00000010,
        EAN_5 = 0x00000020,
        Code_39 = 0x00000040,
        TriOptic = 0x00000080,
        Codabar = 0x00000100,
        Industrial_2of5 = 0x00000200,
        Interleaved_2of5 = 0x00000400,
        SCode = 0x00000800,
        Matrix_2of5 = 0x00001000,
        ChinesePostMatrix_2of5 = 0x00002000,
        KoreanPostalAuthority = 0x00004000,
        IATA = 0x00008000,
        MSIPlessey = 0x00010000,
        Telepen = 0x00020000,
        UKPlessey = 0x00040000,
        Code_128 = 0x00080000,
        Code_93 = 0x00100000,
        Code_11 = 0x00200000,
        RSS_14 = 0x00400000,
        RSSLimited = 0x00800000,
        RSSExpanded = 0x01000000,
        DataMatrixECC000 = 0x02000000,
        DataMatrixECC200 = 0x04000000,
        Aztec = 0x08000000,
        AztecRunes = 0x10000000,
        QRCode = 0x20000000,
        Maxicode = 0x40000000,
        PDF417 = 0x80000000,
        MicroPDF417 = 0x000000100000000,
        Composite_GS1 = 0x000000200000000,
        Composite_EAN_UPA = 0x000000400000000,
        CodablockF = 0x000000800000000,
        MicroQR = 0x001000000000,
        ChineseSensibleCode = 0x002000000000,
        IntelligentMailBarcode = 0x004000000000,
        POSTNET = 0x008000000000,
        JapanCustomerBarcode = 0x010000000000,
        PLANET = 0x020000000000,
        NetherlandsKixCode = 0x040000000000,
        UKPostal = 0x080000000000,
        AustralianPostal = 0x100000000000
    }

    /// <summary>
    /// Each mode set uses its own number range: Code39_Mode 1 to 5, Codabar_Mode 6 to 9,
    /// Code128_Mode 12 to 14.
    /// </summary>
    public enum Codabar_Mode : uint
    {
        Normal = 6,
        ABC_Only = 7,
        CX_Only = 8,
        ABC_CX = 9
    }

    public enum Codabar_TransmitSTSP : uint
    {
        NotTransmit = 1,
        Transmit_ABCD_Uppercase = 3,
        Transmit_abcd_Lowercase = 4,
        Transmit_ABCD_TN_E_Uppercase = 5,
        Transmit_abcd_tn_e_Lowercase = 6,
        Transmit_DC1DC2DC3DC4 = 7
    }

    public enum MSI_TransmitCD : uint
    {
        NotTransmit = 5,
        Transmit_CD1 = 7,
        Transmit_CD1_CD2 = 8
    }

    public enum Code128_Mode : uint
    {
        Code128_Only = 12,
        EAN128_Only = 13,
        EAN128_IfPossible = 14
    }

    public enum Code39_Mode : uint
    {
        Normal = 1,
        FullASCII = 2,
        FullASCII_IfPossible = 3,
        ItalianPharmaceutical_Only = 4,
        ItalianPharmaceutical_IfPossible = 5
    }

    public enum Code11_CheckDigit : uint
    {
        NotCheck = 1,
        Check_1CD = 10,
        Check_2CD = 11,
        Check_Auto = 12
    }

    /// <summary>
    /// The numbers are not consecutive: MOD11_MOD11 is 13, while the other check methods run from 6
    /// to 9.
    /// </summary>
    public enum MSI_CheckDigit : uint
    {
        NotCheck = 1,
        MOD10 = 6,
        MOD10_MOD10 = 7,
        MOD10_MOD11 = 8,
        MOD11_MOD10 = 9,
        MOD11_MOD11 = 13
    }

    public enum IATA_CheckDigit : uint
    {
        NotCheck = 1,
        FC_SN_Only = 3,
        CPN_FC_SN = 4,
        CPN_AC_FC_SN = 5
    }

    public enum Code39_CheckDigit : uint
    {
        d39_CKNONE = 1,
        d39_CKBIT = 2
    }

    public enum Codabar_CheckDigit : uint
    {
        dc_CKNONE = 1,
        dc_CK = 2
    }

    public enum Code2of5_CheckDigit : uint
    {
        I25_CKNONE = 1,
        I25_CK = 2
    }

    /// <summary>
    /// On/off transmit check digit values: 5 does not transmit, 6 transmits.
    /// </summary>
    public enum EAN13_TransmitCD : uint
    {
        d13 = 5,
        d13_25 = 6
    }

    public enum Code39_TransmitCD : uint
    {
        d39_CDNO = 5,
        d39_CDYES = 6
    }

    public enum Codabar_TransmitCD : uint
    {
        dc_CDNO = 5,
        dc_CDYES = 6
    }

    public enum Code2of5_TransmitCD : uint
    {
        I25_CDNO = 5,
        I25_CDYES = 6
    }

    public enum IATA_TransmitCD : uint
    {
        m25_CDNO = 5,
        m25_CDYES = 6
    }

    public enum UKPlessey_TransmitCD : uint
    {
        uk_CDNO = 5,
        uk_CDYES = 6
    }

    public enum Code11_TransmitCD : uint
    {
        c11_CDNO = 5,
        c11_CDYES = 6
    }

    public enum K4302_TransmitCD : uint
    {
        korea_CDNO = 5,
        korea_CDYES = 6
    }

    public enum GS1Databar_TransmitCD : uint
    {
        db_CDNO = 5,
        db_CDYES = 6
    }

    public enum Code39_TransmitSTSP : uint
    {
        d39_IGNORE = 1,
        d39_EXCHANGE = 2
    }

    /// <summary>
    /// Special options are 1 for off and 2 for on. Code 128 shares Code 39's enable value.
    /// </summary>
    public enum Code39_SpecialOptions : uint
    {
        d39_SP_CONCATDISABLE = 1,
        d39_SP_CONCATENABLE = 2
    }

    public enum Code128_SpecialOptions : uint
    {
        d128_SP_CONCATDISABLE = 1
    }

    public enum Codabar_SpecialOptions : uint
    {
        dc_SP_CONCATDISABLE = 1,
        dc_SP_CONCATENABLE = 2
    }

    public enum Code2of5_SpecialOptions : uint
    {
        I25_SP_SPACECHECK = 1,
        I25_SP_NOSPACECHECK = 2
    }

    public enum GS1Databar_SpecialOptions : uint
    {
        db_SP_No_AI = 1,
        db_SP_Studio_AI = 2
    }

    /// <summary>
    /// SINGLE is 0 and MULTIPLE is 1.
    /// </summary>
    public enum BCRReadMode : uint
    {
        SINGLE,
        MULTIPLE
    }

    /// <summary>
    /// ZERO_SEC to NINE_SEC take 0 to 9, matching the number in each name. INDEFINITELY stands
    /// apart at 0xFF (255).
    /// </summary>
    public enum BCRReadTime : uint
    {
        ZERO_SEC,
        ONE_SEC,
        TWO_SEC,
        THREE_SEC,
        FOUR_SEC,
        FIVE_SEC,
        SIX_SEC,
        SEVEN_SEC,
        EIGHT_SEC,
        NINE_SEC,
        INDEFINITELY = 0xFF
    }

    /// <summary>
    /// None is 0 and Normal is 7, with the six sevenths steps taking 1 to 6.
    /// </summary>
    public enum BCRMarginCheck : uint
    {
        None,
        OneSeventh,
        TwoSevenths,
        ThreeSevenths,
        FourSevenths,
        FiveSevenths,
        SixSevenths,
        Normal
    }

    public enum BCRRedundancy : uint
    {
        None,
        One,
        Two,
        Three,
        Four,
        Five,
        Six,
        Seven,
        Eight
    }

    public enum BCRNegativeSymbol : uint
    {
        Positive = 0,
        Negative = 1,
        Both = 2
    }

    public enum Angle : uint
    {
        NORMAL,
        NARROW
    }

    /// <summary>
    /// These are bit positions, not the values sent. BarcodeReader.OutputMode sends 1 shifted left
    /// by the member, giving 1, 2 or 4.
    /// </summary>
    public enum DataOutput : uint
    {
        BUFFER = 0,
        KEYCODE = 1,
        CLIPBOARD = 2
    }

    public enum BCRScanAimerMode : uint
    {
        AIMER_ON = 0x01,
        AIMER_OFF = 0x02
    }

    /// <summary>
    /// BarcodeReader.ModuleType casts the library's raw number to this type.
    /// </summary>
    public enum BCRModuleType : uint
    {
        LASER = 0x01,
        CMOS = 0x02
    }
    #endregion

}
