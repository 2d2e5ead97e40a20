/*
 * Wraps the reader's native control library in a Windows Forms control: most properties pass a
 * value straight to or from a BCRCTL.DLL call, and each nested option class reads, changes and
 * writes back one symbology's BCR_Code_Options. Scan results arrive through a Windows CE message
 * queue opened by name in EnableNotifications, which the constructor calls. A background thread
 * started there waits on the queue and reads each message into an unmanaged buffer. Through
 * Control.Invoke it has ScanDone parse the message header on the UI thread and raise DataHandler.
 * The queue handle, reader thread, stop flag and subscriber list are static, so all instances
 * share one queue, one reader and one set of handlers, and disposing any instance, or calling
 * Quit, closes the queue and stops the reader. The module-level DefaultCharSet attribute makes
 * imports that set no CharSet of their own marshal text as Unicode.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Threading;
using static Mivanix.Bcrctl.BarcodeReader;

[module: DefaultCharSet(CharSet.Unicode)]

namespace Mivanix.Bcrctl
{
    /// <summary>
    /// Mivanix barcode reader.
    /// </summary>
    public class BarcodeDecoder : Control
    {
        /// <summary>
        /// Each of these seven fields is written only by its matching property getter and holds the
        /// value that getter last returned; the setters send values to the device and leave these
        /// fields unchanged.
        /// </summary>
        BCRReadMode readMode;
        BCRReadTime readTime;
        BCRScanLEDMode ledmode;
        BCRScanAimerMode aimermode;
        BCRCollectiveLabelNumber labelnum;
        BCRScanCentralMode centralmode;
        BCRScanParallelMode parallel;
        /// <summary>
        /// These match the queue flag values. EnableNotifications creates the queue with
        /// MSGQUEUE_NOPRECOMMIT.
        /// </summary>
        const int MSGQUEUE_NOPRECOMMIT = 0x00000001;
        const int MSGQUEUE_ALLOW_BROKEN = 0x00000002;
        /// <summary>
        /// Largest barcode payload, in bytes, that one queue message can carry after its header. It
        /// sizes both the queue's cbMaxMessage in EnableNotifications and ScanBuffSize in
        /// ThreadProc, and the read buffer has to be at least as large as the biggest message the
        /// queue accepts.
        /// </summary>
        const int BCR_MAX_DATA_SIZE = 8192;
        /// <summary>
        /// Set by the Disposed handler and cleared by EnableNotifications before a new reader
        /// starts. ThreadProc checks it after every wait, so once it is set the reader leaves its
        /// loop within about one 100 ms wait.
        /// </summary>
        static private bool abortThread = false;
        /// <summary>
        /// Handle of the named message queue, shared by every instance. IntPtr.Zero means no queue
        /// is open, and EnableNotifications uses that to decide whether to create one.
        /// </summary>
        static private IntPtr hMsgQ = IntPtr.Zero;
        /// <summary>
        /// The running reader thread, or null when none runs. EnableNotifications starts a thread
        /// only while this is null, and ThreadProc's finally block resets it.
        /// </summary>
        static private Thread hThread = null;
        /// <summary>
        /// Filled in by EnableNotifications and passed to CreateMsgQueue by reference.
        /// </summary>
        private MessageQueueOptions Options;   // message queue options

        #region Rescources
        /// <summary>
        /// Sequential layout keeps the four uint fields in their declared order, 16 bytes in all,
        /// and that is the Size value the ReadableCodes accessors store before each call.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct BCR_READABLE_CODES
        {
            /// <summary>
            /// Byte size of the struct, taken from Marshal.SizeOf before each call; with four uint
            /// fields it is 16.
            /// </summary>
            public uint Size;
            public uint ValidFileds;
            /// <summary>
            /// Low 32 bits of the 64-bit ReadableCodes value.
            /// </summary>
            public uint ReadableCodes0;
            /// <summary>
            /// High 32 bits of the 64-bit ReadableCodes value.
            /// </summary>
            public uint ReadableCodes1;
        }
        #endregion

        #region Extern functions

        /// <summary>
        /// Every BCRCTL.DLL import sets SetLastError, so after a false return
        /// Marshal.GetLastWin32Error gives the native error code. This set call takes the struct by
        /// value, while the get call below takes it by reference so the native side can fill it in.
        /// </summary>
        [DllImport("BCRCTL.DLL", EntryPoint = "BCRSetReadableCode", SetLastError = true)]
        private static extern bool BCRSetReadableCode(BCR_READABLE_CODES ReadableCodes);

        [DllImport("BCRCTL.DLL", EntryPoint = "BCRGetReadableCode", SetLastError = true)]
        private static extern bool BCRGetReadableCode(ref BCR_READABLE_CODES ReadableCodes);

        [DllImport("BCRCTL.DLL", EntryPoint = "BCRSetReadMode", SetLastError = true)]
        private static extern bool BCRSetReadMode(uint ReadMode);

        /// <summary>
        /// The getters pass a local that starts at 0 by reference, so the native call can write the
        /// current value into it.
        /// </summary>
        [DllImport("BCRCTL.DLL", EntryPoint = "BCRGetReadMode", SetLastError = true)]
        private static extern bool BCRGetReadMode(ref uint ReadMode);

        [DllImport("BCRCTL.DLL", EntryPoint = "BCRSetReadTimeOption", SetLastError = true)]
        private static extern bool BCRSetReadTimeOption(uint ReadTime);

        [DllImport("BCRCTL.DLL", EntryPoint = "BCRGetReadTimeOption", SetLastError = true)]
        private static extern bool BCRGetReadTimeOption(ref uint ReadTime);

        [DllImport("BCRCTL.DLL", EntryPoint = "BCRSetScanAngle", SetLastError = true)]
        private static extern bool BCRSetScanAngle(uint Angle);

        [DllImport("BCRCTL.DLL", EntryPoint = "BCRGetScanAngle", SetLastError = true)]
        private static extern bool BCRGetScanAngle(ref uint lpAngle);

        [DllImport("BCRCTL.DLL", EntryPoint = "BCRGetSettings", SetLastError = true)]
        private static extern bool BCRGetSettings(byte[] SettingsData);

        [DllImport("BCRCTL.DLL", EntryPoint = "BCRSetSettings", SetLastError = true)]
        private static extern bool BCRSetSettings(byte[] SettingsData);

        [DllImport("BCRCTL.DLL", EntryPoint = "BCRGetSettingsEx", SetLastError = true)]
        private static extern bool BCRGetSettingsEx(byte[] SettingsDataEx);

        [DllImport("BCRCTL.DLL", EntryPoint = "BCRSetSettingsEx", SetLastError = true)]
        private static extern bool BCRSetSettingsEx(byte[] SettingsDataEx);

        [DllImport("BCRCTL.DLL", EntryPoint = "BCRSetSuffixChar", SetLastError = true)]
        private static extern bool BCRSetSuffixChar(uint Suffix);

        [DllImport("BCRCTL.DLL", EntryPoint = "BCRGetSuffixChar", SetLastError = true)]
        private static extern bool BCRGetSuffixChar(ref uint Suffix);

        [DllImport("BCRCTL.DLL", EntryPoint = "BCRSetRedundancy", SetLastError = true)]
        private static extern bool BCRSetRedundancy(uint ReadTimes);

        [DllImport("BCRCTL.DLL", EntryPoint = "BCRGetRedundancy", SetLastError = true)]
        private static extern bool BCRGetRedundancy(ref uint ReadTimes);

        [DllImport("BCRCTL.DLL", EntryPoint = "BCRSetNegativeBarcode", SetLastError = true)]
        private static extern bool BCRSetNegativeBarcode(uint Type);

        [DllImport("BCRCTL.DLL", EntryPoint = "BCRGetNegativeBarcode", SetLastError = true)]
        private static extern bool BCRGetNegativeBarcode(ref uint Type);

        [DllImport("BCRCTL.DLL", EntryPoint = "BCRSetMarginCheck", SetLastError = true)]
        private static extern bool BCRSetMarginCheck(uint Margin);

        [DllImport("BCRCTL.DLL", EntryPoint = "BCRGetMarginCheck", SetLastError = true)]
        private static extern bool BCRGetMarginCheck(ref uint Margin);

        [DllImport("BCRCTL.DLL", EntryPoint = "BCRStartScan", SetLastError = true)]
        private static extern bool BCRStartScan();

        [DllImport("BCRCTL.DLL", EntryPoint = "BCRAbortScan", SetLastError = true)]
        private static extern bool BCRAbortScan();

        /// <summary>
        /// The char array goes to native code as UTF-16 under the module's Unicode default.
        /// SendCommand ends the text with a NUL, or sends a zero-filled 256-char array for an empty
        /// command.
        /// </summary>
        [DllImport("BCRCTL.DLL", EntryPoint = "BCRSendCommand", SetLastError = true)]
        private static extern bool BCRSendCommand(char[] OptionsString);

        /// <summary>
        /// GetCommand supplies a zero-filled 256-char buffer and keeps the characters up to the
        /// first NUL.
        /// </summary>
        [DllImport("BCRCTL.DLL", EntryPoint = "BCRGetCommand", SetLastError = true)]
        private static extern bool BCRGetCommand(char[] CommandString);

        [DllImport("BCRCTL.DLL", EntryPoint = "BCRClearBuffer", SetLastError = true)]
        private static extern bool BCRClearBuffer();

        /// <summary>
        /// Both code-option calls take the struct by reference. Every nested option class sets its
        /// Symbology field in its constructor, before either call is made.
        /// </summary>
        [DllImport("BCRCTL.DLL", EntryPoint = "BCRSetCodeOptions", SetLastError = true)]
        private static extern bool BCRSetCodeOptions(ref BCR_Code_Options CodeOptions);

        [DllImport("BCRCTL.DLL", EntryPoint = "BCRGetCodeOptions", SetLastError = true)]
        private static extern bool BCRGetCodeOptions(ref BCR_Code_Options CodeOptions);

        [DllImport("BCRCTL.DLL", EntryPoint = "BCRGetCameraLEDMode", SetLastError = true)]
        private static extern bool BCRGetCameraLEDMode(ref uint LEDMode);

        [DllImport("BCRCTL.DLL", EntryPoint = "BCRSetCameraLEDMode", SetLastError = true)]
        private static extern bool BCRSetCameraLEDMode(uint LEDMode);

        [DllImport("BCRCTL.DLL", EntryPoint = "BCRGetCameraAimerMode", SetLastError = true)]
        private static extern bool BCRGetCameraAimerMode(ref uint AimerMode);

        [DllImport("BCRCTL.DLL", EntryPoint = "BCRSetCameraAimerMode", SetLastError = true)]
        private static extern bool BCRSetCameraAimerMode(uint AimerMode);

        [DllImport("BCRCTL.DLL", EntryPoint = "BCRGetCollectiveLabelNumber", SetLastError = true)]
        private static extern bool BCRGetCollectiveLabelNumber(ref uint Number);

        [DllImport("BCRCTL.DLL", EntryPoint = "BCRSetCollectiveLabelNumber", SetLastError = true)]
        private static extern bool BCRSetCollectiveLabelNumber(uint Number);

        [DllImport("BCRCTL.DLL", EntryPoint = "BCRGetCentralReadingMode", SetLastError = true)]
        private static extern bool BCRGetCentralReadingMode(ref uint CentralReadingMode);

        [DllImport("BCRCTL.DLL", EntryPoint = "BCRSetCentralReadingMode", SetLastError = true)]
        private static extern bool BCRSetCentralReadingMode(uint CentralReadingMode);

        [DllImport("BCRCTL.DLL", EntryPoint = "BCRGetCaptureDecodeParallelMode", SetLastError = true)]
        private static extern bool BCRGetCaptureDecodeParallelMode(ref uint ParallelMode);

        [DllImport("BCRCTL.DLL", EntryPoint = "BCRSetCaptureDecodeParallelMode", SetLastError = true)]
        private static extern bool BCRSetCaptureDecodeParallelMode(uint ParallelMode);

        // message queue functions
        [DllImport("coredll.dll", EntryPoint = "CreateEvent", SetLastError = true)]
        extern static private IntPtr CreateEvent(IntPtr lpAtrb, bool bManualReset, bool bInitialState, String eventName);

        [DllImport("coredll.dll", EntryPoint = "EventModify", SetLastError = true)]
        extern static private bool EventModify(IntPtr hEvent, int dEvent);

        [DllImport("coredll.dll", EntryPoint = "WaitForSingleObject", SetLastError = true)]
        extern static private uint WaitForSingleObject(IntPtr hHandle, uint dwMilliseconds);

        /// <summary>
        /// EnableNotifications starts the reader thread only when the handle this returns is not
        /// IntPtr.Zero.
        /// </summary>
        [DllImport("coredll.dll", EntryPoint = "CreateMsgQueue", CharSet = CharSet.Unicode, SetLastError = true)]
        static extern IntPtr CreateMsgQueue(String Name, ref MessageQueueOptions Options);

        [DllImport("coredll.dll", EntryPoint = "CloseMsgQueue", SetLastError = true)]
        extern static private bool CloseMsgQueue(System.IntPtr hMsgQ);

        /// <summary>
        /// ThreadProc passes a timeout of zero, so the read returns at once when nothing is queued.
        /// The byte count and the message flags come back through the two ref arguments.
        /// </summary>
        [DllImport("coredll.dll", EntryPoint = "ReadMsgQueue", SetLastError = true)]
        extern static private bool ReadMsgQueue(System.IntPtr hMsgQ, IntPtr lpBuffer, int cbBufferSize, ref int lpNumberOfBytesRead, int dwTimeout, ref int pdwFlags);

        [DllImport("coredll.dll", EntryPoint = "WriteMsgQueue", SetLastError = true)]
        static extern bool WriteMsgQueue(IntPtr hMsgQ, IntPtr Buff, int DataSize, int Timeout, int Flags);
        #endregion
        /// <summary>
        /// Delegate for notification when a barcode is decoded.
        /// </summary>
        public delegate void ScanEventHandler(object sender, ScanEventArgs e);        
        /// <summary>
        /// Constructor.
        /// </summary>
        public BarcodeDecoder()
        {
            // Each option object is built with its Symbology already set, so its properties work
            // on that code's options from the first call. They are built before
            // EnableNotifications, so the control is complete before the reader thread can Invoke
            // into it.
            UPC_A = new CUPC_A();
            UPC_E = new CUPC_E();
            EAN13 = new CEAN13();
            EAN8 = new CEAN8();
            Code39 = new CCode39();
            Codabar = new CCodabar();
            Code2of5 = new CCode2of5();
            IATA = new CIATA();
            MSI_Plessey = new CMSI_Plessey();
            Telepen = new CTelepen();
            UK_Plessey = new CUK_Plessey();
            Code128 = new CCode128();
            Code93 = new CCode93();
            Code11 = new CCode11();
            KoreanPostalAuthority = new CKoreanPostalAuthority();
            GS1Databar = new CGS1Databar();
            // Disposing the control runs the same shutdown as Quit: it closes the shared queue and
            // tells the reader thread to stop.
            this.Disposed += new EventHandler(BarcodeDecoder_disposed);
            // Called last in the constructor. A second instance finds the static queue already
            // open and, while the first reader runs, starts no thread of its own, but it still
            // clears the reader's buffer.
            EnableNotifications();
        }

        /// <summary>
        /// Enable notification events when a barcode is scanned.
        /// </summary>
        public void EnableNotifications()
        {
            // Only the first call, from any instance, creates the queue; later calls find the
            // static handle already set and skip this block.
            if (hMsgQ == IntPtr.Zero)
            {
                Options = new MessageQueueOptions();
                // dwSize carries the marshalled size of the options struct, computed at run time
                // rather than written as a fixed number.
                Options.dwSize = Marshal.SizeOf(Options);
                Options.dwFlags = MSGQUEUE_NOPRECOMMIT;
                Options.dwMaxMessages = 0;
                // Same total as ScanBuffSize in ThreadProc, the header size plus 8192 data bytes,
                // so any message the queue accepts fits in one read into the buffer.
                Options.cbMaxMessage = BCR_MAX_DATA_SIZE + Marshal.SizeOf(typeof(BCR_MsgQ_Header));
                Options.bReadAccess = true;
                // The queue is opened by name, so anything that opens "BcrMessageQueue" reaches
                // this same queue. If creation fails the handle stays IntPtr.Zero and the check
                // below starts no thread.
                hMsgQ = CreateMsgQueue("BcrMessageQueue", ref Options);
            }
            //  Clear buffer / queue / flags
            BCRClearBuffer();
            // A thread starts only when the queue is open and no reader runs. abortThread is
            // cleared first because an earlier Dispose or Quit may have left it true, and then the
            // new loop would exit after its first wait.
            if (hMsgQ != IntPtr.Zero && hThread == null)
            {
                abortThread = false;
                // The thread is bound to this instance, so its ScanDone calls run on this
                // control's UI thread and read this instance's ScanBuf.
                hThread = new Thread(new ThreadStart(this.ThreadProc));
                hThread.Start();
            }
        }

        /// <summary>
        /// Shutdown.
        /// </summary>
        public void Quit()
        {
            // Runs the Disposed handler directly without disposing the control. A later
            // EnableNotifications call can create the queue again, and it starts a new reader once
            // the old one has reset hThread.
            BarcodeDecoder_disposed(this, EventArgs.Empty);
        }

        void BarcodeDecoder_disposed(object sender, EventArgs e)
        {
            // Closing only when a handle exists means a second call, from Quit and then from
            // Dispose, finds IntPtr.Zero and does nothing more. Resetting the handle also lets
            // EnableNotifications create a fresh queue.
            if (hMsgQ != IntPtr.Zero)
            {
                CloseMsgQueue(hMsgQ);
                hMsgQ = IntPtr.Zero;
            }
            // The reader sees this after its current wait, leaves its loop and frees its buffer in
            // the finally block.
            abortThread = true;
        }

        /// <summary>
        /// Unmanaged buffer owned by the reader thread. It is allocated when the thread starts,
        /// filled by ReadMsgQueue, read by ScanDone during the Invoke call, and freed when the
        /// thread ends.
        /// </summary>
        private IntPtr ScanBuf;
        /// <summary>
        /// Total size of ScanBuf in bytes, the header size plus BCR_MAX_DATA_SIZE. ScanDone uses it
        /// to bound the barcode length it will copy.
        /// </summary>
        private int ScanBuffSize;

        internal void ThreadProc()
        {
            // Matches the queue's cbMaxMessage from EnableNotifications, so the largest message
            // the queue allows fits in a single read.
            ScanBuffSize = BCR_MAX_DATA_SIZE + Marshal.SizeOf(typeof(BCR_MsgQ_Header));
            ScanBuf = Marshal.AllocHGlobal(ScanBuffSize);

	        if (ScanBuf == IntPtr.Zero)
	        {	            
	            return;
	        }

            // The finally block frees the buffer and resets hThread however the loop ends,
            // including when Invoke throws.
            try
            {
                do
	            {
	                // Blocks until the queue signals a message or 100 ms pass. The result is not
	                // used: the timeout is what lets the loop check abortThread often even when
	                // nothing is scanned.
	                WaitForSingleObject(hMsgQ, 100);
	                // Checked before the read, so no further message is delivered once shutdown
	                // has begun.
	                if (abortThread) { break; }

		            int len = 0;
		            int flags = 0;
	                // With a zero timeout this only polls. After a timed-out wait the queue is
	                // empty, the read returns false and the loop waits again. A successful read
	                // leaves the raw message at the start of ScanBuf, header first.
	                if (ReadMsgQueue(hMsgQ, ScanBuf, ScanBuffSize, ref len, 0, ref flags))
	                {
	                    // The event is raised on the control's owning thread. This thread waits
	                    // until ScanDone has read ScanBuf before it reads the next message into it.
	                    this.Invoke(new ScanDoneDelegate(this.ScanDone));
	                }
	            } while (! abortThread);
            }
            finally
            {
                // Runs after the loop exits or when an exception leaves it; nothing may use
                // ScanBuf after this.
                Marshal.FreeHGlobal(ScanBuf);
                // Resetting the static handle lets a later EnableNotifications call start a new
                // reader.
                hThread = null;
            }
        }

        /// <summary>
        /// Readable code property.
        /// </summary>
        public long ReadableCodes
        {
            get
            {
                // The struct is filled by reference, and its two 32-bit halves are then joined
                // into one 64-bit mask.
                BCR_READABLE_CODES readablecode = new BCR_READABLE_CODES();
                readablecode.Size = (uint)Marshal.SizeOf(readablecode);
                readablecode.ValidFileds = 45;
                BCRGetReadableCode(ref readablecode);
                // A uint widens to long without sign extension, so the halves never overlap. With
                // ReadableCodes0 = 3 and ReadableCodes1 = 5 the result is 0x0000000500000003,
                // which the setter splits back into 3 and 5. The call's bool result is not
                // checked, and both fields start at 0.
                long ret = readablecode.ReadableCodes0;
                ret |= ((long)readablecode.ReadableCodes1 << 32);
                return ret;
            }
            set
            {
                // The mask keeps only the low 32 bits. For example, 0x0000000500000003 gives low =
                // 3.
                uint low = (uint)(value & 0xFFFFFFFF);
                // This is an arithmetic shift, so a negative value puts sign bits into the high
                // half before the cast. For 0x0000000500000003 it gives high = 5.
                uint high = (uint)(value >> 32);
                // Size and the other header field are set just as in the getter, and the struct is
                // then passed by value.
                BCR_READABLE_CODES readablecode = new BCR_READABLE_CODES();
                readablecode.Size = (uint)Marshal.SizeOf(readablecode);
                readablecode.ValidFileds = 45;
                readablecode.ReadableCodes0 = low;
                readablecode.ReadableCodes1 = high;
                BCRSetReadableCode(readablecode);
            }
        }

        /// <summary>
        /// Read mode property.
        /// </summary>
        public BCRReadMode ReadMode
        {
            get
            {
                // ret starts at 0 and the call's bool result is not checked, so the cast uses
                // whatever ret holds after the call. The value is also kept in readMode.
                uint ret = 0;
                BCRGetReadMode(ref ret);
                readMode = (BCRReadMode)ret;
                return readMode;
            }
            set
            {
                // The enum's numeric value goes to native code unchanged, and the bool result is
                // dropped, so a caller gets no sign of failure.
                BCRSetReadMode((uint)value);
            }
        }

        /// <summary>
        /// Read time Property.
        /// </summary>
        public BCRReadTime ReadTime
        {
            get
            {
                // Same pattern as ReadMode: raw value in, enum cast out, copy kept in readTime.
                uint ret = 0;
                BCRGetReadTimeOption(ref ret);
                readTime = (BCRReadTime)ret;
                return readTime;
            }
            set
            {
                BCRSetReadTimeOption((uint)value);
            }
        }

        /// <summary>
        /// Scan angle property.
        /// </summary>
        public Angle ScanAngle
        {
            get
            {
                // The raw native value is cast to Angle and not cached. A number with no named
                // member still casts without error.
                uint ret = 0;
                BCRGetScanAngle(ref ret);
                return (Angle)ret;
            }
            set
            {
                BCRSetScanAngle((uint)value);
            }
        }

        /// <summary>
        /// Suffix character property.
        /// </summary>
        public uint SuffixChar
        {
            get
            {
                // Passed through as a raw uint in both directions, with no conversion.
                uint ret = 0;
                BCRGetSuffixChar(ref ret);
                return ret;
            }
            set 
            {
                BCRSetSuffixChar(value);
            }
        }

        /// <summary>
        /// Redundancy property.
        /// </summary>
        public BCRRedundancy Redundancy
        {
            get
            {
                // The raw value is cast to BCRRedundancy with no range check.
                uint ret = 0;
                BCRGetRedundancy(ref ret);
                return (BCRRedundancy)ret;
            }
            set
            {
                BCRSetRedundancy((uint)value);
            }
        }

        /// <summary>
        /// Negative symbol property.
        /// </summary>
        public BCRNegativeSymbol NegativeSymbol
        {
            get
            {
                uint ret = 0;
                // Positive is the default, returned when the call fails or reports any value other
                // than 1, 2 or 3.
                BCRNegativeSymbol ret2 = BCRNegativeSymbol.Positive;
                if (BCRGetNegativeBarcode(ref ret))
                {
                    // The native codes count from 1: 1 is Positive, 2 Negative and 3 Both. The
                    // enum's own numbers are never cast here, so this switch and the one in the
                    // setter are the only mapping.
                    switch (ret)
                    {
                        case 1:
                            ret2 = BCRNegativeSymbol.Positive;
                            break;
                        case 2:
                            ret2 = BCRNegativeSymbol.Negative;
                            break;
                        case 3:
                            ret2 = BCRNegativeSymbol.Both;
                            break;
                    }
                }
                return ret2;
            }
            set
            {
                // ret stays 0 for a value outside the three named members, and that 0 is then
                // sent. For example, Negative sends 2 and Both sends 3.
                uint ret = 0;
                switch (value)
                {
                    case BCRNegativeSymbol.Positive:
                        ret = 1;
                        break;
                    case BCRNegativeSymbol.Negative:
                        ret = 2;
                        break;
                    case BCRNegativeSymbol.Both:
                        ret = 3;
                        break;
                }
                BCRSetNegativeBarcode(ret);
            }
        }

        /// <summary>
        /// Margin check property.
        /// </summary>
        public BCRMarginCheck MarginCheck
        {
            get
            {
                // The raw value is cast to BCRMarginCheck without checking that it is a named
                // member.
                uint ret = 0;
                BCRGetMarginCheck(ref ret);
                return (BCRMarginCheck)ret;
            }
            set
            {
                BCRSetMarginCheck((uint)value);
            }
        }

        /// <summary>
        /// Scan LED mode property.
        /// </summary>
        public BCRScanLEDMode ScanLEDMode
        {
            get
            {
                // Reads the camera LED mode, keeps it in ledmode and returns it. The call's result
                // is not checked, so ret may still be 0.
                uint ret = 0;
                BCRGetCameraLEDMode(ref ret);
                ledmode = (BCRScanLEDMode)ret;
                return ledmode;
            }
            set
            {
                // Sends the enum's numeric value; the bool result is dropped.
                BCRSetCameraLEDMode((uint)value);
            }
        }

        /// <summary>
        /// Scan aimer mode property.
        /// </summary>
        public BCRScanAimerMode ScanAimerMode
        {
            get
            {
                // Reads the aimer mode into aimermode the same way as the LED mode above.
                uint ret = 0;
                BCRGetCameraAimerMode(ref ret);
                aimermode = (BCRScanAimerMode)ret;
                return aimermode;
            }
            set
            {
                BCRSetCameraAimerMode((uint)value);
            }
        }

        /// <summary>
        /// Collective label number property.
        /// </summary>
        public BCRCollectiveLabelNumber CollectiveLabelNumber
        {
            get
            {
                // The native number is cast straight to BCRCollectiveLabelNumber and kept in
                // labelnum.
                uint ret = 0;
                BCRGetCollectiveLabelNumber(ref ret);
                labelnum = (BCRCollectiveLabelNumber)ret;
                return labelnum;
            }
            set
            {
                BCRSetCollectiveLabelNumber((uint)value);
            }
        }

        /// <summary>
        /// Scan central mode property.
        /// </summary>
        public BCRScanCentralMode ScanCentralMode
        {
            get
            {
                // The central reading mode is cast from the raw value and kept in centralmode.
                uint ret = 0;
                BCRGetCentralReadingMode(ref ret);
                centralmode = (BCRScanCentralMode)ret;
                return centralmode;
            }
            set
            {
                BCRSetCentralReadingMode((uint)value);
            }
        }

        /// <summary>
        /// Scan parallel mode property.
        /// </summary>
        public BCRScanParallelMode ScanParallelMode
        {
            get
            {
                // The capture-decode parallel mode is cast from the raw value and kept in
                // parallel.
                uint ret = 0;
                BCRGetCaptureDecodeParallelMode(ref ret);
                parallel = (BCRScanParallelMode)ret;
                return parallel;
            }
            set
            {
                BCRSetCaptureDecodeParallelMode((uint)value);
            }
        }
        /// <summary>
        /// Scan abort.
        /// </summary>
        public bool AbortScan()
        {
            // Returns the native bool as it is; true means the native call reported success.
            return BCRAbortScan();
        }
        /// <summary>
        /// Send command.
        /// </summary>
        public bool SendCommand(string Commands)
        {
            // An empty string sends this 256-char array, which is all NULs and so an empty
            // command. A null string throws at the Length check below.
            char[] chCommands = new char[256];
            if (Commands.Length != 0)
            {
                // Otherwise the array is replaced by the text plus one NUL, with no 256-char
                // limit. For example, "ABC" becomes the four chars A, B, C and 0.
                chCommands = (Commands + "\0").ToCharArray();
            }
            return BCRSendCommand(chCommands);
        }

        /// <summary>
        /// Get command.
        /// </summary>
        public bool GetCommand(ref string Commands)
        {
            bool result;
            // The buffer starts zero-filled, so if the native call writes nothing the result is an
            // empty string.
            char[] buffer = new char[256];

            // The result flag is returned as it is, and Commands is set whether or not the call
            // succeeded.
            result = BCRGetCommand(buffer);
            int i;
            // Finds the first NUL. For "AB" followed by NULs, i stops at 2 and Commands becomes
            // "AB". If none of the 256 chars is NUL, i reaches 256 and the whole buffer is used.
            for (i = 0; i < buffer.Length && buffer[i] != 0; i++) { }
            Commands = new string(buffer, 0, i);
            return result;
        }

        #region Events
        /// <summary>
        /// Event which is fired when barcode is scanned.
        /// </summary>        
        public event ScanEventHandler DataHandler
        {
            add
            {
                // Each handler goes into the next free slot of the static 256-slot array, so all
                // instances share it. Adding one handler twice takes two slots, and it then runs
                // twice per scan. A 257th add throws IndexOutOfRangeException at the array index.
                _event[eventNum] = value;
                eventNum++;
            }
            // Removing takes out the most recently added slot that holds the handler and moves the
            // later ones down. A handler that was not added is ignored.
            remove
            {
                // Delegate != compares target and method, so a new delegate made for the same
                // method still matches. Example: with A, B, C stored, removing B stops at i = 1,
                // moves C from slot 2 to slot 1, lowers eventNum to 2 and nulls slot 2, leaving A,
                // C.
                int i = eventNum - 1;
                while (i >= 0 && _event[i] != value)
                    i--;
                if (i < 0)
                    return;
                // Array.Copy handles the overlapping source and destination. When i is the last
                // used slot the count is 0 and nothing moves.
                Array.Copy(_event, i + 1, _event, i, eventNum - i - 1);
                eventNum--;
                // Nulling the slot that was freed drops its reference, so the array no longer
                // keeps that handler's target alive.
                _event[eventNum] = null;
            }
        }

        /// <summary>
        /// Matches ScanDone's signature so ThreadProc can pass it to Control.Invoke.
        /// </summary>
        delegate void ScanDoneDelegate();

        internal delegate void BcrReadNotifyCallback();

        /// <summary>
        /// Static, so one subscriber list serves every instance. Slots 0 to eventNum - 1 are in use
        /// and every slot from eventNum up is null.
        /// </summary>
        private static ScanEventHandler[] _event = new ScanEventHandler[256];
        /// <summary>
        /// Count of used slots in _event. add increases it after storing a handler, and remove
        /// decreases it before nulling the freed slot.
        /// </summary>
        private static int eventNum = 0;


        /// <summary>
        /// Runs on the UI thread through Invoke from ThreadProc. Every added handler is invoked, in
        /// the order they were added.
        /// </summary>
        void ScanDone()
        {
            // With no subscribers, the message already read into ScanBuf is discarded.
            if (eventNum <= 0)
            {
                return;
            }
            // Because the list is static, this combines the handlers added through every instance,
            // not only this one. A null slot adds nothing to the sum.
            ScanEventHandler barcodeDataEvent = null;
            for (int i = 0; i < eventNum; i++)
                barcodeDataEvent += _event[i];
            // The combined handler is null only when every slot is null, and then the scan is
            // dropped.
            if (barcodeDataEvent != null)
            {                
                // fire event to subscribers
                ScanEventArgs e2 = new ScanEventArgs();
            
                // copy data as struct, then convert to/from structure

                BCR_MsgQ_Header MsgHeader = new BCR_MsgQ_Header();

                // Three 4-byte scratch arrays, one for each header field.
                byte[] ar_st = new byte[Marshal.SizeOf(typeof(System.Int32))];
                byte[] ar_bar = new byte[Marshal.SizeOf(typeof(System.Int32))];
                byte[] ar_type = new byte[Marshal.SizeOf(typeof(System.Int32))];
                // The header is read in this order: Status at offset 0, BarcodeLength at 4,
                // BarcodeType at 8, and the barcode bytes from offset 12.
                IntPtr p = ScanBuf;
            
                Marshal.Copy(p, ar_st, 0, Marshal.SizeOf(typeof(System.Int32)));                
                // BitConverter uses the host's byte order, which is how a native int on the same
                // machine is laid out in memory.
                MsgHeader.Status = BitConverter.ToInt32(ar_st, 0);
            
                // Pointer arithmetic uses ToInt64, so an address above 4 GB on a 64-bit host is
                // kept whole; on the 32-bit devices it gives the same address.
                p = new IntPtr(p.ToInt64() + Marshal.SizeOf(typeof(System.Int32)));
            
                Marshal.Copy(p, ar_bar, 0, Marshal.SizeOf(typeof(System.Int32)));
                MsgHeader.BarcodeLength = BitConverter.ToInt32(ar_bar, 0);
            
                p = new IntPtr(p.ToInt64() + Marshal.SizeOf(typeof(System.Int32)));
                Marshal.Copy(p, ar_type, 0, Marshal.SizeOf(typeof(System.Int32)));

                MsgHeader.BarcodeType = BitConverter.ToInt32(ar_type, 0);
            
                // p now points at the barcode bytes, 12 bytes past the start of ScanBuf.
                p = new IntPtr(p.ToInt64() + Marshal.SizeOf(typeof(System.Int32)));
                // Bytes left in ScanBuf after the three header ints: ScanBuffSize minus 12.
                int dataSpace = ScanBuffSize - 3 * Marshal.SizeOf(typeof(System.Int32));
                // A length below 0, longer than the space left in ScanBuf, or longer than the
                // event's data array ends the method with no event, so the copy below stays inside
                // both buffers. For example, a length of 20 is copied in full, while -1 is
                // dropped.
                if (MsgHeader.BarcodeLength < 0 ||
                    MsgHeader.BarcodeLength > dataSpace ||
                    MsgHeader.BarcodeLength > e2.BarcodeData.Length)
                {
                    return;
                }
                // Copies exactly BarcodeLength bytes to the start of BarcodeData; a length of 0
                // copies nothing and still raises the event.
                Marshal.Copy(p, e2.BarcodeData, 0, MsgHeader.BarcodeLength);

                // The raw status int is cast to LastReadStatusList with no range check. DataLength
                // tells handlers how many bytes at the start of BarcodeData are valid.
                e2.ReadStatus = (LastReadStatusList)MsgHeader.Status;
                e2.DataLength = (uint)MsgHeader.BarcodeLength;
            
                // Handlers run on the UI thread while ThreadProc waits inside Invoke, so a slow
                // handler holds up reading the next message.
                barcodeDataEvent(this, e2);
            }            
        }

        #endregion

        #region barcode options
        /// <summary>
        /// The designated UPC A barcode options
        /// </summary>
        public CUPC_A UPC_A;
        /// <summary>
        /// The designated UPC/E barcode options
        /// </summary>
        public CUPC_E UPC_E;
        /// <summary>
        /// The designated EAN 13 barcode options
        /// </summary>
        public CEAN13 EAN13;
        /// <summary>
        /// The designated EAN 8 barcode options
        /// </summary>
        public CEAN8 EAN8;
        /// <summary>
        /// The designated Code 39 barcode options
        /// </summary>
        public CCode39 Code39;
        /// <summary>
        /// The designated Codabar barcode options
        /// </summary>
        public CCodabar Codabar;
        /// <summary>
        /// The designated Code 2 of 5 barcode options
        /// </summary>
        public CCode2of5 Code2of5;
        /// <summary>
        /// The designated IATA code barcode options
        /// </summary>
        public CIATA IATA;
        /// <summary>
        /// The designated MSI Plessey barcode options
        /// </summary>
        public CMSI_Plessey MSI_Plessey;
        /// <summary>
        /// The designated Telepen barcode options
        /// </summary>
        public CTelepen Telepen;
        /// <summary>
        /// The designated UK Plessey barcode options
        /// </summary>
        public CUK_Plessey UK_Plessey;
        /// <summary>
        /// The designated Code 128 and EAN 128 barcode options
        /// </summary>
        public CCode128 Code128;
        /// <summary>
        /// The designated Code 93 barcode options
        /// </summary>
        public CCode93 Code93;
        /// <summary>
        /// The designated Code 11 barcode options
        /// </summary>
        public CCode11 Code11;
        /// <summary>
        /// The designated Korean Postal Authority barcode options
        /// </summary>
        public CKoreanPostalAuthority KoreanPostalAuthority;
        /// <summary>
        /// The designated GS1 Databar barcode options
        /// </summary>
        public CGS1Databar GS1Databar;

        #endregion


        /// <summary>
        /// The designated UPC A barcode options
        /// </summary>
        public class CUPC_A
        {
            public CUPC_A()
            {
                // The options struct is a value-type field, so each option object keeps its own
                // copy, with Symbology fixed here, and every property passes that copy by
                // reference.
                codeOption.Symbology = SYMBOLOGY_ID.SYMBOLOGY_UPCA;
            }

            /// <summary>
            /// Holds the options last read for this symbology; each get and each set reads it again
            /// from the device first.
            /// </summary>
            private BCR_Code_Options codeOption;
            /// <summary>
            /// The transmit check digit option property
            /// </summary>
            public UPCA_TransmitCD TransmitCD
            {
                get
                {
                    // Read again on every access, so the value shows the device's current setting
                    // and not an earlier set through this object.
                    BarcodeDecoder.BCRGetCodeOptions(ref codeOption);
                    return (UPCA_TransmitCD)codeOption.TransmitCD;
                }
                set
                {
                    // Read, change, write: fetching first means the other fields sent back are the
                    // ones just read, and only TransmitCD is given a new value.
                    BarcodeDecoder.BCRGetCodeOptions(ref codeOption);
                    codeOption.TransmitCD = (uint)value;
                    BarcodeDecoder.BCRSetCodeOptions(ref codeOption);
                }
            }
        }
        /// <summary>
        /// The designated UPC E barcode options
        /// </summary>
        public class CUPC_E
        {
            public CUPC_E()
            {
                // Same pattern as CUPC_A, but the struct is tagged for UPC-E.
                codeOption.Symbology = SYMBOLOGY_ID.SYMBOLOGY_UPCE;
            }

            private BCR_Code_Options codeOption;
            /// <summary>
            /// The transmit check digit option property
            /// </summary>
            public UPCE_TransmitCD TransmitCD
            {
                get
                {
                    // The raw TransmitCD value is cast to UPCE_TransmitCD with no range check.
                    BarcodeDecoder.BCRGetCodeOptions(ref codeOption);
                    return (UPCE_TransmitCD)codeOption.TransmitCD;
                }
                set
                {
                    // Fetch first so the other fields keep their just-read values when the struct
                    // is written back.
                    BarcodeDecoder.BCRGetCodeOptions(ref codeOption);
                    codeOption.TransmitCD = (uint)value;
                    BarcodeDecoder.BCRSetCodeOptions(ref codeOption);
                }
            }
        }
        /// <summary>
        /// The designated EAN 13 barcode options
        /// </summary>
        public class CEAN13
        {
            public CEAN13()
            {
                // Tags the struct for EAN-13; the TransmitCD property below turns the enum into a
                // bool.
                codeOption.Symbology = SYMBOLOGY_ID.SYMBOLOGY_EAN13;
            }

            private BCR_Code_Options codeOption;
            /// <summary>
            /// The transmit check digit option property
            /// </summary>
            public bool TransmitCD
            {
                get
                {
                    BarcodeDecoder.BCRGetCodeOptions(ref codeOption);
                    // Only d13 reads as false; d13_25 and any other value read as true.
                    if (codeOption.TransmitCD == (uint)EAN13_TransmitCD.d13)
                    {
                        return (false);
                    }
                    return (true);
                }
                set
                {
                    BarcodeDecoder.BCRGetCodeOptions(ref codeOption);
                    // true writes d13_25 and false writes d13, so a value set here reads back the
                    // same.
                    if (value == true)
                    {
                        codeOption.TransmitCD = (uint)EAN13_TransmitCD.d13_25;
                    }
                    else
                    {
                        codeOption.TransmitCD = (uint)EAN13_TransmitCD.d13;
                    }
                    BarcodeDecoder.BCRSetCodeOptions(ref codeOption);
                }
            }
        }
        /// <summary>
        /// The designated EAN 8 barcode options
        /// </summary>
        public class CEAN8
        {
            public CEAN8()
            {
                // Tags the struct for EAN-8.
                codeOption.Symbology = SYMBOLOGY_ID.SYMBOLOGY_EAN8;
            }

            private BCR_Code_Options codeOption;
            /// <summary>
            /// The transmit check digit option property
            /// </summary>
            public bool TransmitCD
            {
                get
                {
                    BarcodeDecoder.BCRGetCodeOptions(ref codeOption);
                    // Uses the EAN13_TransmitCD values, with the same mapping as CEAN13: only d13
                    // reads as false.
                    if (codeOption.TransmitCD == (uint)EAN13_TransmitCD.d13)
                    {
                        return (false);
                    }
                    return (true);
                }
                set
                {
                    BarcodeDecoder.BCRGetCodeOptions(ref codeOption);
                    if (value == true)
                    {
                        codeOption.TransmitCD = (uint)EAN13_TransmitCD.d13_25;
                    }
                    else
                    {
                        codeOption.TransmitCD = (uint)EAN13_TransmitCD.d13;
                    }
                    BarcodeDecoder.BCRSetCodeOptions(ref codeOption);
                }
            }
        }
        /// <summary>
        /// The designated Code 39 barcode options
        /// </summary>
        public class CCode39
        {
            public CCode39()
            {
                // Tags the struct for Code 39. The bool properties below map each field to a pair
                // of enum values.
                codeOption.Symbology = SYMBOLOGY_ID.SYMBOLOGY_Code39;
            }

            private BCR_Code_Options codeOption;
            /// <summary>
            /// The operation mode option property
            /// </summary>
            public Code39_Mode Mode
            {
                get
                {
                    BarcodeDecoder.BCRGetCodeOptions(ref codeOption);
                    // The raw Mode value is cast to Code39_Mode without checking that it is a
                    // named member.
                    return (Code39_Mode)codeOption.Mode;
                }
                set
                {
                    BarcodeDecoder.BCRGetCodeOptions(ref codeOption);
                    codeOption.Mode = (uint)value;
                    BarcodeDecoder.BCRSetCodeOptions(ref codeOption);
                }
            }
            /// <summary>
            /// The check digit option property
            /// </summary>
            public bool CheckDigit
            {
                get
                {
                    BarcodeDecoder.BCRGetCodeOptions(ref codeOption);
                    // Any value other than d39_CKNONE counts as on.
                    if (codeOption.CheckDigit == (uint)Code39_CheckDigit.d39_CKNONE)
                    {
                        return (false);
                    }
                    return (true);
                }
                set
                {
                    BarcodeDecoder.BCRGetCodeOptions(ref codeOption);
                    // Writing true stores d39_CKBIT, which the getter above reads back as true.
                    if (value == true)
                    {
                        codeOption.CheckDigit = (uint)Code39_CheckDigit.d39_CKBIT;
                    }
                    else
                    {
                        codeOption.CheckDigit = (uint)Code39_CheckDigit.d39_CKNONE;
                    }
                    BarcodeDecoder.BCRSetCodeOptions(ref codeOption);
                }
            }
            /// <summary>
            /// The transmit check digit option property
            /// </summary>
            public bool TransmitCD
            {
                get
                {
                    BarcodeDecoder.BCRGetCodeOptions(ref codeOption);
                    // Only d39_CDNO reads as false.
                    if (codeOption.TransmitCD == (uint)Code39_TransmitCD.d39_CDNO)
                    {
                        return (false);
                    }
                    return (true);
                }
                set
                {
                    BarcodeDecoder.BCRGetCodeOptions(ref codeOption);
                    if (value == true)
                    {
                        codeOption.TransmitCD = (uint)Code39_TransmitCD.d39_CDYES;
                    }
                    else
                    {
                        codeOption.TransmitCD = (uint)Code39_TransmitCD.d39_CDNO;
                    }
                    BarcodeDecoder.BCRSetCodeOptions(ref codeOption);
                }
            }
            /// <summary>
            /// The transmit STX and ETX characters option property
            /// </summary>
            public bool TransmitSTSP
            {
                get
                {
                    BarcodeDecoder.BCRGetCodeOptions(ref codeOption);
                    // Only d39_IGNORE reads as false; true is written as d39_EXCHANGE.
                    if (codeOption.TransmitSTSP == (uint)Code39_TransmitSTSP.d39_IGNORE)
                    {
                        return (false);
                    }
                    return (true);
                }
                set
                {
                    BarcodeDecoder.BCRGetCodeOptions(ref codeOption);
                    if (value == true)
                    {
                        codeOption.TransmitSTSP = (uint)Code39_TransmitSTSP.d39_EXCHANGE;
                    }
                    else
                    {
                        codeOption.TransmitSTSP = (uint)Code39_TransmitSTSP.d39_IGNORE;
                    }
                    BarcodeDecoder.BCRSetCodeOptions(ref codeOption);
                }
            }
            /// <summary>
            /// The concatenation option property
            /// </summary>
            public bool ConcatenationEnabled
            {
                get
                {
                    BarcodeDecoder.BCRGetCodeOptions(ref codeOption);
                    // Only d39_SP_CONCATDISABLE reads as false; true is written as
                    // d39_SP_CONCATENABLE.
                    if (codeOption.SpecialOptions == (uint)Code39_SpecialOptions.d39_SP_CONCATDISABLE)
                    {
                        return (false);
                    }
                    return (true);
                }
                set
                {
                    BarcodeDecoder.BCRGetCodeOptions(ref codeOption);
                    if (value == true)
                    {
                        codeOption.SpecialOptions = (uint)Code39_SpecialOptions.d39_SP_CONCATENABLE;
                    }
                    else
                    {
                        codeOption.SpecialOptions = (uint)Code39_SpecialOptions.d39_SP_CONCATDISABLE;
                    }
                    BarcodeDecoder.BCRSetCodeOptions(ref codeOption);
                }
            }
        }
        /// <summary>
        /// The designated Codabar barcode options
        /// </summary>
        public class CCodabar
        {
            public CCodabar()
            {
                // Tags the struct for Codabar.
                codeOption.Symbology = SYMBOLOGY_ID.SYMBOLOGY_Codabar;
            }

            private BCR_Code_Options codeOption;
            /// <summary>
            /// The operation mode option property
            /// </summary>
            public Codabar_Mode Mode
            {
                get
                {
                    // The raw Mode value is cast to Codabar_Mode with no range check.
                    BarcodeDecoder.BCRGetCodeOptions(ref codeOption);
                    return (Codabar_Mode)codeOption.Mode;
                }
                set
                {
                    BarcodeDecoder.BCRGetCodeOptions(ref codeOption);
                    codeOption.Mode = (uint)value;
                    BarcodeDecoder.BCRSetCodeOptions(ref codeOption);
                }
            }
            /// <summary>
            /// The check digit option property
            /// </summary>
            public bool CheckDigit
            {
                get
                {
                    BarcodeDecoder.BCRGetCodeOptions(ref codeOption);
                    // Only dc_CKNONE reads as false; true is written as dc_CK.
                    if (codeOption.CheckDigit == (uint)Codabar_CheckDigit.dc_CKNONE)
                    {
                        return (false);
                    }
                    return (true);
                }
                set
                {
                    BarcodeDecoder.BCRGetCodeOptions(ref codeOption);
                    if (value == true)
                    {
                        codeOption.CheckDigit = (uint)Codabar_CheckDigit.dc_CK;
                    }
                    else
                    {
                        codeOption.CheckDigit = (uint)Codabar_CheckDigit.dc_CKNONE;
                    }
                    BarcodeDecoder.BCRSetCodeOptions(ref codeOption);
                }
            }
            /// <summary>
            /// The transmit check digit option property
            /// </summary>
            public bool TransmitCD
            {
                get
                {
                    BarcodeDecoder.BCRGetCodeOptions(ref codeOption);
                    // Only dc_CDNO reads as false; true is written as dc_CDYES.
                    if (codeOption.TransmitCD == (uint)Codabar_TransmitCD.dc_CDNO)
                    {
                        return (false);
                    }
                    return (true);
                }
                set
                {
                    BarcodeDecoder.BCRGetCodeOptions(ref codeOption);
                    if (value == true)
                    {
                        codeOption.TransmitCD = (uint)Codabar_TransmitCD.dc_CDYES;
                    }
                    else
                    {
                        codeOption.TransmitCD = (uint)Codabar_TransmitCD.dc_CDNO;
                    }
                    BarcodeDecoder.BCRSetCodeOptions(ref codeOption);
                }
            }
            /// <summary>
            /// The the start / stop character transmission option property
            /// </summary>
            public Codabar_TransmitSTSP TransmitSTSP
            {

                get
                {
                    BarcodeDecoder.BCRGetCodeOptions(ref codeOption);
                    // Unlike the bool properties around it, this passes the enum's numeric value
                    // in both directions.
                    return (Codabar_TransmitSTSP)codeOption.TransmitSTSP;
                }
                set
                {
                    BarcodeDecoder.BCRGetCodeOptions(ref codeOption);
                    codeOption.TransmitSTSP = (uint)value;
                    BarcodeDecoder.BCRSetCodeOptions(ref codeOption);
                }
            }
            /// <summary>
            /// The space insertion option property
            /// </summary>
            public bool SpaceInsertion
            {
                get
                {
                    BarcodeDecoder.BCRGetCodeOptions(ref codeOption);
                    // SpecialOptions holding dc_SP_CONCATDISABLE reads as false;
                    // dc_SP_CONCATENABLE or any other value reads as true.
                    if (codeOption.SpecialOptions == (uint)Codabar_SpecialOptions.dc_SP_CONCATDISABLE)
                    {
                        return (false);
                    }
                    return (true);
                }
                set
                {
                    BarcodeDecoder.BCRGetCodeOptions(ref codeOption);
                    if (value == true)
                    {
                        codeOption.SpecialOptions = (uint)Codabar_SpecialOptions.dc_SP_CONCATENABLE;
                      }
                    else
                    {
                        codeOption.SpecialOptions = (uint)Codabar_SpecialOptions.dc_SP_CONCATDISABLE;
                    }
                    BarcodeDecoder.BCRSetCodeOptions(ref codeOption);
                }
            }
        }
        /// <summary>
        /// The designated Code 2 of 5 barcode options
        /// </summary>
        public class CCode2of5
        {
            public CCode2of5()
            {
                codeOption.Symbology = SYMBOLOGY_ID.SYMBOLOGY_2of5andSCode;
            }

            private BCR_Code_Options codeOption;
            /// <summary>
            /// The check digit option property
            /// </summary>
            public bool CheckDigit
            {
                get
                {
                    BarcodeDecoder.BCRGetCodeOptions(ref codeOption);
                    // Only I25_CKNONE reads as false; true is written as I25_CK.
                    if (codeOption.CheckDigit == (uint)Code2of5_CheckDigit.I25_CKNONE)
                    {
                        return (false);
                    }
                    return (true);
                }
                set
                {
                    BarcodeDecoder.BCRGetCodeOptions(ref codeOption);
                    if (value == true)
                    {
                        codeOption.CheckDigit = (uint)Code2of5_CheckDigit.I25_CK;
                    }
                    else
                    {
                        codeOption.CheckDigit = (uint)Code2of5_CheckDigit.I25_CKNONE;
                    }
                    BarcodeDecoder.BCRSetCodeOptions(ref codeOption);
                }
            }
            /// <summary>
            /// The transmit check digit option property
            /// </summary>
            public bool TransmitCD
            {
                get
                {
                    BarcodeDecoder.BCRGetCodeOptions(ref codeOption);
                    // Only I25_CDNO reads as false; true is written as I25_CDYES.
                    if (codeOption.TransmitCD == (uint)Code2of5_TransmitCD.I25_CDNO)
                    {
                        return (false);
                    }
                    return (true);
                }
                set
                {
                    BarcodeDecoder.BCRGetCodeOptions(ref codeOption);
                    if (value == true)
                    {
                        codeOption.TransmitCD = (uint)Code2of5_TransmitCD.I25_CDYES;
                    }
                    else
                    {
                        codeOption.TransmitCD = (uint)Code2of5_TransmitCD.I25_CDNO;
                    }
                    BarcodeDecoder.BCRSetCodeOptions(ref codeOption);
                }
            }
            /// <summary>
            /// The check white space area option property
            /// </summary>
            public bool CheckSpace
            {
                // True is written as I25_SP_SPACECHECK, and reading I25_SP_NOSPACECHECK returns
                // false.
                get
                {
                    BarcodeDecoder.BCRGetCodeOptions(ref codeOption);
                    if (codeOption.SpecialOptions == (uint)Code2of5_SpecialOptions.I25_SP_NOSPACECHECK)
                    {
                        return (false);
                    }
                    return (true);
                }
                set
                {
                    BarcodeDecoder.BCRGetCodeOptions(ref codeOption);
                    if (value == true)
                    {
                        codeOption.SpecialOptions = (uint)Code2of5_SpecialOptions.I25_SP_SPACECHECK;
                    }
                    else
                    {
                        codeOption.SpecialOptions = (uint)Code2of5_SpecialOptions.I25_SP_NOSPACECHECK;
                    }
                    BarcodeDecoder.BCRSetCodeOptions(ref codeOption);
                }
            }
        }
        /// <summary>
        /// The designated IATA code barcode options
        /// </summary>
        public class CIATA
        {
            public CIATA()
            {
                // Tags the struct for IATA.
                codeOption.Symbology = SYMBOLOGY_ID.SYMBOLOGY_IATA;
            }

            private BCR_Code_Options codeOption;
            /// <summary>
            /// The check digit option property
            /// </summary>
            public IATA_CheckDigit CheckDigit
            {
                get
                {
                    BarcodeDecoder.BCRGetCodeOptions(ref codeOption);
                    // The check digit mode is passed as a raw enum value, not as a bool.
                    return (IATA_CheckDigit)codeOption.CheckDigit;
                }
                set
                {
                    BarcodeDecoder.BCRGetCodeOptions(ref codeOption);
                    codeOption.CheckDigit = (uint)value;
                    BarcodeDecoder.BCRSetCodeOptions(ref codeOption);
                }
            }
            /// <summary>
            /// The transmit check digit option property
            /// </summary>
            public bool TransmitCD
            {
                get
                {
                    BarcodeDecoder.BCRGetCodeOptions(ref codeOption);
                    // Only m25_CDNO reads as false; true is written as m25_CDYES.
                    if (codeOption.TransmitCD == (uint)IATA_TransmitCD.m25_CDNO)
                    {
                        return (false);
                    }
                    return (true);
                }
                set
                {
                    BarcodeDecoder.BCRGetCodeOptions(ref codeOption);
                    if (value == true)
                    {
                        codeOption.TransmitCD = (uint)IATA_TransmitCD.m25_CDYES;
                    }
                    else
                    {
                        codeOption.TransmitCD = (uint)IATA_TransmitCD.m25_CDNO;
                    }
                    BarcodeDecoder.BCRSetCodeOptions(ref codeOption);
                }
            }
        }
        /// <summary>
        /// The designated MSI Plessey barcode options
        /// </summary>
        public class CMSI_Plessey
        {
            public CMSI_Plessey()
            {
                // Tags the struct for MSI Plessey; both of its properties pass raw enum values.
                codeOption.Symbology = SYMBOLOGY_ID.SYMBOLOGY_MSIPlessey;
            }

            private BCR_Code_Options codeOption;
            /// <summary>
            /// The check digit secondary option property
            /// </summary>
            public MSI_CheckDigit CheckDigit
            {
                get
                {
                    BarcodeDecoder.BCRGetCodeOptions(ref codeOption);
                    // The raw CheckDigit value is cast to MSI_CheckDigit with no range check.
                    return (MSI_CheckDigit)codeOption.CheckDigit;
                }
                set
                {
                    BarcodeDecoder.BCRGetCodeOptions(ref codeOption);
                    codeOption.CheckDigit = (uint)value;
                    BarcodeDecoder.BCRSetCodeOptions(ref codeOption);
                }
            }
            /// <summary>
            /// The transmit check digit option property
            /// </summary>
            public MSI_TransmitCD TransmitCD
            {
                get
                {
                    BarcodeDecoder.BCRGetCodeOptions(ref codeOption);
                    return (MSI_TransmitCD)codeOption.TransmitCD;
                }
                set
                {
                    BarcodeDecoder.BCRGetCodeOptions(ref codeOption);
                    // Fetched first so the CheckDigit field keeps its value when TransmitCD is
                    // written back.
                    codeOption.TransmitCD = (uint)value;
                    BarcodeDecoder.BCRSetCodeOptions(ref codeOption);
                }
            }
        }
        /// <summary>
        /// The designated Telepen barcode options
        /// </summary>
        public class CTelepen
        {
            public CTelepen()
            {
                // Tags the struct for Telepen; Mode is its only property.
                codeOption.Symbology = SYMBOLOGY_ID.SYMBOLOGY_Telepen;
            }

            private BCR_Code_Options codeOption;
            /// <summary>
            /// The operation mode option property
            /// </summary>
            public Telepen_Mode Mode
            {
                get
                {
                    BarcodeDecoder.BCRGetCodeOptions(ref codeOption);
                    // The raw Mode value is cast to Telepen_Mode with no range check.
                    return (Telepen_Mode)codeOption.Mode;
                }
                set
                {
                    BarcodeDecoder.BCRGetCodeOptions(ref codeOption);
                    codeOption.Mode = (uint)value;
                    BarcodeDecoder.BCRSetCodeOptions(ref codeOption);
                }
            }
        }
        /// <summary>
        /// The designated UK Plessey barcode options
        /// </summary>
        public class CUK_Plessey
        {
            public CUK_Plessey()
            {
                codeOption.Symbology = SYMBOLOGY_ID.SYMBOLOGY_UKPlessey;
            }

            private BCR_Code_Options codeOption;
            /// <summary>
            /// The transmit check digit option property
            /// </summary>
            public bool TransmitCD
            {
                get
                {
                    BarcodeDecoder.BCRGetCodeOptions(ref codeOption);
                    // Only uk_CDNO reads as false; true is written as uk_CDYES.
                    if (codeOption.TransmitCD == (uint)UKPlessey_TransmitCD.uk_CDNO)
                    {
                        return (false);
                    }
                    return (true);
                }
                set
                {
                    BarcodeDecoder.BCRGetCodeOptions(ref codeOption);
                    if (value == true)
                    {
                        codeOption.TransmitCD = (uint)UKPlessey_TransmitCD.uk_CDYES;
                    }
                    else
                    {
                        codeOption.TransmitCD = (uint)UKPlessey_TransmitCD.uk_CDNO;
                    }
                    BarcodeDecoder.BCRSetCodeOptions(ref codeOption);
                }
            }
        }
        /// <summary>
        /// The designated Code 128 and EAN 128 barcode options
        /// </summary>
        public class CCode128
        {
            public CCode128()
            {
                // Tags the struct for Code 128 and EAN 128 together, so both are set through this
                // one object.
                codeOption.Symbology = SYMBOLOGY_ID.SYMBOLOGY_Code128andEAN128;
            }

            private BCR_Code_Options codeOption;
            /// <summary>
            /// The operation mode option property
            /// </summary>
            public Code128_Mode Mode
            {
                get
                {
                    BarcodeDecoder.BCRGetCodeOptions(ref codeOption);
                    // The raw Mode value is cast to Code128_Mode with no range check.
                    return (Code128_Mode)codeOption.Mode;
                }
                set
                {
                    BarcodeDecoder.BCRGetCodeOptions(ref codeOption);
                    codeOption.Mode = (uint)value;
                    BarcodeDecoder.BCRSetCodeOptions(ref codeOption);
                }
            }
            /// <summary>
            /// The concatenation option property
            /// </summary>
            public bool ConcatenationEnabled
            {
                get
                {
                    BarcodeDecoder.BCRGetCodeOptions(ref codeOption);
                    // Only d128_SP_CONCATDISABLE reads as false.
                    if (codeOption.SpecialOptions == (uint)Code128_SpecialOptions.d128_SP_CONCATDISABLE)
                    {
                        return (false);
                    }
                    return (true);
                }
                set
                {
                    BarcodeDecoder.BCRGetCodeOptions(ref codeOption);
                    if (value == true)
                    {
                        codeOption.SpecialOptions = (uint)Code39_SpecialOptions.d39_SP_CONCATENABLE;
                    }
                    else
                    {
                        codeOption.SpecialOptions = (uint)Code128_SpecialOptions.d128_SP_CONCATDISABLE;
                    }
                    BarcodeDecoder.BCRSetCodeOptions(ref codeOption);
                }
            }
        }
        /// <summary>
        /// The designated Code 93 barcode options
        /// </summary>
        public class CCode93
        {
            public CCode93()
            {
                // Tags the struct for Code 93.
                codeOption.Symbology = SYMBOLOGY_ID.SYMBOLOGY_Code93;
            }

            private BCR_Code_Options codeOption;
            /// <summary>
            /// The check digit option property
            /// </summary>
            public bool CheckDigit
            {
                get
                {
                    BarcodeDecoder.BCRGetCodeOptions(ref codeOption);
                    // Uses the Code39_CheckDigit values: only d39_CKNONE reads as false.
                    if (codeOption.CheckDigit == (uint)Code39_CheckDigit.d39_CKNONE)
                    {
                        return (false);
                    }
                    return (true);
                }
                set
                {
                    BarcodeDecoder.BCRGetCodeOptions(ref codeOption);
                    if (value == true)
                    {
                        codeOption.CheckDigit = (uint)Code39_CheckDigit.d39_CKBIT;
                    }
                    else
                    {
                        codeOption.CheckDigit = (uint)Code39_CheckDigit.d39_CKNONE;
                    }
                    BarcodeDecoder.BCRSetCodeOptions(ref codeOption);
                }
            }
            /// <summary>
            /// The transmit check digit option property
            /// </summary>
            public bool TransmitCD
            {
                get
                {
                    BarcodeDecoder.BCRGetCodeOptions(ref codeOption);
                    // Uses the Code39_TransmitCD values: only d39_CDNO reads as false.
                    if (codeOption.TransmitCD == (uint)Code39_TransmitCD.d39_CDNO)
                    {
                        return (false);
                    }
                    return (true);
                }
                set
                {
                    BarcodeDecoder.BCRGetCodeOptions(ref codeOption);
                    if (value == true)
                    {
                        codeOption.TransmitCD = (uint)Code39_TransmitCD.d39_CDYES;
                    }
                    else
                    {
                        codeOption.TransmitCD = (uint)Code39_TransmitCD.d39_CDNO;
                    }
                    BarcodeDecoder.BCRSetCodeOptions(ref codeOption);
                }
            }
            /// <summary>
            /// The concatenation option property
            /// </summary>
            public bool ConcatenationEnabled
            {
                get
                {
                    BarcodeDecoder.BCRGetCodeOptions(ref codeOption);
                    // Uses the Code39_SpecialOptions values: only d39_SP_CONCATDISABLE reads as
                    // false.
                    if (codeOption.SpecialOptions == (uint)Code39_SpecialOptions.d39_SP_CONCATDISABLE)
                    {
                        return (false);
                    }
                    return (true);
                }
                set
                {
                    BarcodeDecoder.BCRGetCodeOptions(ref codeOption);
                    if (value == true)
                    {
                        codeOption.SpecialOptions = (uint)Code39_SpecialOptions.d39_SP_CONCATENABLE;
                    }
                    else
                    {
                        codeOption.SpecialOptions = (uint)Code39_SpecialOptions.d39_SP_CONCATDISABLE;
                    }
                    BarcodeDecoder.BCRSetCodeOptions(ref codeOption);
                }
            }
        }
        /// <summary>
        /// The designated Code 11 barcode options
        /// </summary>
        public class CCode11
        {
            public CCode11()
            {
                // Tags the struct for Code 11.
                codeOption.Symbology = SYMBOLOGY_ID.SYMBOLOGY_Code11;
            }

            private BCR_Code_Options codeOption;
            /// <summary>
            /// The check digit option property
            /// </summary>
            public Code11_CheckDigit CheckDigit
            {
                get
                {
                    BarcodeDecoder.BCRGetCodeOptions(ref codeOption);
                    // The check digit mode is cast to Code11_CheckDigit with no range check.
                    return (Code11_CheckDigit)codeOption.CheckDigit;
                }
                set
                {
                    BarcodeDecoder.BCRGetCodeOptions(ref codeOption);
                    codeOption.CheckDigit = (uint)value;
                    BarcodeDecoder.BCRSetCodeOptions(ref codeOption);
                }
            }
            /// <summary>
            /// The transmit check digit option property
            /// </summary>
            public bool TransmitCD
            {
                get
                {
                    BarcodeDecoder.BCRGetCodeOptions(ref codeOption);
                    // Only c11_CDNO reads as false; true is written as c11_CDYES.
                    if (codeOption.TransmitCD == (uint)Code11_TransmitCD.c11_CDNO)
                    {
                        return (false);
                    }
                    return (true);
                }
                set
                {
                    BarcodeDecoder.BCRGetCodeOptions(ref codeOption);
                    if (value == true)
                    {
                        codeOption.TransmitCD = (uint)Code11_TransmitCD.c11_CDYES;
                    }
                    else
                    {
                        codeOption.TransmitCD = (uint)Code11_TransmitCD.c11_CDNO;
                    }
                    BarcodeDecoder.BCRSetCodeOptions(ref codeOption);
                }
            }
        }
        /// <summary>
        /// The designated Korean Postal Authority barcode options
        /// </summary>
        public class CKoreanPostalAuthority
        {
            public CKoreanPostalAuthority()
            {
                codeOption.Symbology = SYMBOLOGY_ID.SYMBOLOGY_KoreanPostalAuthority;
            }

            private BCR_Code_Options codeOption;
            /// <summary>
            /// The transmit check digit option property
            /// </summary>
            public bool TransmitCD
            {
                get
                {
                    BarcodeDecoder.BCRGetCodeOptions(ref codeOption);
                    // Only korea_CDNO reads as false; true is written as korea_CDYES.
                    if (codeOption.TransmitCD == (uint)K4302_TransmitCD.korea_CDNO)
                    {
                        return (false);
                    }
                    return (true);
                }
                set
                {
                    BarcodeDecoder.BCRGetCodeOptions(ref codeOption);
                    if (value == true)
                    {
                        codeOption.TransmitCD = (uint)K4302_TransmitCD.korea_CDYES;
                    }
                    else
                    {
                        codeOption.TransmitCD = (uint)K4302_TransmitCD.korea_CDNO;
                    }
                    BarcodeDecoder.BCRSetCodeOptions(ref codeOption);
                }
            }
        }
        /// <summary>
        /// The designated GS1 Databar barcode options
        /// </summary>
        public class CGS1Databar
        {
            public CGS1Databar()
            {
                // Tags the struct for GS1 DataBar.
                codeOption.Symbology = SYMBOLOGY_ID.SYMBOLOGY_GS1DataBar;
            }

            private BCR_Code_Options codeOption;
            /// <summary>
            /// The transmit check digit option property
            /// </summary>
            public bool TransmitCD
            {
                get
                {
                    BarcodeDecoder.BCRGetCodeOptions(ref codeOption);
                    // Only db_CDNO reads as false; true is written as db_CDYES.
                    if (codeOption.TransmitCD == (uint)GS1Databar_TransmitCD.db_CDNO)
                    {
                        return (false);
                    }
                    return (true);
                }
                set
                {
                    BarcodeDecoder.BCRGetCodeOptions(ref codeOption);
                    if (value == true)
                    {
                        codeOption.TransmitCD = (uint)GS1Databar_TransmitCD.db_CDYES;
                    }
                    else
                    {
                        codeOption.TransmitCD = (uint)GS1Databar_TransmitCD.db_CDNO;
                    }
                    BarcodeDecoder.BCRSetCodeOptions(ref codeOption);
                }
            }
            /// <summary>
            /// The transmit AI option property
            /// </summary>
            public bool TransmitAI
            {
                get
                {
                    BarcodeDecoder.BCRGetCodeOptions(ref codeOption);
                    // Only db_SP_No_AI reads as false; setting true writes db_SP_Studio_AI, and
                    // any other value also reads as true.
                    if (codeOption.SpecialOptions == (uint)GS1Databar_SpecialOptions.db_SP_No_AI)
                    {
                        return (false);
                    }
                    return (true);
                }
                set
                {
                    BarcodeDecoder.BCRGetCodeOptions(ref codeOption);
                    if (value == true)
                    {
                        codeOption.SpecialOptions = (uint)GS1Databar_SpecialOptions.db_SP_Studio_AI;
                    }
                    else
                    {
                        codeOption.SpecialOptions = (uint)GS1Databar_SpecialOptions.db_SP_No_AI;
                    }
                    BarcodeDecoder.BCRSetCodeOptions(ref codeOption);
                }
            }

        }

    }
}
