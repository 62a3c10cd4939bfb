/*
 * Opens dialogs to pick a certificate and to fill in authorization data, all through a single
 * shared instance that is created lazily by a nested holder class.
 */
using System;

using PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Helpers.XmlSigning;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Forms;


namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Helpers.XmlSigning
{
    /// <summary>
    /// Jest to singleton, ponieważ wybór certyfikatu jest autonomiczny dla jednej maszyny.
    /// </summary>
    public class CertificateSelector : ICertificateSelector
    {
        #region Properties

        public static CertificateSelector Instance
        {
            get { return CertificateSelectorSingletonChild.ParentSingletonInstance; }
        }

        #endregion

        #region Constructors & Singleton

        private CertificateSelector() { }


        /// <summary>
        /// The instance is made by this nested type's static initializer, which the runtime runs
        /// once, so every caller gets the same object.
        /// </summary>
        class CertificateSelectorSingletonChild
        {
            private CertificateSelectorSingletonChild() { }

            internal static readonly CertificateSelector ParentSingletonInstance =
                new CertificateSelector();
        }

        #endregion

        #region Public methods

        public SBX509.TElX509Certificate SelectCertificate()
        {
            SBX509.TElX509Certificate result = null;
            SelWinCertForm winCertForm = new SelWinCertForm();
            // Cancelling returns null without an error, while confirming without a certificate
            // throws.
            var dialogResult = winCertForm.ShowDialog();
            if (dialogResult == System.Windows.Forms.DialogResult.OK)
            {
                result = winCertForm.State.Certificate;
                if (result == null)
                {
                    throw new ApplicationException("Wystąpił problem z wybraniem certyfikatu.");
                }
            }

            return result;
        }

        public AuthorizationData FillAuthorizationData(AuthorizationData data)
        {
            // A null argument is replaced by a new AuthorizationData; the form is disposed, and
            // null is returned unless the user confirms.
            using (AuthorizationDataForm form = new AuthorizationDataForm(data ?? new AuthorizationData()))
            {
                return form.ShowDialog() == System.Windows.Forms.DialogResult.OK ? form.Data : null;
            }
        }

        #endregion
    }
}
