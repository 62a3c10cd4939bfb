using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Common;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common.Filtering;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Enumerators;
using PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.ApplicationLaunching;
using PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.BO;
using PELSANIA.RALSAVEL.DMS.Presentation.Forms;
using PELSANIA.RALSAVEL.DMS.Presentation.Helpers;
using PELSANIA.RALSAVEL.DMS.Tests.Core;
using Xunit;

namespace PELSANIA.RALSAVEL.DMS.Tests.FileMode
{
    /// <summary>
    /// A file-mode start (/rw root, /ri import) on its own STA thread, with the holder made as the program makes it; the menu operations of its
    /// folders run as the ribbon runs them, the thread pumping messages (progress window, dialogs) until their task ends.
    /// The tests using it run alone (other tests' windows would share the process's forms and message boxes).
    /// </summary>
    [CollectionDefinition(nameof(FileModeSession), DisableParallelization = true)]
    public sealed class FileModeSession : IDisposable
    {
        /// <summary>
        /// Root and Import live in a folder that belongs to this session alone.
        /// </summary>
        private readonly TestFolder folder = new TestFolder();

        public string Root { get { return Path.Combine(folder.Path, "root"); } }

        public string Import { get { return Path.Combine(folder.Path, "import"); } }

        public BaseEDeclarationDocumentFoldersHolder Holder { get; private set; }

        /// <summary>Runs the body on a new STA thread after a file-mode start; rethrows what it threw.</summary>
        public void Run(Action<FileModeSession> body)
        {
            // Written on the session thread and read only after Join, which orders the write
            // before the read.
            Exception error = null;
            var thread = new Thread(() =>
            {
                try
                {
                    var context = RestrictedContext.InstanceForThread;
                    string reason;
                    Assert.True(ApplicationLauncher.CanApplicationLaunch(context, new[] { "\x01\x02", "/cs", RestrictedContext.NO_SERVER, "/cd", RestrictedContext.NO_DATABASE,
                        "/rw", Root, "/ri", Import }, false, out reason), reason);
                    // the program's views factory, here one made on this thread (the singleton belongs to the thread that made it first)
                    using (var viewsFactory = ViewsFactory.GetNewInstance())
                    {
                        // The holder is built on the factory made in the using, which is disposed
                        // once the body returns; use it only inside body.
                        Holder = BaseEDeclarationDocumentFoldersHolder.GetNewInstance(MainState.GetNewInstance(context, viewsFactory));
                        // The root folders are loaded before the body runs, so Folder can find
                        // them.
                        Holder.GetRootFoldersList(true);
                        body(this);
                    }
                }
                catch (Exception ex)
                {
                    error = ex;
                }
            });
            // As a background thread, a hung session does not keep the test process alive after
            // Join times out.
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            // 90 seconds is longer than the 60-second PumpWhile bound, so a stuck operation fails
            // with its own message first.
            Assert.True(thread.Join(TimeSpan.FromSeconds(90)), "the file-mode session did not end; open windows: "
                + string.Join(", ", Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name + " \"" + f.Text + "\" " + string.Join(" | ", f.Controls.Cast<Control>().Select(c => c.Text)))));
            if (error != null)
            {
                // Rethrown wrapped, so the session thread's stack trace stays in InnerException.
                throw new Exception(error.Message, error);
            }
        }

        public BaseEDeclarationDocumentFolder Folder(EnumEDeclarationDocumentFolder folderID)
        {
            return Holder.GetFolderByEDeclarationDocumentFolderID(folderID);
        }

        /// <summary>Runs the ribbon operation of the folder with the documents given selected, and waits for its task and progress window.</summary>
        public void Operate(EnumEDeclarationDocumentFolder folderID, string operationName, params BaseEDeclarationDocument[] selected)
        {
            var eDeclarationDocumentFolder = Folder(folderID);
            foreach (var document in selected)
            {
                // The documents are marked before the handler runs; nothing here clears the marks
                // afterwards.
                document.Selected = true;
            }
            // Single throws unless the name appears exactly once across both menus.
            var item = eDeclarationDocumentFolder.GetReadOnlyFirstMenuOperationItems().Concat(eDeclarationDocumentFolder.GetReadOnlySecondMenuOperationItems())
                .Single(i => i.OperationName == operationName);
            item.OperationHandler(eDeclarationDocumentFolder, EventArgs.Empty);
            // Keeps pumping while this thread's progress window is still open after the task has
            // ended.
            PumpWhile(() => Holder.TaskSynchronizer.TaskIsRunning || OwnForms<ProgressViewForm>().Any());
        }

        /// <summary>Forms of this thread.</summary>
        public static T[] OwnForms<T>() where T : Form
        {
            // InvokeRequired is false only for forms whose handle belongs to the calling thread,
            // so other threads' forms are left out.
            return Application.OpenForms.OfType<T>().Where(f => !f.InvokeRequired).ToArray();
        }

        public static void PumpWhile(Func<bool> condition)
        {
            var end = DateTime.Now.AddSeconds(60);
            while (condition())
            {
                Assert.True(DateTime.Now < end, "the operation did not end");
                // DoEvents lets the progress window and the dialogs run on this same thread while
                // it waits.
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>Writes the test declaration (Data/Deklaracja.xml naming Data/Deklaracja.xsd) with one text replaced.</summary>
        public static void WriteDeclaration(string path, string oldText, string newText)
        {
            // The file is read and written as windows-1250, so its Polish letters come through
            // unchanged.
            var encoding = Encoding.GetEncoding("windows-1250");
            // The schema reference, matched with its leading space and closing quote, becomes an
            // absolute file URI, so the schema is found wherever the copy is written.
            var text = File.ReadAllText(TestCertificateSelector.DataFile("Deklaracja.xml"), encoding)
                .Replace(" Deklaracja.xsd\"", " " + new Uri(TestCertificateSelector.DataFile("Deklaracja.xsd")).AbsoluteUri + "\"")
                .Replace(oldText, newText);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text, encoding);
        }

        public void Dispose()
        {
            folder.Dispose();
        }
    }
}
