/*
 * Tests BarcodeDecoder through a form that hosts it the way an application does. Scans writes the
 * labels the reader should return into a temporary file named by the BCRCTL_LABELS environment
 * variable, then presses the trigger and pumps messages until the reads reach a DataHandler. Other
 * tests set decoder options and read them back, some against the raw BCRSettings image at offsets
 * kept in ReaderTests. One test reaches the private static worker thread by reflection to check
 * Quit.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Mivanix.Bcrctl;
using Xunit;

namespace Mivanix.Tests
{
    /// <summary>
    /// A form hosting a BarcodeDecoder, as an application has it. The decoder's queue, worker and
    /// handlers are shared by every instance, so Dispose closes them and waits for the worker.
    /// </summary>
    sealed class ScanForm : IDisposable
    {
        /// <summary>
        /// Disposing Form also disposes the decoder once it is in Form.Controls.
        /// </summary>
        public readonly Form Form = new Form();
        public readonly BarcodeDecoder Decoder = new BarcodeDecoder();
        public readonly BarcodeReader Reader = new BarcodeReader();

        public ScanForm()
        {
            Form.Controls.Add(Decoder);
            // Reading Handle creates the decoder's window if it has none yet, so a zero handle
            // fails construction here instead of in a later scan.
            Assert.NotEqual(IntPtr.Zero, Decoder.Handle);
        }

        /// <summary>
        /// Reads the private static field hThread by reflection, so renaming that field breaks
        /// this; the tests expect null once no worker runs.
        /// </summary>
        public static Thread Worker =>
            (Thread)typeof(BarcodeDecoder).GetField("hThread", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

        /// <summary>
        /// Waits at most 5000 ms and returns at once when there is no worker.
        /// </summary>
        public static void WaitForWorkerEnd() => Worker?.Join(5000);

        /// <summary>Presses the trigger over the given labels and pumps until the read arrives.</summary>
        public ScanEventArgs Scan(params string[] labels) => Scans(1, labels).FirstOrDefault();

        /// <summary>
        /// Presses the trigger as often as asked over the given labels, lets the reads reach the
        /// worker before the form pumps, and pumps until every read arrives.
        /// </summary>
        public List<ScanEventArgs> Scans(int presses, params string[] labels)
        {
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            File.WriteAllLines(file, labels);
            Environment.SetEnvironmentVariable("BCRCTL_LABELS", file);
            var reads = new List<ScanEventArgs>();
            // Reads are recorded in arrival order; the loop below pumps messages until this
            // handler has seen as many reads as presses.
            BarcodeDecoder.ScanEventHandler handler = (sender, e) => reads.Add(e);
            Decoder.DataHandler += handler;
            try
            {
                Reader.PowerOn = true;
                // Each press must succeed, which needs PowerOn set just above; ReaderTests shows a
                // press fails while powered off.
                for (int i = 0; i < presses; i++)
                    Assert.True(Reader.TriggerPress());
                // Example: Scans(2, "FIRST", "SECOND") presses twice, sleeps 300 ms, then pumps; a
                // single press pumps at once.
                if (presses > 1)
                    Thread.Sleep(300);
                var clock = Stopwatch.StartNew();
                // The loop stops at presses reads or 5000 ms; on timeout fewer reads return, so
                // Scan gives null.
                while (reads.Count < presses && clock.ElapsedMilliseconds < 5000)
                {
                    Application.DoEvents();
                    Thread.Sleep(5);
                }
                return reads;
            }
            finally
            {
                // Runs even when an assert above throws, so this list stops receiving reads and
                // the label file is removed.
                Decoder.DataHandler -= handler;
                File.Delete(file);
            }
        }

        public void Dispose()
        {
            Form.Dispose();
            WaitForWorkerEnd();
        }
    }

    public class DecoderTests
    {
        /// <summary>
        /// Decodes only the first DataLength bytes as ASCII, so any bytes past the read are
        /// ignored.
        /// </summary>
        static string Text(ScanEventArgs e) => Encoding.ASCII.GetString(e.BarcodeData, 0, (int)e.DataLength);

        [Fact]
        public void TriggerPressRaisesDataHandlerWithTheLabel()
        {
            using (var scan = new ScanForm())
            {
                ScanEventArgs read = scan.Scan("4901234567894");
                Assert.NotNull(read);
                Assert.Equal("4901234567894", Text(read));
                Assert.Equal(13u, read.DataLength);
                Assert.Equal(LastReadStatusList.GOOD, read.ReadStatus);

                // With no labels the press still yields a read, with NO_DATA status; a missing
                // read would make Scan return null and this line throw.
                Assert.Equal(LastReadStatusList.NO_DATA, scan.Scan().ReadStatus);

                // Two reads before the form pumps each reach the handlers with their own label.
                Assert.Equal(new[] { "FIRST", "SECOND" }, scan.Scans(2, "FIRST", "SECOND").Select(Text));

                // Every subscriber gets the scan until it is removed; removing one not added is
                // ignored.
                ScanEventArgs first = null, second = null;
                BarcodeDecoder.ScanEventHandler a = (sender, e) => first = e, b = (sender, e) => second = e;
                scan.Decoder.DataHandler += a;
                scan.Decoder.DataHandler += b;
                read = scan.Scan("BOTH");
                Assert.Same(read, first);
                Assert.Same(read, second);

                first = second = null;
                scan.Decoder.DataHandler -= a;
                read = scan.Scan("SECOND-ONLY");
                Assert.Null(first);
                Assert.Same(read, second);

                scan.Decoder.DataHandler -= b;
                scan.Decoder.DataHandler -= b;
                // Once both are gone only Scans' own temporary handler remains, and it still
                // receives the read.
                Assert.Equal("NONE-LEFT", Text(scan.Scan("NONE-LEFT")));
            }
        }

        [Fact]
        public void QuitEndsTheWorkerAndNotificationsStartAgain()
        {
            using (var scan = new ScanForm())
            {
                // AbortScan reports success, and a ScanEventArgs made with no arguments carries
                // ABORT status.
                Assert.True(scan.Decoder.AbortScan());
                Assert.Equal(LastReadStatusList.ABORT, new ScanEventArgs().ReadStatus);

                // After Quit and the wait, the static worker field is null, so Quit leaves no
                // worker recorded.
                scan.Decoder.Quit();
                ScanForm.WaitForWorkerEnd();
                Assert.Null(ScanForm.Worker);

                scan.Decoder.EnableNotifications();
                Assert.Equal("AGAIN", Text(scan.Scan("AGAIN")));
            }
            Assert.Null(ScanForm.Worker);
        }

        [Fact]
        public void ReadableCodesKeepBothHalves()
        {
            using (var scan = new ScanForm())
            {
                // The flags are combined and cast to long; the round trip must return every chosen
                // bit of the 64-bit value.
                long codes = (long)(CodeList.UPC | CodeList.PDF417 | CodeList.MicroPDF417 | CodeList.AustralianPostal);
                scan.Decoder.ReadableCodes = codes;
                Assert.Equal(codes, scan.Decoder.ReadableCodes);
            }
        }

        [Fact]
        public void ReadOptionsAreSetAndRead()
        {
            using (var scan = new ScanForm())
            {
                BarcodeDecoder d = scan.Decoder;
                d.ReadMode = BCRReadMode.MULTIPLE;
                d.ReadTime = BCRReadTime.INDEFINITELY;
                d.ScanAngle = Angle.NARROW;
                d.SuffixChar = 0x09;
                d.Redundancy = BCRRedundancy.Four;
                d.MarginCheck = BCRMarginCheck.ThreeSevenths;
                Assert.Equal(BCRReadMode.MULTIPLE, d.ReadMode);
                Assert.Equal(BCRReadTime.INDEFINITELY, d.ReadTime);
                Assert.Equal(Angle.NARROW, d.ScanAngle);
                Assert.Equal(0x09u, d.SuffixChar);
                Assert.Equal(BCRRedundancy.Four, d.Redundancy);
                Assert.Equal(BCRMarginCheck.ThreeSevenths, d.MarginCheck);
            }
        }

        [Fact]
        public void NegativeSymbolIsSentAsOneTwoThree()
        {
            using (var scan = new ScanForm())
            {
                // The values are taken in the order Enum.GetValues returns them and expected as 1,
                // 2, 3 in turn.
                uint driverValue = 1;
                foreach (BCRNegativeSymbol symbol in Enum.GetValues(typeof(BCRNegativeSymbol)))
                {
                    scan.Decoder.NegativeSymbol = symbol;
                    // The decoder's setting shows up in the reader's BCRSettings image as a
                    // four-byte value at NegativeBarcodeAt, byte 556.
                    Assert.Equal(driverValue++, BitConverter.ToUInt32(scan.Reader.BCRSettings, ReaderTests.NegativeBarcodeAt));
                    Assert.Equal(symbol, scan.Decoder.NegativeSymbol);
                }

                // A driver value outside 1 to 3 reads as Positive.
                byte[] settings = scan.Reader.BCRSettings;
                // Zero is written into the image bytes and the whole image is written back through
                // the BCRSettings setter.
                BitConverter.GetBytes(0u).CopyTo(settings, ReaderTests.NegativeBarcodeAt);
                scan.Reader.BCRSettings = settings;
                Assert.Equal(BCRNegativeSymbol.Positive, scan.Decoder.NegativeSymbol);
            }
        }

        [Fact]
        public void CameraOptionsAreSetAndRead()
        {
            using (var scan = new ScanForm())
            {
                BarcodeDecoder d = scan.Decoder;
                d.ScanLEDMode = BCRScanLEDMode.LED_REFLECTION;
                d.ScanAimerMode = BCRScanAimerMode.AIMER_OFF;
                d.CollectiveLabelNumber = BCRCollectiveLabelNumber.Seven;
                d.ScanCentralMode = BCRScanCentralMode.CENTRAL_MODE_ON;
                d.ScanParallelMode = BCRScanParallelMode.PARALLEL_MODE_ON;
                Assert.Equal(BCRScanLEDMode.LED_REFLECTION, d.ScanLEDMode);
                Assert.Equal(BCRScanAimerMode.AIMER_OFF, d.ScanAimerMode);
                Assert.Equal(BCRCollectiveLabelNumber.Seven, d.CollectiveLabelNumber);
                Assert.Equal(BCRScanCentralMode.CENTRAL_MODE_ON, d.ScanCentralMode);
                Assert.Equal(BCRScanParallelMode.PARALLEL_MODE_ON, d.ScanParallelMode);
            }
        }

        [Fact]
        public void CommandComesBackUnchanged()
        {
            using (var scan = new ScanForm())
            {
                string back = null;
                // The longer command is sent first, so the shorter one read back must not keep
                // bytes left over from it; GetCommand returns the latest command.
                Assert.True(scan.Decoder.SendCommand("LONGER-COMMAND"));
                Assert.True(scan.Decoder.SendCommand("ABCDEFGH"));
                Assert.True(scan.Decoder.GetCommand(ref back));
                Assert.Equal("ABCDEFGH", back);
            }
        }

        /// <summary>The per-code option objects of a decoder and their properties of one type.</summary>
        static (object code, PropertyInfo property)[] CodeProperties(BarcodeDecoder d, Func<Type, bool> type) =>
            typeof(BarcodeDecoder).GetFields().Where(f => f.FieldType.IsNested)
                .SelectMany(f => f.FieldType.GetProperties().Where(p => type(p.PropertyType))
                    .Select(p => (f.GetValue(d), p))).ToArray();

        [Fact]
        public void PerCodeEnumOptionsAreSetAndRead()
        {
            using (var scan = new ScanForm())
            {
                // The decoder's public fields of nested types carry eleven enum properties in all;
                // adding or removing one changes this count.
                var options = CodeProperties(scan.Decoder, t => t.IsEnum);
                Assert.Equal(11, options.Length);
                foreach (var (code, property) in options)
                {
                    foreach (object value in Enum.GetValues(property.PropertyType))
                    {
                        property.SetValue(code, value);
                        Assert.Equal(value, property.GetValue(code));
                    }
                }
            }
        }

        [Fact]
        public void PerCodeSwitchesKeepTheCodesOtherFields()
        {
            using (var scan = new ScanForm())
            {
                // Bool and enum properties are gathered together so that toggling a bool can be
                // checked against every other switch of the same code object.
                var switches = CodeProperties(scan.Decoder, t => t == typeof(bool) || t.IsEnum);
                foreach (var (code, property) in switches.Where(s => s.property.PropertyType == typeof(bool)))
                {
                    // True, false, true makes at least one real change in each direction whatever
                    // the starting value was.
                    foreach (bool value in new[] { true, false, true })
                    {
                        var others = switches.Where(s => s.code == code && s.property != property).ToArray();
                        // The other values are captured again before each write, so each toggle is
                        // compared with the state just before it.
                        object[] before = others.Select(s => s.property.GetValue(code)).ToArray();
                        property.SetValue(code, value);
                        Assert.Equal(value, property.GetValue(code));
                        Assert.Equal(before, others.Select(s => s.property.GetValue(code)).ToArray());
                    }
                }

                // True writes the driver's "on" value: checking the white space is I25_SP_SPACECHECK.
                scan.Decoder.Code2of5.CheckSpace = true;
                // Code2of5SpecialOptionsAt is 580 + 6 * 28 + 20 = 768, and the four bytes there
                // must equal the flag's numeric value.
                Assert.Equal((uint)Code2of5_SpecialOptions.I25_SP_SPACECHECK,
                    BitConverter.ToUInt32(scan.Reader.BCRSettings, ReaderTests.Code2of5SpecialOptionsAt));
            }
        }

        [Fact]
        public void SnapshotIsWrittenWithOrWithoutTrailingSeparator()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            string device = folder.Replace('/', '\\');
            var camera = new CaptureImage();
            try
            {
                Assert.True(camera.TakeSnapShot(device, "a.bmp"));
                Assert.True(File.Exists(Path.Combine(folder, "a.bmp")));
                // With or without a trailing backslash the file lands in the same folder; a folder
                // that does not exist makes TakeSnapShot return false.
                Assert.True(camera.TakeSnapShot(device + @"\", "b.bmp"));
                Assert.True(File.Exists(Path.Combine(folder, "b.bmp")));
                Assert.False(camera.TakeSnapShot(device + @"\missing", "c.bmp"));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
