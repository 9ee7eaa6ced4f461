using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// Form1, the encoder's port and the settings file are shared by the whole program: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Parsifal.Tests
{
    /// <summary>
    /// Runs Form1 as Program does (splash first, then the form shown on an STA thread with its
    /// message loop pumped), and reaches its private members by name.
    /// </summary>
    internal static class FormHarness
    {
        private static Control sUi = null;

        /// <summary>
        /// Runs aBody on the one UI thread of the test run. Mono keeps a single Windows Forms
        /// synchronization context for the whole process, bound to the first thread that made a
        /// control, so every form of the tests lives on that thread.
        /// </summary>
        public static void RunSta(Action aBody)
        {
            if (sUi == null)
            {
                ManualResetEvent lReady = new ManualResetEvent(false);
                Thread lThread = new Thread(delegate ()
                {
                    sUi = new Control();
                    sUi.CreateControl();
                    lReady.Set();
                    Application.Run();
                });
                lThread.SetApartmentState(ApartmentState.STA);
                lThread.IsBackground = true;
                lThread.Start();
                lReady.WaitOne();
            }
            ExceptionDispatchInfo lError = null;
            sUi.Invoke((MethodInvoker)delegate
            {
                try { aBody(); }
                catch (Exception e) { lError = ExceptionDispatchInfo.Capture(e); }
            });
            if (lError != null) lError.Throw();
        }

        /// <summary>
        /// Opens Form1 in the given MODE ("SOUNDCARD" or "FILESOURCE"), runs aBody with it and
        /// closes it, stopping a broadcast left running. Must be called on an STA thread.
        /// </summary>
        public static void WithForm(string aMode, Action<Form1> aBody)
        {
            // Under the test host Mono reads the host's configuration, not Parsifal's App.config.
            Properties.Settings.Default["Parsifal_galraBex_Service1"] = "http://localhost:8090/service1.asmx";
            Properties.Settings.Default["Parsifal_dxSendo_Service1"] = "http://localhost:8090/sendo.asmx";
            CyroZa.ManageSettings.Instance.SetSettingsValue("MODE", aMode);
            Program.StartSplash();
            Form1 lForm = new Form1();
            try
            {
                lForm.Show();
                Pump(200);
                aBody(lForm);
            }
            finally
            {
                ManageEncoder lEncoder = Field<ManageEncoder>(lForm, "iManageEncoder");
                if (lEncoder != null && lEncoder.State == WMEncoderLib.WMENC_ENCODER_STATE.WMENC_ENCODER_RUNNING)
                {
                    lEncoder.stop_streaming_server();
                    Pump(200);
                }
                lForm.Close();
                lForm.Dispose();
                Pump(50);
            }
        }

        public static void OnForm(string aMode, Action<Form1> aBody)
        {
            RunSta(delegate { WithForm(aMode, aBody); });
        }

        /// <summary>
        /// OnForm with the radio hub stand-in running, as the README's start command runs it
        /// (Form1_Load asks it for the address shown in the URL label).
        /// </summary>
        public static void OnFormWithHub(string aMode, Action<Form1> aBody)
        {
            RadioHub.RadioHubServer lHub = new RadioHub.RadioHubServer();
            lHub.Start(RadioHub.RadioHubServer.DEFAULT_PREFIX);
            try { OnForm(aMode, aBody); }
            finally { lHub.Stop(); }
        }

        /// <summary>
        /// Pumps the message loop until aDone holds or aMilliseconds pass; returns aDone().
        /// </summary>
        public static bool PumpUntil(Func<bool> aDone, int aMilliseconds = 5000)
        {
            DateTime lEnd = DateTime.Now.AddMilliseconds(aMilliseconds);
            while (!aDone() && DateTime.Now < lEnd)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return aDone();
        }

        public static void Pump(int aMilliseconds)
        {
            PumpUntil(delegate { return false; }, aMilliseconds);
        }

        public static T Field<T>(object aOwner, string aName)
        {
            return (T)aOwner.GetType().GetField(aName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(aOwner);
        }

        public static object Call(object aOwner, string aName, params object[] aArgs)
        {
            try
            {
                return aOwner.GetType().GetMethod(aName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(aOwner, aArgs);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        /// <summary>
        /// Answers the next file dialog (Mono's own) with aPath, or cancels it when aPath is null.
        /// </summary>
        public static void AnswerFileDialog(string aPath)
        {
            System.Windows.Forms.Timer lTimer = new System.Windows.Forms.Timer();
            lTimer.Interval = 200;
            lTimer.Tick += delegate
            {
                foreach (Form lDialog in Application.OpenForms)
                {
                    if (lDialog.GetType().FullName != "System.Windows.Forms.CommonDialog+DialogForm") continue;
                    lTimer.Stop();
                    ComboBox lFileName = null;
                    foreach (Control lControl in lDialog.Controls)
                    {
                        if (lControl.GetType() == typeof(ComboBox)) lFileName = (ComboBox)lControl;
                    }
                    lFileName.Text = aPath ?? "";
                    foreach (Control lControl in lDialog.Controls)
                    {
                        if (lControl is Button && lControl.Text == (aPath == null ? "Cancel" : "Open")) ((Button)lControl).PerformClick();
                    }
                    return;
                }
            };
            lTimer.Start();
        }

        /// <summary>
        /// What aControl's OnPaint draws on a white bitmap of its size.
        /// </summary>
        public static Bitmap Paint(Control aControl)
        {
            Bitmap lBitmap = new Bitmap(aControl.Width, aControl.Height);
            using (Graphics lGraphics = Graphics.FromImage(lBitmap))
            {
                lGraphics.Clear(Color.White);
                Call(aControl, "OnPaint", new PaintEventArgs(lGraphics, aControl.ClientRectangle));
            }
            return lBitmap;
        }

        public static void Click(Form1 aForm, string aMethod)
        {
            Call(aForm, aMethod, aForm, EventArgs.Empty);
        }

        public static string LogText()
        {
            NLog.LogManager.Flush();
            string lPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "logs", "logfile.txt");
            using (FileStream lStream = new FileStream(lPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (StreamReader lReader = new StreamReader(lStream))
            {
                return lReader.ReadToEnd();
            }
        }
    }
}
