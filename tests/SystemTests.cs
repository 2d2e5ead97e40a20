/*
 * Checks the Mivanix.Sysctl device classes by setting each property and reading it back. The power
 * test also calls SYSCTL.DLL directly to set and read the wake-source flags, so it can check that
 * USBWakeup changes only its own flag. Wireless LAN tests start from an empty profile list because
 * profiles stay between tests.
 */
using System.Runtime.InteropServices;
using Mivanix.Sysctl;
using Xunit;

namespace Mivanix.Tests
{
    public class SystemTests
    {
        /// <summary>
        /// Raw access to the wake-source flags, bypassing PowerControl, so the test can see what
        /// USBWakeup writes.
        /// </summary>
        [DllImport("SYSCTL.DLL")]
        static extern bool SysSetWakeSources(uint SourceFlag);

        [DllImport("SYSCTL.DLL")]
        static extern bool SysGetWakeSources(ref uint SourceFlag);

        [Fact]
        public void VibratorStartsAndStops()
        {
            var vibrator = new Vibrator();
            Assert.True(vibrator.SetVibrator(200));
            Assert.True(vibrator.StopVibrator());
        }

        [Fact]
        public void PowerSettingsAreKeptPerPowerMode()
        {
            var power = new PowerControl();
            // All four timeouts are set before any is read, so one sharing storage with another
            // would fail.
            power.BatterySuspendTime = SuspendTime_Battery.THREE_MIN;
            power.ACSuspendTime = SuspendTime_AC.THIRTY_MIN;
            power.BatteryBacklightTimeout = BacklightTimeout_Battery.TEN_SEC;
            power.ACBacklightTimeout = BacklightTimeout_AC.NINE_MIN;
            Assert.Equal(SuspendTime_Battery.THREE_MIN, power.BatterySuspendTime);
            Assert.Equal(SuspendTime_AC.THIRTY_MIN, power.ACSuspendTime);
            Assert.Equal(BacklightTimeout_Battery.TEN_SEC, power.BatteryBacklightTimeout);
            Assert.Equal(BacklightTimeout_AC.NINE_MIN, power.ACBacklightTimeout);

            power.PowerDownDisableMode = true;
            Assert.True(power.PowerDownDisableMode);
            power.USBWakeup = true;
            Assert.True(power.USBWakeup);
            power.USBWakeup = false;
            Assert.False(power.USBWakeup);

            uint sources = 0;
            SysSetWakeSources(6);   // other wake sources, set on the device
            // With flags 6 set, USBWakeup reads false, so its flag is neither 2 nor 4.
            Assert.False(power.USBWakeup);
            power.USBWakeup = true;
            SysGetWakeSources(ref sources);
            // 7 = 6 | 1: turning USBWakeup on adds flag 1 and keeps the other two; turning it off
            // gives 6 back.
            Assert.Equal(7u, sources);
            power.USBWakeup = false;
            SysGetWakeSources(ref sources);
            Assert.Equal(6u, sources);
            // Flags are reset to zero so later tests do not inherit them.
            SysSetWakeSources(0);
            Assert.True(power.PowerDown(OnMode.Resume));
        }

        [Fact]
        public void BluetoothPowerIsSetAndRead()
        {
            var bluetooth = new Bluetooth();
            bluetooth.PowerOn = true;
            Assert.True(bluetooth.PowerOn);
            bluetooth.PowerOn = false;
            Assert.False(bluetooth.PowerOn);
        }

        [Fact]
        public void BacklightLevelIsSetAndRead()
        {
            var backlight = new Backlight();
            backlight.Level = BacklightLevel.Maximum;
            Assert.Equal(BacklightLevel.Maximum, backlight.Level);
        }

        /// <summary>
        /// Always deletes index 0 while profiles remain, since the remaining profiles move down
        /// after each delete.
        /// </summary>
        static WirelessLAN EmptyWirelessLAN()
        {
            var wlan = new WirelessLAN();
            while (wlan.ProfileNumber > 0)
                wlan.DeleteProfile(0);
            return wlan;
        }

        [Fact]
        public void WirelessLANStateFollowsPower()
        {
            WirelessLAN wlan = EmptyWirelessLAN();
            // Powered off the connection is Unavailable; powered on with no profile it is
            // Disconnected with signal level 0.
            wlan.PowerOn = false;
            Assert.False(wlan.PowerOn);
            Assert.Equal(WirelessLAN_ConnectStatus.Unavailable, wlan.ConnectStatus);

            wlan.PowerOn = true;
            wlan.Regulatory = WirelessLAN_Regulatory.FRANCE;
            Assert.Equal(WirelessLAN_Regulatory.FRANCE, wlan.Regulatory);
            Assert.Equal(WirelessLAN_ConnectStatus.Disconnected, wlan.ConnectStatus);
            Assert.Equal(0u, wlan.SignalLevel);
        }

        /// <summary>
        /// Names are derived from one string so profiles can be told apart by SSID and name after
        /// reading back.
        /// </summary>
        static WLAN_Profile_Data Profile(string name) =>
            new WLAN_Profile_Data { ProfileName = name, SSID = name + "-ssid", DSChannel = 6, WPAKey = "secret" };

        [Fact]
        public void WirelessLANProfilesAreKept()
        {
            WirelessLAN wlan = EmptyWirelessLAN();
            wlan.PowerOn = true;
            WLAN_Profile_Data office = Profile("office"), store = Profile("store"), read = new WLAN_Profile_Data();
            Assert.True(wlan.AddProfile(ref office));
            Assert.True(wlan.AddProfile(ref store));
            // Profiles are indexed in the order added, so store is at index 1.
            Assert.Equal(2u, wlan.ProfileNumber);

            Assert.True(wlan.GetProfileData(1, ref read));
            Assert.Equal("store-ssid", read.SSID);
            Assert.Equal("secret", read.WPAKey);
            // office is changed locally and only reaches the device through SetProfileData at its
            // index 0.
            office.DSChannel = 11;
            Assert.True(wlan.SetProfileData(0, office));
            Assert.True(wlan.GetProfileData(0, ref read));
            Assert.Equal(11, read.DSChannel);

            // Starting at -1 shows the call really wrote the index.
            int index = -1;
            Assert.True(wlan.SetCurrentProfile(1));
            Assert.True(wlan.GetCurrentProfile(ref index, ref read));
            Assert.Equal(1, index);
            Assert.Equal("store", read.ProfileName);
            // Choosing a current profile moves the connection to Connected.
            Assert.Equal(WirelessLAN_ConnectStatus.Connected, wlan.ConnectStatus);

            // Deleting office at index 0 moves store down to index 0, and the current profile
            // index follows it.
            Assert.True(wlan.DeleteProfile(0));
            Assert.Equal(1u, wlan.ProfileNumber);
            Assert.True(wlan.GetCurrentProfile(ref index, ref read));
            Assert.Equal(0, index);
            Assert.Equal("store", read.ProfileName);
            Assert.True(wlan.DeleteProfile(0));
            // With no profiles left, reading index 0 fails.
            Assert.False(wlan.GetProfileData(0, ref read));
        }

        [Fact]
        public void SystemInfoIsRead()
        {
            var info = new SystemInfo();
            Assert.NotEmpty(info.ModelName);
            Assert.NotEmpty(info.SerialNumber);
            Assert.NotEmpty(info.ConfigNumber);
            Assert.NotEmpty(info.LibraryVersion);
        }

        [Fact]
        public void TouchPanelIsEnabledAndDisabled()
        {
            var touch = new TouchPanel();
            touch.Enabled = false;
            Assert.False(touch.Enabled);
            touch.Enabled = true;
            Assert.True(touch.Enabled);
        }

        [Fact]
        public void KeyboardSettingsAreKept()
        {
            var keyboard = new Keyboard();
            keyboard.FunctionKeyEnable = false;
            Assert.False(keyboard.FunctionKeyEnable);
            keyboard.ActionKeyCodeAlternated = true;
            keyboard.EnterKeyCodeAlternated = false;
            Assert.True(keyboard.ActionKeyCodeAlternated);
            Assert.False(keyboard.EnterKeyCodeAlternated);

            // The app and parameters are passed by ref and read back into separate strings.
            string app = @"\Windows\calc.exe", parameters = "-m", readApp = null, readParameters = null;
            Assert.True(keyboard.SetFunctionKeySetting(FunctionKey.FN_F2, ref app, ref parameters));
            Assert.True(keyboard.GetFunctionKeySetting(FunctionKey.FN_F2, ref readApp, ref readParameters));
            Assert.Equal(app, readApp);
            Assert.Equal(parameters, readParameters);
        }

        [Fact]
        public void FunctionKeyWithEmptyAppNameIsCleared()
        {
            var keyboard = new Keyboard();
            string app = @"\Windows\notes.exe", parameters = "-new", readApp = null, readParameters = null;
            keyboard.SetFunctionKeySetting(FunctionKey.Q1, ref app, ref parameters);
            // Only the app name is emptied; parameters still holds -new and is sent again, so -new
            // read back is this call's value, not a leftover.
            app = "";
            Assert.True(keyboard.SetFunctionKeySetting(FunctionKey.Q1, ref app, ref parameters));
            Assert.True(keyboard.GetFunctionKeySetting(FunctionKey.Q1, ref readApp, ref readParameters));
            Assert.Equal("", readApp);
            Assert.Equal("-new", readParameters);
        }
    }
}
