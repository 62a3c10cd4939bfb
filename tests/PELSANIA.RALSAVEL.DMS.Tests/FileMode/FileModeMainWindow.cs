using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common.Filtering;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Enumerators;
using PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.ApplicationLaunching;
using PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.BO;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.Helpers;
using PELSANIA.RALSAVEL.DMS.Presentation.Helpers;
using Xunit;

// The launch context, the user settings and the views factory are per process, and main windows share them: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PELSANIA.RALSAVEL.DMS.Tests.FileMode
{
    /// <summary>The main window started in file mode as Program starts it, on its own UI thread; the test clicks its items and answers its dialogs.</summary>
    public sealed class FileModeMainWindow : IDisposable
    {
        /// <summary>
        /// One bound for every wait here: showing, idle, dialogs and closing.
        /// </summary>
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(60);
        private readonly Thread thread;
        private Exception error;

        public Form Form { get; private set; }
        public string Root { get; }
        public string Import { get; }
        public TreeList Tree { get; private set; }

        /// <summary>
        /// prepareRoot runs on the UI thread after the launch check and before the main form is
        /// made, so files it writes under Root are there for the first folder read.
        /// </summary>
        public FileModeMainWindow(TestFolder folder, Action<string> prepareRoot = null)
        {
            Root = Path.Combine(folder.Path, "root");
            Import = Path.Combine(folder.Path, "import");
            var shown = new ManualResetEventSlim();
            thread = new Thread(() =>
            {
                try
                {
                    string reason;
                    // No server and no database; /rw and /ri put the working root and the import
                    // folder inside the test folder.
                    Assert.True(ApplicationLauncher.CanApplicationLaunch(new[] { "\x01\x02", "/cs", RestrictedContext.NO_SERVER, "/cd", RestrictedContext.NO_DATABASE,
                        "/rw", Root, "/ri", Import }, ApplicationLauncherVeryAdvancedOption.Silent, out reason), reason);
                    prepareRoot?.Invoke(Root);
                    StartViewsFactory();
                    Form = ViewsFactory.Instance.CreateMainForm(MainFormMode.Normal);
                    // Tree is taken only once the form is shown, when its controls exist; the
                    // constructor waits for this event.
                    Form.Shown += (s, e) => { Tree = Find<TreeList>(Form).First(); shown.Set(); };
                    Application.Run(Form);
                }
                catch (Exception ex)
                {
                    // A failure before showing sets the event too, so the constructor reports the
                    // error instead of waiting the full timeout.
                    error = ex;
                    shown.Set();
                }
            });
            // WinForms and its controls need a single-threaded apartment.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Assert.True(shown.Wait(Timeout), "the main window did not show");
            Assert.Null(error);
        }

        /// <summary>A program start makes its views factory on its main thread: the one of an earlier start, whose thread has ended, is dropped.</summary>
        public static void StartViewsFactory()
        {
            // Depends on the private static field being called instance; if it is renamed,
            // GetField returns null and this line throws.
            typeof(ViewsFactory).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        public BaseEDeclarationDocumentFoldersHolder Holder { get { return Ui(() => Folder(Tree.Nodes[0]).FoldersHolder); } }

        public BaseEDeclarationDocumentFolder Focus(EnumEDeclarationDocumentFolder folderID)
        {
            return Ui(() =>
            {
                // Walks the whole tree depth-first, so nested folders are found too.
                var node = Nodes(((TreeView)Tree).Nodes).First(n => Folder(n).EDeclarationDocumentFolderID == folderID);
                Tree.SetFocusedNode(node);
                return Folder(node);
            });
        }

        /// <summary>Clicks the ribbon/menu/status item with this caption (as a click on its view does).</summary>
        public void Click(string caption)
        {
            Click(i => i.Text == caption);
        }

        /// <summary>Clicks and waits for the task the click started (one task runs at a time).</summary>
        public void Run(string caption)
        {
            Click(caption);
            WaitIdle();
        }

        public void WaitIdle()
        {
            var holder = Holder;
            // Passes at once if no task has started yet: after a Click, wait on a visible result
            // first, then call this.
            WaitFor(() => !holder.TaskSynchronizer.TaskIsRunning);
        }

        public void Click(Func<ToolStripItem, bool> item)
        {
            // Searches every tool strip, including nested drop-down items; First throws if no item
            // matches.
            var view = Ui(() => Find<ToolStrip>(Form).SelectMany(s => s.Items.Cast<ToolStripItem>()).SelectMany(Items).First(item));
            // BeginInvoke, not Invoke: a click that opens a modal dialog would block Invoke until
            // it closed, and Answer could never run.
            Form.BeginInvoke((MethodInvoker)(() =>
            {
                (view.OwnerItem as ToolStripDropDownItem)?.ShowDropDown();
                view.PerformClick();
            }));
        }

        /// <summary>Waits for a dialog other than the main window, returns its text and clicks the button with the given text in it.</summary>
        public string Answer(string button)
        {
            // Returns null, so WaitFor keeps polling, until a visible modal form other than the
            // main window is open.
            var dialog = WaitFor(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != Form && f.Visible && f.Modal));
            return Ui(() =>
            {
                // The dialog's caption plus the text of every control that is not a button, so
                // callers can match on the message.
                var text = string.Join("\n", new[] { dialog.Text }.Concat(Find<Control>(dialog).Where(c => !(c is Button)).Select(c => c.Text)));
                // Ampersands are removed so that a mnemonic caption such as "&Yes" matches "Yes".
                Find<Button>(dialog).First(b => b.Text.Replace("&", "").Contains(button)).PerformClick();
                return text;
            });
        }

        public T WaitFor<T>(Func<T> value)
        {
            var end = DateTime.Now + Timeout;
            T result;
            // Polls until the value differs from its type's default, so null, false and 0 all mean
            // not yet; waiting for a count of 0 must be written as a bool.
            while (Equals(result = Ui(value), default(T)))
            {
                // The failure message lists the open windows and the progress panels, to show what
                // the window was stuck on.
                Assert.True(DateTime.Now < end, "timed out; open: " + OpenForms() + "; progress: " + string.Join(" | ", Ui(() => Find<DevExpress.XtraWaitForm.ProgressPanel>(Form).Select(p => p.Caption + ": " + p.Description).ToArray())));
                Thread.Sleep(50);
            }
            return result;
        }

        public T Ui<T>(Func<T> func)
        {
            // Blocks until the UI thread has run the function.
            return (T)Form.Invoke(func);
        }

        public bool WaitClosed()
        {
            return thread.Join(Timeout);
        }

        public void Dispose()
        {
            // Skips closing if the window never showed or its thread has already ended.
            if (Form != null && thread.IsAlive)
            {
                // A dialog answered last may still be closing: closing the window under it is lost.
                WaitFor(() => !Application.OpenForms.Cast<Form>().Any(f => f != Form && f.Visible && f.Modal));
                Form.BeginInvoke((MethodInvoker)Form.Close);
            }
            Assert.True(thread.Join(Timeout), "the main window did not close; open: " + OpenForms());
        }

        /// <summary>The open windows with their texts (a message box's text too).</summary>
        public static string OpenForms()
        {
            // Where a form has a private msgbox_text field, its value is appended; other forms
            // show only their type and caption.
            return string.Join(", ", Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name + " \"" + f.Text + "\" "
                + f.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)?.GetValue(f)));
        }

        public static BaseEDeclarationDocumentFolder Folder(TreeListNode node)
        {
            // Each node's data record is its folder.
            return (BaseEDeclarationDocumentFolder)((TreeList)node.TreeView).GetDataRecordByNode(node);
        }

        public static IEnumerable<T> Find<T>(Control parent) where T : Control
        {
            // Depth-first over all descendants, each parent before its children.
            return parent.Controls.Cast<Control>().SelectMany(c => (c is T ? new[] { (T)c } : new T[0]).Concat(Find<T>(c)));
        }

        private static IEnumerable<TreeListNode> Nodes(TreeNodeCollection nodes)
        {
            return nodes.Cast<TreeListNode>().SelectMany(n => new[] { n }.Concat(Nodes(((TreeNode)n).Nodes)));
        }

        private static IEnumerable<ToolStripItem> Items(ToolStripItem item)
        {
            var dropDown = item as ToolStripDropDownItem;
            return new[] { item }.Concat(dropDown == null ? new ToolStripItem[0] : dropDown.DropDownItems.Cast<ToolStripItem>().SelectMany(Items));
        }
    }
}
