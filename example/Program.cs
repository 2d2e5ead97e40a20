/*
 * Runs a scan loop on the terminal. The Load handler prints the terminal and reader identity,
 * powers the reader and makes the first press. OnScan then handles every read on the decoder's
 * event until one reports NO_DATA, and tears down in reverse order.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Mivanix.Bcrctl;
using Mivanix.Sysctl;

namespace Mivanix.Example
{
    /// <summary>
    /// A terminal application's form hosting a BarcodeDecoder: it presses the trigger and prints
    /// each read, pressing again until the reader has no data left.
    /// </summary>
    class ScanForm : Form
    {
        readonly BarcodeReader reader = new BarcodeReader();
        readonly BarcodeDecoder decoder = new BarcodeDecoder();

        ScanForm()
        {
            // Adding the decoder puts it in the form's control tree; the tests check it has a
            // window handle after the same call.
            Controls.Add(decoder);
            decoder.DataHandler += OnScan;
            Load += delegate
            {
                var info = new SystemInfo();
                Console.WriteLine("Terminal {0}, serial number {1}", info.ModelName, info.SerialNumber);
                Console.WriteLine("Reader driver {0}, firmware {1}", reader.DriverVersion, reader.FwVersion);
                reader.PowerOn = true;
                reader.TriggerPress();
            };
        }

        void OnScan(object sender, ScanEventArgs e)
        {
            LastReadStatusList status = e.ReadStatus;
            Console.WriteLine("{0} {1}", status, Encoding.ASCII.GetString(e.BarcodeData, 0, (int)e.DataLength));
            // The trigger is released after every read and pressed again only while reads still
            // return data.
            reader.TriggerRelease();
            if (status != LastReadStatusList.NO_DATA)
            {
                reader.TriggerPress();
                return;
            }
            decoder.DataHandler -= OnScan;
            decoder.Quit();
            reader.PowerOn = false;
            Close();
        }

        [STAThread]
        static void Main()
        {
            Application.Run(new ScanForm());
        }
    }
}
