/*
 * Checks the settings dialog reached by clicking the gate address in the status bar. Changed timer
 * minutes and a flipped gate choice must be persisted, pushed into the main form's timer and
 * reflected by the test-gate status item. The original values are read first and written back and
 * saved in finally, because saving the dialog persists them beyond this test.
 */
using System.Linq;
using System.Windows.Forms;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Configuration;
using PELSANIA.RALSAVEL.DMS.Presentation.Forms;
using Xunit;

namespace PELSANIA.RALSAVEL.DMS.Tests.FileMode
{
    public class SettingsTests
    {
        [Fact]
        public void OptionsOpenedFromTheGateAddressSaveTheChangesAndTheStatusBarAndTimerFollow()
        {
            var settings = EDeclarationsUserSettings.DefaultInstance;
            int minutes = settings.SchedulerTasksTimerIntervalMinutes;
            bool useTestGate = settings.UseTestGate;
            try
            {
                using (var folder = new TestFolder())
                using (var window = new FileModeMainWindow(folder))
                {
                    window.Click(i => i is ToolStripStatusLabel && i.Text.Contains("/uslugi/dokumenty"));
                    var form = window.WaitFor(() => Application.OpenForms.OfType<EDeclarationsUserSettingsForm>().FirstOrDefault(f => f.Visible));
                    window.Ui(() =>
                    {
                        // Single() fails unless the dialog holds exactly one spin box and one
                        // radio group, so adding another control of either kind breaks these
                        // lookups.
                        FileModeMainWindow.Find<NumericUpDown>(form).Single().Value = minutes + 2;
                        FileModeMainWindow.Find<DevExpress.XtraEditors.RadioGroup>(form).Single().EditValue = !useTestGate;
                        return true;
                    });
                    window.Answer("Zapisz");
                    window.WaitFor(() => form.IsDisposed); // the main window re-reads its bindings once the dialog is gone

                    // Reload discards the in-memory values, so the asserts see what the dialog
                    // actually persisted.
                    settings.Reload();
                    Assert.Equal(minutes + 2, settings.SchedulerTasksTimerIntervalMinutes);
                    Assert.Equal(!useTestGate, settings.UseTestGate);
                    // The timer works in milliseconds: with 5 minutes stored, the dialog saves 7
                    // and the form must report 7 * 60000 = 420000.
                    Assert.Equal((minutes + 2) * 60000, window.Ui(() => ((MainForm)window.Form).SchedulerTasksTimerIntervalMiliseconds));
                    // The test-gate marker must be present exactly when the test gate is on, so
                    // flipping the choice must add or remove it.
                    Assert.Equal(!useTestGate, window.Ui(() => FileModeMainWindow.Find<StatusStrip>(window.Form).SelectMany(s => s.Items.Cast<ToolStripItem>())
                        .Any(i => i.Text.StartsWith("(Bramka testowa)"))));
                }
            }
            finally
            {
                settings.SchedulerTasksTimerIntervalMinutes = minutes;
                settings.UseTestGate = useTestGate;
                settings.Save();
            }
        }
    }
}
