using System;
using System.Collections.Generic;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.ProgressHandling;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Helpers.XmlSigning;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common.Filtering;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Helpers.XmlParsing;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Helpers.XmlSigning
{
  /// <summary>
  /// Klasa zadania akcji podpisu dokumentow XML e-Deklaracji.
  /// </summary>
  public class RunSignXMLActionRequest : BaseProgressRequest
  {
    /// <summary>
    /// Wewnetrzne pole prywatne.
    /// </summary>
    [NonSerialized]
    private BaseEDeclarationDocumentFoldersHolder _foldersHolder;
    /// <summary>
    /// Wewnetrzne pole prywatne.
    /// </summary>
    private bool _isSignAction;
    /// <summary>
    /// Wewnetrzne pole prywatne.
    /// </summary>
    private bool _isRemoveSignAction;
    /// <summary>
    /// Wewnetrzne pole prywatne.
    /// </summary>
    private IXmlHolder _holder;
    /// <summary>
    /// Wewnetrzne pole prywatne.
    /// </summary>
    private bool? _useTestGate;
    /// <summary>
    /// Wewnetrzne pole prywatne.
    /// </summary>
    private List<BaseEDeclarationDocument> _documentsList;
    /// <summary>
    /// Wewnetrzne pole prywatne.
    /// </summary>
    private BaseEDeclarationDocumentWorkflowStatusType _destinationEDeclarationDocumentWorkflowStatusType;
    /// <summary>
    /// Wewnetrzne pole prywatne.
    /// </summary>
    private string _separatedFilesNames;
    /// <summary>
    /// Wewnetrzne pole prywatne.
    /// </summary>
    private string _destinationFileExtension;
    /// <summary>
    /// Wewnetrzne pole prywatne.
    /// </summary>
    private string _sourceDirectoryPath;
    /// <summary>
    /// Wewnetrzne pole prywatne.
    /// </summary>
    private string _destinationDirectoryPath;

    #region Prywatne wlasciwosci klasy RunSignXMLActionRequest

    /// <summary>
    /// Pobiera lub ustawia wartosc wlasciwosci FoldersHolder.
    /// </summary>
    protected BaseEDeclarationDocumentFoldersHolder FoldersHolder
    {
      // The backing field is NonSerialized, so a deserialized copy of this request has no folders
      // holder.
      get { return _foldersHolder; }
      private set { _foldersHolder = value; }
    }

    #endregion

    #region Publiczne wlasciwosci klasy RunSignXMLActionRequest

    /// <summary>
    /// Pobiera lub ustawia wartosc wlasciwosci IsSignAction.
    /// </summary>
    public bool IsSignAction
    {
      get { return this._isSignAction; }
      private set { this._isSignAction = value; }
    }

    /// <summary>
    /// Pobiera lub ustawia wartosc wlasciwosci IsRemoveSignAction.
    /// </summary>
    public bool IsRemoveSignAction
    {
      get { return this._isRemoveSignAction; }
      private set { this._isRemoveSignAction = value; }
    }

    /// <summary>
    /// Pobiera informacje o tym czy akcja jest zmiana podpisu.
    /// </summary>
    public bool IsChangeSignAction
    {
      // A change has both flags set. The removal call then receives IsSignAction as true.
      get { return this.IsSignAction && this.IsRemoveSignAction; }
    }

    /// <summary>
    /// Pobiera lub ustawia wartosc wlasciwosci Holder.
    /// </summary>
    public IXmlHolder Holder
    {
      // Null when only removing signatures. When signing it is a CertificateHolder or an
      // AuthorizationDataHolder, and that type decides which signer XadesSignerHelper builds.
      get { return this._holder; }
      private set { this._holder = value; }
    }

    /// <summary>
    /// Pobiera lub ustawia wartosc wlasciwosci UseTestGate.
    /// </summary>
    public bool? UseTestGate
    {
      // Null means the user setting UseTestGate decides at run time. Only the document constructor
      // can set it.
      get { return this._useTestGate; }
      private set { this._useTestGate = value; }
    }

    /// <summary>
    /// Pobiera lub ustawia wartosc wlasciwosci DocumentsList.
    /// </summary>
    public List<BaseEDeclarationDocument> DocumentsList
    {
      // Only the document constructor sets this. A null list makes XadesSignerHelper treat the
      // request as a file request driven by SeparatedFilesNames.
      get { return this._documentsList; }
      private set { this._documentsList = value; }
    }

    /// <summary>
    /// Pobiera lub ustawia wartosc wlasciwosci DestinationEDeclarationDocumentWorkflowStatusType.
    /// </summary>
    public BaseEDeclarationDocumentWorkflowStatusType DestinationEDeclarationDocumentWorkflowStatusType
    {
      get { return this._destinationEDeclarationDocumentWorkflowStatusType; }
      private set { this._destinationEDeclarationDocumentWorkflowStatusType = value; }
    }

    /// <summary>
    /// Pobiera lub ustawia wartosc wlasciwosci SeparatedFilesNames.
    /// </summary>
    public string SeparatedFilesNames
    {
      // Entries are separated by '?'. Each entry is a file name, optionally followed by ':' and a
      // tax amount, e.g. "a.xml:120.50?b.xml".
      get { return this._separatedFilesNames; }
      private set { this._separatedFilesNames = value; }
    }

    /// <summary>
    /// Pobiera lub ustawia wartosc wlasciwosci DestinationFileExtension.
    /// </summary>
    public string DestinationFileExtension
    {
      get { return this._destinationFileExtension; }
      private set { this._destinationFileExtension = value; }
    }

    /// <summary>
    /// Pobiera lub ustawia wartosc wlasciwosci SourceDirectoryPath.
    /// </summary>
    public string SourceDirectoryPath
    {
      get { return this._sourceDirectoryPath; }
      private set { this._sourceDirectoryPath = value; }
    }

    /// <summary>
    /// Pobiera lub ustawia wartosc wlasciwosci DestinationDirectoryPath.
    /// </summary>
    public string DestinationDirectoryPath
    {
      get { return this._destinationDirectoryPath; }
      private set { this._destinationDirectoryPath = value; }
    }

    #endregion

    #region Konstruktor klasy RunSignXMLActionRequest

    /// <summary>
    /// Konstruktor obiektu.
    /// </summary>
    public RunSignXMLActionRequest(BaseEDeclarationDocumentFoldersHolder foldersHolder, bool isSignAction, bool isRemoveSignAction,
      IXmlHolder holder, bool? useTestGate, List<BaseEDeclarationDocument> documentsList,
      BaseEDeclarationDocumentWorkflowStatusType destinationEDeclarationDocumentWorkflowStatusType)
      : this(foldersHolder, isSignAction, isRemoveSignAction, holder, useTestGate, documentsList,
        destinationEDeclarationDocumentWorkflowStatusType, null, null, null, null)
    {
    }

    /// <summary>
    /// Konstruktor obiektu.
    /// </summary>
    public RunSignXMLActionRequest(BaseEDeclarationDocumentFoldersHolder foldersHolder, bool isSignAction, bool isRemoveSignAction,
      IXmlHolder holder, string separatedFilesNames, string destinationFileExtension,
      string sourceDirectoryPath, string destinationDirectoryPath)
      : this(foldersHolder, isSignAction, isRemoveSignAction, holder, null, null,
        null, separatedFilesNames, destinationFileExtension, sourceDirectoryPath, destinationDirectoryPath)
    {
    }

    /// <summary>
    /// Konstruktor obiektu.
    /// </summary>
    private RunSignXMLActionRequest(BaseEDeclarationDocumentFoldersHolder foldersHolder, bool isSignAction, bool isRemoveSignAction,
      IXmlHolder holder, bool? useTestGate, List<BaseEDeclarationDocument> documentsList,
      BaseEDeclarationDocumentWorkflowStatusType destinationEDeclarationDocumentWorkflowStatusType,
      string separatedFilesNames, string destinationFileExtension,
      string sourceDirectoryPath, string destinationDirectoryPath)
      : base(foldersHolder == null ? null : foldersHolder.TaskSynchronizer)
    {
      // The base constructor runs first and receives null instead of dereferencing a missing
      // holder. This check then rejects the request.
      if (foldersHolder == null) throw new ArgumentNullException("Argument foldersHolder jest wymagany.");
      this.FoldersHolder = foldersHolder;
      this.IsSignAction = isSignAction;
      this.IsRemoveSignAction = isRemoveSignAction;
      this.Holder = holder;
      this.UseTestGate = useTestGate;
      this.DocumentsList = documentsList;
      this.DestinationEDeclarationDocumentWorkflowStatusType = destinationEDeclarationDocumentWorkflowStatusType;
      this.SeparatedFilesNames = separatedFilesNames;
      this.DestinationFileExtension = destinationFileExtension;
      this.SourceDirectoryPath = sourceDirectoryPath;
      this.DestinationDirectoryPath = destinationDirectoryPath;
    }

    #endregion

    #region Metody klasy RunSignXMLActionRequest

    /// <summary>
    /// Konfiguracje obiektu na przed wywolanie zadania.
    /// </summary>
    /// <returns>
    /// Zwraca informacje o tym czy kontynuowac (true) czy przerwac (false) wykonanie zadania.
    /// </returns>
    protected override bool OnBeforeStartTaskEx()
    {
      // Starting is never vetoed here.
      bool result = true;
      return result;
    }

    /// <summary>
    /// Uruchamia wlasciwe zadanie.
    /// </summary>
    public IProgressResult Result
    {
      // Reads the result through the explicit IProgressRequest implementation, which Run fills in.
      get { return ((IProgressRequest)this).Result; }
    }

    /// <summary>
    /// The result is stored before base.Run() is called, so it is already in place when the base
    /// logic runs.
    /// </summary>
    public override void Run()
    {
      ((IProgressRequest)this).Result = XadesSignerHelper.RunSignXMLAction(this);

      base.Run();
    }

    /// <summary>
    /// Metoda do generowania komunikatu postepu wykonania zadania.
    /// </summary>
    /// <returns>
    /// Zwraca sformatowany komunikat do wyswietlenia postepu wykonania zadania.
    /// </returns>
    public string GetProgressCaption()
    {
      string result = null;
      // Null when neither flag is set. Change is tested first because it also has
      // IsRemoveSignAction set, so the removal text would otherwise replace it.
      if (this.IsSignAction || this.IsRemoveSignAction)
      {
        result = String.Format("Proszę czekać trwa {0} ...", this.IsChangeSignAction ? "zmienianie podpisów" : (this.IsRemoveSignAction ? "usuwanie podpisów" : "podpisywanie"));
      }
      return result;
    }
    
    /// <summary>
    /// Metoda do generowania czesci nazwy akcji zadania. 
    /// Wykorzystywane w przypadku zajetego zasobu przez inne zadanie.
    /// </summary>
    /// <returns>
    /// Zwraca sformatowany element nazwy akcji do wyswietlenia postepu wykonania zadania.
    /// </returns>
    public string GetActionNameForErrorMessage()
    {
      // The wording fits inside the error sentence "Wystąpił błąd podczas {2} ...". Precedence is
      // the same as in GetProgressCaption.
      string result = null;
      if (this.IsSignAction || this.IsRemoveSignAction)
      {
        result = this.IsChangeSignAction ? "zmieniania podpisu" : (this.IsRemoveSignAction ? "usuwania podpisu" : "podpisywania");
      }
      return result;
    }

    #endregion
  }
}
