using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace Parsifal
{
    /// <summary>
    /// Shows the splash form on its own thread, then runs Form1. Form1_Load closes the splash as
    /// its last step.
    /// </summary>
    static class Program
    {
        public static Form formSp = null;

        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Form1 is made first, so the Windows Forms synchronization context (which Mono keeps
            // for the whole program) belongs to the main thread and not to the splash thread.
            Form1 lForm = new Form1();
            StartSplash();
            Application.Run(lForm);
        }

        /// <summary>
        /// Returns once the splash has its window, so Form1_Load can always close it.
        /// </summary>
        internal static void StartSplash()
        {
            ManualResetEvent lShown = new ManualResetEvent(false);
            Thread lThread = new Thread(delegate ()
            {
                formSp = new Form();
                formSp.FormBorderStyle = FormBorderStyle.None;
                formSp.StartPosition = FormStartPosition.CenterScreen;
                formSp.Size = new Size(300, 120);
                formSp.BackColor = Color.LightSkyBlue;
                Label lLabel = new Label();
                lLabel.Dock = DockStyle.Fill;
                lLabel.TextAlign = ContentAlignment.MiddleCenter;
                lLabel.Font = new Font("Arial", 15F);
                lLabel.Text = "Parsifal" + Environment.NewLine + "caricamento in corso...";
                formSp.Controls.Add(lLabel);
                formSp.Shown += delegate { lShown.Set(); };
                Application.Run(formSp);
            });
            lThread.SetApartmentState(ApartmentState.STA);
            lThread.IsBackground = true;
            lThread.Start();
            lShown.WaitOne();
        }
    }
}
