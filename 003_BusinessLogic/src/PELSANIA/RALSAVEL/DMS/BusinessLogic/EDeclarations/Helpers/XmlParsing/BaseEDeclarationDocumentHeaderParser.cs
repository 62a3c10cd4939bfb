/*
 * Header fields of an e-declaration XML document are read through an EDeclarationDocumentXmlParser
 * that wraps the given navigator. Subject data and the form code come from that parser. Year,
 * period, quarter, month and the correction flag come from XPath queries on the Naglowek children,
 * matched by local name. The signature type is found by probing for an AuthorizationData root
 * element and for a Signature element. The AuthorizationData object is built on the first call and
 * cached. Subclasses override the period getters when a form states its period differently.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using System.Xml.XPath;

using PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Enumerators;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Helpers.XmlSigning;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Helpers.XmlParsing
{
	public abstract class BaseEDeclarationDocumentHeaderParser : IEDeclarationDocumentHeaderParser, IDisposable
	{
		protected EDeclarationDocumentXmlParser XmlParser { get; private set; }

		public BaseEDeclarationDocumentHeaderParser(XmlStringNavigator xmlStringNavigator)
		{
			XmlParser = new EDeclarationDocumentXmlParser(xmlStringNavigator);
		}

		#region IDisposable
		/// <summary>
		/// Dispose(false) releases nothing, so the wrapped parser is released only by an explicit
		/// Dispose call.
		/// </summary>
		~BaseEDeclarationDocumentHeaderParser()
		{
			Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// After disposal XmlParser is null, so no getter may be called on a disposed instance.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(XmlParser != null)
				{
					XmlParser.Dispose(); XmlParser = null;
				}
			}
		}
		#endregion

		public virtual IEDeclarationDocumentHeader GetEDeclarationDocumentHeader()
		{
			return EDeclarationDocumentHeader.Create(this);
		}

		public virtual string GetEDeclarationFormCode()
		{
			return XmlParser.GetEDeclarationFormCode();
		}

		/// <summary>
		/// The flag picks the subject: true reads subject 1 and false reads subject 2, here and in
		/// the other subject getters.
		/// </summary>
		public virtual string GetSubject1Name()
		{
			return XmlParser.GetSubjectName(true);
		}

		public virtual string GetSubject1Role()
		{
			return XmlParser.GetSubjectRole(true);
		}

		public virtual string GetSubject1TaxID()
		{
			return XmlParser.GetSubjectTaxID(true);
		}

		public virtual string GetSubject2Name()
		{
			return XmlParser.GetSubjectName(false);
		}

		public virtual string GetSubject2Role()
		{
			return XmlParser.GetSubjectRole(false);
		}

		public virtual string GetSubject2TaxID()
		{
			return XmlParser.GetSubjectTaxID(false);
		}

		public virtual int? GetYear()
		{
			// local-name() matches elements whatever their namespace. A missing Rok gives null,
			// while a present but non-integer value makes ValueAsInt throw.
			XPathNavigator navigator = XmlParser.DocumentPathNavigator.SelectSingleNode("//*[local-name() = 'Naglowek']/*[local-name() = 'Rok']");
			if(navigator != null) return navigator.ValueAsInt;
			return null;
		}

		public virtual DateTime? GetPeriodFrom()
		{
			XPathNavigator navigator = XmlParser.DocumentPathNavigator.SelectSingleNode("//*[local-name() = 'Naglowek']/*[local-name() = 'OkresOd']");
			if(navigator != null) return navigator.ValueAsDateTime;
			return null;
		}

		public virtual DateTime? GetPeriodTo()
		{
			XPathNavigator navigator = XmlParser.DocumentPathNavigator.SelectSingleNode("//*[local-name() = 'Naglowek']/*[local-name() = 'OkresDo']");
			if(navigator != null) return navigator.ValueAsDateTime;
			return null;
		}

		/// <summary>
		/// A missing CelZlozenia leaves the empty string in place, which compares unequal, so only
		/// the exact text "2" counts as a correction. For example, " 2" or "02" give false.
		/// </summary>
		public virtual bool GetIsCorrection()
		{
			String sIsCorrection = String.Empty;
			XPathNavigator navigator = XmlParser.DocumentPathNavigator.SelectSingleNode("//*[local-name() = 'Naglowek']/*[local-name() = 'CelZlozenia']");
			if(navigator != null)
			{
				sIsCorrection = navigator.Value;
			}
			return "2".Equals(sIsCorrection);
		}

		public virtual int? PobierzKwartal()
		{
			XPathNavigator navigator = XmlParser.DocumentPathNavigator.SelectSingleNode("//*[local-name() = 'Naglowek']/*[local-name() = 'Kwartal']");
			if(navigator != null) return navigator.ValueAsInt;
			return null;
		}

		public virtual int? PobierzMiesiac()
		{
			XPathNavigator navigator = XmlParser.DocumentPathNavigator.SelectSingleNode("//*[local-name() = 'Naglowek']/*[local-name() = 'Miesiac']");
			if(navigator != null) return navigator.ValueAsInt;
			return null;
		}

		public virtual EnumEDeclarationSignatureType GetSignatureType()
		{
			EnumEDeclarationSignatureType outResult = EnumEDeclarationSignatureType.None;

			// The element to look for is taken from the XmlRoot attribute on AuthorizationData. If
			// the type has no such attribute, that probe is skipped.
			XmlRootAttribute authorizationDataRootAttrExc = typeof(AuthorizationData).GetCustomAttributes(
				typeof(XmlRootAttribute), false).FirstOrDefault() as XmlRootAttribute;
			if(authorizationDataRootAttrExc != null)
			{
				XPathNavigator navAuthorizationDataExc = XmlParser.DocumentPathNavigator.SelectSingleNode(
					String.Format("//*[local-name() = '{0}']", authorizationDataRootAttrExc.ElementName));
				if (navAuthorizationDataExc != null) outResult = EnumEDeclarationSignatureType.AuthorizationData;
			}

			// This probe runs after the first one, so a document holding both elements reports
			// QualifiedCertificate.
			XPathNavigator navAuthorizationDataComm = XmlParser.DocumentPathNavigator.SelectSingleNode(
				String.Format("//*[local-name() = '{0}']", "Signature"));
			if(navAuthorizationDataComm != null) outResult = EnumEDeclarationSignatureType.QualifiedCertificate;

			return outResult;
		}

		/// <summary>
		/// This cache is filled once by GetAuthorizationData and is never cleared, so later
		/// document changes are not reflected.
		/// </summary>
		private AuthorizationData authorizationData = null;

		public virtual AuthorizationData GetAuthorizationData()
		{
			if(authorizationData == null)
			{
				authorizationData = new AuthorizationData();

				// Each query searches every descendant of any Podmiot1 element, so the first
				// matching element in document order wins.
				XPathNavigator nameNav = XmlParser.DocumentPathNavigator.SelectSingleNode(
					String.Format("//*[local-name() ='{0}']{1}", "Podmiot1", "//*[local-name()='ImiePierwsze']"));
				authorizationData.FirstName = nameNav != null ? nameNav.Value : "";

				XPathNavigator lastNameNav = XmlParser.DocumentPathNavigator.SelectSingleNode(
					String.Format("//*[local-name() ='{0}']{1}", "Podmiot1", "//*[local-name()='Nazwisko']"));
				authorizationData.LastName = lastNameNav != null ? lastNameNav.Value : "";

				XPathNavigator birthDateNav = XmlParser.DocumentPathNavigator.SelectSingleNode(
					String.Format("//*[local-name() ='{0}']{1}", "Podmiot1", "//*[local-name()='DataUrodzenia']"));
				// Convert.ToDateTime parses using the current culture. When the element is absent,
				// BirthDate keeps its default value.
				authorizationData.BirthDate = birthDateNav != null ? Convert.ToDateTime(birthDateNav.Value) : authorizationData.BirthDate;

				XPathNavigator taxIdentTypeNav = XmlParser.DocumentPathNavigator.SelectSingleNode(
					String.Format("//*[local-name()='{0}']{1}", "Podmiot1", "//*[local-name()='NIP']"));
				// The presence of a NIP element selects NIP, and anything else is taken as PESEL.
				authorizationData.TaxIdentType = taxIdentTypeNav != null
					? TaxIdentificationType.NIP : TaxIdentificationType.PESEL;

				// The number comes from whichever NIP or PESEL element appears first under
				// Podmiot1.
				XPathNavigator tax_idNav = XmlParser.DocumentPathNavigator.SelectSingleNode(
					String.Format("//*[local-name()='{0}']{1}", "Podmiot1", "//*[(local-name()='NIP' or local-name()='PESEL')]"));
				authorizationData.Number = tax_idNav.Value;
			}

			return authorizationData;
		}
	}
}
