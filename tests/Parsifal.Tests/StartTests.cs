/*
 * Starts the main form with a hub, waits until the splash form is disposed, then checks the window
 * title, that settings.dax holds every found settings key, and the most recent startup section of
 * the log.
 */
using System.IO;
using Xunit;

namespace Parsifal.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartShowsTheMainWindowWithSettingsAndLog()
        {
            FormHarness.OnFormWithHub("SOUNDCARD", delegate (Form1 aForm)
            {
                Assert.Equal("Codename : Parsifal 1.0.0.0", aForm.Text);
                // Closing the splash is the last step of Form1_Load.
                Assert.True(FormHarness.PumpUntil(delegate { return Program.formSp.IsDisposed; }));

                string lSettings = File.ReadAllText("settings.dax");
                foreach (string lKey in CyroZa.ManageSettings.Instance.ParamsFinded)
                {
                    Assert.Contains(lKey + ":", lSettings);
                }
                string lLog = FormHarness.LogText();
                // Cutting from the last start marker keeps log entries from earlier runs out of
                // the checks below.
                lLog = lLog.Substring(lLog.LastIndexOf("AVVIO APPLICAZIONE"));
                Assert.Contains("Inizio Main", lLog);
                Assert.Contains("quattro", lLog);
                Assert.DoesNotContain("Errore gestito", lLog);
            });
        }
    }
}
