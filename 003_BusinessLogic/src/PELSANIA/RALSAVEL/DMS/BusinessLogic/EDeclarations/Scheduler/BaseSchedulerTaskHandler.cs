using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common.Filtering;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Configuration;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.Helpers.ProgressHandling;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Scheduler
{
    public interface ISchedulerTaskHandler : ITaskHandler, IProgressProvider
    {
        EnumSchedulerTaskHandlerKinds SchedulerTaskHandlerKind { get; }
    }

    public abstract class BaseSchedulerTaskHandler : BaseTaskHandler, ISchedulerTaskHandler
    {
        /// <summary>
        /// The holder is excluded from serialization, so a deserialized handler has FoldersHolder
        /// null; it is only set in the constructor.
        /// </summary>
        [NonSerialized()]
        private BaseEDeclarationDocumentFoldersHolder foldersHolder; //Nie może być readonly ze względu na serializację!!!

        public abstract EnumSchedulerTaskHandlerKinds SchedulerTaskHandlerKind { get; }

        protected BaseEDeclarationDocumentFoldersHolder FoldersHolder
        {
            get
            {
                return this.foldersHolder;
            }
            private set
            {
                this.foldersHolder = value;
            }
        }

        /// <summary>
        /// The null check inside the base call avoids a NullReferenceException while evaluating
        /// base arguments, so the body can throw ArgumentNullException instead.
        /// </summary>
        public BaseSchedulerTaskHandler(BaseEDeclarationDocumentFoldersHolder foldersHolder)
            : base((foldersHolder == null) ? null : foldersHolder.TaskSynchronizer)
        {
            if (foldersHolder == null)
                throw new ArgumentNullException("Argument foldersHolder jest wymagany.");

            this.FoldersHolder = foldersHolder;
        }

        public delegate IProgressView CreateProgressViewCaller();

        /// <summary>
        /// The view must be created on the factory's owning thread. Off that thread the call is
        /// sent there with a blocking Invoke and repeated, where InvokeRequired is false, so
        /// recursion stops after one level. A factory without the Ex interface is called directly
        /// on the current thread.
        /// </summary>
        public static IProgressView CreateProgressView(ICombinedProgressViewFactory combinedProgressViewFactory)
        {
            ICombinedProgressViewFactoryEx combinedProgressViewFactoryEx = combinedProgressViewFactory as ICombinedProgressViewFactoryEx;
            if ((combinedProgressViewFactoryEx != null) && ((System.ComponentModel.ISynchronizeInvoke)combinedProgressViewFactoryEx).InvokeRequired)
            {
                return ((System.ComponentModel.ISynchronizeInvoke)combinedProgressViewFactoryEx).Invoke(new CreateProgressViewCaller(() =>CreateProgressView(combinedProgressViewFactoryEx)), null) as IProgressView;
            }
            else
            {
                return combinedProgressViewFactory.CreateCombinedProgressView();
            }
        }

        /// <summary>
        /// With no view supplied, one is created from the holder's
        /// ControlForBindingListChangedEvent as the factory.
        /// </summary>
        protected override bool StartTaskEx(IProgressView progressView, List<ITaskHandler> tasksFifo)
        {
            return base.StartTaskEx((progressView == null) ? CreateProgressView(this.FoldersHolder.ControlForBindingListChangedEvent) : progressView, tasksFifo);
        }

        /// <summary>
        /// The order added is the run order: import (file-access holders only), folder refresh
        /// (data-access holders only), validation, then gate send/receive. Each is added only if
        /// its flag is set in SchedulerTasks. E.g. ValidationTask | GateSendReceiveTask (12) gives
        /// validation followed by gate send/receive. The capacity of 3 is only an initial size.
        /// </summary>
        public static List<ITaskHandler> GetTasksFifo(BaseEDeclarationDocumentFoldersHolder foldersHolder)
        {
            if (foldersHolder == null)
                throw new ArgumentNullException("Argument foldersHolder jest wymagany.");

            EnumSchedulerTaskHandlerKinds enumSchedulerTaskHandlerKinds = EDeclarationsUserSettings.Default.SchedulerTasks;

            List<ITaskHandler> tasksFifo = new List<ITaskHandler>(3);

            if ((foldersHolder is BO.FileAccess.Filtering.FileAccessEDeclarationDocumentFoldersHolder) && ((enumSchedulerTaskHandlerKinds & EnumSchedulerTaskHandlerKinds.ImportDocumentsTask) == EnumSchedulerTaskHandlerKinds.ImportDocumentsTask))
            {
                tasksFifo.Add(FileAccessImportDocumentsTaskHandler.GetNewInstance(foldersHolder));
            }
            if ((foldersHolder is BO.DataAccess.Filtering.DataAccessEDeclarationDocumentFoldersHolder) && ((enumSchedulerTaskHandlerKinds & EnumSchedulerTaskHandlerKinds.RefreshFoldersContentTask) == EnumSchedulerTaskHandlerKinds.RefreshFoldersContentTask))
            {
                tasksFifo.Add(RefreshFoldersContentTaskHandler.GetNewInstance(foldersHolder, foldersHolder.GetFoldersListForEnsureRefreshAllFoldersContent()));
            }
            if ((enumSchedulerTaskHandlerKinds & EnumSchedulerTaskHandlerKinds.ValidationTask) == EnumSchedulerTaskHandlerKinds.ValidationTask)
            {
                tasksFifo.Add(ValidationTaskHandler.GetNewInstance(foldersHolder, false, false));
            }
            if ((enumSchedulerTaskHandlerKinds & EnumSchedulerTaskHandlerKinds.GateSendReceiveTask) == EnumSchedulerTaskHandlerKinds.GateSendReceiveTask)
            {
                tasksFifo.Add(GateSendReceiveTaskHandler.GetNewInstance(foldersHolder));
            }

            return tasksFifo;
        }
    }

    /// <summary>
    /// Sets the Selected flag of a folder's documents to one value, with progress and cancel
    /// support.
    /// </summary>
    public class SetSelectedTaskHandler : BaseSchedulerTaskHandler
    {
        protected BaseEDeclarationDocumentFolder SourceFolder { get; private set; }

        protected bool Selected { get; private set; }

        protected bool UseFilteredDataFactory { get; private set; }

        private List<BO.Common.BaseEDeclarationDocument> DocumentsList { get; set; }

        public static SetSelectedTaskHandler GetNewInstance(BaseEDeclarationDocumentFoldersHolder foldersHolder, BaseEDeclarationDocumentFolder sourceFolder, bool selected)
        {
            return new SetSelectedTaskHandler(foldersHolder, sourceFolder, selected);
        }

        protected SetSelectedTaskHandler(BaseEDeclarationDocumentFoldersHolder foldersHolder, BaseEDeclarationDocumentFolder sourceFolder, bool selected)
            : base(foldersHolder)
        {
            if (sourceFolder == null)
                throw new ArgumentNullException("Argument sourceFolder jest wymagany.");

            this.SourceFolder = sourceFolder;
            this.Selected = selected;
        }

        /// <summary>
        /// The list is built once and cached, so OnBeforeStartTaskEx and Run work on the same
        /// documents. When the control returns filtered data, only visible documents whose Selected
        /// differs from the target are taken, and the caption says "widocznych". Otherwise it falls
        /// back to all folder documents, which may include some already in the target state.
        /// </summary>
        protected virtual List<BO.Common.BaseEDeclarationDocument> GetDocumentsListForTask()
        {
            if (this.DocumentsList == null)
            {
                if (this.FoldersHolder.ControlForBindingListChangedEvent != null)
                {
                    List<BO.Common.BaseEDeclarationDocument> list = ((IFilteredDataFactory)this.FoldersHolder.ControlForBindingListChangedEvent).GetFilteredData<BO.Common.BaseEDeclarationDocument>();
                    if (list != null)
                    {
                        this.DocumentsList = list.Where(delegate(BO.Common.BaseEDeclarationDocument document) { return document.Selected != this.Selected; }).ToList();
                        this.UseFilteredDataFactory = true;
                    }
                }

                if (this.DocumentsList == null)
                {
                    this.DocumentsList = this.SourceFolder.GetDocumentsList(false);
                }
            }
            return this.DocumentsList;
        }

        private void DoSetSelectedTask()
        {
            List<BO.Common.BaseEDeclarationDocument> documentsList = this.GetDocumentsListForTask();
            if ((documentsList != null) && documentsList.Any())
            {
                this.ProgressView.DoSetProgressCaption(string.Format("Proszę czekać trwa zmiana zaznaczenia {1}dokumentów z folderu \"{0}\" ...", this.SourceFolder.DisplayFolderName, this.UseFilteredDataFactory ? "widocznych " : null));
                this.ProgressView.DoSetProgressMaximum(documentsList.Count);

                // Every document counts as done work, unlike the delete task, which passes true
                // only after a successful delete.
                bool addDuration = true;
                foreach (var document in documentsList)
                {
                    if (this.ProgressView.IsCanceled())
                        break;

                    // Needed for the fallback list, which can hold documents already in the target
                    // state.
                    if (document.Selected != this.Selected)
                    {
                        document.Selected = this.Selected;
                    }

                    TaskProgressHelper.TemporaryTestSleep();

                    this.ProgressView.DoIncrementProgress(addDuration);
                }
            }

            // Caption and maximum are reset also after cancel or for an empty list, so the view
            // does not keep this task's state.
            this.ProgressView.DoSetProgressCaption("");
            this.ProgressView.DoSetProgressMaximum(0);
        }

        public override EnumSchedulerTaskHandlerKinds SchedulerTaskHandlerKind
        {
            get { return EnumSchedulerTaskHandlerKinds.None; }
        }

        /// <summary>
        /// This call also fills the cached list that Run uses; a null or empty list gives false.
        /// </summary>
        protected override bool OnBeforeStartTaskEx()
        {
            List<BO.Common.BaseEDeclarationDocument> documentsList = this.GetDocumentsListForTask();
            bool result = ((documentsList != null) && documentsList.Any());
            return result;
        }

        public override void Run()
        {
            this.DoSetSelectedTask();

            //base.Run() powinno być wykonane zawsze na końcu w celu prawidłowego podnoszenia zdarzeń!
            base.Run();
        }
    }

    public class DeleteSelectedDocumentsTaskHandler : BaseSchedulerTaskHandler
    {
        protected bool DeletePermanently { get; private set; }

        protected BaseEDeclarationDocumentFolder SourceFolder { get; private set; }
        
        private List<BO.Common.BaseEDeclarationDocument> DocumentsList { get; set; }

        public static DeleteSelectedDocumentsTaskHandler GetNewInstance(BaseEDeclarationDocumentFoldersHolder foldersHolder, BaseEDeclarationDocumentFolder sourceFolder, bool deletePermanently)
        {
            return new DeleteSelectedDocumentsTaskHandler(foldersHolder, sourceFolder, deletePermanently);
        }

        protected DeleteSelectedDocumentsTaskHandler(BaseEDeclarationDocumentFoldersHolder foldersHolder, BaseEDeclarationDocumentFolder sourceFolder, bool deletePermanently)
            : base(foldersHolder)
        {
            if (sourceFolder == null)
                throw new ArgumentNullException("Argument sourceFolder jest wymagany.");

            this.SourceFolder = sourceFolder;
            this.DeletePermanently = deletePermanently;
        }

        protected virtual List<BO.Common.BaseEDeclarationDocument> GetDocumentsListForTask()
        {
            if (this.DocumentsList == null)
            {
                this.DocumentsList = this.SourceFolder.GetDocumentsList(true);
            }
            return this.DocumentsList;
        }

        private void DoDeleteSelectedDocumentsTask()
        {
            List<BO.Common.BaseEDeclarationDocument> documentsList = this.GetDocumentsListForTask();
            if ((documentsList != null) && documentsList.Any())
            {
                this.ProgressView.DoSetProgressCaption(string.Format("Proszę czekać trwa {0}usuwanie dokumentów e-Deklaracji ...", this.DeletePermanently ? "trwałe " : null));
                this.ProgressView.DoSetProgressMaximum(documentsList.Count);

                // Each document is handled on its own: a failure is logged and shown, and the loop
                // moves on to the next one.
                foreach (var document in documentsList)
                {
                    if (this.ProgressView.IsCanceled())
                        break;

                    bool addDuration = false;
                    string errorMessage = null;
                    Exception error = null;
                    try
                    {
                        if (document.DeleteDocument(this.DeletePermanently))
                        {
                            // A document is removed from the folder list only when DeleteDocument
                            // reports success, so failed or declined deletes stay visible.
                            this.SourceFolder.FolderDocumentsList.RemoveDocument(document);

                            addDuration = true;
                        }
                    }
                    catch (ApplicationException e)
                    {
                        error = e;
                        errorMessage = string.Format("{0}", error.Message);
                    }
                    catch (Exception e)
                    {
                        error = e;
                        errorMessage = string.Format("Wyjątek ogólny: {0}", error.Message);
                    }
                    if (error != null)
                    {
                        string message = string.Format("Wystąpił błąd podczas usuwanie dokumentu e-Deklaracji \"{0}\". Szczegóły: {1}", document.FileName, errorMessage);
                        global::PELSANIA.RALSAVEL.DMS.Common.Helpers.Log.WriteError("{0}. Pełne szczegóły wyjątku: {1}", message, error);
                        this.ProgressView.DoSetProgressDescription(message);

                        TaskProgressHelper.AfterErrorSleep();
                    }

                    TaskProgressHelper.TemporaryTestSleep();

                    // Progress advances for every document, failed ones too; addDuration is true
                    // only for a successful delete.
                    this.ProgressView.DoIncrementProgress(addDuration);
                }
            }

            this.ProgressView.DoSetProgressCaption("");
            this.ProgressView.DoSetProgressMaximum(0);
        }

        public override EnumSchedulerTaskHandlerKinds SchedulerTaskHandlerKind
        {
            get { return EnumSchedulerTaskHandlerKinds.None; }
        }

        protected override bool OnBeforeStartTaskEx()
        {
            List<BO.Common.BaseEDeclarationDocument> documentsList = this.GetDocumentsListForTask();
            bool result = ((documentsList != null) && documentsList.Any());
            return result;
        }

        public override void Run()
        {
            this.DoDeleteSelectedDocumentsTask();

            //base.Run() powinno być wykonane zawsze na końcu w celu prawidłowego podnoszenia zdarzeń!
            base.Run();
        }
    }
}
