/*
 * Runs single window commands against a live main window over a fresh test folder: ending the
 * program, the about box, the configured test action, switching folders with a grid row focused,
 * and cancelling a running validation. Where fixtures are needed, the constructor's callback
 * writes declarations under the root before the window loads its folders. Dialogs are answered by
 * button caption, and controls and folder contents are read through window.Ui.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Enumerators;
using PELSANIA.RALSAVEL.DMS.Presentation.Controls;
using Xunit;

namespace PELSANIA.RALSAVEL.DMS.Tests.FileMode
{
    public class WindowItemsTests
    {
        [Fact]
        public void CloseFromTheApplicationMenuEndsTheProgram()
        {
            using (var folder = new TestFolder())
            using (var window = new FileModeMainWindow(folder))
            {
                window.Click("Koniec pracy");
                // The menu item alone must close the window, and WaitClosed has to report that it
                // did.
                Assert.True(window.WaitClosed());
            }
        }

        [Fact]
        public void AboutShowsTheTitleVersionAndDescription()
        {
            using (var folder = new TestFolder())
            using (var window = new FileModeMainWindow(folder))
            {
                window.Click("Informacje");
                var text = window.Answer("OK");
                // The about text must open with the title line and a newline, and the version and
                // description follow it.
                Assert.StartsWith("PELSANIA.RALSAVEL.DMS - Informacje\n", text);
                Assert.Contains("Wersja 1.0.0.0", text);
                Assert.Contains("Import, weryfikacja, podpisywanie", text);
            }
        }

        [Fact]
        public void TheTestButtonRunsTheConfiguredTestAction()
        {
            using (var folder = new TestFolder())
            using (var window = new FileModeMainWindow(folder))
            {
                window.Click("Test");
                // The confirmation names the configured action, so with any other action
                // configured this wait never succeeds.
                window.WaitFor(() => FileModeMainWindow.OpenForms().Contains("Czy wykonać testową akcję - \"ShowRootImportAndRootWorkingFolders\"?"));
                window.Answer("Yes");
                // The action reports both root paths, each on a line ending in a newline, which
                // ties its output to this test's folders.
                window.WaitFor(() => FileModeMainWindow.OpenForms().Contains("RootImportFolderDirectoryPath: " + window.Import + "\n"));
                Assert.Contains("RootWorkingFolderDirectoryPath: " + window.Root + "\n", FileModeMainWindow.OpenForms());
                window.Answer("OK");
            }
        }

        [Fact]
        public void PickingAShorterFolderWithALaterRowFocusedShowsItsRowsAndItsRibbonActions()
        {
            using (var folder = new TestFolder())
            using (var window = new FileModeMainWindow(folder, root =>
            {
                // Do podpisania gets two rows and Robocze one, so a row index focused in the first
                // folder does not exist in the second.
                foreach (var name in new[] { "Do podpisania/a1.xml", "Do podpisania/a2.xml", "Robocze/b1.xml" })
                {
                    FileModeSession.WriteDeclaration(Path.Combine(root, "Wprowadzone", name), "<Rok>", "<Rok>");
                }
            }))
            {
                window.Focus(EnumEDeclarationDocumentFolder.ToSignFolder);
                var grid = window.Ui(() => FileModeMainWindow.Find<GridControl>(window.Form).Single());
                // Focus the second row, index 1; after the switch only row 0 exists.
                window.Ui(() => grid.CurrentCell = grid[0, 1]);

                window.Focus(EnumEDeclarationDocumentFolder.WorkingFolder);

                // The grid must rebind to the single Robocze row despite the out-of-range focus,
                // and Robocze's own verify action must be visible in the ribbon.
                Assert.Equal(1, window.Ui(() => grid.RowCount));
                Assert.True(window.Ui(() => FileModeMainWindow.Find<ToolStrip>(window.Form).Any(s => s.Visible && s.Items.Cast<ToolStripItem>().Any(i => i.Text == "Weryfikuj zaznaczone"))));
            }
        }

        [Fact]
        public void ARunningTaskShowsItsProgressInThePanelAndItsCancelButtonStopsIt()
        {
            using (var folder = new TestFolder())
            using (var window = new FileModeMainWindow(folder, root =>
            {
                // Three documents make the total 3, so the panel's first update after one document
                // reads Postęp 1 z 3.
                foreach (var name in new[] { "a1.xml", "a2.xml", "a3.xml" })
                {
                    FileModeSession.WriteDeclaration(Path.Combine(root, "Wprowadzone", "Robocze", name), "<Rok>", "<Rok>");
                }
            }))
            {
                var working = window.Focus(EnumEDeclarationDocumentFolder.WorkingFolder);
                var shown = new List<string>();
                var container = window.Ui(() => FileModeMainWindow.Find<ProgressViewControlContainer>(window.Form).Single());
                // The handlers are attached before the job starts, so no label update can be
                // missed.
                window.Ui(() =>
                {
                    var view = container.CommonProgressViewControl;
                    var labels = FileModeMainWindow.Find<Label>(view).ToArray();
                    foreach (var label in labels)
                    {
                        // after the first document: what the panel shows, then its cancel button
                        label.TextChanged += (s, e) =>
                        {
                            // Acting only while the view is still in its container ignores any
                            // label changes made after the panel has been taken down.
                            if (label.Text == "Postęp 1 z 3" && container.Controls.Contains(view))
                            {
                                // Snapshots every label at that moment, because the texts keep
                                // changing as the job goes on.
                                shown.AddRange(labels.Select(l => l.Text));
                                // The ampersand in the caption is the button's mnemonic marker, so
                                // it is part of the text being matched.
                                FileModeMainWindow.Find<Button>(view).Single(b => b.Text == "&Przerwij").PerformClick();
                            }
                        };
                    }
                    return true;
                });

                window.Click("Weryfikuj wszystkie");
                window.WaitFor(() => shown.Any());
                window.WaitIdle();

                Assert.Contains("Proszę czekać trwa weryfikacja ...", shown);
                Assert.Contains("Postęp 1 z 3", shown);
                // Cancelling must remove the progress view from its container.
                Assert.False(window.Ui(() => container.Controls.Contains(container.CommonProgressViewControl)));
                // Two documents left in Robocze and one in Do podpisania show that the job stopped
                // after the first document, which had already been validated and moved on.
                Assert.Equal(2, window.Ui(() => working.GetDocumentsList(false).Count));
                Assert.Equal(1, window.Ui(() => window.Holder.GetFolderByEDeclarationDocumentFolderID(EnumEDeclarationDocumentFolder.ToSignFolder).GetDocumentsList(false).Count));
            }
        }
    }
}
