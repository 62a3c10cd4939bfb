/*
 * Routes error, status and debug messages to the file log, the console and message dialogs,
 * according to an output-type flag set read once from the advanced options. Each logging method
 * tries the file and console targets separately; a failure in either is reported in an error
 * dialog shown regardless of the configured flags. All dialogs go through one private ShowMessage,
 * which asks the views factory first and falls back to a plain message box.
 */
using System;
using System.Text;
using System.Windows.Forms;
using PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.ApplicationLaunching;
using PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.BO;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.Helpers;

namespace PELSANIA.RALSAVEL.DMS.Presentation.Helpers
{
    public class LogEx : ILogEx
    {
        #region Singleton
        /// <summary>
        /// Singleton (private constructor, private static readonly instance, static property with lazy instantiation).
        /// </summary>
        public static LogEx Instance
        {
            get
            {
                // The instance is created by the nested class's static field the first time this
                // getter runs.
                return LogExSingletonChild.ParentSingletonInstance;
            }
        }

        private class LogExSingletonChild
        {
            private LogExSingletonChild()
            {
            }
            internal static readonly LogEx ParentSingletonInstance = new LogEx();
        }

        private LogEx()
        {
        }
        #endregion Singleton

        public RestrictedContext FirstRestrictedContextInstance { get; private set; }

        /// <summary>
        /// Returns true only for the first non-null context; later calls, or a null argument,
        /// change nothing and return false.
        /// </summary>
        public bool InitFirstRestrictedContextInstance(RestrictedContext restrictedContextInstance)
        {
            bool result = this.FirstRestrictedContextInstance == null && restrictedContextInstance != null;
            if (result)
            {
                this.FirstRestrictedContextInstance = restrictedContextInstance;
            }
            return result;
        }

        /// <summary>
        /// Cached after the first read, so later changes to the advanced option are not seen for
        /// the life of this instance.
        /// </summary>
        private LogExOutputType? outputType = null;
        public LogExOutputType OutputType
        {
            get
            {
                if (!this.outputType.HasValue)
                {
                    // Reads the setting once, passing None as the fallback; with None nothing goes
                    // to file or console and LogByShowMessage shows no dialog.
                    this.outputType = Strings.GetEnumValue<LogExOutputType>(AdvancedOption.LogExOutputType, LogExOutputType.None);
                }
                return this.outputType.Value;
            }
        }

        /// <summary>
        /// Logowanie błędu.
        /// </summary>
        /// <param name="ex">Opcjonalne informacje o wyjątku do zalogowania.</param>
        /// <param name="textFormat">Tekst błędu.</param>
        /// <param name="args">Opcjonalne argumenty tekstu błędu.</param>
        public void LogError(Exception ex, string textFormat, params object[] args)
        {
            // File and Console are checked independently, so with both flags set each message goes
            // to both, and a failure in the file write does not stop the console write.
            if ((this.OutputType & LogExOutputType.File) == LogExOutputType.File)
            {
                try
                {
                    // Text and exception are optional and logged separately; passing only ex
                    // writes just the exception.
                    if (!string.IsNullOrEmpty(textFormat))
                    {
                        Log.WriteError(textFormat, args);
                    }
                    if (ex != null)
                    {
                        Log.WriteError(ex);
                    }
                }
                catch (Exception innerEx)
                {
                    string messageCaption = @"Problem z LogError (LogExOutputType.File)";
                    this.ShowMessageWithInnerError(messageCaption, innerEx, ex, textFormat, args);
                }
            }
            if ((this.OutputType & LogExOutputType.Console) == LogExOutputType.Console)
            {
                try
                {
                    if (!string.IsNullOrEmpty(textFormat))
                    {
                        // string.Format runs here, so a format string that needs more arguments
                        // than given, e.g. "{1}" with one argument, throws a FormatException that
                        // lands in the catch below.
                        Console.WriteLine(string.Format(textFormat, args));
                    }
                    if (ex != null)
                    {
                        Console.WriteLine(ex.ToString());
                    }
                }
                catch (Exception innerEx)
                {
                    string messageCaption = @"Problem z LogError (LogExOutputType.Console)";
                    this.ShowMessageWithInnerError(messageCaption, innerEx, ex, textFormat, args);
                }
            }
        }

        /// <summary>
        /// Logowanie informacji statusu.
        /// </summary>
        /// <param name="textFormat">Tekst statusu.</param>
        /// <param name="args">Opcjonalne argumenty tekstu statusu.</param>
        public void LogStatus(string textFormat, params object[] args)
        {
            if ((this.OutputType & LogExOutputType.File) == LogExOutputType.File)
            {
                try
                {
                    // Empty text writes nothing; unlike LogError there is no exception part.
                    if (!string.IsNullOrEmpty(textFormat))
                    {
                        Log.WriteStatus(textFormat, args);
                    }
                }
                catch (Exception innerEx)
                {
                    string messageCaption = @"Problem z LogStatus (LogExOutputType.File)";
                    ShowMessageWithInnerError(messageCaption, innerEx, null, textFormat, args);
                }
            }
            if ((this.OutputType & LogExOutputType.Console) == LogExOutputType.Console)
            {
                try
                {
                    if (!string.IsNullOrEmpty(textFormat))
                    {
                        Console.WriteLine(string.Format(textFormat, args));
                    }
                }
                catch (Exception innerEx)
                {
                    string messageCaption = @"Problem z LogStatus (LogExOutputType.Console)";
                    this.ShowMessageWithInnerError(messageCaption, innerEx, null, textFormat, args);
                }
            }
        }

        /// <summary>
        /// Logowanie informacji diagnostycznych.
        /// </summary>
        /// <param name="textFormat">Tekst diagnostyczny.</param>
        /// <param name="args">Opcjonalne argumenty tekstu diagnostycznego.</param>
        public void LogDebug(string textFormat, params object[] args)
        {
            if ((this.OutputType & LogExOutputType.File) == LogExOutputType.File)
            {
                try
                {
                    if (!string.IsNullOrEmpty(textFormat))
                    {
                        Log.WriteDebug(textFormat, args);
                    }
                }
                catch (Exception innerEx)
                {
                    string messageCaption = @"Problem z LogDebug (LogExOutputType.File)";
                    this.ShowMessageWithInnerError(messageCaption, innerEx, null, textFormat, args);
                }
            }
            if ((this.OutputType & LogExOutputType.Console) == LogExOutputType.Console)
            {
                try
                {
                    if (!string.IsNullOrEmpty(textFormat))
                    {
                        Console.WriteLine(string.Format(textFormat, args));
                    }
                }
                catch (Exception innerEx)
                {
                    string messageCaption = @"Problem z LogDebug (LogExOutputType.Console)";
                    this.ShowMessageWithInnerError(messageCaption, innerEx, null, textFormat, args);
                }
            }
        }

        /// <summary>
        /// Builds an error report from the original text, the original exception if any, and the
        /// logging failure, then shows it every time, since it passes the ShowMessage flag directly
        /// instead of the configured output type.
        /// </summary>
        private DialogResult ShowMessageWithInnerError(string messageCaption, Exception innerEx, Exception ex, string textFormat, params object[] args)
        {
            string messageText = null;
            // If building the text fails, for instance because textFormat cannot be formatted with
            // args, the exception is swallowed and the dialog is shown with a null text.
            try
            {
                StringBuilder stringBuilder = new StringBuilder();
                if (!string.IsNullOrEmpty(textFormat))
                {
                    stringBuilder.AppendFormat(textFormat, args);
                    stringBuilder.AppendLine();
                }
                if (ex != null)
                {
                    stringBuilder.AppendFormat(@"{0}Szczegóły wyjątku:{0}{1}", Environment.NewLine, ex);
                }
                stringBuilder.AppendFormat(@"{0}Szczegóły błędu z LogError:{0}{1}", Environment.NewLine, innerEx.ToString());
                messageText = stringBuilder.ToString();
            }
            catch
            {
            }
            return this.ShowMessage(LogExOutputType.ShowMessage, messageText, messageCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Wyświetlenie komunikatu.
        /// </summary>
        /// <param name="messageText">Tekst wiadomości.</param>
        /// <param name="messageCaption">Tytuł dialogu.</param>
        /// <param name="icon">Ikona dialogu.</param>
        public DialogResult LogByShowMessage(string messageText, string messageCaption, MessageBoxIcon icon)
        {
            // Unlike the ShowMessage overloads, this one passes the configured output type, so a
            // dialog appears only when the ShowMessage flag is configured; otherwise it returns
            // DialogResult.None.
            return this.ShowMessage(this.OutputType, messageText, messageCaption, MessageBoxButtons.OK, icon);
        }

        public DialogResult ShowMessage(string messageText, string messageCaption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            // Forces the ShowMessage flag, so this overload attempts a dialog whatever the
            // configured output type.
            return this.ShowMessage(LogExOutputType.ShowMessage, messageText, messageCaption, buttons, icon);
        }

        public DialogResult ShowMessage(string messageText)
        {
            string messageCaption = @"Komunikat";
            MessageBoxButtons buttons = MessageBoxButtons.OK;
            MessageBoxIcon icon = MessageBoxIcon.None;
            return this.ShowMessage(messageText, messageCaption, buttons, icon);
        }

        private DialogResult ShowMessage(LogExOutputType outputTypeLocal, string messageText, string messageCaption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            DialogResult dialogResult = DialogResult.None;
            // Without the ShowMessage flag nothing is shown and DialogResult.None is returned.
            if ((outputTypeLocal & LogExOutputType.ShowMessage) == LogExOutputType.ShowMessage)
            {
                try
                {
                    dialogResult = ViewsFactory.Instance.ShowMessage(messageText, messageCaption, buttons, icon);
                }
                catch
                {
                    // w trakcie montowania formularza
                    try
                    {
                        // Tries to decorate the caption through the views factory; if that also
                        // throws, the plain caption is kept.
                        messageCaption = ViewsFactory.Instance.GetWindowCaption(messageCaption);
                    }
                    catch
                    {
                    }
                    // A plain Windows Forms message box is used whenever the views factory call
                    // throws; its result is returned the same way.
                    dialogResult = System.Windows.Forms.MessageBox.Show(messageText, messageCaption, buttons, icon);
                }
            }
            return dialogResult;
        }
    }
}
