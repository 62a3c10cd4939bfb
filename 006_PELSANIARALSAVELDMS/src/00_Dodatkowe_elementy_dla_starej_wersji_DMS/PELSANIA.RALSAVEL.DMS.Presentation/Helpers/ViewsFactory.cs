using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.Helpers;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common.Filtering;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.Helpers.ProgressHandling;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Extensions.Helpers;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Helpers.XmlSigning;
using SBX509;
using DevExpress.Data.ProcessingModes;
using DevExpress.XtraEditors;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Settings;

namespace PELSANIA.RALSAVEL.DMS.Presentation.Helpers
{
	public class ViewsFactory : SimpleSyncObject, IViewsFactory, ICertificateSelector, ICombinedProgressViewFactoryEx
	{
		#region CLASS CONSTRUCTION AND DESTRUCTION CODE
		/// <summary>
		/// THE SINGLETON INSTANCE.  ALL SINGLETON FIELDS ARE USUALLY PREFIXED WITH "instance".   
		/// THIS FIELD IS USUALLY THE ONLY ONE YOU WILL SEE.   
		/// </summary>
		private static volatile ViewsFactory instance = null;

		/// <summary>
		/// OBJECT USED AS A SYNC LOCK FOR CLASS-LEVEL MEMBERS.  ONLY USED BY VALUE TYPE SINGLETONS.   
		/// </summary>
		private static object syncLockObject = new object();

		/// <summary>
		/// THE PUBLIC INSTANTIATOR METHOD FOR THIS SINGLETON CLASS.   
		/// USUALLY STAYS THE SAME ACROSS ALL SINGLETONS.  
		/// </summary>
		public static ViewsFactory Instance
		{
			get
			{
				ViewsFactory returnValue = null;

				//OPTIONAL LOCK IF YOU ARE USING VALUE TYPE SINGLETONS   
				lock (syncLockObject)
				{
					if (instance == null)
					{
						instance = new ViewsFactory();
					}

					returnValue = instance;
				}

				return returnValue;
			}
		}

		public static void DisposeInstance()
		{
			ViewsFactory returnValue = null;

			//OPTIONAL LOCK IF YOU ARE USING VALUE TYPE SINGLETONS   
			lock (syncLockObject)
			{
				returnValue = instance;

				//SET THE INSTANCE TO NULL FOR THIS CLASS ANCESTOR TYPE
                if (returnValue != null)
                {
                    instance = null;
                }
			}

            if (returnValue != null)
            {
                returnValue.Dispose();
                returnValue = null;
            }
		}

        private readonly Object containerFormsLockObject = new Object();
        private Dictionary<String, Form> containerFormsByTextDictionary = new Dictionary<String, Form>(StringComparer.InvariantCultureIgnoreCase);
		/// <summary>
		/// CLIENTS CANNOT CALL THIS CONSTRUCTOR OTHER THAN ANCESTORS.  
		///<br/><br/>
		/// ***WARNING*** DO NOT REFERENCE OTHER VALUE TYPE SINGLETONS IN CONSTRUCTOR   
		/// SINCE THEY MIGHT SET INSTANCE TO NULL UPON CONSTRUCTION (MUTUAL RECURSION)  
		/// AND YOUR INSTANCE WON'T BE SET ON RETURN.  
		/// SET THOSE FIELDS IN THE PUBLIC INSTANCE PROPERTY INSTEAD.  
		/// THIS ONLY HAPPENS WITH GENERATED SINGLETONS OR CUSTOMIZED ONES  
		/// WHERE SOME OF THE FIELDS ARE OTHER STATIC SINGLETONS.  
		/// </summary>
        private ViewsFactory()
		{
		    try
		    {
		        UIHelper.InitalizeUIAfterApplicationLaunchForCurrentThread(false);
		    }
		    catch (Exception ex)
		    {
		        LogEx.Instance.LogError(null, @"DEBUGGING Win32Test - Inicjator typów zgłosił wyjątek dla typu 'ViewsFactorySingletonChild'. {0}", ex);
		    }
		}

		#endregion

        #region Implementacja interfejsu IDisposable
        ~ViewsFactory()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.containerFormsByTextDictionary != null)
                {
                    Form tmpValue = null;
                    lock (this.containerFormsLockObject)
                    {
                        if (this.containerFormsByTextDictionary != null)
                        {
                            while (this.containerFormsByTextDictionary.Any())
                            {
                                var entry = this.containerFormsByTextDictionary.First();
                                tmpValue = entry.Value;
                                this.containerFormsByTextDictionary.Remove(entry.Key);

                                if (tmpValue != null)
                                {
                                    tmpValue.FormClosing -= new FormClosingEventHandler(containerForm_FormClosing);
                                    tmpValue.FormClosed -= new FormClosedEventHandler(containerForm_FormClosed);
                                    tmpValue.Dispose();
                                    tmpValue = null;
                                }
                            }
                            this.containerFormsByTextDictionary = null;
                        }
                    }
                }
            }
        }
        #endregion

        #region Implementacja interfejsu IViewsFactory
        public ILogEx LogExInstance { get { return LogEx.Instance; } }

        public IViewsFactory ViewsFactoryInstance { get { return this; } }

        public IFileDialogHelper FileDialogHelperInstance { get { return FileDialogHelper.Instance; } }

		public DialogResult ShowMessage(
			string messageText
			, string messageCaption
			, MessageBoxButtons buttons
			, MessageBoxIcon icon)
        {
            DialogResult dialogResult = DialogResult.None;
            
            try
            {
                messageCaption = GetWindowCaption(messageCaption);
            }
            catch { }

            try
            {
                dialogResult = XtraMessageBox.Show(messageText, messageCaption, buttons, icon);
            }
            catch
            {
                try
                {
                    dialogResult = MessageBox.Show(messageText, messageCaption, buttons, icon); 
                }
                catch { }
            }

            return dialogResult;
        }

		public Form CreateDataAccessImportDocumentsPreview(IBaseEDeclarationDocumentFoldersHolder foldersHolder)
		{
			return this.CreateMainForm(MainFormMode.DataAccessImportDocumentsPreview, foldersHolder);
		}

		public Form CreateMainForm(MainFormMode formMode, IBaseEDeclarationDocumentFoldersHolder foldersHolder)
		{
			return new Forms.MainForm(formMode, foldersHolder as BaseEDeclarationDocumentFoldersHolder);
		}

        public string GetWindowCaption(string windowCaption)
        {
		    return Strings.Join(" - ", new[] { AssemblyHelper.DefaultTitle, windowCaption });
        }

		public void ShowMdiChildFormInContainerForm(Form mdiChildForm, string containerFormText, Boolean showDialog)
        {
			Form containerForm = GetContainerForm(containerFormText, showDialog);
            try
            {
                mdiChildForm.MdiParent = containerForm;
                mdiChildForm.Show();
                mdiChildForm.FormClosed += new FormClosedEventHandler(mdiChildForm_FormClosed);

                if (!containerForm.Visible)
                {
                    if (showDialog)
                    {
                        containerForm.ShowDialog();
                    }
                    else
                    {
                        containerForm.Show();    
                    }
                }
            }
            finally
            {
                if (showDialog)
                {
                    containerForm.Dispose();    
                }
            }
        }

        private void mdiChildForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            var childForm = sender as Form;
            try
            {
                childForm.FormClosed -= new FormClosedEventHandler(mdiChildForm_FormClosed);
            }
            finally
            {
                childForm.Dispose();
            }
        }

        public Form GetContainerForm(string containerFormText, Boolean showDialog)
        {
            containerFormText = GetWindowCaption((containerFormText ?? String.Empty).Trim());

            Form containerForm = null;

            if (showDialog)
            {
                containerForm = this.GetContainerFormEx(containerFormText, showDialog);
            }
            else
            {
                lock (this.containerFormsLockObject)
                {
                    if (this.containerFormsByTextDictionary.ContainsKey(containerFormText))
                    {
                        containerForm = this.containerFormsByTextDictionary[containerFormText];
                    }
                    else
                    {
                        containerForm = this.GetContainerFormEx(containerFormText, showDialog);
                    }
                }
            }

            return containerForm;
		}

        private Form GetContainerFormEx(string containerFormText, Boolean showDialog)
        {
            Form containerForm = new Forms.RibbonContainerForm();
            containerForm.Text = containerFormText;

            if (!showDialog)
            {
                containerForm.FormClosing += new FormClosingEventHandler(containerForm_FormClosing);
                containerForm.FormClosed += new FormClosedEventHandler(containerForm_FormClosed);

                this.containerFormsByTextDictionary.Add(containerFormText, containerForm);
            }

            return containerForm;
        }

        private void containerForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            lock (this.containerFormsLockObject)
            {
                Form containerForm = sender as Form;
                if (containerForm != null)
                {
                    if (containerForm.Modal)
                    {
                        if (e.Cancel)
                        {
                            e.Cancel = false;
                        }
                    }
                    else
                    {
                        if (!e.Cancel)
                        {
                            e.Cancel = true;
                        }

                        if (containerForm.Visible)
                        {
                            containerForm.Hide();
                        }
                    }
                }
            }
        }

        private void containerForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            Form containerForm = sender as Form;
            if (containerForm != null)
            {
                containerForm.FormClosing -= new FormClosingEventHandler(containerForm_FormClosing);
                containerForm.FormClosed -= new FormClosedEventHandler(containerForm_FormClosed);

                String containerFormText = containerForm.Text;

                if (this.containerFormsByTextDictionary.ContainsKey(containerFormText))
                {
                    this.containerFormsByTextDictionary.Remove(containerFormText);
                }
                containerForm.Dispose();
            }
        }
        #endregion

        #region Implementacja interfejsu ICombinedProgressViewFactory
        public ICombinedProgressView CreateCombinedProgressView()
        {
            return new Forms.ProgressViewForm();
        }
        #endregion

        #region Implementacja interfejsu ICertificateSelector
        public TElX509Certificate SelectCertificate()
        {
            TElX509Certificate result = null;

            using (var selWinCertFrom = new Forms.SelWinCertForm())
            {
                var dialogResult = selWinCertFrom.ShowDialog();

                if (dialogResult == DialogResult.OK)
                {
                    result = selWinCertFrom.State.Certificate;

                    if (result == null)
                    {
                        throw (new ApplicationException(@"Wystąpił problem z wybraniem certyfikatu."));
                    }
                }
            }

            return result;
        }
        #endregion

        #region Implementacja interfejsu IFilteredDataFactory
        List<TRowBoundItemDataType> IFilteredDataFactory.GetFilteredData<TRowBoundItemDataType>()
        {
            return null;
        }
        #endregion
	}
}
