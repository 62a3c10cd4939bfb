/*
 * Refreshes the content of a list of primitive document kinds as a scheduler task, reporting
 * progress through ProgressView and working on the shared ModelSection. Run does the refresh
 * before calling base.Run. The refresh first closes the editor on the bound control, then
 * refreshes each kind in turn, optionally from one prefiltered data source fetched when first
 * needed. It then refreshes the current kind's document list and the focused row. Each step logs
 * and shows its errors and moves on instead of aborting the task.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using PELSANIA.RALSAVEL.DMS.BusinessLogic.Common.Scheduler;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.Common.Filtering;

using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.ProgressHandling;

using PELSANIA.RALSAVEL.DMS.Common.Helpers;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.Scheduler
{
    public class RefreshPrimitiveDocumentKindsContentTaskHandler : BaseSchedulerTaskHandler<BasePrimitiveFilter>
    {
        #region Factory methods

        /// <summary>
        /// Rejects a null kindsList before construction; an empty list is accepted and makes
        /// OnBeforeStartTaskEx return false.
        /// </summary>
        public static RefreshPrimitiveDocumentKindsContentTaskHandler GetNewInstance(
              BasePrimitiveFilter primitiveFilter
            , List<BasePrimitiveDocumentKind> kindsList
            , bool usePrefilteredDataSource
            )
        {
            if (kindsList == null) { throw new ArgumentNullException("Argument kindsList jest wymagany."); }

            RefreshPrimitiveDocumentKindsContentTaskHandler result =
                new RefreshPrimitiveDocumentKindsContentTaskHandler(primitiveFilter, kindsList, usePrefilteredDataSource);

            return result;
        }
        protected RefreshPrimitiveDocumentKindsContentTaskHandler(
              BasePrimitiveFilter primitiveFilter
            , List<BasePrimitiveDocumentKind> kindsList
            , bool usePrefilteredDataSource
            )
            : base(primitiveFilter)
        {
            KindsList = kindsList;
            UsePrefilteredDataSource = usePrefilteredDataSource;
        }

        #endregion Factory methods

        #region Public properties

        /// <summary>
        /// When true, every kind is refreshed from one data source taken once from ModelSection;
        /// when false, EnsureRefreshKindContent receives null.
        /// </summary>
        protected bool UsePrefilteredDataSource { get; private set; }
        protected List<BasePrimitiveDocumentKind> KindsList { get; private set; }

        #endregion Public properties

        private void DoRefreshPrimitiveDocumentKindsContentTask()
        {
            // With a null or empty list, only the final reset of caption and maximum runs.
            if (KindsList != null && KindsList.Any())
            {
                base.ProgressView.DoSetProgressCaption("Proszę czekać trwa odświeżanie zawartości rodzajów dokumentów ...");
                // Each kind is one progress step: with three kinds the maximum is 3, and every
                // loop pass adds one step, whether it succeeded or not.
                base.ProgressView.DoSetProgressMaximum(KindsList.Count);

                string exceptionInfo = null; Exception exception = null;

                // Ends any edit on the bound control's current row before its list is refreshed. A
                // failure here, including a failed cast when the control does not implement
                // ICanCloseEditor, is only logged, and the refresh goes on.
                try
                {
                    ((ICanCloseEditor)ModelSection.ControlForBindingListChangedEvent).CloseEditor();
                }
                catch (Exception errEx)
                {
                    string errMsg = string.Format(
                          "Wystąpił błąd podczas próby zamknięcia edytora bieżącego wiersza przed odświeżeniem zawartości listy. Szczegóły: {0}"
                        , errEx
                        );
                    Log.WriteError("{0}. Pełne szczegóły wyjątku: {1}", errMsg, errEx);
                }


                {
                    Dictionary<Enumerators.EnumPrimitiveDocumentKind, List<System.Data.DataRow>> prefilteredDataSource = null;

                    // Read once before the loop, so the final document-list refresh depends on the
                    // current kind as it was when refreshing began.
                    bool isUseTotalChildrenDocumentsList =
                        ((ModelSection.CurrentPrimitiveDocumentKind != null) &&
                         (ModelSection.CurrentPrimitiveDocumentKind.UseTotalChildrenDocumentsList));

                    foreach (BasePrimitiveDocumentKind kind in KindsList)
                    {
                        // On cancel the remaining kinds are skipped and get no progress step, but
                        // the steps after the loop still run.
                        if (base.ProgressView.IsCanceled()) { break; }

                        bool currentOperationIsSucceeded;
                        // Reset for each kind so that an error from an earlier kind is not
                        // reported again.
                        exceptionInfo = null; exception = null;

                        currentOperationIsSucceeded = false;

                        try
                        {
                            // Fetched at the first kind that needs it, then reused. If the fetch
                            // throws, the value stays null, that kind is reported as failed, and
                            // the next kind tries the fetch again.
                            if (UsePrefilteredDataSource && (prefilteredDataSource == null))
                            {
                                prefilteredDataSource = ModelSection.GetPrefilteredDataSource();
                            }

                            kind.EnsureRefreshKindContent(prefilteredDataSource, false, false);
                            kind.RefreshCaptionWithChildenRecursive(true);


                            currentOperationIsSucceeded = true;
                        }
                        catch (ApplicationException appEx)
                        {
                            exception = appEx;
                            exceptionInfo = string.Format("{0}", exception.Message);
                        }
                        catch (Exception ex)
                        {
                            exception = ex;
                            exceptionInfo = string.Format("Wyjątek ogólny: {0}", exception.Message);
                        }


                        // A failing kind is logged, shown in the progress description and followed
                        // by a pause, and then the loop goes on. Example: with three kinds where
                        // the second throws, the increments are true, false, true.
                        if (exception != null)
                        {
                            string errMsg;

                            errMsg = string.Format(
                                  "Wystąpił błąd podczas odświeżania zawartości rodzajów dokumentów. Szczegóły: {0}"
                                , exceptionInfo
                                );
                            Log.WriteError("{0}. Pełne szczegóły wyjątku: {1}", errMsg, exception);

                            base.ProgressView.DoSetProgressDescription(errMsg);
                            TaskProgressHelper.AfterErrorSleep();
                        }


                        TaskProgressHelper.TemporaryTestSleep();
                        base.ProgressView.DoIncrementProgress(currentOperationIsSucceeded);
                    }


                    // Rebuilds the current kind's bound document list once, after all kinds are
                    // done, instead of once per kind.
                    if (isUseTotalChildrenDocumentsList)
                    {
                        exceptionInfo = null; exception = null;

                        try
                        {
                            ModelSection.RefreshCurrentKindDocumentsListForBinding();
                        }
                        catch (Exception ex)
                        {
                            exception = ex;
                            exceptionInfo = string.Format("Wyjątek ogólny: {0}", exception.Message);
                        }


                        if (exception != null)
                        {
                            string errMsg;

                            errMsg = string.Format(
                                  "Wystąpił błąd podczas odświeżania zawartości rodzajów dokumentów. Szczegóły: {0}"
                                , exceptionInfo
                                );
                            Log.WriteError("{0}. Pełne szczegóły wyjątku: {1}", errMsg, exception);

                            base.ProgressView.DoSetProgressDescription(errMsg);
                            TaskProgressHelper.AfterErrorSleep();
                        }
                    }
                }


                {
                    // Runs whether the loop was cancelled, failed or completed, so the focused
                    // row's details follow the refreshed lists.
                    exceptionInfo = null; exception = null;
                    try
                    {
                        ModelSection.EnsureHandleFocusedRowChanged();
                    }
                    catch (Exception ex)
                    {
                        exception = ex;
                        exceptionInfo = string.Format("Wyjątek ogólny: {0}", exception.Message);
                    }


                    if (exception != null)
                    {
                        string errMsg;

                        errMsg = string.Format(
                              "Wystąpił błąd podczas odświeżania szczegółów dokumentu. Szczegóły: {0}"
                            , exceptionInfo
                            );
                        Log.WriteError("{0}. Pełne szczegóły wyjątku: {1}", errMsg, exception);

                        base.ProgressView.DoSetProgressDescription(errMsg);
                        TaskProgressHelper.AfterErrorSleep();
                    }
                }
            }
            

            // Clears caption and maximum on both paths, including when the list was empty.
            base.ProgressView.DoSetProgressCaption("");
            base.ProgressView.DoSetProgressMaximum(0);
        }

        public override EnumSchedulerTaskHandlerKinds SchedulerTaskHandlerKind
        {
            get { return EnumSchedulerTaskHandlerKinds.RefreshPrimitiveDocumentKindsContentTask; }
        }

        /// <summary>
        /// Returns false for a null or empty list.
        /// </summary>
        protected override bool OnBeforeStartTaskEx()
        {
            bool res = (KindsList != null && KindsList.Any());
            return res;
        }
        /// <summary>
        /// Does the refresh before base.Run, so any base work sees the refreshed content.
        /// </summary>
        public override void Run()
        {
            DoRefreshPrimitiveDocumentKindsContentTask();
            base.Run();
        }

    }
}
