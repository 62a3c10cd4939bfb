/*
 * Drives the scheduler's countdown label end to end: with only the import and validation tasks
 * switched on, one declaration dropped into the import tree must come out in the to-sign folder.
 * The shared default settings instance is changed in memory and restored in finally, so later
 * tests see the original task set.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Common.Scheduler;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Configuration;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Enumerators;
using Xunit;

namespace PELSANIA.RALSAVEL.DMS.Tests.FileMode
{
    public class SchedulerTests
    {
        [Fact]
        public void AClickOnTheCountdownRunsTheAutomaticTasksOneAfterAnother()
        {
            var settings = EDeclarationsUserSettings.DefaultInstance;
            var schedulerTasks = settings.SchedulerTasks;
            // The flags combine, so both tasks run on the click and every other task kind stays
            // off for this test.
            settings.SchedulerTasks = EnumSchedulerTaskHandlerKinds.ImportDocumentsTask | EnumSchedulerTaskHandlerKinds.ValidationTask;
            try
            {
                using (var folder = new TestFolder())
                using (var window = new FileModeMainWindow(folder))
                {
                    FileModeSession.WriteDeclaration(Path.Combine(window.Import, "Fir1", "d1.xml"), "<", "<");
                    var toSign = window.Ui(() => window.Holder.GetFolderByEDeclarationDocumentFolderID(EnumEDeclarationDocumentFolder.ToSignFolder));

                    // The countdown is the status item whose text is exactly hh:mm:ss, for example
                    // 00:04:59.
                    window.Click(i => i is ToolStripStatusLabel && Regex.IsMatch(i.Text ?? "", @"^\d\d:\d\d:\d\d$"));
                    window.WaitFor(() => toSign.GetDocumentsList(false).Count == 1);
                    window.WaitIdle();

                    // No XML left anywhere in the import tree and an empty Robocze show that the
                    // document passed both import and validation rather than stopping between
                    // them.
                    Assert.Empty(Directory.GetFiles(window.Import, "*.xml", SearchOption.AllDirectories));
                    Assert.Equal(0, window.Ui(() => window.Holder.GetFolderByEDeclarationDocumentFolderID(EnumEDeclarationDocumentFolder.WorkingFolder).GetDocumentsList(false).Count));
                }
            }
            finally
            {
                settings.SchedulerTasks = schedulerTasks;
            }
        }
    }
}
