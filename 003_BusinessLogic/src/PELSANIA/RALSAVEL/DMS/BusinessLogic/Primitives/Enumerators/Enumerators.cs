/*
 * Defines three enumerations that classify stored binary content: how the bytes are stored, what
 * file format they hold, and which document category they belong to. Each member carries a Polish
 * display label through the EnumDescription attribute, so a member's name and its shown label are
 * separate strings and can differ. Every member has an explicit integer value. Reordering the
 * members keeps their meaning, but renumbering changes the value any stored or compared number
 * maps to.
 */
namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.Enumerators
{
    /// <summary>
    /// Chooses between bytes kept as given and bytes compressed with ZIP. Because UnchangedData is
    /// zero, a field of this type that was never assigned reads as uncompressed.
    /// </summary>
    public enum EnumBinaryDataStoringMethod
    {
        [PELSANIA.RALSAVEL.DMS.Common.Helpers.EnumDescription("Dane niezmienione")]
        UnchangedData = 0,
        [PELSANIA.RALSAVEL.DMS.Common.Helpers.EnumDescription("Dane skompresowane standardową metodą ZIP")]
        ZippedData = 1
    }

    /// <summary>
    /// File format of a binary payload, one member per file extension. No member has the value 0,
    /// so default(EnumBinaryDataKind) is not a named member and is distinct from Undefined.
    /// </summary>
    public enum EnumBinaryDataKind
    {
        /// <summary>
        /// Undefined is -1 rather than 0, which keeps it apart from the default value of the type.
        /// Code that checks for an unknown format must therefore test both cases.
        /// </summary>
        [PELSANIA.RALSAVEL.DMS.Common.Helpers.EnumDescription("Nieokreślony")]
        Undefined = -1,
        [PELSANIA.RALSAVEL.DMS.Common.Helpers.EnumDescription("Dokument tekstowy")]
        TXT = 1,
        [PELSANIA.RALSAVEL.DMS.Common.Helpers.EnumDescription("Dokument XML")]
        XML = 2,
        [PELSANIA.RALSAVEL.DMS.Common.Helpers.EnumDescription("Dokument PDF")]
        PDF = 3,
        [PELSANIA.RALSAVEL.DMS.Common.Helpers.EnumDescription("Dokument RTF")]
        RTF = 4,
        [PELSANIA.RALSAVEL.DMS.Common.Helpers.EnumDescription("Dokument Microsoft Word (-2003)")]
        DOC = 5,
        [PELSANIA.RALSAVEL.DMS.Common.Helpers.EnumDescription("Dokument Microsoft Word (2007-)")]
        DOCX = 6,
        [PELSANIA.RALSAVEL.DMS.Common.Helpers.EnumDescription("Skoroszyt Microsoft Excel (-2003)")]
        XLS = 7,
        [PELSANIA.RALSAVEL.DMS.Common.Helpers.EnumDescription("Skoroszyt Microsoft Excel (2007-)")]
        XLSX = 8,
        [PELSANIA.RALSAVEL.DMS.Common.Helpers.EnumDescription("Prezentacja Microsoft PowerPoint (-2003)")]
        PPT = 9,
        [PELSANIA.RALSAVEL.DMS.Common.Helpers.EnumDescription("Prezentacja Microsoft PowerPoint (2007-)")]
        PPTX = 10,
        [PELSANIA.RALSAVEL.DMS.Common.Helpers.EnumDescription("Dokument OpenDocument")]
        ODT = 11,
        [PELSANIA.RALSAVEL.DMS.Common.Helpers.EnumDescription("Arkusz kalkulacyjny OpenDocument")]
        ODS = 12,
        [PELSANIA.RALSAVEL.DMS.Common.Helpers.EnumDescription("Prezentacja OpenDocument")]
        ODP = 13,
        [PELSANIA.RALSAVEL.DMS.Common.Helpers.EnumDescription("Strona internetowa HTML")]
        HTML = 14,
        /// <summary>
        /// HTM gets its own member next to HTML, just as JPG does next to JPEG. Two spellings of
        /// one format give two distinct values, so matching on one does not catch the other.
        /// </summary>
        [PELSANIA.RALSAVEL.DMS.Common.Helpers.EnumDescription("Strona internetowa HTM")]
        HTM = 15,
        [PELSANIA.RALSAVEL.DMS.Common.Helpers.EnumDescription("Pojedyncza strona sieci Web")]
        MHT = 16,
        [PELSANIA.RALSAVEL.DMS.Common.Helpers.EnumDescription("Dokument CSV")]
        CSV = 17,
        [PELSANIA.RALSAVEL.DMS.Common.Helpers.EnumDescription("Format graficzny BMP")]
        BMP = 18,
        [PELSANIA.RALSAVEL.DMS.Common.Helpers.EnumDescription("Format graficzny GIF")]
        GIF = 19,
        [PELSANIA.RALSAVEL.DMS.Common.Helpers.EnumDescription("Format graficzny JPEG")]
        JPEG = 20,
        [PELSANIA.RALSAVEL.DMS.Common.Helpers.EnumDescription("Format graficzny JPG")]
        JPG = 21,
        [PELSANIA.RALSAVEL.DMS.Common.Helpers.EnumDescription("Format graficzny PNG")]
        PNG = 22,
        [PELSANIA.RALSAVEL.DMS.Common.Helpers.EnumDescription("Format graficzny TIFF")]
        TIFF = 23,
        [PELSANIA.RALSAVEL.DMS.Common.Helpers.EnumDescription("Format graficzny EMF")]
        EMF = 24,
        [PELSANIA.RALSAVEL.DMS.Common.Helpers.EnumDescription("Format graficzny WMF")]
        WMF = 25
    }

    /// <summary>
    /// Category of a document. Primitive is 0 and its label reads as "all", so it doubles as the
    /// default value. The other members run from 1 to 26 without gaps.
    /// </summary>
    public enum EnumPrimitiveDocumentKind
    {
        [PELSANIA.RALSAVEL.DMS.Common.Helpers.EnumDescription("Wszystkie")]
        Primitive = 0,
        [PELSANIA.RALSAVEL.DMS.Common.Helpers.EnumDescription("e-Deklaracje")]
        EDeclaration = 1,
        [PELSANIA.RALSAVEL.DMS.Common.Helpers.EnumDescription("Handlowe")]
        Trade = 2,
        [PELSANIA.RALSAVEL.DMS.Common.Helpers.EnumDescription("Sprzedaży")]
        TradeSale = 3,
        [PELSANIA.RALSAVEL.DMS.Common.Helpers.EnumDescription("Zakupu")]
        TradePurchase = 4,
        [PELSANIA.RALSAVEL.DMS.Common.Helpers.EnumDescription("Magazynowe")]
        Warehouse = 5,
        [PELSANIA.RALSAVEL.DMS.Common.Helpers.EnumDescription("Finansowe")]
        Financial = 6,
        [PELSANIA.RALSAVEL.DMS.Common.Helpers.EnumDescription("Zamówienia")]
        Orders = 7,
        [PELSANIA.RALSAVEL.DMS.Common.Helpers.EnumDescription("Związane z kontrahentem")]
        CustomerRelated = 8,
        [PELSANIA.RALSAVEL.DMS.Common.Helpers.EnumDescription("Związane z asortymentem")]
        ProductRelated = 9,
        [PELSANIA.RALSAVEL.DMS.Common.Helpers.EnumDescription("Inne")]
        Others = 10,
        [PELSANIA.RALSAVEL.DMS.Common.Helpers.EnumDescription("Wymiany danych")]
        DataExchange = 11,
        [PELSANIA.RALSAVEL.DMS.Common.Helpers.EnumDescription("Związane z pracownikiem")]
        EmployeeRelated = 12,
        [PELSANIA.RALSAVEL.DMS.Common.Helpers.EnumDescription("Związane z firmą")]
        FirmRelated = 13,
        [PELSANIA.RALSAVEL.DMS.Common.Helpers.EnumDescription("Związane z zadaniem CRM")]
        CrmTaskRelated = 14,
        [PELSANIA.RALSAVEL.DMS.Common.Helpers.EnumDescription("Związane ze zleceniem produkcyjnym")]
        ProductionOrderRelated = 15,
        [PELSANIA.RALSAVEL.DMS.Common.Helpers.EnumDescription("Związane z samochodami")]
        CarsRelated = 16,
        [PELSANIA.RALSAVEL.DMS.Common.Helpers.EnumDescription("Związane ze środkami trwałymi")]
        FixedAssetsRelated = 17,
        [PELSANIA.RALSAVEL.DMS.Common.Helpers.EnumDescription("Związane z umowami zlecenia i o dzieło")]
        ContractWorkAgreementRelated = 18,
        [PELSANIA.RALSAVEL.DMS.Common.Helpers.EnumDescription("Związane z wyposażeniem")]
        EquipmentRelated = 19,
        /// <summary>
        /// Service is a general category at 20. The two service-related kinds that follow are
        /// separate members rather than variants derived from it.
        /// </summary>
        [PELSANIA.RALSAVEL.DMS.Common.Helpers.EnumDescription("Serwis")]
        Service = 20,
        /// <summary>
        /// For this member and the next, the description attribute repeats the English member name
        /// instead of giving a Polish label, so the displayed text equals the identifier.
        /// </summary>
        [PELSANIA.RALSAVEL.DMS.Common.Helpers.EnumDescription("ServiceOrderRelated")]
        ServiceOrderRelated = 21,
        [PELSANIA.RALSAVEL.DMS.Common.Helpers.EnumDescription("ServiceDeviceRelated")]
        ServiceDeviceRelated = 22,
        /// <summary>
        /// JPK and JPK_VAT are separate sequential values. The enum has no Flags attribute, so
        /// JPK_VAT is not a combination that includes JPK.
        /// </summary>
        [PELSANIA.RALSAVEL.DMS.Common.Helpers.EnumDescription("JPK")]
        JPK = 23,
        [PELSANIA.RALSAVEL.DMS.Common.Helpers.EnumDescription("JPK_VAT")]
        JPK_VAT = 24,
        [PELSANIA.RALSAVEL.DMS.Common.Helpers.EnumDescription("Oferty")]
        Offers = 25,
        /// <summary>
        /// EFinancialReport is the highest value, 26. A new category added after it would continue
        /// the unbroken sequence at 27.
        /// </summary>
        [PELSANIA.RALSAVEL.DMS.Common.Helpers.EnumDescription("e-Sprawozdania Finansowe")]
        EFinancialReport = 26
    }
}
