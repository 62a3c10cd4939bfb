using System;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Helpers.XmlParsing
{
  /// <summary>
  /// Klasa reprezentujaca naglowek pliku XML e-Deklaracji.
  /// </summary>
  public class EDeclarationDocumentHeader : IEDeclarationDocumentHeader
  {
    /// <summary>
    /// Wewnetrzne pole prywatne.
    /// </summary>
    private string _eDeclarationFormCode;
    /// <summary>
    /// Wewnetrzne pole prywatne.
    /// </summary>
    private string _subject1Name;
    /// <summary>
    /// Wewnetrzne pole prywatne.
    /// </summary>
    private string _subject1Role;
    /// <summary>
    /// Wewnetrzne pole prywatne.
    /// </summary>
    private string _subject1TaxID;
    /// <summary>
    /// Wewnetrzne pole prywatne.
    /// </summary>
    private string _subject2Name;
    /// <summary>
    /// Wewnetrzne pole prywatne.
    /// </summary>
    private string _subject2Role;
    /// <summary>
    /// Wewnetrzne pole prywatne.
    /// </summary>
    private string _subject2TaxID;
    /// <summary>
    /// Wewnetrzne pole prywatne.
    /// </summary>
    private Nullable<int> _year;
    /// <summary>
    /// Wewnetrzne pole prywatne.
    /// </summary>
    private Nullable<DateTime> _periodFrom;
    /// <summary>
    /// Wewnetrzne pole prywatne.
    /// </summary>
    private Nullable<DateTime> _periodTo;
    /// <summary>
    /// Wewnetrzne pole prywatne.
    /// </summary>
    private bool _isCorrection;

    /// <summary>
    /// Pobiera lub ustawia wartosc wlasciwosci EDeclarationFormCode.
    /// Wartosc wlasciowsci moze byc wypelniona wylacznie w klasie pochodnej. 
    /// Poza klasa wlasciwosc jest dostepna tylko do odczytu.
    /// </summary>
    public string EDeclarationFormCode
    {
      // Both setters are reached only from Create in the shown code. The constructor is private,
      // so no class outside this one can derive from it and call them.
      get { return _eDeclarationFormCode; }
      protected set { _eDeclarationFormCode = value; }
    }

    /// <summary>
    /// Pobiera lub ustawia wartosc wlasciwosci Subject1Name.
    /// Wartosc wlasciowsci moze byc wypelniona wylacznie w klasie pochodnej. 
    /// Poza klasa wlasciwosc jest dostepna tylko do odczytu.
    /// </summary>
    public string Subject1Name
    {
      get { return _subject1Name; }
      protected set { _subject1Name = value; }
    }

    /// <summary>
    /// Pobiera lub ustawia wartosc wlasciwosci Subject1Role.
    /// Wartosc wlasciowsci moze byc wypelniona wylacznie w klasie pochodnej. 
    /// Poza klasa wlasciwosc jest dostepna tylko do odczytu.
    /// </summary>
    public string Subject1Role
    {
      get { return _subject1Role; }
      protected set { _subject1Role = value; }
    }

    /// <summary>
    /// Pobiera lub ustawia wartosc wlasciwosci Subject1TaxID.
    /// Wartosc wlasciowsci moze byc wypelniona wylacznie w klasie pochodnej. 
    /// Poza klasa wlasciwosc jest dostepna tylko do odczytu.
    /// </summary>
    public string Subject1TaxID
    {
      get { return _subject1TaxID; }
      protected set { _subject1TaxID = value; }
    }

    /// <summary>
    /// Pobiera lub ustawia wartosc wlasciwosci Subject2Name.
    /// Wartosc wlasciowsci moze byc wypelniona wylacznie w klasie pochodnej. 
    /// Poza klasa wlasciwosc jest dostepna tylko do odczytu.
    /// </summary>
    public string Subject2Name
    {
      get { return _subject2Name; }
      protected set { _subject2Name = value; }
    }

    /// <summary>
    /// Pobiera lub ustawia wartosc wlasciwosci Subject2Role.
    /// Wartosc wlasciowsci moze byc wypelniona wylacznie w klasie pochodnej. 
    /// Poza klasa wlasciwosc jest dostepna tylko do odczytu.
    /// </summary>
    public string Subject2Role
    {
      get { return _subject2Role; }
      protected set { _subject2Role = value; }
    }

    /// <summary>
    /// Pobiera lub ustawia wartosc wlasciwosci Subject2TaxID.
    /// Wartosc wlasciowsci moze byc wypelniona wylacznie w klasie pochodnej. 
    /// Poza klasa wlasciwosc jest dostepna tylko do odczytu.
    /// </summary>
    public string Subject2TaxID
    {
      get { return _subject2TaxID; }
      protected set { _subject2TaxID = value; }
    }

    /// <summary>
    /// Pobiera lub ustawia wartosc wlasciwosci Year.
    /// Wartosc wlasciowsci moze byc wypelniona wylacznie w klasie pochodnej. 
    /// Poza klasa wlasciwosc jest dostepna tylko do odczytu.
    /// </summary>
    public Nullable<int> Year
    {
      // Null is stored exactly as the parser returns it. Nothing here supplies a default year or
      // period.
      get { return _year; }
      protected set { _year = value; }
    }

    /// <summary>
    /// Pobiera lub ustawia wartosc wlasciwosci PeriodFrom.
    /// Wartosc wlasciowsci moze byc wypelniona wylacznie w klasie pochodnej. 
    /// Poza klasa wlasciwosc jest dostepna tylko do odczytu.
    /// </summary>
    public Nullable<DateTime> PeriodFrom
    {
      get { return _periodFrom; }
      protected set { _periodFrom = value; }
    }

    /// <summary>
    /// Pobiera lub ustawia wartosc wlasciwosci PeriodTo.
    /// Wartosc wlasciowsci moze byc wypelniona wylacznie w klasie pochodnej. 
    /// Poza klasa wlasciwosc jest dostepna tylko do odczytu.
    /// </summary>
    public Nullable<DateTime> PeriodTo
    {
      // PeriodFrom and PeriodTo are copied independently. Their order is not checked, so PeriodTo
      // may be earlier than PeriodFrom or set while PeriodFrom is null.
      get { return _periodTo; }
      protected set { _periodTo = value; }
    }

    /// <summary>
    /// Pobiera lub ustawia wartosc wlasciwosci IsCorrection.
    /// Wartosc wlasciowsci moze byc wypelniona wylacznie w klasie pochodnej. 
    /// Poza klasa wlasciwosc jest dostepna tylko do odczytu.
    /// </summary>
    public bool IsCorrection
    {
      // Unlike the other fields, this value is a plain bool, so it is false unless the parser
      // reports a correction.
      get { return _isCorrection; }
      protected set { _isCorrection = value; }
    }

    /// <summary>
    /// Konstruktor domyslny klasy z ograniczonym zakresem dzialania.
    /// </summary>
    /// <remarks>
    /// Obiekt tworzy sie za pomoca metody <see cref="Create"/>.
    /// </remarks>
    private EDeclarationDocumentHeader()
    {
    }

    /// <summary>
    /// Inicjalizuje instancje klasy za pomoca obiektu kontenera.
    /// </summary>
    /// <param name="container">
    /// Obiekt zawiera informacje o parsowaniu 
    /// pliku XML i wypelnienia jego naglowka.
    /// </param>
    /// <returns>Zwraca wypelniony obiekt instancji klasy.</returns>
    public static EDeclarationDocumentHeader Create(IEDeclarationDocumentHeaderParser container)
    {
      // The private constructor makes this the only way to get an instance, and the object
      // initializer can use the protected setters because it runs inside the class. Each parser
      // getter is called exactly once, in the listed order, and its result is stored without
      // validation. The container is not checked, so a null container fails on the first getter
      // call.
      return new EDeclarationDocumentHeader()
      {
        EDeclarationFormCode = container.GetEDeclarationFormCode(),
        Subject1Name = container.GetSubject1Name(),
        Subject1Role = container.GetSubject1Role(),
        Subject1TaxID = container.GetSubject1TaxID(),
        Subject2Name = container.GetSubject2Name(),
        Subject2Role = container.GetSubject2Role(),
        Subject2TaxID = container.GetSubject2TaxID(),
        Year = container.GetYear(),
        PeriodFrom = container.GetPeriodFrom(),
        PeriodTo = container.GetPeriodTo(),
        IsCorrection = container.GetIsCorrection()
      };
    }
  }
}
