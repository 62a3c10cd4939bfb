/*
 * Starts the WinForms application. It first registers a handler for unhandled UI-thread
 * exceptions, then asks the launcher whether startup may proceed: if so, it runs the main form in
 * normal mode; if not, it shows any refusal reason. The handler logs the exception and asks the
 * user whether to close the application.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;
using PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.ApplicationLaunching;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.Helpers;
using PELSANIA.RALSAVEL.DMS.Presentation.Helpers;

namespace PELSANIA.RALSAVEL.DMS.App
{
    /// <summary>
    /// Class Program.
    /// </summary>
    internal class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            // Subscribed before Application.Run, so UI-thread exceptions raised by the main form
            // reach this handler.
            Application.ThreadException += Application_ThreadException;

            string reason;
            if (ApplicationLauncher.CanApplicationLaunch(args, ApplicationLauncherVeryAdvancedOption.Silent, out reason))
            {
                Application.Run(ViewsFactory.Instance.CreateMainForm(MainFormMode.Normal));
            }
            else
            {
                // A null or empty reason means the launch was refused with nothing to show, so the
                // process ends silently.
                if (!string.IsNullOrEmpty(reason))
                {
                    const string caption = "Błąd uruchomienia aplikacji";
                    LogEx.Instance.ShowMessage(reason, caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }

        private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            // Failures in logging or caption lookup are swallowed so the user still gets the
            // prompt; the caption falls back to its plain text.
            try
            {
                Log.WriteError(e.Exception);
            }
            catch
            {
                // ignored
            }
            var caption = "Nieobsłużony błąd";
            try
            {
                caption = ViewsFactory.Instance.GetWindowCaption(caption);
            } catch
            {
                // ignored
            }
            // {0} is the line break, so two blank lines separate the question from the exception
            // text.
            var message = string.Format("Wystąpił nieobsłużony błąd.{0}Czy zamknąć aplikację?{0}{0}{0}Komunikat wyjątku:{0}{1}", Environment.NewLine, e.Exception.Message);
            // Answering No leaves the application running after the exception.
            if (LogEx.Instance.ShowMessage(message, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                Application.Exit();
            }
        }
    }
}
