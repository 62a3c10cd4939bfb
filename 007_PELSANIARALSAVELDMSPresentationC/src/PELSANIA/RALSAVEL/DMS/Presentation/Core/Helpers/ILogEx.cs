/*
 * Logging contract whose output targets are bit flags, so one logger can write to file, console
 * and message box in any combination.
 */
using System;
using System.Windows.Forms;

using PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.BO;

namespace PELSANIA.RALSAVEL.DMS.Presentation.Core.Helpers {
  /// <summary>
  /// File is 1, Console 2 and ShowMessage 4, so FileAndConsole is 3, FileAndShowMessage 5 and All
  /// 7; None is 0 and so passes any HasFlag(None) test.
  /// </summary>
  [Flags]
  public enum LogExOutputType { 
    None = 0,
    File = 1,
    Console = 2,
    ShowMessage = 4,
    FileAndConsole = File | Console,
    FileAndShowMessage = File | ShowMessage,
    All = File | Console | ShowMessage
  };

  public interface ILogEx {
    #region Public Properties

    RestrictedContext FirstRestrictedContextInstance { get; }
    LogExOutputType OutputType { get; }

    #endregion Public Properties
    #region Public Methods

    bool InitFirstRestrictedContextInstance(RestrictedContext restrictedContextInstance);
    void LogError(Exception ex, string textFormat, params object[] args);
    void LogStatus(string textFormat, params object[] args);
    void LogDebug(string textFormat, params object[] args);
    DialogResult LogByShowMessage(string messageText, string messageCaption, MessageBoxIcon icon);
    new DialogResult ShowMessage(string messageText);
    DialogResult ShowMessage(string messageText, string messageCaption, MessageBoxButtons buttons, MessageBoxIcon icon);

    #endregion Public Methods
  }
}
