/*
 * Listens on a hidden Windows CE message window and runs the given callback each time the notify
 * message arrives, passing every message on to the base handler.
 */
using Microsoft.WindowsCE.Forms;
using Mivanix.Bcrctl;

namespace Mivanix.Bcrctl
{
    sealed class BarcodeMessageWindow : MessageWindow
    {
        public BarcodeMessageWindow(BarcodeReader.ScanDoneCallback callback)
        {
            this.callback = callback;
        }

        protected override void WndProc(ref Microsoft.WindowsCE.Forms.Message m)
        {
            var msg = m.Msg;

            if (msg == WM_BCS_NOTIFY)
            {
                callback();
            }

            base.WndProc(ref m);
        }

        private BarcodeReader.ScanDoneCallback callback;

        internal const int WM_APP = 0x8000;
        /// <summary>
        /// Offsetting from WM_APP keeps this code inside the application-defined message range.
        /// </summary>
        internal const int WM_BCS_NOTIFY = WM_APP + 0x65;
    }
}
