using System;
using PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.BO;

namespace PELSANIA.RALSAVEL.DMS.Common.Helpers
{
    #region DELEGATES

    /// <summary>
    /// Delegat dla metody SetText tworzony przez właściciela lub posiadacza element odbierającego komunikat.
    /// </summary>
    /// <param name="text"></param>
    public delegate void SetTextDelegate(string text);
    /// <summary>
    /// Delegat dla metody IncrementProgress tworzony przez właściciela lub posiadacza element odbierającego komunikat.
    /// </summary>
    /// <param name="successful"></param>
    public delegate void IncrementProgressDelegate(bool successful);
    /// <summary>
    /// Delegat dla metody SetProgressMaximum tworzony przez właściciela lub posiadacza element odbierającego komunikat.
    /// </summary>
    /// <param name="count"></param>
    public delegate void SetProgressMaximumDelegate(int count);
    /// <summary>
    /// Delegat dla metody WriteToLog tworzony przez właściciela lub posiadacza element odbierającego komunikat.
    /// </summary>
    /// <param name="text"></param>
    public delegate void WriteToLogDelegate(string text);
    /// <summary>
    /// Delegat dla metody SetStatusMessage tworzony przez właściciela lub posiadacza element odbierającego komunikat.
    /// </summary>
    /// <param name="statusMessageType"></param>
    /// <param name="messageFormat"></param>
    /// <param name="args"></param>
    public delegate void SetStatusMessageDelegate(StatusMessageType statusMessageType, string messageFormat, params Object[] args);
    /// <summary>
    /// Same shape as SetStatusMessageDelegate, with a RestrictedContext instance passed first.
    /// Because args is a params array, callers may list the arguments inline or pass one array.
    /// Passing a single null for args gives a null array, not an array holding null, so handlers
    /// must allow for that.
    /// </summary>
    public delegate void SetStatusMessageDelegateEx(RestrictedContext restrictedContextInstance, StatusMessageType statusMessageType, string messageFormat, params Object[] args);

    #endregion
}
