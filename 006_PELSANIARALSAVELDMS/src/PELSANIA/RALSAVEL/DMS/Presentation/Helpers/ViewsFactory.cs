/*
 * Builds and shows the application's Windows Forms views (main form, message, image and HTML/XML
 * viewers, MDI container forms, a progress view and a certificate picker). It also routes message
 * boxes, window captions, file reading and JPK XSL transformation through one process-wide
 * instance. Instance creates that object lazily under a static lock, and DisposeInstance detaches
 * it under the same lock before disposing it. Non-modal container forms are cached by their full
 * caption in a dictionary with its own lock, and closing one only hides it so later calls reuse
 * it. Modal containers are never cached and are disposed once ShowDialog returns.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Xsl;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.Helpers;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common.Filtering;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.ProgressHandling;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Helpers.XmlSigning;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Helpers.XmlSigning;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.DataAccess;
using PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.ApplicationLaunching;
using PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.BO;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.Common;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.Filtering;
using SBX509;
using DevExpress.Data.ProcessingModes;
using DevExpress.XtraEditors;

namespace PELSANIA.RALSAVEL.DMS.Presentation.Helpers
{
	public class ViewsFactory : SimpleSyncObject, IViewsFactory, ICertificateSelector, ICombinedProgressViewFactoryEx, IDisposable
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
			// The lock is taken on every read, not just on first creation, and the same object is
			// returned until DisposeInstance clears the field.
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

		/// <summary>
		/// The returned object is not stored in the static field, so it has its own container-form
		/// cache, separate from the one behind Instance.
		/// </summary>
		public static ViewsFactory GetNewInstance()
		{
			return new ViewsFactory();
		}

		public static void DisposeInstance()
		{
			ViewsFactory returnValue = null;

			//OPTIONAL LOCK IF YOU ARE USING VALUE TYPE SINGLETONS   
			lock (syncLockObject)
			{
				// The field is swapped out under the lock, but Dispose runs after the lock is
				// released, so tearing down forms never holds the static lock. The next Instance
				// read builds a fresh object.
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
        /// <summary>
        /// Keys are full window captions as produced by GetWindowCaption, compared
        /// case-insensitively, so "Raport" and "RAPORT" map to one container. Dispose sets this
        /// field to null.
        /// </summary>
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
		    // A failure to initialise the UI for the calling thread is only logged, so
		    // construction still completes and the singleton is still assigned.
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
        /// <summary>
        /// Dispose(false) does nothing here, because all cleanup sits in the disposing branch. The
        /// cached forms are managed objects reached only on explicit disposal.
        /// </summary>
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
                // This check is made without the lock to skip locking once disposed. The inner
                // check repeats it under the lock because another Dispose call may have cleared
                // the field meanwhile.
                if (this.containerFormsByTextDictionary != null)
                {
                    Form tmpValue = null;
                    lock (this.containerFormsLockObject)
                    {
                        if (this.containerFormsByTextDictionary != null)
                        {
                            // The loop removes the first entry on each pass instead of
                            // enumerating, since removing during a foreach would make the
                            // enumerator throw.
                            while (this.containerFormsByTextDictionary.Any())
                            {
                                var entry = this.containerFormsByTextDictionary.First();
                                tmpValue = entry.Value;
                                this.containerFormsByTextDictionary.Remove(entry.Key);

                                if (tmpValue != null)
                                {
                                    // The close handlers are detached before disposal so the form
                                    // no longer calls back into this factory or its dictionary.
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

        private Dictionary<int, Image> imagesByBinaryDataKindID;
        public Dictionary<int, Image> ImagesByBinaryDataKindID
        {
            // The map is created on first read with a single entry: key 0 maps to the ribbon "new"
            // image. Creation is not locked.
            get { return this.imagesByBinaryDataKindID ?? (this.imagesByBinaryDataKindID = new Dictionary<int, Image> { { 0, Properties.Resources.Ribbon_New_16x16 } }); }
        }

        public IViewsFactory ViewsFactoryInstance { get { return this; } }

        public IFileDialogHelper FileDialogHelperInstance { get { return FileDialogHelper.Instance; } }

		/// <summary>
		/// The caption is first prefixed by GetWindowCaption, e.g. "Błąd" becomes
		/// "&lt;DefaultTitle&gt; - Błąd", and a failure there keeps the raw caption. If the
		/// DevExpress box throws, the standard MessageBox is tried. If both fail, DialogResult.None
		/// is returned.
		/// </summary>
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

        public DialogResult ShowMessage(RestrictedContext restrictedContextInstance, string messageText, string messageCaption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return this.ShowMessage(messageText, messageCaption, buttons, icon);
        }

        public void SetStatusMessageByShowMessage(RestrictedContext restrictedContextInstance, StatusMessageType statusMessageType, string messageFormat, params object[] args)
        {
            // The formatted text goes to the main form's status bar only when a main form is open,
            // and is always shown in a box whose caption is the enum member's name.
            OpenMainForm?.SetStatusMessage(statusMessageType, messageFormat, args);
            this.ShowMessage(restrictedContextInstance, string.Format(messageFormat, args), statusMessageType.ToString(), MessageBoxButtons.OK, UIHelper.GetMessageBoxIcon(statusMessageType));
        }

		public Form CreateDataAccessImportDocumentsPreview(IBaseEDeclarationDocumentFoldersHolder foldersHolder)
		{
			return this.CreateMainForm(MainFormMode.DataAccessImportDocumentsPreview, foldersHolder);
		}

		public Form CreateMainForm(MainFormMode formMode, IBaseEDeclarationDocumentFoldersHolder foldersHolder)
		{
			// The holder is cast with as, so a holder of any other type reaches MainForm as null.
			return new Forms.MainForm(formMode, foldersHolder as BaseEDeclarationDocumentFoldersHolder);
		}

		public Form CreateMainForm(MainFormMode formMode)
		{
			return this.CreateMainForm(formMode, null);
		}

		public Form CreateMainForm(IMainState mainState)
		{
			// This is a flag test, so preview mode is chosen whenever the import-preview bit is
			// set, even when other bits are set too.
			bool importPreview = (mainState.RestrictedContextInstanceClone.MainViewMode & EnumMainViewMode.EDeclarationDocumentsDataAccessImportPreview) == EnumMainViewMode.EDeclarationDocumentsDataAccessImportPreview;
			return this.CreateMainForm(importPreview ? MainFormMode.DataAccessImportDocumentsPreview : MainFormMode.Normal, mainState.FoldersHolder as IBaseEDeclarationDocumentFoldersHolder);
		}

		public Form CreateMessageViewerForm(string caption, string message, bool highlightXml, bool showCloseButton)
		{
			return new Forms.MessageViewerForm(caption, message, highlightXml, showCloseButton);
		}

		public Form CreateImageViewerForm(string caption, Image image, bool showCloseButton)
		{
			Form form = new Form { Text = caption, Size = new Size(800, 600) };
			// Zoom scales the image to fit the 800x600 window while keeping its aspect ratio.
			form.Controls.Add(new PictureBox { Dock = DockStyle.Fill, Image = image, SizeMode = PictureBoxSizeMode.Zoom });
			AddCloseButton(form, showCloseButton);
			return form;
		}

		public Form CreateHtmlXmlViewerForm(string caption, string htmlText, string xmlText, bool highlightXml, bool showCloseButton)
		{
			Form form = new Form { Text = caption, Size = new Size(800, 600) };
			TabControl tabControl = new TabControl { Dock = DockStyle.Fill };
			TabPage tabPageHtml = new TabPage("HTML");
			// A null HTML string is replaced by an empty one before it is assigned to the browser.
			tabPageHtml.Controls.Add(new WebBrowser { Dock = DockStyle.Fill, DocumentText = htmlText ?? String.Empty });
			TabPage tabPageXml = new TabPage("XML");
			// The viewer form is embedded as a child control. TopLevel must be false for a Form to
			// be added to another control's Controls, and Visible is set because a non-top-level
			// form is not shown on its own.
			tabPageXml.Controls.Add(new Forms.MessageViewerForm(caption, xmlText, highlightXml, false) { TopLevel = false, FormBorderStyle = FormBorderStyle.None, Dock = DockStyle.Fill, Visible = true });
			tabControl.TabPages.AddRange(new[] { tabPageHtml, tabPageXml });
			form.Controls.Add(tabControl);
			AddCloseButton(form, showCloseButton);
			return form;
		}

		private static void AddCloseButton(Form form, bool showCloseButton)
		{
			if (showCloseButton)
			{
				// The button only closes the form passed in, so a viewer created with
				// showCloseButton false has no such button.
				Button buttonClose = new Button { Text = "Zamknij", Dock = DockStyle.Bottom };
				buttonClose.Click += (sender, e) => form.Close();
				form.Controls.Add(buttonClose);
			}
		}

		public string GetWindowCaption()
		{
			return this.GetWindowCaption((string)null);
		}

		public string GetWindowCaption(RestrictedContext restrictedContextInstance, string windowCaption)
		{
			return this.GetWindowCaption(windowCaption);
		}

        public string GetWindowCaption(string windowCaption)
        {
		    // The result is the application's default title and the given caption joined by " - ".
		    return Strings.Join(" - ", new[] { AssemblyHelper.DefaultTitle, windowCaption });
        }

		public void ShowMdiChildFormInContainerForm(RestrictedContext restrictedContextInstance, Form mdiChildForm, string containerFormText, bool showDialog)
		{
			this.ShowMdiChildFormInContainerForm(mdiChildForm, containerFormText, showDialog);
		}

		/// <summary>
		/// The child is attached and shown before the container, and its FormClosed handler later
		/// disposes it. An already visible cached container simply receives the new child. In
		/// dialog mode ShowDialog blocks until the container closes, and the finally block then
		/// disposes that one-off container even if showing failed.
		/// </summary>
		public void ShowMdiChildFormInContainerForm(Form mdiChildForm, string containerFormText, Boolean showDialog)
        {
			Form containerForm = GetContainerForm(containerFormText, showDialog);
            try
            {
                mdiChildForm.MdiParent = containerForm;
                mdiChildForm.Show();
                // The handler is attached after Show, so an exception thrown by Show leaves the
                // child without the self-disposing handler.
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
                // The unsubscribe runs in try with disposal in finally, so the child is disposed
                // even if removing the handler throws.
                childForm.FormClosed -= new FormClosedEventHandler(mdiChildForm_FormClosed);
            }
            finally
            {
                childForm.Dispose();
            }
        }

        public Form GetContainerForm(RestrictedContext restrictedContextInstance, string containerFormText, bool showDialog)
        {
            return this.GetContainerForm(containerFormText, showDialog);
        }

        public Form GetContainerForm(string containerFormText, Boolean showDialog)
        {
            // The caption is normalised first (null becomes empty, then it is trimmed and prefixed
            // with the title), and this full text is the cache key. For example, " Raport "
            // becomes "<DefaultTitle> - Raport".
            containerFormText = GetWindowCaption((containerFormText ?? String.Empty).Trim());

            Form containerForm = null;

            if (showDialog)
            {
                containerForm = this.GetContainerFormEx(containerFormText, showDialog);
            }
            else
            {
                // Lookup and creation happen inside one lock, so two callers asking for the same
                // caption receive the same container.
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
            // Only non-modal containers get the hide-on-close handlers and are registered in the
            // cache. A modal one is a fresh form each time.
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

        /// <summary>
        /// For a modal container, any cancel request is cleared so the dialog really closes and
        /// ShowMdiChildFormInContainerForm can dispose it. For a cached non-modal container, the
        /// close is cancelled and the form is hidden, so it stays in the dictionary for reuse under
        /// the same caption.
        /// </summary>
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

                // The form's current Text is used as the key, which matches the key it was
                // registered under as long as its caption was not changed later.
                String containerFormText = containerForm.Text;

                if (this.containerFormsByTextDictionary.ContainsKey(containerFormText))
                {
                    this.containerFormsByTextDictionary.Remove(containerFormText);
                }
                containerForm.Dispose();
            }
        }

        public FileContent GetFileContent(RestrictedContext restrictedContextInstance, string filePath, bool zipBytes)
        {
            // This overload takes the dialog style from AdvancedOption.UseWindowsFormsFileDialogs
            // and applies no size limit.
            return this.GetFileContent(restrictedContextInstance, filePath, AdvancedOption.UseWindowsFormsFileDialogs, null, zipBytes);
        }

        public FileContent GetFileContent(RestrictedContext restrictedContextInstance, string filePath, bool useWindowsForms, long? maxFileLengthInBytes, bool zipBytes)
        {
            // A null or empty path opens a file dialog, and any other path is resolved directly. A
            // null FileInfo, such as from a cancelled dialog, ends the call with null.
            FileInfo fileInfo = String.IsNullOrEmpty(filePath) ? FileDialogHelper.Instance.GetFileInfo(useWindowsForms, null) : FileDialogHelper.Instance.GetFileInfoFromFilePath(filePath);
            if (fileInfo == null)
            {
                return null;
            }
            // The size check only applies when a limit is given. For example, with a limit of
            // 1048576 and a 2000000-byte file, a warning is shown and null is returned.
            if (maxFileLengthInBytes.HasValue && fileInfo.Length > maxFileLengthInBytes.Value)
            {
                this.ShowMessage(restrictedContextInstance, String.Format("Rozmiar pliku ({0} bajtów) przekracza ograniczenie ({1} bajtów); plik: [{2}].", fileInfo.Length, maxFileLengthInBytes.Value, fileInfo.FullName), "Rozmiar pliku większy niż ograniczenie", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;
            }
            // Both the bytes and their hash are requested, and the bytes are compressed only when
            // zipBytes is true.
            return FileHelper.GetFileContent(new FileContentRequest { Info = fileInfo, GetBytes = true, GetHash = true, ZipBytes = zipBytes });
        }

        public bool PrintUpoReport(object document)
        {
            return Reports.UpoReport.ShowReport(document as BaseEDeclarationDocument, false, false, true);
        }

        public string TransformJPKFile(RestrictedContext restrictedContextInstance, string sourceFilePath)
        {
            // zipBytes is false so the raw file bytes can be parsed as XML.
            FileContent fileContent = this.GetFileContent(restrictedContextInstance, sourceFilePath, false);
            if (fileContent == null)
            {
                return null;
            }
            // With XmlResolver set to null, the loader does not resolve external resources
            // referenced by the file.
            XmlDocument document = new XmlDocument { XmlResolver = null };
            document.Load(new MemoryStream(fileContent.Bytes));
            // Both header values are matched by local name, so the query works whatever namespace
            // the JPK file declares. WariantFormularza must hold integer text for Convert.ToInt32.
            string kodFormularza = document.SelectSingleNode("//*[local-name() = 'Naglowek']/*[local-name() = 'KodFormularza']").InnerText;
            int wariantFormularza = Convert.ToInt32(document.SelectSingleNode("//*[local-name() = 'Naglowek']/*[local-name() = 'WariantFormularza']").InnerText);
            // The XSL text is looked up by form code and variant. When nothing is found, the user
            // is warned and null is returned instead of a transformed document.
            string transformText = PrimitiveDocumentDbHelper.GetPrimitiveDocumentTransform(restrictedContextInstance, kodFormularza, wariantFormularza, false);
            if (String.IsNullOrEmpty(transformText))
            {
                this.ShowMessage(restrictedContextInstance, String.Format("Brak transformaty dla formularza {0} (wariant {1}).", kodFormularza, wariantFormularza), "Transformacja pliku JPK", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;
            }
            XslCompiledTransform transform = new XslCompiledTransform();
            transform.Load(XmlReader.Create(new StringReader(transformText)));
            using (StringWriter writer = new StringWriter())
            {
                // The whole transformation output is collected in memory and returned as one
                // string.
                transform.Transform(document, null, writer);
                return writer.ToString();
            }
        }

        public ILayoutPagerStateManager CreateLayoutPagerStateManager()
        {
            // LayoutPagerControl returns null in this class, so this overload returns null.
            return this.CreateLayoutPagerStateManager(this.LayoutPagerControl);
        }

        public ILayoutPagerStateManager CreateLayoutPagerStateManager(ILayoutPagerControl layoutPagerControl)
        {
            return layoutPagerControl != null ? layoutPagerControl.LayoutPagerStateManager : null;
        }

        public ILayoutPagerControl LayoutPagerControl { get { return null; } }

        public ILayoutPagerStateManager LayoutPagerStateManager { get { return null; } }

        /// <summary>
        /// Otwarte okno główne programu (null, gdy go nie ma).
        /// </summary>
        private static Forms.MainForm OpenMainForm
        {
            // This returns the first MainForm among the application's open forms, or null when
            // none is open.
            get { return Application.OpenForms.OfType<Forms.MainForm>().FirstOrDefault(); }
        }

        public bool SchedulerTasksTimerEnabled
        {
            // Reads false and ignores writes when no main form is open.
            get
            {
                Forms.MainForm mainForm = OpenMainForm;
                return mainForm != null && mainForm.SchedulerTasksTimerEnabled;
            }
            set
            {
                Forms.MainForm mainForm = OpenMainForm;
                if (mainForm != null)
                {
                    mainForm.SchedulerTasksTimerEnabled = value;
                }
            }
        }

        public Control InnerContainerGroupControlContainerControl { get { return null; } }

        public void FillControls(out string caption)
        {
            caption = this.GetWindowCaption();
        }

        /// <summary>
        /// Enables or disables the whole main form, and with it every control on it, when one is
        /// open.
        /// </summary>
        public void ActivateControls(bool active)
        {
            Forms.MainForm mainForm = OpenMainForm;
            if (mainForm != null)
            {
                mainForm.Enabled = active;
            }
        }

        public void EnsureHandleFocusedRowChanged()
        {
        }

        public void CloseEditor()
        {
        }
        #endregion

        #region Implementacja interfejsu ICombinedProgressViewFactory
        public ICombinedProgressView CreateCombinedProgressView()
        {
            return new Forms.ProgressViewForm();
        }
        #endregion

        #region Implementacja interfejsu ICertificateSelector
        /// <summary>
        /// This returns null when the dialog is closed without OK. After OK, a missing certificate
        /// raises an ApplicationException. The dialog is disposed by the using block in both cases.
        /// </summary>
        public TElX509Certificate SelectCertificate()
        {
            TElX509Certificate result = null;

            using (var selWinCertFrom = new BusinessLogic.Forms.SelWinCertForm())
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

        public AuthorizationData FillAuthorizationData(AuthorizationData data)
        {
            // Filling the authorization data is handed over to the CertificateSelector singleton.
            return CertificateSelector.Instance.FillAuthorizationData(data);
        }
        #endregion

        #region Implementacja interfejsu IFilteredDataFactory
        /// <summary>
        /// This explicit interface implementation always returns null.
        /// </summary>
        List<TRowBoundItemDataType> IFilteredDataFactory.GetFilteredData<TRowBoundItemDataType>()
        {
            return null;
        }
        #endregion
	}
}
