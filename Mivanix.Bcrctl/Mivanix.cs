namespace Mivanix.Bcrctl
{
    /// <summary>
    /// Values run 1 to 0x13 with no gaps; SYMBOLOGY_NODATA marks a read that matched none of them.
    /// </summary>
    enum SYMBOLOGY_ID : uint
    {
        /* UPC/EAN code type */
        SYMBOLOGY_UPCA = 0x00000001,                        //!< UPC-A
        SYMBOLOGY_UPCE = 0x00000002,                        //!< UPC-E
        SYMBOLOGY_EAN8 = 0x00000003,                        //!< EAN8
        SYMBOLOGY_EAN13 = 0x00000004,                       //!< EAN13

        /* barcode type */
        SYMBOLOGY_Code39 = 0x00000005,                      //!< Code39
        SYMBOLOGY_Codabar = 0x00000006,                     //!< Codabar
        SYMBOLOGY_2of5andSCode = 0x00000007,                //!< Interleaved 2 of 5 / S code
        SYMBOLOGY_KoreanPostalAuthority = 0x00000008,       //!< Korean Postal Authority
        SYMBOLOGY_IATA = 0x00000009,                        //!< IATA
        SYMBOLOGY_MSIPlessey = 0x0000000a,                  //!< MSI Plessey
        SYMBOLOGY_Telepen = 0x0000000b,                     //!< Telepen
        SYMBOLOGY_UKPlessey = 0x0000000c,                   //!< UK Plessey
        SYMBOLOGY_Code128andEAN128 = 0x0000000d,            //!< Code 128 and EAN 128
        SYMBOLOGY_Code93 = 0x0000000e,                      //!< Code 93
        SYMBOLOGY_Code11 = 0x0000000f,                      //!< Code 11
        SYMBOLOGY_GS1DataBar = 0x00000010,                  //!< GS1 DataBar
        SYMBOLOGY_Composite = 0x00000011,                   //!< Composite
        SYMBOLOGY_PDF417 = 0x00000012,                      //!< PDF417
        SYMBOLOGY_MicroPDF417 = 0x00000013,                 //!< MicroPDF417
        /// <summary>
        /// Equals the number of symbology values from 1 to 0x13, so a table sized by it holds one
        /// entry per code type. Adding a symbology without raising it leaves that type out.
        /// </summary>
        MAX_CODES_OPTIONS = 19,
        SYMBOLOGY_NODATA = 0x0000ffff                       //!< not found

    }

    /// <summary>
    /// Mode of Telepen codes
    /// </summary>
    public enum Telepen_Mode : uint
    {
        /// <summary>
        /// Same numbers as SYMBOLOGY_MSIPlessey and SYMBOLOGY_Telepen, but these values belong to a
        /// separate enum and only select the Telepen mode.
        /// </summary>
        Numeric = 0x0000000A,
        ASCII = 0x0000000B,
    }

    /// <summary>
    /// Keytypes for Trigger
    /// </summary>
    public enum TriggerKey : uint
    {
        DISABLED = 0x00000000,
        SIDE = 0x00000001,
        CENTER = 0x00000002,
        /// <summary>
        /// BOTH is SIDE | CENTER (1 | 2 = 3), so the values can be read as bit flags.
        /// </summary>
        BOTH = 0x00000003,
    }

    /// <summary>
    /// Check digit and leading zero transmission modes of UPCA
    /// </summary>
    public enum UPCA_TransmitCD : uint
    {
        /// <summary>
        /// The values start at 1, so zero is not a valid mode. UPCE_TransmitCD uses the same
        /// numbering.
        /// </summary>
        NoLeading0_TransmitCD = 0x00000001,
        NoLeading0_NotTransmitCD = 0x00000002,
        Leading0_TransmitCD = 0x00000003,
        Leading0_NotTransmitCD = 0x00000004,
    }

    /// <summary>
    /// Check digit and leading zero transmission modes of UPCE
    /// </summary>
    public enum UPCE_TransmitCD : uint
    {
        NoLeading0_TransmitCD = 0x00000001,
        NoLeading0_NotTransmitCD = 0x00000002,
        Leading0_TransmitCD = 0x00000003,
        Leading0_NotTransmitCD = 0x00000004,
    }

    /// <summary>
    /// Speaker Volume
    /// </summary>
    public enum Volume: uint
    {
        /// <summary>
        /// Ordered from quiet to loud, so comparing values compares loudness.
        /// </summary>
        MUTE = 0x00000000,
        LOW = 0x00000001,
        MIDDLE = 0x00000002,
        HIGH = 0x00000003,
    }
}
