/*
 * Hosts a ribbon main window around one documents-by-folders control, working either in normal
 * mode or as an import dialog. The constructor queues a splash screen on a thread-pool thread,
 * then builds the designer controls and the hosted control. The first Load runs the second setup
 * step once: it configures the ribbon for the mode, binds status items and the scheduler to
 * EDeclarationsUserSettings.DefaultInstance, checks repository access and docks the control. Shown
 * then closes the splash. In normal mode a WinForms timer counts down to the next scheduler run
 * and then starts the queued task handlers, while in import mode the import button closes the
 * window with DialogResult.OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using DevExpress.XtraBars;
using DevExpress.XtraBars.Localization;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraBars.Ribbon.ViewInfo;
using DevExpress.XtraEditors;

using DevExpress.XtraPrinting;

using PELSANIA.RALSAVEL.DMS.Presentation.Helpers;
using PELSANIA.RALSAVEL.DMS.Presentation.Controls;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.Helpers;
using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.ProgressHandling;

using PELSANIA.RALSAVEL.DMS.BusinessLogic.Core;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.API;

using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common.Filtering;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Configuration;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Scheduler;

using PELSANIA.RALSAVEL.DMS.Common.BusinessLogic.ApplicationLaunching;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;
using PELSANIA.RALSAVEL.DMS.Common.DbHelpers;

namespace PELSANIA.RALSAVEL.DMS.Presentation.Forms
{
    /// <summary>
    /// Setup is split in two: work that needs no window handle runs in the constructor, the rest
    /// waits for Load.
    /// </summary>
    public class MainForm : DevExpress.XtraBars.Ribbon.RibbonForm
    {
        #region Fields

        /// <summary>
        /// Created and shown on a thread-pool thread by ShowSplash; DestroySplash closes it and
        /// clears it to null.
        /// </summary>
        private AppLoadingSplashScreen splashScreen;

        /// <summary>
        /// Built in step 1 with this form's ribbon groups and docked into mainControlContainer in
        /// step 2.
        /// </summary>
        private EDeclarationDocumentsByFoldersControl eDeclarationDocumentsByFoldersControl;

        #endregion

        #region Properties

        /// <summary>
        /// Fixed by the constructor; Import hides the normal-mode items, adds the import button and
        /// creates no scheduler timer.
        /// </summary>
        public MainFormMode FormMode { get; private set; }

        /// <summary>
        /// May be null when passed in; step 2 replaces it with the holder the hosted control
        /// ensures, so later calls use that holder.
        /// </summary>
        protected BaseEDeclarationDocumentFoldersHolder FoldersHolder { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Normal mode with no holder: the hosted control supplies one through EnsureFoldersHolder
        /// in step 2.
        /// </summary>
        public MainForm() : this(MainFormMode.Normal, null)
        {
        }

        public MainForm(MainFormMode formMode, BaseEDeclarationDocumentFoldersHolder foldersHolder)
        {
            FormMode = formMode;
            FoldersHolder = foldersHolder;

            // Only step 1 runs here; step 2 needs the handle and is triggered by Load.
            InitStep01BeforeWindowHandleCreated();
        }

        #endregion

        #region Delegates

        #endregion

        #region Methods

        #region Событие Form_Load

        private void Form_Load(object sender, EventArgs e)
        {
            // Load can fire again if the handle is recreated, so step 2 guards itself with a
            // one-shot flag.
            InitStep02AfterWindowHandleCreated();
        }

        #endregion

        #region Событие Form_Shown

        private void Form_Shown(object sender, EventArgs e)
        {
            // Closing waits until the main window is shown, so the splash stays up for all of step
            // 2.
            DestroySplash();
        }

        #endregion

        #region SplashScreen methods

        /// <summary>
        /// Guards the countdown and interval fields, which the interval setter, the countdown click
        /// and the tick handler all change.
        /// </summary>
        private object schedulerTasksTimerIntervalMilisecondsToNextRealTick_SyncLockObject = new object();

        /// <summary>
        /// Manual reset, so once the splash's Shown sets it every later WaitOne, including the
        /// marshalled recursive call, returns at once.
        /// </summary>
        private readonly ManualResetEvent splashScreenShownEvent = new ManualResetEvent(false);

        /// <summary>
        /// Matches the WaitCallback shape for ThreadPool; the state argument is ignored.
        /// </summary>
        private void RunShowSplash(object state)
        {
            ShowSplash();
        }

        /// <summary>
        /// Runs on the pool thread, not the UI thread, so the splash has its own message loop and
        /// animates while the UI thread builds the main form.
        /// </summary>
        private void ShowSplash()
        {
            if (splashScreen == null)
            {
                UIHelper.InitalizeUIAfterApplicationLaunchForCurrentThread(false);
                UIHelper.InitalizeUIAfterApplicationLaunchForCurrentThread(false);

                // The text says the application is starting in normal mode, or that e-Declarations
                // are being loaded in import mode.
                splashScreen = new AppLoadingSplashScreen(FormMode == MainFormMode.Normal ? "Trwa uruchamianie aplikacji ..." : "Trwa wczytywanie e-Deklaracji ...");
                // Subscribed before ShowDialog so the signal cannot be missed; DestroySplash
                // blocks on it.
                splashScreen.Shown += (s, e) => splashScreenShownEvent.Set();
                if (splashScreen.InvokeRequired)
                {
                    splashScreen.Invoke((MethodInvoker)(() => ShowSplash()), null);
                }
                else
                {
                    // ShowDialog keeps the pool thread in the splash's modal loop until
                    // DestroySplash closes it.
                    splashScreen.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Called on the UI thread while the splash belongs to the pool thread, so Close is
        /// marshalled with Invoke into a recursive call, which then takes the direct branch.
        /// </summary>
        private void DestroySplash()
        {
            splashScreenShownEvent.WaitOne();
            if (splashScreen != null)
            {
                if (splashScreen.InvokeRequired)
                {
                    splashScreen.Invoke((MethodInvoker)(() => DestroySplash()), null);
                }
                else
                {
                    splashScreen.Close();
                    // Clearing the field makes any later call a no-op.
                    splashScreen = null;
                }
            }
        }

        #endregion

        #region InitStep01...

        /// <summary>
        /// The splash is queued first so it appears while InitializeComponent and the control's
        /// construction run.
        /// </summary>
        private void InitStep01BeforeWindowHandleCreated()
        {
            ThreadPool.QueueUserWorkItem(RunShowSplash);

            InitializeComponent();

            // Load and Shown are wired here, not in the designer code, so the two-step order stays
            // in one place.
            this.Load += new EventHandler(Form_Load);
            this.Shown += new EventHandler(Form_Shown);

            bool includeFolderAdditionalInformationCountersForAllSubFolders = false;
            // The control gets both ribbon groups so it can put its own action buttons in them;
            // subfolder counters are off.
            eDeclarationDocumentsByFoldersControl = new EDeclarationDocumentsByFoldersControl(FormMode, FoldersHolder, ribbonPageGroupFirstEDeclarationsActions, ribbonPageGroupSecondEDeclarationsActions, includeFolderAdditionalInformationCountersForAllSubFolders);
        }

        #endregion

        #region InitStep02...

        /// <summary>
        /// Starts true and is cleared on the first pass, so repeated Load events do not duplicate
        /// buttons, bindings or the timer.
        /// </summary>
        private bool isBeforeInitStep02AfterWindowHandleCreated = true;

        private void InitStep02AfterWindowHandleCreated()
        {
            if (isBeforeInitStep02AfterWindowHandleCreated)
            {
                isBeforeInitStep02AfterWindowHandleCreated = false;

                // Ribbon and status bar stay disabled for the whole setup and are re-enabled as
                // the last step.
                ribbon.Enabled = false;
                ribbonStatusBar.Enabled = false;

                // Everything mode-specific starts hidden; each branch below shows only what its
                // mode needs.
                barButtonItemTest.Visibility = BarItemVisibility.Never;
                barStaticItemRightServerMessage.Visibility = BarItemVisibility.Never;
                barStaticItemRightTimerCountDownMessage.Visibility = BarItemVisibility.Never;

                ribbonPageGroupFirstEDeclarationsActions.Visible = false;
                ribbonPageGroupSecondEDeclarationsActions.Visible = false;

                if (FormMode == MainFormMode.Import)
                {
                    this.Text = ViewsFactory.Instance.GetWindowCaption("Import");

                    ribbon.ShowApplicationButton = DevExpress.Utils.DefaultBoolean.False;

                    #region barButtonItemImport

                    // Built in code because it exists only in import mode; image index 32 is the
                    // import icon in both image collections. It gets F7 and a link in both the
                    // action group and the quick-access toolbar.
                    barButtonItemImport = new BarButtonItem();
                    barButtonItemImport.Caption = "Importuj zaznaczone";
                    barButtonItemImport.ImageIndex = 32;
                    barButtonItemImport.LargeImageIndex = barButtonItemImport.ImageIndex;
                    barButtonItemImport.ItemClick += new ItemClickEventHandler(barButtonItemImport_ItemClick);
                    barButtonItemImport.ItemShortcut = UIHelper.GetItemShortcut(Keys.F7);
                    UIHelper.SetBarItemSuperTip(barButtonItemImport, "{0}", "Importuj zaznaczone pliki e-Deklaracji do bazy danych");
                    ribbonPageGroupFirstEDeclarationsActions.ItemLinks.Add(barButtonItemImport);
                    ribbon.Toolbar.ItemLinks.Add(barButtonItemImport);

                    #endregion

                    ribbonPageGroupFirstEDeclarationsActions.Visible = true;
                    ribbonPageGroupFirstEDeclarationsActions.Text = "Zadania";
                }
                else
                {
                    // The forced test gate is written before the server caption binding is made,
                    // so the caption shows the test gate from the start.
                    if (ApplicationLauncherVeryAdvancedOption.ForceUseTestGateOnStart)
                    {
                        EDeclarationsUserSettings.DefaultInstance.UseTestGate = true;
                    }

                    this.Text = ViewsFactory.Instance.GetWindowCaption();

                    // The Test button appears only when the launcher option asks for it; otherwise
                    // it stays hidden by the default above.
                    barButtonItemTest.Visibility = ApplicationLauncherVeryAdvancedOption.ShowTestEDeclarationsButton ? BarItemVisibility.Always : BarItemVisibility.Never;

                    #region barButtonItemAbout

                    // The tooltip shows the assembly file version, and the About button is linked
                    // into the page header.
                    UIHelper.SetBarItemSuperTipByInvoke(ribbon, barButtonItemAbout, "{0}", AssemblyHelper.GetAssemblyFileVersionDescription());
                    ribbon.PageHeaderItemLinks.Add(barButtonItemAbout);

                    #endregion

                    #region barStaticItemRightServerMessage

                    UIHelper.SetBarItemMessageByInvoke(ribbon, barStaticItemRightServerMessage, StatusMessageType.Info, 21, null);
                    // Binds the caption to the UseTestGate flag; the Format handler turns that
                    // bool into gate text with the service URL.
                    Binding captionUseTestGateBinding = new Binding("Caption", EDeclarationsUserSettings.DefaultInstance, "UseTestGate");
                    captionUseTestGateBinding.Format += new ConvertEventHandler(captionUseTestGateBinding_Format);
                    barStaticItemRightServerMessage.DataBindings.Add(captionUseTestGateBinding);
                    barStaticItemRightServerMessage.Visibility = BarItemVisibility.Always;

                    #endregion

                    #region milisecondsSchedulerTasksTimerIntervalMinutesBinding

                    // Binds the minutes setting to this form's millisecond property through a
                    // converting Format handler; each push also restarts the countdown.
                    Binding milisecondsSchedulerTasksTimerIntervalMinutesBinding = new Binding("SchedulerTasksTimerIntervalMiliseconds", EDeclarationsUserSettings.DefaultInstance, "SchedulerTasksTimerIntervalMinutes");
                    milisecondsSchedulerTasksTimerIntervalMinutesBinding.Format += new ConvertEventHandler(milisecondsSchedulerTasksTimerIntervalMinutesBinding_Format);
                    DataBindings.Add(milisecondsSchedulerTasksTimerIntervalMinutesBinding);

                    #endregion
                }

                // From here on the form uses the control's holder for database authorization, the
                // test action and scheduler tasks.
                eDeclarationDocumentsByFoldersControl.EnsureFoldersHolder();
                FoldersHolder = eDeclarationDocumentsByFoldersControl.FoldersHolder;

                // Authorization comes from a clone of the holder's restricted context; the outcome
                // is reported in the left status item.
                DataAccessHelper.EnsureRepositoryAccess(MsSqlHelper.GetDbAuthorization(FoldersHolder.RestrictedContextInstanceClone), true, true, ribbon, barStaticItemLeftRepositoryAccessMessage);

                mainControlContainer.Controls.Add(eDeclarationDocumentsByFoldersControl);
                eDeclarationDocumentsByFoldersControl.Dock = DockStyle.Fill;

                // The control's own second step runs only after it is docked in the container.
                eDeclarationDocumentsByFoldersControl.InitStep02AfterWindowHandleCreated();

                // The timer exists only in normal mode, so in import mode
                // SchedulerTasksTimerEnabled reads false and its setter does nothing.
                if (FormMode != MainFormMode.Import)
                {
                    UIHelper.ClearBarItemMessageByInvoke(ribbon, barStaticItemRightTimerCountDownMessage);

                    // Owned by components, so Dispose frees it. Its Interval keeps the WinForms
                    // default of 100 ms, which is the step each tick subtracts from the countdown.
                    schedulerTasksTimer = new System.Windows.Forms.Timer(components);
                    schedulerTasksTimer.Tick += new System.EventHandler(schedulerTasksTimer_Tick);

                    // The setting drives the SchedulerTasksTimerEnabled setter, which starts or
                    // stops the timer and shows or hides the countdown.
                    Binding schedulerTasksTimerEnabledBinding = new Binding("SchedulerTasksTimerEnabled", EDeclarationsUserSettings.DefaultInstance, "SchedulerTasksTimerEnabled");
                    DataBindings.Add(schedulerTasksTimerEnabledBinding);

                    WindowState = FormWindowState.Maximized;
                }

                ribbon.Enabled = true;
                ribbonStatusBar.Enabled = true;
            }
        }

        #endregion

        #region SetStatusMessage

        /// <summary>
        /// Writes to the same left status item used for the repository access result, marshalled
        /// onto the ribbon's thread.
        /// </summary>
        public void SetStatusMessage(StatusMessageType statusMessageType, string messageFormat, params object[] args)
        {
            UIHelper.SetBarItemMessageByInvoke(ribbon, barStaticItemLeftRepositoryAccessMessage, statusMessageType, -1, messageFormat, args);
        }

        #endregion

        #region ShowSettings

        /// <summary>
        /// Opens the settings dialog for the current holder and then rereads every form and
        /// server-caption binding, so interval, timer state and gate caption take the saved values.
        /// </summary>
        private void ShowSettings()
        {
            using (var frm = new EDeclarationsUserSettingsForm(FoldersHolder))
            {
                frm.ShowDialog();
            }

            // Mono's bindings do not follow INotifyPropertyChanged: the status bar and the timer re-read the saved settings.
            foreach (Binding binding in DataBindings.Cast<Binding>().Concat(barStaticItemRightServerMessage.DataBindings.Cast<Binding>()))
            {
                binding.ReadValue();
            }
        }

        #endregion

        #region ShowHelp

        /// <summary>
        /// The CHM file is expected under the application base directory in data/help.
        /// </summary>
        private void ShowHelp()
        {
            HelpProvider helpProvider = new HelpProvider();
            helpProvider.HelpNamespace = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "help", "help_ePit.chm");
            if (Type.GetType("Mono.Runtime") != null)
            {
                // Mono's Help.ShowHelp does nothing and Process.Start runs the file itself: the desktop's opener shows it.
                System.Diagnostics.Process.Start("xdg-open", "\"" + helpProvider.HelpNamespace + "\"");
            }
            else
            {
                Help.ShowHelp(this, helpProvider.HelpNamespace);
            }
        }

        #endregion

        #region Bindings events

        /// <summary>
        /// Turns minutes into milliseconds, for example 5 × 60 × 1000 = 300000. The product fits in
        /// int only up to 35791 minutes.
        /// </summary>
        private void milisecondsSchedulerTasksTimerIntervalMinutesBinding_Format(object sender, ConvertEventArgs e)
        {
            int minutes = (int)e.Value;

            e.Value = minutes * 60 * 1000;
        }

        /// <summary>
        /// True gives the test gate prefix plus the test URL; false gives the URL alone, both from
        /// GetGateServiceUrl.
        /// </summary>
        private void captionUseTestGateBinding_Format(object sender, ConvertEventArgs e)
        {
            bool Value = (bool)e.Value;

            e.Value = string.Format(Value ? "(Bramka testowa) {0}" : "{0}", EDeklaracje_NET.GetGateServiceUrl(Value));
        }

        #endregion

        #region schedulerTasksTimer methods

        /// <summary>
        /// A zero countdown makes the next tick run the scheduler tasks at once and then restart
        /// the full interval.
        /// </summary>
        private void barStaticItemRightTimerCountDownMessage_ItemClick(object sender, ItemClickEventArgs e)
        {
            lock (schedulerTasksTimerIntervalMilisecondsToNextRealTick_SyncLockObject)
            {
                schedulerTasksTimerIntervalMilisecondsToNextRealTick = 0;
            }
        }

        /// <summary>
        /// Milliseconds left before the next task run; each tick lowers it, and reaching zero
        /// reloads it from the full interval.
        /// </summary>
        int schedulerTasksTimerIntervalMilisecondsToNextRealTick;
        /// <summary>
        /// Full interval in milliseconds, set through the bound property below.
        /// </summary>
        int schedulerTasksTimerIntervalMiliseconds;

        /// <summary>
        /// Setting the interval also restarts the countdown at its full value, under the shared
        /// lock.
        /// </summary>
        public int SchedulerTasksTimerIntervalMiliseconds
        {
            get
            {
                return schedulerTasksTimerIntervalMiliseconds;
            }
            set
            {
                lock (schedulerTasksTimerIntervalMilisecondsToNextRealTick_SyncLockObject)
                {
                    schedulerTasksTimerIntervalMiliseconds = value;
                    schedulerTasksTimerIntervalMilisecondsToNextRealTick = schedulerTasksTimerIntervalMiliseconds;
                }
            }
        }

        /// <summary>
        /// Reads false while no timer exists, that is in import mode or before step 2.
        /// </summary>
        public bool SchedulerTasksTimerEnabled
        {
            get
            {
                return schedulerTasksTimer != null && schedulerTasksTimer.Enabled;
            }
            set
            {
                // Starting shows the time still left on the countdown; stopping clears the
                // message; enabling an already running timer only keeps the item visible.
                if (schedulerTasksTimer != null)
                {
                    barStaticItemRightTimerCountDownMessage.Visibility = value ? BarItemVisibility.Always : BarItemVisibility.Never;

                    if (value && !schedulerTasksTimer.Enabled)
                    {
                        UIHelper.SetBarItemMessageByInvoke(ribbon, barStaticItemRightTimerCountDownMessage, StatusMessageType.Info, 6, "{0}", Strings.ToInvariantCultureTimeSecondsStringFromMiliseconds(this.schedulerTasksTimerIntervalMilisecondsToNextRealTick));
                    }
                    else if (!value)
                    {
                        UIHelper.ClearBarItemMessageByInvoke(ribbon, barStaticItemRightTimerCountDownMessage);
                    }

                    schedulerTasksTimer.Enabled = value;
                }
            }
        }

        // zmienna okresla czy w danej chwili wykonywany jest kod w schedulerTasksTimer_Tick
        private bool isExecuting_schedulerTasksTimer_Tick = false;

        /// <summary>
        /// Traced with Interval 100 and 250 ms left: ticks leave 150, then 50, then −50, which is
        /// clamped to 0, reloads the full interval and runs the tasks.
        /// </summary>
        private void schedulerTasksTimer_Tick(object sender, EventArgs e)
        {
            // A tick that arrives while the previous one is still running is skipped entirely,
            // countdown included.
            if (!isExecuting_schedulerTasksTimer_Tick)
            {
                isExecuting_schedulerTasksTimer_Tick = true;

                int nextEventMiliseconds = 0;

                lock (schedulerTasksTimerIntervalMilisecondsToNextRealTick_SyncLockObject)
                {
                    // The local copy keeps 0 when the real countdown is reloaded, so the message
                    // and the task check below see the run moment.
                    nextEventMiliseconds = schedulerTasksTimerIntervalMilisecondsToNextRealTick;

                    nextEventMiliseconds -= schedulerTasksTimer.Interval;

                    if (nextEventMiliseconds <= 0)
                    {
                        nextEventMiliseconds = 0;

                        schedulerTasksTimerIntervalMilisecondsToNextRealTick = schedulerTasksTimerIntervalMiliseconds;
                    }
                    else
                    {
                        schedulerTasksTimerIntervalMilisecondsToNextRealTick = nextEventMiliseconds;
                    }
                }

                UIHelper.SetBarItemMessageByInvoke(ribbon, barStaticItemRightTimerCountDownMessage, StatusMessageType.Info, 6, "{0}", Strings.ToInvariantCultureTimeSecondsStringFromMiliseconds(nextEventMiliseconds));

                if (nextEventMiliseconds == 0)
                {
                    // Tasks come in FIFO order from the factory; only the first is started, and it
                    // receives the whole list.
                    List<ITaskHandler> schedulerTasks = EDeclarationsSchedulerTaskHandlersFactory.GetTasksFifo(FoldersHolder);
                    if (schedulerTasks != null && schedulerTasks.Any())
                    {
                        schedulerTasks.First().StartTask(null, schedulerTasks);
                    }

                    // After the run the message shows the reloaded full interval, with the
                    // Question message type.
                    UIHelper.SetBarItemMessageByInvoke(ribbon, barStaticItemRightTimerCountDownMessage, StatusMessageType.Question, 6, "{0}", Strings.ToInvariantCultureTimeSecondsStringFromMiliseconds(this.schedulerTasksTimerIntervalMilisecondsToNextRealTick));
                }

                isExecuting_schedulerTasksTimer_Tick = false;
            }
        }

        #endregion

        #region Events

        private void barButtonItemHelp_ItemClick(object sender, ItemClickEventArgs e)
        {
            ShowHelp();
        }

        private void barButtonItemAbout_ItemClick(object sender, ItemClickEventArgs e)
        {
            AboutForm.ShowAboutBox();
        }

        private void barButtonItemSettings_ItemClick(object sender, ItemClickEventArgs e)
        {
            ShowSettings();
        }

        /// <summary>
        /// Clicking the server caption opens the same settings dialog as the Options button.
        /// </summary>
        private void barStaticItemRightServerMessage_ItemClick(object sender, ItemClickEventArgs e)
        {
            ShowSettings();
        }

        private void barButtonItemClose_ItemClick(object sender, ItemClickEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Uses the holder taken over in step 2, so the action works on the same folders the
        /// control shows.
        /// </summary>
        private void barButtonItemTest_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (eDeclarationDocumentsByFoldersControl != null)
            {
                eDeclarationDocumentsByFoldersControl.DoTestAction(FoldersHolder);
            }
        }

        #endregion

        #region Import

        /// <summary>
        /// Setting DialogResult to OK lets the caller that opened this form modally tell an import
        /// apart from a plain close.
        /// </summary>
        private void barButtonItemImport_ItemClick(object sender, ItemClickEventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }

        #endregion

        #region Dispose

        /// <summary>
        /// components owns the application menu, both image collections and the scheduler timer, so
        /// disposing it frees them too.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #endregion

        #region Windows form designer generated code

        /// <summary>
        /// The ImageIndex values on the items are positions in these collections, for example Help
        /// 11, About 12, Settings 17, Close 18 and Test 19. The Test button is also linked to the
        /// toolbar and application menu, but step 2 decides whether it is visible.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.ribbon = new DevExpress.XtraBars.Ribbon.RibbonControl();
            this.applicationMenu = new DevExpress.XtraBars.Ribbon.ApplicationMenu(components);
            this.barButtonItemTest = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemSettings = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemAbout = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemHelp = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemClose = new DevExpress.XtraBars.BarButtonItem();
            this.imageCollectionRibbonFullSmall = new DevExpress.Utils.ImageCollection(this.components);
            this.barStaticItemLeftRepositoryAccessMessage = new DevExpress.XtraBars.BarStaticItem();
            this.barStaticItemRightServerMessage = new PELSANIA.RALSAVEL.DMS.Presentation.Controls.BindableBarStaticItem();
            this.barStaticItemRightTimerCountDownMessage = new DevExpress.XtraBars.BarStaticItem();
            this.imageCollectionRibbonFullLarge = new DevExpress.Utils.ImageCollection(this.components);
            this.ribbonPageEDeclarations = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribbonPageGroupFirstEDeclarationsActions = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageGroupSecondEDeclarationsActions = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.repositoryItemDateEdit = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();
            this.ribbonStatusBar = new DevExpress.XtraBars.Ribbon.RibbonStatusBar();
            this.mainControlContainer = new DevExpress.XtraEditors.PanelControl();
            ((System.ComponentModel.ISupportInitialize)(this.ribbon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.applicationMenu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollectionRibbonFullSmall)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollectionRibbonFullLarge)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit.VistaTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mainControlContainer)).BeginInit();
            this.SuspendLayout();
            // 
            // ribbon
            // 
            this.ribbon.ApplicationButtonDropDownControl = this.applicationMenu;
            this.ribbon.ApplicationButtonText = "System";
            this.ribbon.ExpandCollapseItem.Id = 0;
            this.ribbon.ExpandCollapseItem.Name = "";
            this.ribbon.Images = this.imageCollectionRibbonFullSmall;
            this.ribbon.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.ribbon.ExpandCollapseItem,
            this.barButtonItemHelp,
            this.barButtonItemAbout,
            this.barButtonItemSettings,
            this.barButtonItemClose,
            this.barButtonItemTest,
            this.barStaticItemLeftRepositoryAccessMessage,
            this.barStaticItemRightServerMessage,
            this.barStaticItemRightTimerCountDownMessage});
            this.ribbon.LargeImages = this.imageCollectionRibbonFullLarge;
            this.ribbon.Location = new System.Drawing.Point(0, 0);
            this.ribbon.MaxItemId = 41;
            this.ribbon.Name = "ribbon";
            this.ribbon.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.ribbonPageEDeclarations});
            this.ribbon.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemDateEdit});
            this.ribbon.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonControlStyle.Office2010;
            this.ribbon.ShowToolbarCustomizeItem = false;
            this.ribbon.Size = new System.Drawing.Size(742, 144);
            this.ribbon.StatusBar = this.ribbonStatusBar;
            this.ribbon.Toolbar.ItemLinks.Add(this.barButtonItemTest);
            this.ribbon.Toolbar.ShowCustomizeItem = false;
            // 
            // applicationMenu
            // 
            this.applicationMenu.ItemLinks.Add(this.barButtonItemTest);
            this.applicationMenu.ItemLinks.Add(this.barButtonItemSettings);
            this.applicationMenu.ItemLinks.Add(this.barButtonItemAbout);
            this.applicationMenu.ItemLinks.Add(this.barButtonItemHelp);
            this.applicationMenu.ItemLinks.Add(this.barButtonItemClose);
            this.applicationMenu.Name = "applicationMenu";
            this.applicationMenu.Ribbon = this.ribbon;
            // 
            // barButtonItemTest
            // 
            this.barButtonItemTest.Caption = "Test";
            this.barButtonItemTest.Id = 32;
            this.barButtonItemTest.ImageIndex = 19;
            this.barButtonItemTest.LargeImageIndex = 19;
            this.barButtonItemTest.Name = "barButtonItemTest";
            this.barButtonItemTest.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemTest_ItemClick);
            // 
            // barButtonItemSettings
            // 
            this.barButtonItemSettings.Caption = "Opcje";
            this.barButtonItemSettings.Id = 13;
            this.barButtonItemSettings.ImageIndex = 17;
            this.barButtonItemSettings.LargeImageIndex = 17;
            this.barButtonItemSettings.Name = "barButtonItemSettings";
            this.barButtonItemSettings.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemSettings_ItemClick);
            // 
            // barButtonItemAbout
            // 
            this.barButtonItemAbout.Caption = "Informacje";
            this.barButtonItemAbout.Id = 38;
            this.barButtonItemAbout.ImageIndex = 12;
            this.barButtonItemAbout.LargeImageIndex = 12;
            this.barButtonItemAbout.Name = "barButtonItemAbout";
            this.barButtonItemAbout.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemAbout_ItemClick);
            // 
            // barButtonItemHelp
            // 
            this.barButtonItemHelp.Caption = "Pomoc";
            this.barButtonItemHelp.Id = 6;
            this.barButtonItemHelp.ImageIndex = 11;
            this.barButtonItemHelp.LargeImageIndex = 11;
            this.barButtonItemHelp.Name = "barButtonItemHelp";
            this.barButtonItemHelp.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemHelp_ItemClick);
            // 
            // barButtonItemClose
            // 
            this.barButtonItemClose.Caption = "Koniec pracy";
            this.barButtonItemClose.Id = 17;
            this.barButtonItemClose.ImageIndex = 18;
            this.barButtonItemClose.LargeImageIndex = 18;
            this.barButtonItemClose.Name = "barButtonItemClose";
            this.barButtonItemClose.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemClose_ItemClick);
            // 
            // imageCollectionRibbonFullSmall
            // 
            this.imageCollectionRibbonFullSmall.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("imageCollectionRibbonFullSmall.ImageStream")));
            this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Action_ChooseSkin_16x16, "Action_ChooseSkin_16x16", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 0);
            this.imageCollectionRibbonFullSmall.Images.SetKeyName(0, "Action_ChooseSkin_16x16");
            this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Action_Delete_12x12, "Action_Delete_12x12", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 1);
            this.imageCollectionRibbonFullSmall.Images.SetKeyName(1, "Action_Delete_12x12");
            this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Action_Edit_16x16, "Action_Edit_16x16", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 2);
            this.imageCollectionRibbonFullSmall.Images.SetKeyName(2, "Action_Edit_16x16");
            this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Action_Exit_16x16, "Action_Exit_16x16", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 3);
            this.imageCollectionRibbonFullSmall.Images.SetKeyName(3, "Action_Exit_16x16");
            this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Action_Next_16x16, "Action_Next_16x16", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 4);
            this.imageCollectionRibbonFullSmall.Images.SetKeyName(4, "Action_Next_16x16");
            this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Action_Prev_16x16, "Action_Prev_16x16", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 5);
            this.imageCollectionRibbonFullSmall.Images.SetKeyName(5, "Action_Prev_16x16");
            this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Recurrence_16x16, "Recurrence_16x16", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 6);
            this.imageCollectionRibbonFullSmall.Images.SetKeyName(6, "Recurrence_16x16");
            this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Ribbon_Close_16x16, "Ribbon_Close_16x16", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 7);
            this.imageCollectionRibbonFullSmall.Images.SetKeyName(7, "Ribbon_Close_16x16");
            this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Ribbon_Content_16x16, "Ribbon_Content_16x16", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 8);
            this.imageCollectionRibbonFullSmall.Images.SetKeyName(8, "Ribbon_Content_16x16");
            this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Ribbon_Exit_16x16, "Ribbon_Exit_16x16", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 9);
            this.imageCollectionRibbonFullSmall.Images.SetKeyName(9, "Ribbon_Exit_16x16");
            this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Ribbon_Find_16x16, "Ribbon_Find_16x16", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 10);
            this.imageCollectionRibbonFullSmall.Images.SetKeyName(10, "Ribbon_Find_16x16");
            this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Ribbon_Help_16x16, "Ribbon_Help_16x16", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 11);
            this.imageCollectionRibbonFullSmall.Images.SetKeyName(11, "Ribbon_Help_16x16");
            this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Ribbon_Info_16x16, "Ribbon_Info_16x16", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 12);
            this.imageCollectionRibbonFullSmall.Images.SetKeyName(12, "Ribbon_Info_16x16");
            this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Ribbon_New_16x16, "Ribbon_New_16x16", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 13);
            this.imageCollectionRibbonFullSmall.Images.SetKeyName(13, "Ribbon_New_16x16");
            this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Ribbon_Open_16x16, "Ribbon_Open_16x16", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 14);
            this.imageCollectionRibbonFullSmall.Images.SetKeyName(14, "Ribbon_Open_16x16");
            this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Ribbon_Save_16x16, "Ribbon_Save_16x16", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 15);
            this.imageCollectionRibbonFullSmall.Images.SetKeyName(15, "Ribbon_Save_16x16");
            this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Ribbon_SaveAs_16x16, "Ribbon_SaveAs_16x16", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 16);
            this.imageCollectionRibbonFullSmall.Images.SetKeyName(16, "Ribbon_SaveAs_16x16");
            this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Ribbon_Settings_16x16, "Ribbon_Settings_16x16", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 17);
            this.imageCollectionRibbonFullSmall.Images.SetKeyName(17, "Ribbon_Settings_16x16");
            this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.anal_exit_16x16, "anal_exit_16x16", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 18);
            this.imageCollectionRibbonFullSmall.Images.SetKeyName(18, "anal_exit_16x16");
            this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Wizard_16x16, "Wizard_16x16", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 19);
            this.imageCollectionRibbonFullSmall.Images.SetKeyName(19, "Wizard_16x16");
            this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Xpo_16x16, "Xpo_16x16", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 20);
            this.imageCollectionRibbonFullSmall.Images.SetKeyName(20, "Xpo_16x16");
            this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.WebService_16x16, "WebService_16x16", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 21);
            this.imageCollectionRibbonFullSmall.Images.SetKeyName(21, "WebService_16x16");
            this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.ico_folder_16x16, "ico_folder_16x16", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 22);
            this.imageCollectionRibbonFullSmall.Images.SetKeyName(22, "ico_folder_16x16");
            this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.ico_folders_16x16, "ico_folders_16x16", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 23);
            this.imageCollectionRibbonFullSmall.Images.SetKeyName(23, "ico_folders_16x16");
            this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.ico_database_16x16, "ico_database_16x16", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 24);
            this.imageCollectionRibbonFullSmall.Images.SetKeyName(24, "ico_database_16x16");
            this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Operacja_16x16_odswiez_wszystko, "Operacja_16x16_odswiez_wszystko", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 25);
            this.imageCollectionRibbonFullSmall.Images.SetKeyName(25, "Operacja_16x16_odswiez_wszystko");
            this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Operacja_16x16_odswiez_folder, "Operacja_16x16_odswiez_folder", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 26);
            this.imageCollectionRibbonFullSmall.Images.SetKeyName(26, "Operacja_16x16_odswiez_folder");
            this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Operacja_16x16_zaznacz_wszystko, "Operacja_16x16_zaznacz_wszystko", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 27);
            this.imageCollectionRibbonFullSmall.Images.SetKeyName(27, "Operacja_16x16_zaznacz_wszystko");
            this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Operacja_16x16_odznacz_wszystko, "Operacja_16x16_odznacz_wszystko", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 28);
            this.imageCollectionRibbonFullSmall.Images.SetKeyName(28, "Operacja_16x16_odznacz_wszystko");
            this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Operacja_16x16_trwale_usun_zaznaczone, "Operacja_16x16_trwale_usun_zaznaczone", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 29);
            this.imageCollectionRibbonFullSmall.Images.SetKeyName(29, "Operacja_16x16_trwale_usun_zaznaczone");
            this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Operacja_16x16_usun_zaznaczone, "Operacja_16x16_usun_zaznaczone", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 30);
            this.imageCollectionRibbonFullSmall.Images.SetKeyName(30, "Operacja_16x16_usun_zaznaczone");
            this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Operacja_16x16_zapisz_zaznaczone, "Operacja_16x16_zapisz_zaznaczone", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 31);
            this.imageCollectionRibbonFullSmall.Images.SetKeyName(31, "Operacja_16x16_zapisz_zaznaczone");
            this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Operacja_16x16_import, "Operacja_16x16_import", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 32);
            this.imageCollectionRibbonFullSmall.Images.SetKeyName(32, "Operacja_16x16_import");
            this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Operacja_16x16_weryfikuj_zaznaczone, "Operacja_16x16_weryfikuj_zaznaczone", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 33);
            this.imageCollectionRibbonFullSmall.Images.SetKeyName(33, "Operacja_16x16_weryfikuj_zaznaczone");
            this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Operacja_16x16_weryfikuj_wszystkie, "Operacja_16x16_weryfikuj_wszystkie", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 34);
            this.imageCollectionRibbonFullSmall.Images.SetKeyName(34, "Operacja_16x16_weryfikuj_wszystkie");
            this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Operacja_16x16_ponownie_weryfikuj, "Operacja_16x16_ponownie_weryfikuj", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 35);
            this.imageCollectionRibbonFullSmall.Images.SetKeyName(35, "Operacja_16x16_ponownie_weryfikuj");
            this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Operacja_16x16_podpisz_zaznaczone, "Operacja_16x16_podpisz_zaznaczone", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 36);
            this.imageCollectionRibbonFullSmall.Images.SetKeyName(36, "Operacja_16x16_podpisz_zaznaczone");
            this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Operacja_16x16_podpisz_wyslij, "Operacja_16x16_podpisz_wyslij", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 37);
            this.imageCollectionRibbonFullSmall.Images.SetKeyName(37, "Operacja_16x16_podpisz_wyslij");
            this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Operacja_16x16_usun_podpis, "Operacja_16x16_usun_podpis", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 38);
            this.imageCollectionRibbonFullSmall.Images.SetKeyName(38, "Operacja_16x16_usun_podpis");
            this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Operacja_16x16_zmien_podpis, "Operacja_16x16_zmien_podpis", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 39);
            this.imageCollectionRibbonFullSmall.Images.SetKeyName(39, "Operacja_16x16_zmien_podpis");
            this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Operacja_16x16_wyslij_zaznaczone, "Operacja_16x16_wyslij_zaznaczone", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 40);
            this.imageCollectionRibbonFullSmall.Images.SetKeyName(40, "Operacja_16x16_wyslij_zaznaczone");
            this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Operacja_16x16_wyslij_odbierz_upo, "Operacja_16x16_wyslij_odbierz_upo", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 41);
            this.imageCollectionRibbonFullSmall.Images.SetKeyName(41, "Operacja_16x16_wyslij_odbierz_upo");
            this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Operacja_16x16_cofnij_do_podpisanych, "Operacja_16x16_cofnij_do_podpisanych", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 42);
            this.imageCollectionRibbonFullSmall.Images.SetKeyName(42, "Operacja_16x16_cofnij_do_podpisanych");
            // 
            // barStaticItemLeftRepositoryAccessMessage
            // 
            this.barStaticItemLeftRepositoryAccessMessage.AutoSize = DevExpress.XtraBars.BarStaticItemSize.Spring;
            this.barStaticItemLeftRepositoryAccessMessage.Caption = "RepositoryAccess";
            this.barStaticItemLeftRepositoryAccessMessage.Id = 33;
            this.barStaticItemLeftRepositoryAccessMessage.Name = "barStaticItemLeftRepositoryAccessMessage";
            this.barStaticItemLeftRepositoryAccessMessage.TextAlignment = System.Drawing.StringAlignment.Near;
            // 
            // barStaticItemRightServerMessage
            // 
            this.barStaticItemRightServerMessage.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.barStaticItemRightServerMessage.Caption = "Server";
            this.barStaticItemRightServerMessage.Id = 36;
            this.barStaticItemRightServerMessage.Name = "barStaticItemRightServerMessage";
            this.barStaticItemRightServerMessage.TextAlignment = System.Drawing.StringAlignment.Near;
            this.barStaticItemRightServerMessage.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barStaticItemRightServerMessage_ItemClick);
            // 
            // barStaticItemRightTimerCountDownMessage
            // 
            this.barStaticItemRightTimerCountDownMessage.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.barStaticItemRightTimerCountDownMessage.Caption = "TimerCountDown";
            this.barStaticItemRightTimerCountDownMessage.Id = 39;
            this.barStaticItemRightTimerCountDownMessage.Name = "barStaticItemRightTimerCountDownMessage";
            this.barStaticItemRightTimerCountDownMessage.TextAlignment = System.Drawing.StringAlignment.Near;
            this.barStaticItemRightTimerCountDownMessage.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barStaticItemRightTimerCountDownMessage_ItemClick);
            // 
            // imageCollectionRibbonFullLarge
            // 
            this.imageCollectionRibbonFullLarge.ImageSize = new System.Drawing.Size(32, 32);
            this.imageCollectionRibbonFullLarge.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("imageCollectionRibbonFullLarge.ImageStream")));
            this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Action_ChooseSkin_32x32, "Action_ChooseSkin_32x32", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 0);
            this.imageCollectionRibbonFullLarge.Images.SetKeyName(0, "Action_ChooseSkin_32x32");
            this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Action_Delete_32x32, "Action_Delete_32x32", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 1);
            this.imageCollectionRibbonFullLarge.Images.SetKeyName(1, "Action_Delete_32x32");
            this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Action_Edit_32x32, "Action_Edit_32x32", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 2);
            this.imageCollectionRibbonFullLarge.Images.SetKeyName(2, "Action_Edit_32x32");
            this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Action_Exit_32x32, "Action_Exit_32x32", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 3);
            this.imageCollectionRibbonFullLarge.Images.SetKeyName(3, "Action_Exit_32x32");
            this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Action_Next_32x32, "Action_Next_32x32", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 4);
            this.imageCollectionRibbonFullLarge.Images.SetKeyName(4, "Action_Next_32x32");
            this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Action_Prev_32x32, "Action_Prev_32x32", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 5);
            this.imageCollectionRibbonFullLarge.Images.SetKeyName(5, "Action_Prev_32x32");
            this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Recurrence_32x32, "Recurrence_32x32", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 6);
            this.imageCollectionRibbonFullLarge.Images.SetKeyName(6, "Recurrence_32x32");
            this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Ribbon_Close_32x32, "Ribbon_Close_32x32", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 7);
            this.imageCollectionRibbonFullLarge.Images.SetKeyName(7, "Ribbon_Close_32x32");
            this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Ribbon_Content_32x32, "Ribbon_Content_32x32", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 8);
            this.imageCollectionRibbonFullLarge.Images.SetKeyName(8, "Ribbon_Content_32x32");
            this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Ribbon_Exit_32x32, "Ribbon_Exit_32x32", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 9);
            this.imageCollectionRibbonFullLarge.Images.SetKeyName(9, "Ribbon_Exit_32x32");
            this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Ribbon_Find_32x32, "Ribbon_Find_32x32", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 10);
            this.imageCollectionRibbonFullLarge.Images.SetKeyName(10, "Ribbon_Find_32x32");
            this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Ribbon_Help_32x32, "Ribbon_Help_32x32", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 11);
            this.imageCollectionRibbonFullLarge.Images.SetKeyName(11, "Ribbon_Help_32x32");
            this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Ribbon_Info_32x32, "Ribbon_Info_32x32", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 12);
            this.imageCollectionRibbonFullLarge.Images.SetKeyName(12, "Ribbon_Info_32x32");
            this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Ribbon_New_32x32, "Ribbon_New_32x32", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 13);
            this.imageCollectionRibbonFullLarge.Images.SetKeyName(13, "Ribbon_New_32x32");
            this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Ribbon_Open_32x32, "Ribbon_Open_32x32", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 14);
            this.imageCollectionRibbonFullLarge.Images.SetKeyName(14, "Ribbon_Open_32x32");
            this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Ribbon_Save_32x32, "Ribbon_Save_32x32", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 15);
            this.imageCollectionRibbonFullLarge.Images.SetKeyName(15, "Ribbon_Save_32x32");
            this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Ribbon_SaveAs_32x32, "Ribbon_SaveAs_32x32", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 16);
            this.imageCollectionRibbonFullLarge.Images.SetKeyName(16, "Ribbon_SaveAs_32x32");
            this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Ribbon_Settings_32x32, "Ribbon_Settings_32x32", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 17);
            this.imageCollectionRibbonFullLarge.Images.SetKeyName(17, "Ribbon_Settings_32x32");
            this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.anal_exit_32x32, "anal_exit_32x32", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 18);
            this.imageCollectionRibbonFullLarge.Images.SetKeyName(18, "anal_exit_32x32");
            this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Wizard_32x32, "Wizard_32x32", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 19);
            this.imageCollectionRibbonFullLarge.Images.SetKeyName(19, "Wizard_32x32");
            this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Xpo_32x32, "Xpo_32x32", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 20);
            this.imageCollectionRibbonFullLarge.Images.SetKeyName(20, "Xpo_32x32");
            this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.WebService_32x32, "WebService_32x32", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 21);
            this.imageCollectionRibbonFullLarge.Images.SetKeyName(21, "WebService_32x32");
            this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.ico_folder_32x32, "ico_folder_32x32", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 22);
            this.imageCollectionRibbonFullLarge.Images.SetKeyName(22, "ico_folder_32x32");
            this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.ico_folders_32x32, "ico_folders_32x32", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 23);
            this.imageCollectionRibbonFullLarge.Images.SetKeyName(23, "ico_folders_32x32");
            this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.ico_database_32x32, "ico_database_32x32", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 24);
            this.imageCollectionRibbonFullLarge.Images.SetKeyName(24, "ico_database_32x32");
            this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Operacja_32x32_odswiez_wszystko, "Operacja_32x32_odswiez_wszystko", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 25);
            this.imageCollectionRibbonFullLarge.Images.SetKeyName(25, "Operacja_32x32_odswiez_wszystko");
            this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Operacja_32x32_odswiez_folder, "Operacja_32x32_odswiez_folder", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 26);
            this.imageCollectionRibbonFullLarge.Images.SetKeyName(26, "Operacja_32x32_odswiez_folder");
            this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Operacja_32x32_zaznacz_wszystko, "Operacja_32x32_zaznacz_wszystko", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 27);
            this.imageCollectionRibbonFullLarge.Images.SetKeyName(27, "Operacja_32x32_zaznacz_wszystko");
            this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Operacja_32x32_odznacz_wszystko, "Operacja_32x32_odznacz_wszystko", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 28);
            this.imageCollectionRibbonFullLarge.Images.SetKeyName(28, "Operacja_32x32_odznacz_wszystko");
            this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Operacja_32x32_trwale_usun_zaznaczone, "Operacja_32x32_trwale_usun_zaznaczone", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 29);
            this.imageCollectionRibbonFullLarge.Images.SetKeyName(29, "Operacja_32x32_trwale_usun_zaznaczone");
            this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Operacja_32x32_usun_zaznaczone, "Operacja_32x32_usun_zaznaczone", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 30);
            this.imageCollectionRibbonFullLarge.Images.SetKeyName(30, "Operacja_32x32_usun_zaznaczone");
            this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Operacja_32x32_zapisz_zaznaczone, "Operacja_32x32_zapisz_zaznaczone", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 31);
            this.imageCollectionRibbonFullLarge.Images.SetKeyName(31, "Operacja_32x32_zapisz_zaznaczone");
            this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Operacja_32x32_import, "Operacja_32x32_import", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 32);
            this.imageCollectionRibbonFullLarge.Images.SetKeyName(32, "Operacja_32x32_import");
            this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Operacja_32x32_weryfikuj_zaznaczone, "Operacja_32x32_weryfikuj_zaznaczone", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 33);
            this.imageCollectionRibbonFullLarge.Images.SetKeyName(33, "Operacja_32x32_weryfikuj_zaznaczone");
            this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Operacja_32x32_weryfikuj_wszystkie, "Operacja_32x32_weryfikuj_wszystkie", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 34);
            this.imageCollectionRibbonFullLarge.Images.SetKeyName(34, "Operacja_32x32_weryfikuj_wszystkie");
            this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Operacja_32x32_ponownie_weryfikuj, "Operacja_32x32_ponownie_weryfikuj", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 35);
            this.imageCollectionRibbonFullLarge.Images.SetKeyName(35, "Operacja_32x32_ponownie_weryfikuj");
            this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Operacja_32x32_podpisz_zaznaczone, "Operacja_32x32_podpisz_zaznaczone", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 36);
            this.imageCollectionRibbonFullLarge.Images.SetKeyName(36, "Operacja_32x32_podpisz_zaznaczone");
            this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Operacja_32x32_podpisz_wyslij, "Operacja_32x32_podpisz_wyslij", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 37);
            this.imageCollectionRibbonFullLarge.Images.SetKeyName(37, "Operacja_32x32_podpisz_wyslij");
            this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Operacja_32x32_usun_podpis, "Operacja_32x32_usun_podpis", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 38);
            this.imageCollectionRibbonFullLarge.Images.SetKeyName(38, "Operacja_32x32_usun_podpis");
            this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Operacja_32x32_zmien_podpis, "Operacja_32x32_zmien_podpis", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 39);
            this.imageCollectionRibbonFullLarge.Images.SetKeyName(39, "Operacja_32x32_zmien_podpis");
            this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Operacja_32x32_wyslij_zaznaczone, "Operacja_32x32_wyslij_zaznaczone", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 40);
            this.imageCollectionRibbonFullLarge.Images.SetKeyName(40, "Operacja_32x32_wyslij_zaznaczone");
            this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Operacja_32x32_wyslij_odbierz_upo, "Operacja_32x32_wyslij_odbierz_upo", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 41);
            this.imageCollectionRibbonFullLarge.Images.SetKeyName(41, "Operacja_32x32_wyslij_odbierz_upo");
            this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources.Operacja_32x32_cofnij_do_podpisanych, "Operacja_32x32_cofnij_do_podpisanych", typeof(global::PELSANIA.RALSAVEL.DMS.Presentation.Properties.Resources), 42);
            this.imageCollectionRibbonFullLarge.Images.SetKeyName(42, "Operacja_32x32_cofnij_do_podpisanych");
            // 
            // ribbonPageEDeclarations
            // 
            this.ribbonPageEDeclarations.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ribbonPageGroupFirstEDeclarationsActions,
            this.ribbonPageGroupSecondEDeclarationsActions});
            this.ribbonPageEDeclarations.Name = "ribbonPageEDeclarations";
            this.ribbonPageEDeclarations.Text = "e-Deklaracje";
            // 
            // ribbonPageGroupFirstEDeclarationsActions
            // 
            this.ribbonPageGroupFirstEDeclarationsActions.Name = "ribbonPageGroupFirstEDeclarationsActions";
            this.ribbonPageGroupFirstEDeclarationsActions.Text = "Akcje1";
            // 
            // ribbonPageGroupSecondEDeclarationsActions
            // 
            this.ribbonPageGroupSecondEDeclarationsActions.Name = "ribbonPageGroupSecondEDeclarationsActions";
            this.ribbonPageGroupSecondEDeclarationsActions.Text = "Akcje2";
            this.ribbonPageGroupSecondEDeclarationsActions.Visible = false;
            // 
            // repositoryItemDateEdit
            // 
            this.repositoryItemDateEdit.AutoHeight = false;
            this.repositoryItemDateEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemDateEdit.Name = "repositoryItemDateEdit";
            this.repositoryItemDateEdit.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            // 
            // ribbonStatusBar
            // 
            this.ribbonStatusBar.ItemLinks.Add(this.barStaticItemLeftRepositoryAccessMessage);
            this.ribbonStatusBar.ItemLinks.Add(this.barStaticItemRightServerMessage);
            this.ribbonStatusBar.ItemLinks.Add(this.barStaticItemRightTimerCountDownMessage);
            this.ribbonStatusBar.Location = new System.Drawing.Point(0, 468);
            this.ribbonStatusBar.Name = "ribbonStatusBar";
            this.ribbonStatusBar.Ribbon = this.ribbon;
            this.ribbonStatusBar.Size = new System.Drawing.Size(742, 31);
            // 
            // mainControlContainer
            // 
            this.mainControlContainer.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.mainControlContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainControlContainer.Location = new System.Drawing.Point(0, 144);
            this.mainControlContainer.Name = "mainControlContainer";
            this.mainControlContainer.Size = new System.Drawing.Size(742, 324);
            this.mainControlContainer.TabIndex = 14;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(742, 499);
            this.Controls.Add(this.mainControlContainer);
            this.Controls.Add(this.ribbonStatusBar);
            this.Controls.Add(this.ribbon);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(752, 500);
            this.Name = "MainForm";
            this.Ribbon = this.ribbon;
            this.StatusBar = this.ribbonStatusBar;
            this.Text = "System";
            ((System.ComponentModel.ISupportInitialize)(this.ribbon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.applicationMenu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollectionRibbonFullSmall)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollectionRibbonFullLarge)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit.VistaTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mainControlContainer)).EndInit();
            this.ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components;
        private RibbonControl ribbon;
        /// <summary>
        /// Created only in import mode by step 2; it stays null otherwise.
        /// </summary>
        private BarButtonItem barButtonItemImport;
        private RibbonStatusBar ribbonStatusBar;
        private ApplicationMenu applicationMenu;
        private BarButtonItem barButtonItemHelp;
        private BarButtonItem barButtonItemAbout;
        private BarButtonItem barButtonItemSettings;
        private BarButtonItem barButtonItemClose;
        private BarButtonItem barButtonItemTest;
        private DevExpress.XtraEditors.Repository.RepositoryItemDateEdit repositoryItemDateEdit;
        private DevExpress.XtraBars.BarStaticItem barStaticItemLeftRepositoryAccessMessage;
        private DevExpress.Utils.ImageCollection imageCollectionRibbonFullSmall;
        private DevExpress.Utils.ImageCollection imageCollectionRibbonFullLarge;
        /// <summary>
        /// A bindable status item, so its Caption can carry the UseTestGate binding.
        /// </summary>
        private BindableBarStaticItem barStaticItemRightServerMessage;
        private BarStaticItem barStaticItemRightTimerCountDownMessage;
        /// <summary>
        /// Created only in normal mode by step 2; tick and property code check for null where this
        /// matters.
        /// </summary>
        private System.Windows.Forms.Timer schedulerTasksTimer;
        private RibbonPage ribbonPageEDeclarations;
        private RibbonPageGroup ribbonPageGroupSecondEDeclarationsActions;
        private RibbonPageGroup ribbonPageGroupFirstEDeclarationsActions;
        private PanelControl mainControlContainer;

        #endregion
    }
}
