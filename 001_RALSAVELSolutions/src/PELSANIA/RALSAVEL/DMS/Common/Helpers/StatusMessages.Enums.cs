/*
 * Declares status message categories, each with a display description; with no explicit values,
 * they number from 0 for Error to 6 for Question.
 */
namespace PELSANIA.RALSAVEL.DMS.Common.Helpers
{
    #region ENUMERATORS

    /// <summary>
    /// Typ komunikatu
    /// </summary>
    public enum StatusMessageType
    {
        [EnumDescription("Błąd")]
        Error,
        [EnumDescription("Ostrzeżenie")]
        Warning,
        [EnumDescription("Informacja")]
        Info,
        [EnumDescription("Wykonano")]
        InfoDone,
        [EnumDescription("Sukces")]
        Success,
        [EnumDescription("Przetwarzanie")]
        Processing,
        [EnumDescription("Pytanie")]
        Question
    }

    #endregion
}
