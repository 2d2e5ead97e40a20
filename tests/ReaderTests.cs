/*
 * Checks BarcodeReader by writing each setting and reading it back, in some cases inspecting the
 * raw BCRSettings image at the fixed byte offsets defined here, which DecoderTests also uses.
 */
using System;
using Mivanix.Bcrctl;
using Xunit;

// The device stand-in keeps one state for the whole process, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Mivanix.Tests
{
    public class ReaderTests
    {
        // Offsets in the BCRSettings image (BCR_Settings); the code options of symbology n start
        // at 580 + (n - 1) * 28.
        internal const int OutputModeAt = 12, BuzzerVolumeAt = 16, NegativeBarcodeAt = 556,
            Code2of5SpecialOptionsAt = 580 + 6 * 28 + 20;

        /// <summary>
        /// xUnit builds a new ReaderTests object for every test, so each test gets its own reader
        /// object.
        /// </summary>
        readonly BarcodeReader reader = new BarcodeReader();

        [Fact]
        public void PowerOnIsSetAndRead()
        {
            reader.PowerOn = true;
            Assert.True(reader.PowerOn);
            reader.PowerOn = false;
            Assert.False(reader.PowerOn);
        }

        [Fact]
        public void BuzzerVolumeAndBeepFileKeepEachOther()
        {
            reader.BeepFile = @"\Windows\beep.wav";
            // Volume and beep file are set in turn and each is checked after the other changed, so
            // neither setter overwrites the other.
            reader.BuzzerVolume = Volume.HIGH;
            Assert.Equal(@"\Windows\beep.wav", reader.BeepFile);

            reader.BeepFile = @"\Windows\ok.wav";
            Assert.Equal(Volume.HIGH, reader.BuzzerVolume);
            Assert.Equal(@"\Windows\ok.wav", reader.BeepFile);
        }

        [Fact]
        public void IdentityIsRead()
        {
            Assert.NotEmpty(reader.DriverVersion);
            Assert.NotEmpty(reader.FwVersion);
            Assert.NotEmpty(reader.LibraryVersion);
            Assert.True(Enum.IsDefined(typeof(BCRModuleType), reader.ModuleType));
        }

        [Fact]
        public void OutputModeBitPositionIsSentAsMask()
        {
            foreach (DataOutput mode in Enum.GetValues(typeof(DataOutput)))
            {
                reader.OutputMode = mode;
                // The enum value is a bit position: a mode with value 3 would be stored as 1 << 3
                // = 8, and reading the mode back must give the position again.
                Assert.Equal(1 << (int)mode, BitConverter.ToInt32(reader.BCRSettings, OutputModeAt));
                Assert.Equal(mode, reader.OutputMode);
            }
        }

        [Fact]
        public void TriggerKeyIsSetEnabledAndPressed()
        {
            reader.TriggerKeySetting = TriggerKey.SIDE;
            Assert.Equal(TriggerKey.SIDE, reader.TriggerKeySetting);
            reader.TriggerKeyEnabled = false;
            Assert.False(reader.TriggerKeyEnabled);
            reader.TriggerKeyEnabled = true;
            Assert.True(reader.TriggerKeyEnabled);

            reader.PowerOn = true;
            // Press and release both succeed once the reader is powered on.
            Assert.True(reader.TriggerPress());
            Assert.True(reader.TriggerRelease());
        }

        [Fact]
        public void TriggerPressFailsWhilePoweredOff()
        {
            reader.PowerOn = false;
            Assert.False(reader.TriggerPress());
        }

        [Fact]
        public void VibratorStateIsSetAndRead()
        {
            reader.VibratorState = 300;
            Assert.Equal(300, reader.VibratorState);
        }

        [Fact]
        public void SettingsImagesRestoreAfterSetDefault()
        {
            reader.BuzzerVolume = Volume.MUTE;
            reader.BeepFile = @"\Windows\saved.wav";
            byte[] saved = reader.BCRSettings;
            // SetDefault moves the volume off MUTE; writing the saved image back restores both the
            // volume and the beep file.
            Assert.True(reader.SetDefault());
            Assert.NotEqual(Volume.MUTE, reader.BuzzerVolume);
            reader.BCRSettings = saved;
            Assert.Equal(Volume.MUTE, reader.BuzzerVolume);
            Assert.Equal(@"\Windows\saved.wav", reader.BeepFile);

            reader.OutputMode = DataOutput.CLIPBOARD;
            saved = reader.BCRSettingsEx;
            // The extended image is 1664 bytes and restores the output mode as well as the beep
            // file.
            Assert.Equal(1664, saved.Length);
            reader.SetDefault();
            Assert.NotEqual(DataOutput.CLIPBOARD, reader.OutputMode);
            reader.BCRSettingsEx = saved;
            Assert.Equal(DataOutput.CLIPBOARD, reader.OutputMode);
            Assert.Equal(@"\Windows\saved.wav", reader.BeepFile);
        }
    }
}
