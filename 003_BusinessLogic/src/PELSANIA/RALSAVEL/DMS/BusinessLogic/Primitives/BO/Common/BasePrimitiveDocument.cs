/*
 * Defines an abstract CSLA business object for one primitive document and an abstract binding list
 * of such documents. A document gets its filter at construction. Its property setters run on the
 * thread of the filter's `ControlForBindingListChangedEvent` invoker when called from another
 * thread. The kind and binary-kind setters also look up the matching lookup objects through that
 * filter and its dictionaries. File bytes come from the subclass's data holder and are handed to
 * `BaseBinaryDataKind` helpers for text, XML and save-dialog work, while the `MetrykaDokumentu`
 * XML is either queried for header values or turned into HTML by a caller-supplied XSLT. The list
 * takes its filter from its related kind, refreshes child kinds before fetching its own rows, and
 * moves add, remove and reset onto the invoker's thread.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

using Csla;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.ProgressHandling;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.Enumerators;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.Common.Dictionaries;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.Common.Filtering;
using PELSANIA.RALSAVEL.DMS.BusinessLogic;
using PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.ApplicationLaunching;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.DataAccess;

using System.ComponentModel;
using System.Xml;
using System.Xml.Xsl;
using System.IO;
using System.Drawing;
using HtmlAgilityPack;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.Common
{
    /// <summary>
    /// CSLA business object whose `primitiveFilter` field is marked NonSerialized, so it is not
    /// carried through serialization. Most setters and the file-writing path reach the filter, so
    /// they depend on it being present.
    /// </summary>
    [Serializable]
    public abstract class BasePrimitiveDocument : Csla.Core.BusinessBase
    {
        #region Properities - fields that are persisted np. in Db

        /// <summary>
        /// Each persisted property pairs a static `PropertyInfo` registered against this type with
        /// an accessor. The name string is the one CSLA uses in its property-changed notifications,
        /// so it matches the property it backs.
        /// </summary>
        protected static PropertyInfo<bool> propertyInfoSelected = RegisterProperty<bool>(typeof(BasePrimitiveDocument), new PropertyInfo<bool>("Selected"));
        /// <summary>
        /// Zaznaczenie obiektu w liście kontrolki typu UltraGird (wartość z jednej z kolumn, wykorzystywana m.in. do wykonania zbiorczej operacji na wielu zaznaczonych obiektach. Trzeba używać sączy publicznego tej właśności aby właściwość ustawiała dane własności w sposób bezpieczny wątkowo.
        /// </summary>
        public bool Selected
        {
            get { return GetProperty<bool>(propertyInfoSelected); }
            set { ThreadSafeSetProperty(propertyInfoSelected, value); }
        }

        protected static PropertyInfo<EnumPrimitiveDocumentKind?> propertyInfoPrimitiveDocumentKindID = RegisterProperty<EnumPrimitiveDocumentKind?>(typeof(BasePrimitiveDocument), new PropertyInfo<EnumPrimitiveDocumentKind?>("PrimitiveDocumentKindID"));
        /// <summary>
        /// Typ dokumentu pierwotnego (EnumPrimitiveDocumentKind) obiektu.
        /// </summary>
        public EnumPrimitiveDocumentKind? PrimitiveDocumentKindID
        {
            get { return GetProperty<EnumPrimitiveDocumentKind?>(propertyInfoPrimitiveDocumentKindID); }
            // The lookup runs before the value is stored, so `PrimitiveDocumentKind` is already
            // current when the change notification goes out. If the filter is missing, the lookup
            // throws and the ID stays unchanged.
            set { EnsurePrimitiveDocumentKind(value); ThreadSafeSetProperty(propertyInfoPrimitiveDocumentKindID, value); }
        }
        /// <summary>
        /// Obiekt BasePrimitiveDocumentKind związany z PrimitiveDocumentKindID.
        /// </summary>
        public BasePrimitiveDocumentKind PrimitiveDocumentKind { get; protected set; }

        /// <summary>
        /// Reads the property once into a local, so the null check and the `DisplayKindName` read
        /// use the same object. Returns null while no kind has been resolved.
        /// </summary>
        public string PrimitiveDocumentKindName
        {
            get
            {
                var primitiveDocumentKind = this.PrimitiveDocumentKind;
                return primitiveDocumentKind == null ? null : primitiveDocumentKind.DisplayKindName;
            }
        }

        protected static PropertyInfo<EnumBinaryDataKind?> propertyInfoBinaryDataKindID = RegisterProperty<EnumBinaryDataKind?>(typeof(BasePrimitiveDocument), new PropertyInfo<EnumBinaryDataKind?>("BinaryDataKindID"));
        public EnumBinaryDataKind? BinaryDataKindID
        {
            get
            {
                return GetProperty<EnumBinaryDataKind?>(propertyInfoBinaryDataKindID);
            }
            set
            {
                // `EnsureBinaryDataKind` fills both `BinaryDataKind` and `BinaryDataKindImage`
                // before the ID is stored. If any link in the filter-to-dictionaries chain is
                // missing, it throws `ApplicationException` and nothing is stored.
                EnsureBinaryDataKind(value); ThreadSafeSetProperty(propertyInfoBinaryDataKindID, value);
            }
        }
        /// <summary>
        /// Obiekt BaseBinaryDataKind (typ danych binarnych) związany z BinaryDataKindID. Po zmianie BinaryDataKindID ustawiany jest automatycznie na podstawie PrimitiveFilter.ParentMainState.DictionariesHolder.
        /// </summary>
        public BaseBinaryDataKind BinaryDataKind { get; protected set; }
        /// <summary>
        /// Null while `BinaryDataKind` is unset; otherwise the kind's `Name`.
        /// </summary>
        public string BinaryDataKindName
        {
            get
            {
                var binaryDataKind = this.BinaryDataKind;
                return binaryDataKind == null ? null : binaryDataKind.Name;
            }
        }
        /// <summary>
        /// Null while `BinaryDataKind` is unset; otherwise the kind's `Extension`, read from a
        /// single snapshot of the property.
        /// </summary>
        public string BinaryDataKindExtension
        {
            get
            {
                var binaryDataKind = this.BinaryDataKind;
                return binaryDataKind == null ? null : binaryDataKind.Extension;
            }
        }
        /// <summary>
        /// Not a managed CSLA property, so setting it raises no change notification. It is assigned
        /// in `EnsureBinaryDataKind`.
        /// </summary>
        public Image BinaryDataKindImage { get; protected set; }

        protected static PropertyInfo<string> propertyInfoFileName = RegisterProperty<string>(typeof(BasePrimitiveDocument), new PropertyInfo<string>("FileName"));
        public string FileName
        {
            get { return GetProperty<string>(propertyInfoFileName); }
            protected set { this.ThreadSafeSetProperty(propertyInfoFileName, value); }
        }
        protected static PropertyInfo<string> propertyInfoPrimitiveDocumentGuid = RegisterProperty<string>(typeof(BasePrimitiveDocument), new PropertyInfo<string>("PrimitiveDocumentGuid"));
        /// <summary>
        /// Kept as a string, not a `Guid`. It is passed unchanged to
        /// `PrimitiveDocumentDbHelper.GetFileNameForWrite`.
        /// </summary>
        public string PrimitiveDocumentGuid
        {
            get { return GetProperty(propertyInfoPrimitiveDocumentGuid); }
            protected set { this.ThreadSafeSetProperty(propertyInfoPrimitiveDocumentGuid, value); }
        }

        protected static PropertyInfo<string> propertyInfoDocumentName = RegisterProperty<string>(typeof(BasePrimitiveDocument), new PropertyInfo<string>("DocumentName"));
        public virtual string DocumentName
        {
            get { return GetProperty<string>(propertyInfoDocumentName); }
            set { this.ThreadSafeSetProperty(propertyInfoDocumentName, value); }
        }
        protected static PropertyInfo<string> propertyInfoMetrykaDokumentu = RegisterProperty<string>(typeof(BasePrimitiveDocument), new PropertyInfo<string>("MetrykaDokumentu"));
        /// <summary>
        /// Holds the XML text that `GetHtmlBody`, `GetKodFormularza` and `GetWariantFormularza`
        /// parse. Those methods need it to be well-formed XML.
        /// </summary>
        public virtual string MetrykaDokumentu
        {
            get { return GetProperty<string>(propertyInfoMetrykaDokumentu); }
            set { this.ThreadSafeSetProperty(propertyInfoMetrykaDokumentu, value); }
        }
        protected static PropertyInfo<DateTime> propertyInfoCreatedDate = RegisterProperty<DateTime>(typeof(BasePrimitiveDocument), new PropertyInfo<DateTime>("CreatedDate"));
        public DateTime CreatedDate
        {
            get { return GetProperty<DateTime>(propertyInfoCreatedDate); }
            protected set { this.ThreadSafeSetProperty(propertyInfoCreatedDate, value); }
        }
        protected static PropertyInfo<DateTime> propertyInfoModifiedDate = RegisterProperty<DateTime>(typeof(BasePrimitiveDocument), new PropertyInfo<DateTime>("ModifiedDate"));
        public DateTime ModifiedDate
        {
            get { return GetProperty<DateTime>(propertyInfoModifiedDate); }
            protected set { this.ThreadSafeSetProperty(propertyInfoModifiedDate, value); }
        }

        #region ContextObject... ("powiązanie" z systemem modułowym RALSAVEL)

        /// <summary>
        /// The `ContextObject` and `Firm` properties describe the record in another module that the
        /// document is linked to, by kind, table, ID column and ID. Most have protected setters, so
        /// only subclasses fill them.
        /// </summary>
        protected static PropertyInfo<string> propertyInfoContextObjectKindName = RegisterProperty<string>(typeof(BasePrimitiveDocument), new PropertyInfo<string>("ContextObjectKindName"));
        public string ContextObjectKindName
        {
            get { return GetProperty<System.String>(propertyInfoContextObjectKindName); }
            protected set { this.ThreadSafeSetProperty(propertyInfoContextObjectKindName, value); }
        }
        protected static PropertyInfo<string> propertyInfoContextObjectKindTableName = RegisterProperty<string>(typeof(BasePrimitiveDocument), new PropertyInfo<string>("ContextObjectKindTableName"));
        public string ContextObjectKindTableName
        {
            get { return GetProperty<System.String>(propertyInfoContextObjectKindTableName); }
            protected set { this.ThreadSafeSetProperty(propertyInfoContextObjectKindTableName, value); }
        }
        protected static PropertyInfo<string> propertyInfoContextObjectKindIDColumnName = RegisterProperty<string>(typeof(BasePrimitiveDocument), new PropertyInfo<string>("ContextObjectKindIDColumnName"));
        public string ContextObjectKindIDColumnName
        {
            get { return GetProperty<string>(propertyInfoContextObjectKindIDColumnName); }
            protected set { this.ThreadSafeSetProperty(propertyInfoContextObjectKindIDColumnName, value); }
        }
        protected static PropertyInfo<decimal?> propertyInfoContextObjectID = RegisterProperty<decimal?>(typeof(BasePrimitiveDocument), new PropertyInfo<decimal?>("ContextObjectID"));
        public decimal? ContextObjectID
        {
            get { return GetProperty<decimal?>(propertyInfoContextObjectID); }
            protected set { this.ThreadSafeSetProperty(propertyInfoContextObjectID, value); }
        }
        protected static PropertyInfo<DateTime?> propertyInfoContextObjectDate = RegisterProperty<DateTime?>(typeof(BasePrimitiveDocument), new PropertyInfo<DateTime?>("ContextObjectDate"));
        public DateTime? ContextObjectDate
        {
            get { return GetProperty<System.DateTime?>(propertyInfoContextObjectDate); }
            protected set { this.ThreadSafeSetProperty(propertyInfoContextObjectDate, value); }
        }
        protected static PropertyInfo<string> propertyInfoContextObjectTypeSignature = RegisterProperty<string>(typeof(BasePrimitiveDocument), new PropertyInfo<string>("ContextObjectTypeSignature"));
        public string ContextObjectTypeSignature
        {
            get { return GetProperty<string>(propertyInfoContextObjectTypeSignature); }
            protected set { this.ThreadSafeSetProperty(propertyInfoContextObjectTypeSignature, value); }
        }
        protected static PropertyInfo<bool?> propertyInfoContextObjectCorrection = RegisterProperty<bool?>(typeof(BasePrimitiveDocument), new PropertyInfo<bool?>("ContextObjectCorrection"));
        public bool? ContextObjectCorrection
        {
            get { return GetProperty<bool?>(propertyInfoContextObjectCorrection); }
            protected set { this.ThreadSafeSetProperty(propertyInfoContextObjectCorrection, value); }
        }
        protected static PropertyInfo<bool?> propertyInfoContextObjectEFacture = RegisterProperty<bool?>(typeof(BasePrimitiveDocument), new PropertyInfo<bool?>("ContextObjectEFacture"));
        /// <summary>
        /// Unlike most neighbouring properties, this one has a public setter, as do
        /// `ContextObjectEFactureImage`, `ContextObjectDescription` and
        /// `ContextObjectEFactureAggregation`. It still goes through the thread-marshalling setter.
        /// </summary>
        public bool? ContextObjectEFacture
        {
            get { return GetProperty<bool?>(propertyInfoContextObjectEFacture); }
            set { this.ThreadSafeSetProperty(propertyInfoContextObjectEFacture, value); }
        }
        protected static PropertyInfo<bool?> propertyInfoContextObjectEFactureImage = RegisterProperty<bool?>(typeof(BasePrimitiveDocument), new PropertyInfo<bool?>("ContextObjectEFactureImage"));
        public bool? ContextObjectEFactureImage
        {
            get { return GetProperty<bool?>(propertyInfoContextObjectEFactureImage); }
            set { this.ThreadSafeSetProperty(propertyInfoContextObjectEFactureImage, value); }
        }
        protected static PropertyInfo<string> propertyInfoContextObjectDescription = RegisterProperty<string>(typeof(BasePrimitiveDocument), new PropertyInfo<string>("ContextObjectDescription"));
        public virtual string ContextObjectDescription
        {
            get { return GetProperty<string>(propertyInfoContextObjectDescription); }
            set { this.ThreadSafeSetProperty(propertyInfoContextObjectDescription, value); }
        }
        protected static PropertyInfo<decimal?> propertyInfoFirmID = RegisterProperty<decimal?>(typeof(BasePrimitiveDocument), new PropertyInfo<decimal?>("FirmID"));
        public decimal? FirmID
        {
            get { return GetProperty(propertyInfoFirmID); }
            protected set { this.ThreadSafeSetProperty(propertyInfoFirmID, value); }
        }
        protected static PropertyInfo<string> propertyInfoFirmName = RegisterProperty<string>(typeof(BasePrimitiveDocument), new PropertyInfo<string>("FirmName"));
        public string FirmName
        {
            get { return GetProperty<string>(propertyInfoFirmName); }
            protected set { this.ThreadSafeSetProperty(propertyInfoFirmName, value); }
        }
        protected static PropertyInfo<string> propertyInfoFirmFullName = RegisterProperty<string>(typeof(BasePrimitiveDocument), new PropertyInfo<string>("FirmFullName"));
        public string FirmFullName
        {
            get { return GetProperty<string>(propertyInfoFirmFullName); }
            protected set { this.ThreadSafeSetProperty(propertyInfoFirmFullName, value); }
        }
        protected static PropertyInfo<string> propertyInfoFirmTaxID = RegisterProperty<string>(typeof(BasePrimitiveDocument), new PropertyInfo<string>("FirmTaxID"));
        public string FirmTaxID
        {
            get { return GetProperty<string>(propertyInfoFirmTaxID); }
            protected set { this.ThreadSafeSetProperty(propertyInfoFirmTaxID, value); }
        }
        protected static PropertyInfo<string> propertyInfoFirmNationalBusinessRegistryNumber = RegisterProperty<string>(typeof(BasePrimitiveDocument), new PropertyInfo<string>("FirmNationalBusinessRegistryNumber"));
        public string FirmNationalBusinessRegistryNumber
        {
            get { return GetProperty(propertyInfoFirmNationalBusinessRegistryNumber); }
            protected set { this.ThreadSafeSetProperty(propertyInfoFirmNationalBusinessRegistryNumber, value); }
        }
        protected static PropertyInfo<bool?> propertyInfoContextObjectEFactureAggregation = RegisterProperty<bool?>(typeof(BasePrimitiveDocument), new PropertyInfo<bool?>("ContextObjectEFactureAggregation"));
        public bool? ContextObjectEFactureAggregation
        {
            get { return GetProperty<bool?>(propertyInfoContextObjectEFactureAggregation); }
            set { this.ThreadSafeSetProperty(propertyInfoContextObjectEFactureAggregation, value); }
        }
        protected static PropertyInfo<int?> propertyInfoContextObjectsCount = RegisterProperty<int?>(typeof(BasePrimitiveDocument), new PropertyInfo<int?>("ContextObjectsCount"));
        public int? ContextObjectsCount
        {
            get { return GetProperty<int?>(propertyInfoContextObjectsCount); }
            protected set { this.ThreadSafeSetProperty(propertyInfoContextObjectsCount, value); }
        }

        #endregion

        #endregion

        #region Properities - fields that are NOT persisted

        /// <summary>
        /// A null ID is passed straight to the filter's lookup, so whatever the filter returns for
        /// null becomes `PrimitiveDocumentKind`. The only check here is that the filter exists.
        /// </summary>
        protected void EnsurePrimitiveDocumentKind(EnumPrimitiveDocumentKind? primitiveDocumentKindID)
        {
            if (this.PrimitiveFilter == null) throw new ApplicationException("EnsureBinaryDataKind: PrimitiveFilter == null");
            this.PrimitiveDocumentKind = PrimitiveFilter.GetPrimitiveDocumentKindByPrimitiveDocumentKindID(primitiveDocumentKindID);
        }

        /// <summary>
        /// Checks the chain from the filter down to the `DictionariesHolder` one step at a time,
        /// outermost first, so the exception names the first missing link. The kind and its image
        /// are then fetched separately for the same ID.
        /// </summary>
        protected void EnsureBinaryDataKind(EnumBinaryDataKind? binaryDataKindID)
        {
            if (this.PrimitiveFilter == null) throw new ApplicationException("EnsureBinaryDataKind: PrimitiveFilter == null");
            if (this.PrimitiveFilter.ParentMainState == null) throw new ApplicationException("EnsureBinaryDataKind: PrimitiveFilter.ParentMainState == null");
            if (this.PrimitiveFilter.ParentMainState.DictionariesHolder == null) throw new ApplicationException("EnsureBinaryDataKind: PrimitiveFilter.ParentMainState.DictionariesHolder == null");
            this.BinaryDataKind = PrimitiveFilter.ParentMainState.DictionariesHolder.GetBinaryDataKindByBinaryDataKindID(binaryDataKindID);
            this.BinaryDataKindImage = PrimitiveFilter.ParentMainState.DictionariesHolder.GetImageByBinaryDataKindID(binaryDataKindID);
        }

        /// <summary>
        /// Read once when the type is initialized. Later changes to
        /// `AdvancedOption.UseWindowsFormsFileDialogs` are not seen by
        /// `WriteFileContentBinaryData`.
        /// </summary>
        private static readonly bool UseWindowsForms = PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.ApplicationLaunching.AdvancedOption.UseWindowsFormsFileDialogs;

        #endregion

        #region BasePrimitiveFilter

        /// <summary>
        /// Set only by the constructor through the private setter.
        /// </summary>
        [NonSerialized]
        BasePrimitiveFilter primitiveFilter;

        #region PrimitiveFilter

        protected BasePrimitiveFilter PrimitiveFilter
        {
            get { return this.primitiveFilter; }
            private set { this.primitiveFilter = value; }
        }

        #region ControlForBindingListChangedEvent

        /// <summary>
        /// Dereferences the filter without a null check. It is assigned to `ISynchronizeInvoke`
        /// without a cast, so `ICombinedProgressViewFactoryEx` must derive from that interface.
        /// </summary>
        protected ICombinedProgressViewFactoryEx ControlForBindingListChangedEvent
        {
            get { return this.PrimitiveFilter.ControlForBindingListChangedEvent; }
        }

        #endregion

        #endregion

        #endregion

        #region abstract

        public abstract bool DeleteDocument(bool deletePermanently);

        /// <summary>
        /// Each value argument follows a flag for the same field: document name, e-facture image
        /// and description.
        /// </summary>
        public abstract bool ModifyPrimitiveDocumentProperty(bool modifyDocumentName, string documentName, bool modyfiyEFactureImage, bool eFactureImage, bool modyfiyDescription, string description);

        /// <summary>
        /// If the subclass returns null, `GetFileContentBinaryData` returns null instead of
        /// throwing.
        /// </summary>
        internal abstract BinaryDataHolder GetFileContentDataHolder();

        #endregion

        #region ctor

        /// <summary>
        /// The filter is mandatory because the setters and lookups reach it; a null argument throws
        /// `ArgumentNullException`.
        /// </summary>
        public BasePrimitiveDocument(BasePrimitiveFilter primitiveFilter)
        {
            if (primitiveFilter == null) throw new ArgumentNullException("Argument primitiveFilter jest wymagany.");
            this.PrimitiveFilter = primitiveFilter;
        }

        #endregion

        #region Methods

        /// <summary>
        /// UI controls bound to this object must receive property-changed events on their own
        /// thread. When an invoker exists and the caller is on a different thread, `Invoke` runs
        /// `SetProperty` there and blocks until it finishes. Otherwise, including when there is no
        /// invoker, the value is set directly on the current thread.
        /// </summary>
        protected void ThreadSafeSetProperty(Csla.Core.IPropertyInfo propertyInfo, object newValue)
        {
            ISynchronizeInvoke invoker = this.ControlForBindingListChangedEvent;
            if (invoker != null && invoker.InvokeRequired)
            {
                invoker.Invoke(new Action(() => { this.SetProperty(propertyInfo, newValue); }), null);
            }
            else
            {
                base.SetProperty(propertyInfo, newValue);
            }
        }

        #region WriteFileContentBinaryData

        /// <summary>
        /// Returns the holder's unchanged bytes, or null when the subclass has no holder.
        /// </summary>
        public byte[] GetFileContentBinaryData()
        {
            var dataHolder = GetFileContentDataHolder();
            return dataHolder == null ? null : dataHolder.GetUnchangedBinaryData();
        }

        /// <summary>
        /// Builds the save-dialog filter string from the current `BinaryDataKind` through
        /// `BaseBinaryDataKind`.
        /// </summary>
        protected string GetSaveFileDialogFilter()
        {
            return BaseBinaryDataKind.GetFileDialogFilterEx(this.BinaryDataKind);
        }

        /// <summary>
        /// Passes the kind, `FileName`, the guid string and `addGuid` to the DB helper, which
        /// builds the name.
        /// </summary>
        public string GetFileNameForWrite(bool addGuid)
        {
            return PrimitiveDocumentDbHelper.GetFileNameForWrite(this.BinaryDataKind, this.FileName, this.PrimitiveDocumentGuid, addGuid);
        }

        /// <summary>
        /// Arguments are evaluated left to right before `SaveFile` is called. So the file bytes are
        /// loaded, and the file name without the guid is built, before any dialog appears. The
        /// string that `SaveFile` returns is returned unchanged. The call goes through
        /// `ParentMainState` and `ViewsFactoryInstance` without null checks.
        /// </summary>
        public string WriteFileContentBinaryData()
        {
            return this.PrimitiveFilter.ParentMainState.ViewsFactoryInstance.FileDialogHelperInstance.SaveFile(UseWindowsForms, this.GetFileContentBinaryData(), this.GetFileNameForWrite(false), this.GetSaveFileDialogFilter());
        }

        #endregion

        #region GetFileContentEncodedString

        public bool CanTryGetFileContentEncodedString(ref bool formatXml)
        {
            // `formatXml` is passed by reference, so the helper can change the caller's value.
            return BaseBinaryDataKind.CanTryGetFileContentEncodedString(this.BinaryDataKind, ref formatXml);
        }

        public string GetFileContentEncodedString(ref bool formatXml, ref Encoding encoding)
        {
            // Passes the `GetFileContentBinaryData` method itself rather than its bytes, so the
            // helper decides whether and when to load the content. The caller's `formatXml` and
            // `encoding` can come back changed.
            return BaseBinaryDataKind.GetFileContentEncodedString(this.BinaryDataKind, ref formatXml, this.GetFileContentBinaryData, ref encoding);
        }

        #endregion

        #region GetXmlBody, GetHtmlBody, GetKodFormularza, GetWariantFormularza

        public string GetXmlBody(ref bool formatXml, out string fileContentEncodedString)
        {
            // Same delegate pattern as `GetFileContentEncodedString`. The decoded text is also
            // returned through `fileContentEncodedString`.
            return BaseBinaryDataKind.GetXmlBody(this.BinaryDataKind, ref formatXml, this.GetFileContentBinaryData, out fileContentEncodedString);
        }

        /// <summary>
        /// Takes the XSLT as markup text, not as a path. A null or empty transform returns null
        /// without touching `MetrykaDokumentu`. Otherwise a null `MetrykaDokumentu` makes the
        /// `StringReader` constructor throw `ArgumentNullException`.
        /// </summary>
        public string GetHtmlBody(string htmlTransform)
        {
            string htmlBody = null;
            if (!string.IsNullOrEmpty(htmlTransform))
            {
                StringBuilder stringBuilder = new StringBuilder();
                // `ConformanceLevel.Auto` on both reader and writer lets either side be a whole
                // document or a fragment.
                XmlReaderSettings xmlReaderSettings = new XmlReaderSettings() { ConformanceLevel = ConformanceLevel.Auto };
                XmlWriterSettings xmlWriterSettings = new XmlWriterSettings() { ConformanceLevel = ConformanceLevel.Auto };
                using (XmlReader xmlReader = XmlReader.Create(new StringReader(MetrykaDokumentu), xmlReaderSettings))
                using (XmlWriter xmlWriter = XmlWriter.Create(stringBuilder, xmlWriterSettings))
                {
                    // Html filter:

                    XslCompiledTransform transform = new XslCompiledTransform();
                    // The stylesheet is compiled anew on every call; no compiled transform is kept
                    // between calls.
                    transform.Load(XmlReader.Create(new StringReader(htmlTransform)));
                    transform.Transform(xmlReader, xmlWriter);
                    transform = null;
                    // Drops the transform reference and forces a full garbage collection inside
                    // the using block, so every call pays for one collection.
                    GC.Collect();
                }
                // Read after the using block, because disposing the writer flushes its buffered
                // output into the `StringBuilder`. Reading earlier could return partial HTML.
                htmlBody = stringBuilder.ToString();
            }
            return htmlBody;
        }
        /// <summary>
        /// `XmlResolver` is set to null so external DTDs and entities are not fetched.
        /// `local-name()` ignores namespaces, so `KodFormularza` under a `Naglowek` element at any
        /// depth matches whatever prefix it has, and the first match wins. If no such node exists,
        /// `SelectSingleNode` returns null and reading `InnerText` throws `NullReferenceException`.
        /// Malformed XML makes `LoadXml` throw `XmlException`.
        /// </summary>
        public string GetKodFormularza()
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(this.MetrykaDokumentu);
            return doc.SelectSingleNode("//*[local-name() = 'Naglowek']/*[local-name() = 'KodFormularza']").InnerText;
        }

        /// <summary>
        /// Same lookup as `GetKodFormularza`, but for `WariantFormularza`. The text is parsed as an
        /// integer: " 2 " gives 2 because surrounding whitespace is allowed, while an empty element
        /// or "2a" throws `FormatException`.
        /// </summary>
        public int GetWariantFormularza()
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(this.MetrykaDokumentu);
            return Convert.ToInt32(doc.SelectSingleNode("//*[local-name() = 'Naglowek']/*[local-name() = 'WariantFormularza']").InnerText);
        }

        #endregion

        #endregion

    }

    /// <summary>
    /// A `BindingList` of documents for a single kind. It has no filter field of its own;
    /// everything filter-related comes from the related kind.
    /// </summary>
    [Serializable]
    public abstract class BasePrimitiveDocumentsList : BindingList<BasePrimitiveDocument>
    {
        #region Properities

        #region PrimitiveDocumentKind...

        /// <summary>
        /// Set once by the constructor through the private setter, and never null after
        /// construction.
        /// </summary>
        BasePrimitiveDocumentKind relatedPrimitiveDocumentKind;
        /// <summary>
        /// BasePrimitiveDocumentKind - do którego należy dana lista (PrimitiveDocumentKindsList) dokumentów pierwotnych.
        /// </summary>
        protected BasePrimitiveDocumentKind RelatedPrimitiveDocumentKind
        {
            get { return this.relatedPrimitiveDocumentKind; }
            private set { this.relatedPrimitiveDocumentKind = value; }
        }

        #endregion

        #region PrimitiveFilter

        /// <summary>
        /// Looked up through the related kind on every access, so it follows whatever filter that
        /// kind currently holds.
        /// </summary>
        protected BasePrimitiveFilter PrimitiveFilter
        {
            get { return RelatedPrimitiveDocumentKind.PrimitiveFilter; }
        }

        #region ControlForBindingListChangedEvent

        protected ICombinedProgressViewFactoryEx ControlForBindingListChangedEvent
        {
            get { return this.PrimitiveFilter.ControlForBindingListChangedEvent; }
        }

        #endregion

        #endregion

        /// <summary>
        /// False until a subclass sets it.
        /// </summary>
        bool detailsObservation = false;
        public bool DetailsObservation
        {
            get { return this.detailsObservation; }
            protected set { this.detailsObservation = value; }
        }

        #endregion

        #region Constructor

        protected object thisSyncLockObject = new object();
        protected BasePrimitiveDocumentsList(BasePrimitiveDocumentKind relatedPrimitiveDocumentKind)
        {
            if (relatedPrimitiveDocumentKind == null) throw new ArgumentNullException("Argument relatedPrimitiveDocumentKind jest wymagany.");
            RelatedPrimitiveDocumentKind = relatedPrimitiveDocumentKind;
        }

        #endregion

        #region Methods

        #region abstract

        /// <summary>
        /// Subclasses load the supplied rows into the list. The two flags control list-changed
        /// events during the load and the final reset notification.
        /// </summary>
        protected abstract void DataPortal_Fetch(bool raiseListChangedEvents, List<DataRow> kindDataRows, bool callListChangedResetHandler);
        #endregion

        #region virtual

        /// <summary>
        /// Odświeża zawartość rodzajów podrzędnych, a następnie pobiera wiersze danych własnego rodzaju.
        /// </summary>
        public virtual void EnsureRefresh(Dictionary<EnumPrimitiveDocumentKind, List<DataRow>> prefilteredDataSource, bool callListChangedResetHandler)
        {
            // Children get `false` and this same flag in the second and third positions. This
            // list's own fetch then gets `false` for raising events and the original reset flag.
            // The children are all refreshed before this kind's own rows are fetched.
            bool raiseListChangedEvents = callListChangedResetHandler;

                foreach (var childPrimitiveDocumentKind in this.RelatedPrimitiveDocumentKind.ChildrenKindsList)
                {
                    childPrimitiveDocumentKind.EnsureRefreshKindContent(prefilteredDataSource, false, raiseListChangedEvents);
                }
            // Picks this kind's rows out of the prefiltered dictionary by the related kind's ID.
            var dataRows = this.PrimitiveFilter.GetKindDataRows(prefilteredDataSource, this.RelatedPrimitiveDocumentKind.PrimitiveDocumentKindID);
            DataPortal_Fetch(false, dataRows, callListChangedResetHandler);
        }

        #region AddDocument, RemoveDocument

        /// <summary>
        /// Re-invokes itself through the invoker, so `Add`, and the `ListChanged` event it raises,
        /// run on the UI thread. On that thread `InvokeRequired` is false and the second call adds
        /// directly. The argument array matches the single parameter of
        /// `Action&lt;BasePrimitiveDocument&gt;`.
        /// </summary>
        public virtual void AddDocument(BasePrimitiveDocument document)
        {
            ISynchronizeInvoke invoker = this.ControlForBindingListChangedEvent;
            if (invoker != null && invoker.InvokeRequired)
            {
                invoker.Invoke(new Action<BasePrimitiveDocument>(this.AddDocument), new object[] { document });
            }
            else
            {
                this.Add(document);
            }
        }
        /// <summary>
        /// Marshalled like `AddDocument`. After removing the document, it tells the filter to drop
        /// it from its binding list for the current kind, and both steps run on the invoker's
        /// thread. A document not in the list is removed silently by `Remove`, but the filter is
        /// still notified.
        /// </summary>
        public virtual void RemoveDocument(BasePrimitiveDocument document)
        {
            ISynchronizeInvoke invoker = this.ControlForBindingListChangedEvent;
            if (invoker != null && invoker.InvokeRequired)
            {
                invoker.Invoke(new Action<BasePrimitiveDocument>(this.RemoveDocument), new object[] { document });
            }
            else
            {
                this.Remove(document);
                this.PrimitiveFilter.EnsureRemoveDocumentFromCurrentKindDocumentsListForBinding(document);
            }
        }

        #endregion

        #region ClearItems

        protected override void ClearItems()
        {
            base.ClearItems();
        }

        #endregion

        #region CallListChangedResetHandler

        /// <summary>
        /// `ResetBindings` raises a `ListChanged` Reset, so bound controls reread the whole list.
        /// It is marshalled onto the invoker's thread the same way as add and remove.
        /// </summary>
        public void CallListChangedResetHandler()
        {
            ISynchronizeInvoke invoker = this.ControlForBindingListChangedEvent;
            if (invoker != null && invoker.InvokeRequired)
            {
                invoker.Invoke(new Action(() => { this.CallListChangedResetHandler(); }), null);
            }
            else
            {
                this.ResetBindings();
            }
        }

        #endregion

        #endregion

        #endregion
    }
}
