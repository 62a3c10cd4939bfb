using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.ProgressHandling;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Helpers.XmlSigning
{
  /// <summary>
  /// Klasa zapisu informacji o wyniku akcji podpisu.
  /// </summary>
  public class RunSignXMLActionResult : BaseProgressResult
  {
    /// <summary>
    /// Wewnetrzne pole prywatne.
    /// </summary>
    private string _resultMessage;

    #region Publiczne wlasciwosci klasy RunSignXMLActionResult

    /// <summary>
    /// Pobiera lub ustawia wartosc wlasciwosci ResultMessage.
    /// </summary>
    public string ResultMessage
    {
      get { return this._resultMessage; }
      // Only the constructor assigns the message, so it stays fixed for the life of the result.
      // Null or empty text is stored as passed.
      private set { this._resultMessage = value; }
    }
    #endregion

    #region Konstruktor klasy RunSignXMLActionResult

    /// <summary>
    /// Konstruktor obiektu.
    /// </summary>
    public RunSignXMLActionResult(RunSignXMLActionRequest request, string resultMessage)
    {
      ((IProgressResult)this).Request = request;
      // The request is set through the IProgressResult cast on the line above, before the message
      // is stored.
      this.ResultMessage = resultMessage;
    }

    #endregion
  }
}
