using PELSANIA.RALSAVEL.DMS.Common.Helpers;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.Helpers;
using System;
using System.ComponentModel;
using System.IO;

namespace PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.ProgressHandling
{
    /// <summary>
    /// Bazowa, abstrakcyjna klasa, która udostępnia metody do wykonania w określonym wątku.
    /// </summary> 
    /// <remarks>
    /// Wykonanie w określonym wątku (najczęściej wątek "worker thread"), dokonuje się w metodzie <see cref="Run"/>.
    /// Metoda ta jest wywoływana w metodzie <see cref="Common.BusinessLogic.ProgressHandling.IProgressView.ShowViewAndRun"/> przez wątek widoku (tzw. klasa ProgressView).
    /// </remarks>
    public abstract class BaseProgressProvider : IProgressProvider, IHasTaskSynchronizer
    {
        /// <summary>
        /// The static constructor runs once, before the first provider of any derived type is
        /// created. AssemblyResolver.Init is therefore done before any Run call.
        /// </summary>
        static BaseProgressProvider()
        {
            AssemblyResolver.Init();
        }

        /// <summary>
        /// False by default. Only a caller that explicitly sets it gets the modal parent window.
        /// </summary>
        private bool showProgressViewParentAsModalDialog = false;
        /// <summary>
        /// Ta właściwość upewnia, że w wykonywanej przez kilka dostawców zadań paskowych wyskoczy dokładnie tylko jedno okno modalne z właściwym paskiem postępu.
        /// </summary>
        [Obsolete("TODO: Postarać się pozbyć wykorzystania właściwości BaseProgressProvider.ShowProgressViewParentAsModalDialog i argumentu metody IProgressViewParent.ShowViewParent(bool showProgressViewParentAsModalDialog)")]
        public bool ShowProgressViewParentAsModalDialog { get { return showProgressViewParentAsModalDialog; } set { showProgressViewParentAsModalDialog = value; } }

        /// <summary>
        /// Never null after construction, because the constructor rejects null. The setter is
        /// private, so the synchronizer is never replaced afterwards.
        /// </summary>
        private BaseTaskSynchronizer taskSynchronizer;
        /// <summary>
        /// Obiekt synchronizujący zadania postępu
        /// </summary>
        public BaseTaskSynchronizer TaskSynchronizer {
            get { return taskSynchronizer; }
            private set { taskSynchronizer = value; }
        }

        private TaskProgressArgs progressArgs;
        public TaskProgressArgs ProgressArgs
        {
            get { return progressArgs; }
            private set { progressArgs = value; }
        }

        private BindingList<string> logItems;
        /// <summary>
        /// Opis logów procesów uruchomionych w "worker thread".
        /// </summary>
        public BindingList<string> LogItems
        {
            get { return logItems; }
            private set { logItems = value; }
        }

        /// <summary>
        /// This and the other delegate properties below start null and are public settable. Code
        /// that invokes them has to handle the case where no view has attached them.
        /// </summary>
        private SetTextDelegate setProgressCaption;
        /// <summary>
        /// Delegat umożliwiający ustawienie nagłówka w formatce paskowej - "progress view".
        /// </summary>
        public SetTextDelegate SetProgressCaption
        {
            get { return setProgressCaption; }
            set { setProgressCaption = value; }
        }

        private SetTextDelegate setProgressDescription;
        /// <summary>
        /// Delegat umożliwiający ustawienie komunikatu w formatce paskowej - "progress view".
        /// </summary>
        /// <remarks>
        /// Delegat ustawiający komunikat w formatce paskowej - "progress view".
        /// </remarks>
        public SetTextDelegate SetProgressDescription
        {
            get { return setProgressDescription; }
            set { setProgressDescription = value; }
        }

        private SetProgressMaximumDelegate setProgressMaximum;
        public SetProgressMaximumDelegate SetProgressMaximum
        {
            get { return setProgressMaximum; }
            set { setProgressMaximum = value; }
        }

        /// <summary>
        /// Delegat umożliwiający zwiększanie o określoną wartość paska postępu w formatce paskowej - "progress view".
        /// </summary>
        private IncrementProgressDelegate incrementProgress;
        /// <summary>
        /// Delegat umożliwiający zwiększanie o określoną wartość paska postępu w formatce paskowej - "progress view".
        /// </summary>
         /// <remarks>
        /// Delegat do zwiększenia o określoną wartość paska postępu w formatce paskowej - "progress view".
        /// </remarks>
        public IncrementProgressDelegate IncrementProgress
        {
            get { return incrementProgress; }
            set { incrementProgress = value; }
        }

        /// <summary>
        /// Delegat umożliwiający zapis do logu.
        /// </summary>
        /// <remarks>
        /// Delegat umożliwiający zapis do logu.
        /// </remarks>
        private WriteToLogDelegate writeToLog;
        /// <summary>
        /// Delegat umożliwiający zapis do logu.
        /// </summary>
        public WriteToLogDelegate WriteToLog
        {
            get { return writeToLog; }
            set { writeToLog = value; }
        }

        /// <summary>
        /// Obiekt część sposobu zapisu do logu - jest to strumień, na ogół plikowy podpięty do bieżącego loga.
        /// </summary>
        /// <remarks>
        /// Obiekt część sposobu zapisu do logu - jest to strumień, na ogół plikowy podpięty do bieżącego loga.
        /// </remarks>
        private TextWriter writer;
        /// <summary>
        /// Obiekt część sposobu zapisu do logu - jest to strumień, na ogół plikowy podpięty do bieżącego loga.
        /// </summary>
        public TextWriter Writer {
            get { return writer; }
            set { writer = value; }
        }
        
        public BaseProgressProvider(BaseTaskSynchronizer taskSynchronizer)
        {
            // Fail at construction instead of at the first use of the synchronizer inside Run.
            if (taskSynchronizer == null)
            {
                throw new ArgumentNullException("Argument taskSynchronizer jest wymagany.");
            }

            this.TaskSynchronizer = taskSynchronizer;
            // ProgressArgs is created once from the same synchronizer, so progress arguments and
            // task synchronization always refer to one object.
            this.ProgressArgs = new TaskProgressArgs(taskSynchronizer);
            // Starts empty rather than null, so log entries can be added and bound to at once.
            this.LogItems = new BindingList<string>();
        }

        /// <summary>
        /// Derived classes put their work here. It is invoked on the thread the view chooses, so UI
        /// updates go through the delegates above.
        /// </summary>
        public abstract void Run();
    }
}
