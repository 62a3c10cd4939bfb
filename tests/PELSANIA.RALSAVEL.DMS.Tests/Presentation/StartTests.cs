/*
 * Starts the program as a launch does, with file-mode arguments pointing at a root and an import
 * folder inside a test folder, and checks the main window's folder tree against the folder holder
 * behind it. The window runs its own message loop on a separate STA thread. Its Shown handler
 * records the needed values into captured variables and closes the form, after which the test
 * thread joins and asserts. Lines flattens both trees into comparable path lists, and Find locates
 * the tree control.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common.Filtering;
using PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.ApplicationLaunching;
using PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.BO;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.Helpers;
using PELSANIA.RALSAVEL.DMS.Presentation.Helpers;
using PELSANIA.RALSAVEL.DMS.Tests.FileMode;
using Xunit;

namespace PELSANIA.RALSAVEL.DMS.Tests.Presentation
{
    public class StartTests
    {
        [Fact]
        public void FileModeStartShowsTheMainWindowWithTheHolderFolderTree()
        {
            using (var folder = new TestFolder())
            {
                var root = Path.Combine(folder.Path, "root");
                bool shown = false;
                List<string> shownTree = null, holderTree = null, folderNames = null;
                Exception error = null;
                // Windows Forms needs an STA thread with its own message loop. Any exception is
                // kept in error and checked after the join.
                var thread = new Thread(() =>
                {
                    try
                    {
                        string reason;
                        // When launching is refused, the reason from the out parameter becomes the
                        // assertion message.
                        Assert.True(ApplicationLauncher.CanApplicationLaunch(new[] { "\x01\x02", "/cs", RestrictedContext.NO_SERVER, "/cd", RestrictedContext.NO_DATABASE,
                            "/rw", root, "/ri", Path.Combine(folder.Path, "import") }, ApplicationLauncherVeryAdvancedOption.Silent, out reason), reason);
                        FileModeMainWindow.StartViewsFactory();
                        var form = ViewsFactory.Instance.CreateMainForm(MainFormMode.Normal);
                        form.Shown += (s, e) =>
                        {
                            shown = form.Visible;
                            var treeList = Find<TreeList>(form);
                            shownTree = Lines(((TreeView)treeList).Nodes.Cast<TreeNode>(), n => n.Text, n => n.Nodes.Cast<TreeNode>());
                            var rootFolders = ((BaseEDeclarationDocumentFolder)treeList.GetDataRecordByNode(treeList.Nodes[0])).FoldersHolder.GetRootFoldersList();
                            holderTree = Lines(rootFolders, f => f.Caption, f => f.ChildrenFoldersList);
                            folderNames = Lines(rootFolders, f => f.FolderName, f => f.ChildrenFoldersList);
                            // Closing is posted rather than done inside Shown, so the handler
                            // finishes first; the close then ends Application.Run and lets the
                            // thread exit.
                            form.BeginInvoke((MethodInvoker)form.Close);
                        };
                        Application.Run(form);
                    }
                    catch (Exception ex)
                    {
                        error = ex;
                    }
                });
                // The thread is a background thread so that a hung window cannot keep the test
                // process alive after the 60-second join fails.
                thread.IsBackground = true;
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();

                Assert.True(thread.Join(TimeSpan.FromSeconds(60)), "the main window did not close");
                Assert.Null(error);
                Assert.True(shown);
                // Captions shown in the tree must match the holder's node for node and in the same
                // order.
                Assert.Equal(holderTree, shownTree);
                Assert.Contains("Wprowadzone\tRobocze", folderNames);
                Assert.Contains("Skrzynka nadawcza", folderNames);
                Assert.Contains("Wysłane\tPoprawne", folderNames);
                // Each folder path maps to a directory under root, so Wysłane\tPoprawne becomes
                // Wysłane\Poprawne. Every folder must exist on disk once the program has started.
                Assert.All(folderNames, name => Assert.True(Directory.Exists(Path.Combine(root, name.Replace('\t', Path.DirectorySeparatorChar))), name));
            }
        }

        /// <summary>Tab-joined paths of every node of a tree, parents first.</summary>
        private static List<string> Lines<T>(IEnumerable<T> nodes, Func<T, string> text, Func<T, IEnumerable<T>> children, string prefix = "")
        {
            // Each node is followed by its descendants, which are prefixed with its own path and a
            // tab, so a node A with child B yields A and then A\tB.
            return nodes.SelectMany(n => new[] { prefix + text(n) }.Concat(Lines(children(n), text, children, prefix + text(n) + "\t"))).ToList();
        }

        private static T Find<T>(Control parent) where T : Control
        {
            // A direct child of the type wins over any deeper match. Otherwise the children are
            // searched depth first in order, and null is returned when nothing matches.
            return parent.Controls.OfType<T>().FirstOrDefault() ?? parent.Controls.Cast<Control>().Select(Find<T>).FirstOrDefault(c => c != null);
        }
    }
}
