/*
 * Wraps a native barcode library: CaptureImage builds a snapshot path for BCRTakeSnapShot, and
 * BcrReadNotifyWindow turns the scan-notify window message into a call to a stored callback.
 */
namespace Mivanix.Bcrctl {
    using System;
    using System.Runtime.InteropServices;
    using Microsoft.WindowsCE.Forms;

    public class CaptureImage {
        [DllImport("bcrctl.dll", EntryPoint = "BCRTakeSnapShot")]
        static extern bool BCRTakeSnapShot(string lpszFileName);

        public CaptureImage() { }
        ~CaptureImage() { }

        public bool TakeSnapShot(string folderName, string fileName) {
            string newPath = folderName;
            // Adds a backslash only when it is missing, so "\Temp" and "\Temp\" with "a.bmp" both
            // give "\Temp\a.bmp".
            if (newPath.EndsWith(@"\") == false) {
                newPath += @"\";
            }
            newPath += fileName;

            return CaptureImage.BCRTakeSnapShot(newPath);
        }
    }

    internal sealed class BcrReadNotifyWindow : MessageWindow {
        internal const int WM_BCR_SCAN_NOTIFY = 0x87E0;

        private BarcodeDecoder.BcrReadNotifyCallback _notifyCallback;

        internal BcrReadNotifyWindow(BarcodeDecoder.BcrReadNotifyCallback notifyCallback) {
            this._notifyCallback = notifyCallback;
        }

        protected override void WndProc(ref Microsoft.WindowsCE.Forms.Message m) {
            if (m.Msg == WM_BCR_SCAN_NOTIFY) {
                this._notifyCallback();
            }
            // Every message, including the scan notice after its callback has run, still reaches
            // the base handler.
            base.WndProc(ref m);
        }
    }
}
