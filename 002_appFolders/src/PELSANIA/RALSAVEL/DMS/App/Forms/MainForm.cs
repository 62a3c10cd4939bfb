/*
 * Provides the main ribbon window that hosts an EDeclarationDocumentsByFoldersControl, either as
 * the full application window or as an import dialog that closes with OK. Setup runs in two steps:
 * the constructor queues a splash screen on a thread-pool thread and builds the controls, and Load
 * finishes the setup once the window handle exists. Shown then closes the splash, so the splash
 * fields are shared between threads under a lock. In application mode a scheduler timer counts
 * down an interval bound to user settings and, on reaching zero, starts the first queued scheduler
 * task.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.Utils;

using PELSANIA.RALSAVEL.DMS.App;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Core;
using PELSANIA.RALSAVEL.DMS.BusinessLogic;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO;
using PELSANIA.RALSAVEL.DMS.Common.DbHelpers;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Helpers;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Scheduler;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Configuration;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common.Filtering;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Core.Helpers.ProgressHandling;
using PELSANIA.RALSAVEL.DMS.App.Controls;
using PELSANIA.RALSAVEL.DMS.App.Properties;
using System.Windows.Forms.ComponentModel.Com2Interop;

namespace PELSANIA.RALSAVEL.DMS.App.Forms
{
	public class MainForm : RibbonForm, IDataAccessImportDocumentsPreview, IBaseDialogView
	{




		#region Fields






		/// <summary>
		/// Created on a worker thread by ShowSplash and taken and cleared by DestroySplash, always
		/// under splashScreen_SyncLockObject.
		/// </summary>
		AppLoadingSplashScreen splashScreen;
		private readonly object splashScreen_SyncLockObject = new object();
		/// <summary>
		/// Once true, ShowSplash creates no splash. A splash that is already created but shown
		/// later closes itself from its Shown handler, which covers the worker thread finishing
		/// after the form is shown.
		/// </summary>
		private bool splashScreenDestroyRequested = false;
		private EDeclarationDocumentsByFoldersControl eDeclarationDocumentsByFoldersControl;

		private BarButtonItem barButtonItemImport;

		private System.Windows.Forms.Timer schedulerTasksTimer;
		/// <summary>
		/// Makes a Tick that arrives while a previous one is still running return without doing
		/// anything.
		/// </summary>
		private bool isExecuting_schedulerTasksTimer_Tick = false;
		/// <summary>
		/// Milliseconds left before the scheduler tasks run; each Tick subtracts the timer's
		/// Interval from it.
		/// </summary>
		private int schedulerTasksTimerIntervalMilisecondsToNextRealTick = 0;
		/// <summary>
		/// Full countdown period in milliseconds, reloaded into the remaining time whenever that
		/// reaches zero.
		/// </summary>
		private int schedulerTasksTimerIntervalMiliseconds = 0;






		#endregion






		#region Properties






		public MainFormMode FormMode
		{
			get;
			private set;
		}

		protected BaseEDeclarationDocumentFoldersHolder FoldersHolder
		{
			get;
			private set;
		}

		/// <summary>
		/// Fed from the minutes setting through a binding whose Format converts minutes to
		/// milliseconds. Setting it also restarts the countdown at the full period, under the same
		/// lock that Tick uses.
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
		/// Reads false and ignores writes until step 02 creates the timer, which is why its binding
		/// is added only after the timer exists. On enabling, it shows the remaining time at once
		/// rather than waiting for the first Tick.
		/// </summary>
		public bool SchedulerTasksTimerEnabled
		{
			get
			{
				return ((schedulerTasksTimer != null) && (schedulerTasksTimer.Enabled));
			}
			set
			{
				if (schedulerTasksTimer != null)
				{
					barStaticItemRightTimerCountDownMessage.Visibility = value ? BarItemVisibility.Always : BarItemVisibility.Never;
					if ((value) && (!schedulerTasksTimer.Enabled))
					{
						ribbon.SetBarItemMessageByInvoke(barStaticItemRightTimerCountDownMessage, StatusMessageType.Ok, 6, "{0}", Strings.ToInvariantCultureTimeSecondsStringFromMiliseconds(schedulerTasksTimerIntervalMilisecondsToNextRealTick));
					}
					else if (!value)
					{
						ribbon.ClearBarItemMessageByInvoke(barStaticItemRightTimerCountDownMessage);
					}
					schedulerTasksTimer.Enabled = value;
				}
			}
		}






		#endregion






		#region Constructors






		/// <summary>
		/// Application window mode with no holder; step 02 takes the holder from the hosted
		/// control.
		/// </summary>
		public MainForm()
			: this(MainFormMode.ApplicationWindow, null)
		{
		}

		/// <summary>
		/// Mode and holder must be stored before step 01, which reads both.
		/// </summary>
		public MainForm(MainFormMode formMode, BaseEDeclarationDocumentFoldersHolder foldersHolder)
		{
			FormMode = formMode;

			FoldersHolder = foldersHolder;

			InitStep01BeforeWindowHandleCreated();
		}






		#endregion






		#region Private functions and event handlers






		/// <summary>
		/// Guards the countdown pair (interval and remaining time), which the setter, Tick and the
		/// countdown label click all change.
		/// </summary>
		private object schedulerTasksTimerIntervalMilisecondsToNextRealTick_SyncLockObject = new object();

		/// <summary>
		/// Step 02 runs here rather than in the constructor because it needs the window handle.
		/// </summary>
		private void Form_Load(object sender, EventArgs e)
		{
			InitStep02AfterWindowHandleCreated();
		}

		private void Form_Shown(object sender, EventArgs e)
		{
			DestroySplash();
		}

		private void RunShowSplash(object state)
		{
			ShowSplash();
		}

		/// <summary>
		/// Runs on a thread-pool thread. The check and the creation happen under the lock so that
		/// no splash is made after DestroySplash has run. ShowDialog then blocks this worker thread
		/// in the splash's own message loop until the splash is closed.
		/// </summary>
		private void ShowSplash()
		{
			AppLoadingSplashScreen screen;
			lock (splashScreen_SyncLockObject)
			{
				if ((splashScreen != null) || (splashScreenDestroyRequested))
				{
					return;
				}
				UIHelper.InitalizeUIAfterApplicationLaunchForCurrentThread(false);
				splashScreen = (FormMode == MainFormMode.ApplicationWindow) ? new AppLoadingSplashScreen() : new AppLoadingSplashScreen("Trwa wczytywanie e-Deklaracji ...");
				screen = splashScreen;
			}
			// Rechecks the flag when the splash appears, in case DestroySplash ran before the
			// splash had a handle it could Invoke on.
			screen.Shown += (sender, e) =>
			{
				bool destroyRequested;
				lock (splashScreen_SyncLockObject)
				{
					destroyRequested = splashScreenDestroyRequested;
				}
				if ((destroyRequested) && (screen.Visible))
				{
					screen.Close();
				}
			};
			if (screen.InvokeRequired)
			{
				screen.Invoke((MethodInvoker)delegate
				{
					ShowSplash();
				});
			}
			else
			{
				screen.ShowDialog();
			}
		}

		/// <summary>
		/// Sets the flag and takes the reference in one lock step. Closing is marshalled with
		/// Invoke onto the thread that owns the splash. If no handle exists yet, nothing is invoked
		/// and the Shown handler in ShowSplash closes the splash instead.
		/// </summary>
		private void DestroySplash()
		{
			AppLoadingSplashScreen screen;
			lock (splashScreen_SyncLockObject)
			{
				splashScreenDestroyRequested = true;
				screen = splashScreen;
				splashScreen = null;
			}
			if ((screen != null) && (screen.IsHandleCreated))
			{
				screen.Invoke((MethodInvoker)delegate
				{
					if (screen.Visible)
					{
						screen.Close();
					}
				});
			}
		}

		private void InitStep01BeforeWindowHandleCreated()
		{
			// Queued first so the splash can appear while InitializeComponent and the control
			// construction run.
			ThreadPool.QueueUserWorkItem(RunShowSplash);

			InitializeComponent();

			this.Load += new EventHandler(Form_Load);
			this.Shown += new EventHandler(Form_Shown);

			// In application mode the control receives the two ribbon groups to fill with its
			// actions; in import mode it receives none, and step 02 adds its own Import button.
			if (FormMode == MainFormMode.ApplicationWindow)
			{
				eDeclarationDocumentsByFoldersControl = new EDeclarationDocumentsByFoldersControl(FoldersHolder, ribbonPageGroupFirstEDeclarationsActions, ribbonPageGroupSecondEDeclarationsActions, false);
			}
			else
			{
				eDeclarationDocumentsByFoldersControl = new EDeclarationDocumentsByFoldersControl(FoldersHolder, null, null, false);
			}
		}

		private void InitStep02AfterWindowHandleCreated()
		{
			// The ribbon and status bar stay disabled while setup runs and are re-enabled at its
			// end; every optional item starts hidden and is revealed per mode.
			ribbon.Enabled = false;
			ribbonStatusBar.Enabled = false;

			barButtonItemTest.Visibility = BarItemVisibility.Never;
			barStaticItemRightServerMessage.Visibility = BarItemVisibility.Never;
			barStaticItemRightTimerCountDownMessage.Visibility = BarItemVisibility.Never;
			ribbonPageGroupFirstEDeclarationsActions.Visible = false;
			ribbonPageGroupSecondEDeclarationsActions.Visible = false;

			if (FormMode == MainFormMode.ApplicationWindow)
			{
				// Overrides the user setting before the caption binding below first reads
				// UseTestGate.
				if (ApplicationLauncherVeryAdvancedOption.ForceUseTestGateOnStart)
				{
					EDeclarationsUserSettings.Default.UseTestGate = true;
				}

				this.Text = AssemblyHelper.DefaultTitle;

				barButtonItemTest.Visibility = ApplicationLauncherVeryAdvancedOption.ShowTestButtons ? BarItemVisibility.Always : BarItemVisibility.Never;

				ribbon.SetBarItemSuperTipByInvoke(barButtonItemAbout, "{0}", AssemblyHelper.GetAssemblyFileVersionDescription());
				ribbon.PageHeaderItemLinks.Add(barButtonItemAbout);

				ribbon.SetBarItemMessageByInvoke(barStaticItemRightServerMessage, StatusMessageType.Ok, 20, null);

				// The server label caption shows the gate service URL, prefixed with a test-gate
				// marker when UseTestGate is true.
				Binding captionUseTestGateBinding = new Binding(
					"Caption",
					EDeclarationsUserSettings.Default,
					"UseTestGate"
				);
				captionUseTestGateBinding.Format += new ConvertEventHandler(captionUseTestGateBinding_Format);
				barStaticItemRightServerMessage.DataBindings.Add(captionUseTestGateBinding);

				barStaticItemRightServerMessage.Visibility = BarItemVisibility.Always;


				Binding milisecondsSchedulerTasksTimerIntervalMinutesBinding = new Binding(
					"SchedulerTasksTimerIntervalMiliseconds",
					EDeclarationsUserSettings.Default,
					"SchedulerTasksTimerIntervalMinutes"
				);
				milisecondsSchedulerTasksTimerIntervalMinutesBinding.Format += new ConvertEventHandler(milisecondsSchedulerTasksTimerIntervalMinutesBinding_Format);
				this.DataBindings.Add(milisecondsSchedulerTasksTimerIntervalMinutesBinding);
			}
			else
			{
				// Import mode: the Import button, on F7 and image 27, goes into the first group
				// and the quick toolbar; clicking it closes the form with DialogResult OK.
				this.Text = Strings.Join(" - ", new string[] { AssemblyHelper.DefaultTitle, "Import" });

				ribbon.ShowApplicationButton = DefaultBoolean.False;

				barButtonItemImport = new BarButtonItem();
				barButtonItemImport.Caption = "Importuj";
				barButtonItemImport.ImageIndex = 27;
				barButtonItemImport.LargeImageIndex = barButtonItemImport.ImageIndex;
				barButtonItemImport.ItemClick += (barButtonItemImport_ItemClick);
				barButtonItemImport.ItemShortcut = UIHelper.GetItemShortcut(Keys.F7, null);

				ribbonPageGroupFirstEDeclarationsActions.ItemLinks.Add(barButtonItemImport);

				ribbon.Toolbar.ItemLinks.Add(barButtonItemImport);

				ribbonPageGroupFirstEDeclarationsActions.Visible = true;
				ribbonPageGroupFirstEDeclarationsActions.Text = "Zadania";
			}

			// FoldersHolder is read back from the control, so repository access, settings and
			// scheduler tasks use the control's holder even when the constructor got null.
			eDeclarationDocumentsByFoldersControl.EnsureFoldersHolder();
			FoldersHolder = eDeclarationDocumentsByFoldersControl.FoldersHolder;
			// The result of the repository access check is reported in the left status bar item.
			DataAccessHelper.EnsureRepositoryAccess(MsSqlHelper.GetDbAuthorization(FoldersHolder.RestrictedContextInstance), true, true, ribbon, barStaticItemLeftRepositoryAccessMessage);

			mainControlContainer.Controls.Add(eDeclarationDocumentsByFoldersControl);
			eDeclarationDocumentsByFoldersControl.Dock = DockStyle.Fill;

			// Called only after the control is docked in the container.
			eDeclarationDocumentsByFoldersControl.InitStep02AfterWindowHandleCreated();

			if (FormMode == MainFormMode.ApplicationWindow)
			{
				ribbon.ClearBarItemMessageByInvoke(barStaticItemRightTimerCountDownMessage);

				// A timer is created only in application mode, and it is owned by components so
				// Dispose releases it. In import mode SchedulerTasksTimerEnabled stays false.
				schedulerTasksTimer = new System.Windows.Forms.Timer(components);
				schedulerTasksTimer.Tick += new EventHandler(schedulerTasksTimer_Tick);
				Binding schedulerTasksTimerEnabledBinding = new Binding(
					"SchedulerTasksTimerEnabled",
					EDeclarationsUserSettings.Default,
					"SchedulerTasksTimerEnabled"
				);
				this.DataBindings.Add(schedulerTasksTimerEnabledBinding);

				this.WindowState = FormWindowState.Maximized;
			}
			ribbon.Enabled = true;
			ribbonStatusBar.Enabled = true;
		}












		private void ShowSettings()
		{
			EDeclarationsUserSettingsForm dialog = new EDeclarationsUserSettingsForm(FoldersHolder);
			dialog.ShowDialog();
		}

		private void ShowHelp()
		{            
			// The HelpProvider here only holds the path passed to Help.ShowHelp.
			HelpProvider helpProvider = new HelpProvider();
            helpProvider.HelpNamespace = "data\\help\\help_ePit.chm";
            Help.ShowHelp(this, helpProvider.HelpNamespace);
		}





















		/// <summary>
		/// Example: a setting of 5 minutes becomes 5 * 60 * 1000 = 300000 ms. The setting must box
		/// an int for the cast.
		/// </summary>
		private void milisecondsSchedulerTasksTimerIntervalMinutesBinding_Format(object sender, ConvertEventArgs e)
		{
			e.Value = (int)e.Value * 60 * 1000;
		}

		private void captionUseTestGateBinding_Format(object sender, ConvertEventArgs e)
		{
			bool useTestGate = (bool)e.Value;
			e.Value = String.Format((useTestGate) ? "(Bramka testowa) {0}" : "{0}", EDeklaracje_NET.GetGateServiceUrl(useTestGate));
		}

		/// <summary>
		/// Setting the remaining time to zero makes the next Tick run the scheduler tasks at once.
		/// </summary>
		private void barStaticItemRightTimerCountDownMessage_ItemClick(object sender, ItemClickEventArgs e)
		{
			lock (schedulerTasksTimerIntervalMilisecondsToNextRealTick_SyncLockObject)
			{
				schedulerTasksTimerIntervalMilisecondsToNextRealTick = 0;
			}
		}

		/// <summary>
		/// Example with Interval 100 and 250 ms remaining: the countdown goes 150, then 50, then
		/// -50, which is clamped to 0. The full period is reloaded, and that Tick starts the tasks.
		/// </summary>
		private void schedulerTasksTimer_Tick(object sender, EventArgs e)
		{
			if (!isExecuting_schedulerTasksTimer_Tick)
			{
				isExecuting_schedulerTasksTimer_Tick = true;

				int currentTimerValue = 0;
				lock (schedulerTasksTimerIntervalMilisecondsToNextRealTick_SyncLockObject)
				{
					currentTimerValue = schedulerTasksTimerIntervalMilisecondsToNextRealTick;
					currentTimerValue -= schedulerTasksTimer.Interval;

					if (currentTimerValue <= 0)
					{
						currentTimerValue = 0;
						schedulerTasksTimerIntervalMilisecondsToNextRealTick = schedulerTasksTimerIntervalMiliseconds;
					}
					else
					{
						schedulerTasksTimerIntervalMilisecondsToNextRealTick = currentTimerValue;
					}
				}

				// Status updates go through the ribbon's ISynchronizeInvoke extension helpers.
				ISynchronizeInvoke si = ribbon;
				BarStaticItem bi = barStaticItemRightTimerCountDownMessage;

				si.SetBarItemMessageByInvoke(bi, StatusMessageType.Ok, 6, "{0}", Strings.ToInvariantCultureTimeSecondsStringFromMiliseconds(currentTimerValue));

				if (currentTimerValue == 0)
				{
					// Only the first task is started; it receives the whole list.
					List<ITaskHandler> tasks = BaseSchedulerTaskHandler.GetTasksFifo(FoldersHolder);

					if ((tasks != null) && (tasks.Any()))
					{
						tasks.First().StartTask(null, tasks);
					}

					// Shows the reloaded full period as a warning message after a run.
					si.SetBarItemMessageByInvoke(bi, StatusMessageType.Warning, 6, "{0}", Strings.ToInvariantCultureTimeSecondsStringFromMiliseconds(schedulerTasksTimerIntervalMilisecondsToNextRealTick));
				}

				isExecuting_schedulerTasksTimer_Tick = false;
			}
		}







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

		private void barStaticItemRightServerMessage_ItemClick(object sender, ItemClickEventArgs e)
		{
			ShowSettings();
		}

		private void barButtonItemClose_ItemClick(object sender, ItemClickEventArgs e)
		{
			this.Close();
		}

		private void barButtonItemTest_ItemClick(object sender, ItemClickEventArgs e)
		{
			EDeclarationDocumentsByFoldersControl.DoTestAction(FoldersHolder);
		}

		/// <summary>
		/// Closing with OK makes the caller's ShowDialog return OK, which tells it that import was
		/// chosen.
		/// </summary>
		private void barButtonItemImport_ItemClick(object sender, ItemClickEventArgs e)
		{
			this.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.Close();
		}






		#endregion






		#region Component Designer code






		/// <summary>
		/// Disposing components also disposes the scheduler timer and the image collections.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if ((disposing) && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region InitializeComponent

		/// <summary>
		/// Image indices used by the bar items, such as 27 for Import, are positions in these small
		/// and large collections, which hold matching entries.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.ribbon = new DevExpress.XtraBars.Ribbon.RibbonControl();
			this.applicationMenu = new DevExpress.XtraBars.Ribbon.ApplicationMenu(this.components);
			this.barButtonItemTest = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItemSettings = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItemAbout = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItemHelp = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItemClose = new DevExpress.XtraBars.BarButtonItem();
			this.imageCollectionRibbonFullSmall = new DevExpress.Utils.ImageCollection(this.components);
			this.barStaticItemLeftRepositoryAccessMessage = new DevExpress.XtraBars.BarStaticItem();
			this.barStaticItemRightServerMessage = new PELSANIA.RALSAVEL.DMS.App.Controls.BindableBarStaticItem();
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
			this.barButtonItemTest.ImageIndex = 18;
			this.barButtonItemTest.LargeImageIndex = 18;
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
			this.barButtonItemClose.ImageIndex = 41;
			this.barButtonItemClose.LargeImageIndex = 41;
			this.barButtonItemClose.Name = "barButtonItemClose";
			this.barButtonItemClose.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemClose_ItemClick);
			// 
			// imageCollectionRibbonFullSmall
			// 
			this.imageCollectionRibbonFullSmall.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("imageCollectionRibbonFullSmall.ImageStream")));
			this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Action_ChooseSkin_16x16, "Action_ChooseSkin_16x16", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 0);
			this.imageCollectionRibbonFullSmall.Images.SetKeyName(0, "Action_ChooseSkin_16x16");
			this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Action_Delete_12x12, "Action_Delete_12x12", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 1);
			this.imageCollectionRibbonFullSmall.Images.SetKeyName(1, "Action_Delete_12x12");
			this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Action_Edit_16x16, "Action_Edit_16x16", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 2);
			this.imageCollectionRibbonFullSmall.Images.SetKeyName(2, "Action_Edit_16x16");
			this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Action_Exit_16x16, "Action_Exit_16x16", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 3);
			this.imageCollectionRibbonFullSmall.Images.SetKeyName(3, "Action_Exit_16x16");
			this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Action_Next_16x16, "Action_Next_16x16", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 4);
			this.imageCollectionRibbonFullSmall.Images.SetKeyName(4, "Action_Next_16x16");
			this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Action_Prev_16x16, "Action_Prev_16x16", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 5);
			this.imageCollectionRibbonFullSmall.Images.SetKeyName(5, "Action_Prev_16x16");
			this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Recurrence_16x16, "Recurrence_16x16", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 6);
			this.imageCollectionRibbonFullSmall.Images.SetKeyName(6, "Recurrence_16x16");
			this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Ribbon_Close_16x16, "Ribbon_Close_16x16", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 7);
			this.imageCollectionRibbonFullSmall.Images.SetKeyName(7, "Ribbon_Close_16x16");
			this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Ribbon_Content_16x16, "Ribbon_Content_16x16", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 8);
			this.imageCollectionRibbonFullSmall.Images.SetKeyName(8, "Ribbon_Content_16x16");
			this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Ribbon_Exit_16x16, "Ribbon_Exit_16x16", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 9);
			this.imageCollectionRibbonFullSmall.Images.SetKeyName(9, "Ribbon_Exit_16x16");
			this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Ribbon_Find_16x16, "Ribbon_Find_16x16", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 10);
			this.imageCollectionRibbonFullSmall.Images.SetKeyName(10, "Ribbon_Find_16x16");
			this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Ribbon_Help_16x16, "Ribbon_Help_16x16", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 11);
			this.imageCollectionRibbonFullSmall.Images.SetKeyName(11, "Ribbon_Help_16x16");
			this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Ribbon_Info_16x16, "Ribbon_Info_16x16", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 12);
			this.imageCollectionRibbonFullSmall.Images.SetKeyName(12, "Ribbon_Info_16x16");
			this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Ribbon_New_16x16, "Ribbon_New_16x16", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 13);
			this.imageCollectionRibbonFullSmall.Images.SetKeyName(13, "Ribbon_New_16x16");
			this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Ribbon_Open_16x16, "Ribbon_Open_16x16", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 14);
			this.imageCollectionRibbonFullSmall.Images.SetKeyName(14, "Ribbon_Open_16x16");
			this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Ribbon_Save_16x16, "Ribbon_Save_16x16", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 15);
			this.imageCollectionRibbonFullSmall.Images.SetKeyName(15, "Ribbon_Save_16x16");
			this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Ribbon_SaveAs_16x16, "Ribbon_SaveAs_16x16", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 16);
			this.imageCollectionRibbonFullSmall.Images.SetKeyName(16, "Ribbon_SaveAs_16x16");
			this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Ribbon_Settings_16x16, "Ribbon_Settings_16x16", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 17);
			this.imageCollectionRibbonFullSmall.Images.SetKeyName(17, "Ribbon_Settings_16x16");
			this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Wizard_16x16, "Wizard_16x16", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 18);
			this.imageCollectionRibbonFullSmall.Images.SetKeyName(18, "Wizard_16x16");
			this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Xpo_16x16, "Xpo_16x16", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 19);
			this.imageCollectionRibbonFullSmall.Images.SetKeyName(19, "Xpo_16x16");
			this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.WebService_16x16, "WebService_16x16", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 20);
			this.imageCollectionRibbonFullSmall.Images.SetKeyName(20, "WebService_16x16");
			this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Operacja_16x16_odswiez_wszystko, "Operacja_16x16_odswiez_wszystko", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 21);
			this.imageCollectionRibbonFullSmall.Images.SetKeyName(21, "Operacja_16x16_odswiez_wszystko");
			this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Operacja_16x16_odswiez_folder, "Operacja_16x16_odswiez_folder", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 22);
			this.imageCollectionRibbonFullSmall.Images.SetKeyName(22, "Operacja_16x16_odswiez_folder");
			this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Operacja_16x16_zaznacz_wszystko, "Operacja_16x16_zaznacz_wszystko", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 23);
			this.imageCollectionRibbonFullSmall.Images.SetKeyName(23, "Operacja_16x16_zaznacz_wszystko");
			this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Operacja_16x16_odznacz_wszystko, "Operacja_16x16_odznacz_wszystko", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 24);
			this.imageCollectionRibbonFullSmall.Images.SetKeyName(24, "Operacja_16x16_odznacz_wszystko");
			this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Operacja_16x16_usun_zaznaczone, "Operacja_16x16_usun_zaznaczone", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 25);
			this.imageCollectionRibbonFullSmall.Images.SetKeyName(25, "Operacja_16x16_usun_zaznaczone");
			this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Operacja_16x16_zapisz_zaznaczone, "Operacja_16x16_zapisz_zaznaczone", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 26);
			this.imageCollectionRibbonFullSmall.Images.SetKeyName(26, "Operacja_16x16_zapisz_zaznaczone");
			this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Operacja_16x16_import, "Operacja_16x16_import", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 27);
			this.imageCollectionRibbonFullSmall.Images.SetKeyName(27, "Operacja_16x16_import");
			this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Operacja_16x16_weryfikuj_zaznaczone, "Operacja_16x16_weryfikuj_zaznaczone", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 28);
			this.imageCollectionRibbonFullSmall.Images.SetKeyName(28, "Operacja_16x16_weryfikuj_zaznaczone");
			this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Operacja_16x16_weryfikuj_wszystkie, "Operacja_16x16_weryfikuj_wszystkie", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 29);
			this.imageCollectionRibbonFullSmall.Images.SetKeyName(29, "Operacja_16x16_weryfikuj_wszystkie");
			this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Operacja_16x16_ponownie_weryfikuj, "Operacja_16x16_ponownie_weryfikuj", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 30);
			this.imageCollectionRibbonFullSmall.Images.SetKeyName(30, "Operacja_16x16_ponownie_weryfikuj");
			this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Operacja_16x16_podpisz_zaznaczone, "Operacja_16x16_podpisz_zaznaczone", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 31);
			this.imageCollectionRibbonFullSmall.Images.SetKeyName(31, "Operacja_16x16_podpisz_zaznaczone");
			this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Operacja_16x16_podpisz_wyslij, "Operacja_16x16_podpisz_wyslij", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 32);
			this.imageCollectionRibbonFullSmall.Images.SetKeyName(32, "Operacja_16x16_podpisz_wyslij");
			this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Operacja_16x16_usun_podpis, "Operacja_16x16_usun_podpis", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 33);
			this.imageCollectionRibbonFullSmall.Images.SetKeyName(33, "Operacja_16x16_usun_podpis");
			this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Operacja_16x16_zmien_podpis, "Operacja_16x16_zmien_podpis", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 34);
			this.imageCollectionRibbonFullSmall.Images.SetKeyName(34, "Operacja_16x16_zmien_podpis");
			this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Operacja_16x16_wyslij_zaznaczone, "Operacja_16x16_wyslij_zaznaczone", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 35);
			this.imageCollectionRibbonFullSmall.Images.SetKeyName(35, "Operacja_16x16_wyslij_zaznaczone");
			this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Operacja_16x16_wyslij_odbierz_upo, "Operacja_16x16_wyslij_odbierz_upo", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 36);
			this.imageCollectionRibbonFullSmall.Images.SetKeyName(36, "Operacja_16x16_wyslij_odbierz_upo");
			this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Operacja_16x16_cofnij_do_podpisanych, "Operacja_16x16_cofnij_do_podpisanych", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 37);
			this.imageCollectionRibbonFullSmall.Images.SetKeyName(37, "Operacja_16x16_cofnij_do_podpisanych");
			this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.ico_folder_16x16, "ico_folder_16x16", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 38);
			this.imageCollectionRibbonFullSmall.Images.SetKeyName(38, "ico_folder_16x16");
			this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.ico_folders_16x16, "ico_folders_16x16", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 39);
			this.imageCollectionRibbonFullSmall.Images.SetKeyName(39, "ico_folders_16x16");
			this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.ico_database_16x16, "ico_database_16x16", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 40);
			this.imageCollectionRibbonFullSmall.Images.SetKeyName(40, "ico_database_16x16");
			this.imageCollectionRibbonFullSmall.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.anal_exit_16x16, "anal_exit_16x16", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 41);
			this.imageCollectionRibbonFullSmall.Images.SetKeyName(41, "anal_exit_16x16");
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
			this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Action_ChooseSkin_32x32, "Action_ChooseSkin_32x32", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 0);
			this.imageCollectionRibbonFullLarge.Images.SetKeyName(0, "Action_ChooseSkin_32x32");
			this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Action_Delete_32x32, "Action_Delete_32x32", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 1);
			this.imageCollectionRibbonFullLarge.Images.SetKeyName(1, "Action_Delete_32x32");
			this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Action_Edit_32x32, "Action_Edit_32x32", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 2);
			this.imageCollectionRibbonFullLarge.Images.SetKeyName(2, "Action_Edit_32x32");
			this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Action_Exit_32x32, "Action_Exit_32x32", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 3);
			this.imageCollectionRibbonFullLarge.Images.SetKeyName(3, "Action_Exit_32x32");
			this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Action_Next_32x32, "Action_Next_32x32", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 4);
			this.imageCollectionRibbonFullLarge.Images.SetKeyName(4, "Action_Next_32x32");
			this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Action_Prev_32x32, "Action_Prev_32x32", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 5);
			this.imageCollectionRibbonFullLarge.Images.SetKeyName(5, "Action_Prev_32x32");
			this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Recurrence_32x32, "Recurrence_32x32", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 6);
			this.imageCollectionRibbonFullLarge.Images.SetKeyName(6, "Recurrence_32x32");
			this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Ribbon_Close_32x32, "Ribbon_Close_32x32", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 7);
			this.imageCollectionRibbonFullLarge.Images.SetKeyName(7, "Ribbon_Close_32x32");
			this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Ribbon_Content_32x32, "Ribbon_Content_32x32", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 8);
			this.imageCollectionRibbonFullLarge.Images.SetKeyName(8, "Ribbon_Content_32x32");
			this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Ribbon_Exit_32x32, "Ribbon_Exit_32x32", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 9);
			this.imageCollectionRibbonFullLarge.Images.SetKeyName(9, "Ribbon_Exit_32x32");
			this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Ribbon_Find_32x32, "Ribbon_Find_32x32", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 10);
			this.imageCollectionRibbonFullLarge.Images.SetKeyName(10, "Ribbon_Find_32x32");
			this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Ribbon_Help_32x32, "Ribbon_Help_32x32", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 11);
			this.imageCollectionRibbonFullLarge.Images.SetKeyName(11, "Ribbon_Help_32x32");
			this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Ribbon_Info_32x32, "Ribbon_Info_32x32", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 12);
			this.imageCollectionRibbonFullLarge.Images.SetKeyName(12, "Ribbon_Info_32x32");
			this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Ribbon_New_32x32, "Ribbon_New_32x32", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 13);
			this.imageCollectionRibbonFullLarge.Images.SetKeyName(13, "Ribbon_New_32x32");
			this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Ribbon_Open_32x32, "Ribbon_Open_32x32", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 14);
			this.imageCollectionRibbonFullLarge.Images.SetKeyName(14, "Ribbon_Open_32x32");
			this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Ribbon_Save_32x32, "Ribbon_Save_32x32", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 15);
			this.imageCollectionRibbonFullLarge.Images.SetKeyName(15, "Ribbon_Save_32x32");
			this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Ribbon_SaveAs_32x32, "Ribbon_SaveAs_32x32", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 16);
			this.imageCollectionRibbonFullLarge.Images.SetKeyName(16, "Ribbon_SaveAs_32x32");
			this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Ribbon_Settings_32x32, "Ribbon_Settings_32x32", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 17);
			this.imageCollectionRibbonFullLarge.Images.SetKeyName(17, "Ribbon_Settings_32x32");
			this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Wizard_32x32, "Wizard_32x32", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 18);
			this.imageCollectionRibbonFullLarge.Images.SetKeyName(18, "Wizard_32x32");
			this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Xpo_32x32, "Xpo_32x32", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 19);
			this.imageCollectionRibbonFullLarge.Images.SetKeyName(19, "Xpo_32x32");
			this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.WebService_32x32, "WebService_32x32", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 20);
			this.imageCollectionRibbonFullLarge.Images.SetKeyName(20, "WebService_32x32");
			this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Operacja_32x32_odswiez_wszystko, "Operacja_32x32_odswiez_wszystko", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 21);
			this.imageCollectionRibbonFullLarge.Images.SetKeyName(21, "Operacja_32x32_odswiez_wszystko");
			this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Operacja_32x32_odswiez_folder, "Operacja_32x32_odswiez_folder", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 22);
			this.imageCollectionRibbonFullLarge.Images.SetKeyName(22, "Operacja_32x32_odswiez_folder");
			this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Operacja_32x32_zaznacz_wszystko, "Operacja_32x32_zaznacz_wszystko", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 23);
			this.imageCollectionRibbonFullLarge.Images.SetKeyName(23, "Operacja_32x32_zaznacz_wszystko");
			this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Operacja_32x32_odznacz_wszystko, "Operacja_32x32_odznacz_wszystko", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 24);
			this.imageCollectionRibbonFullLarge.Images.SetKeyName(24, "Operacja_32x32_odznacz_wszystko");
			this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Operacja_32x32_usun_zaznaczone, "Operacja_32x32_usun_zaznaczone", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 25);
			this.imageCollectionRibbonFullLarge.Images.SetKeyName(25, "Operacja_32x32_usun_zaznaczone");
			this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Operacja_32x32_zapisz_zaznaczone, "Operacja_32x32_zapisz_zaznaczone", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 26);
			this.imageCollectionRibbonFullLarge.Images.SetKeyName(26, "Operacja_32x32_zapisz_zaznaczone");
			this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Operacja_32x32_import, "Operacja_32x32_import", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 27);
			this.imageCollectionRibbonFullLarge.Images.SetKeyName(27, "Operacja_32x32_import");
			this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Operacja_32x32_weryfikuj_zaznaczone, "Operacja_32x32_weryfikuj_zaznaczone", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 28);
			this.imageCollectionRibbonFullLarge.Images.SetKeyName(28, "Operacja_32x32_weryfikuj_zaznaczone");
			this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Operacja_32x32_weryfikuj_wszystkie, "Operacja_32x32_weryfikuj_wszystkie", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 29);
			this.imageCollectionRibbonFullLarge.Images.SetKeyName(29, "Operacja_32x32_weryfikuj_wszystkie");
			this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Operacja_32x32_ponownie_weryfikuj, "Operacja_32x32_ponownie_weryfikuj", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 30);
			this.imageCollectionRibbonFullLarge.Images.SetKeyName(30, "Operacja_32x32_ponownie_weryfikuj");
			this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Operacja_32x32_podpisz_zaznaczone, "Operacja_32x32_podpisz_zaznaczone", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 31);
			this.imageCollectionRibbonFullLarge.Images.SetKeyName(31, "Operacja_32x32_podpisz_zaznaczone");
			this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Operacja_32x32_podpisz_wyslij, "Operacja_32x32_podpisz_wyslij", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 32);
			this.imageCollectionRibbonFullLarge.Images.SetKeyName(32, "Operacja_32x32_podpisz_wyslij");
			this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Operacja_32x32_usun_podpis, "Operacja_32x32_usun_podpis", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 33);
			this.imageCollectionRibbonFullLarge.Images.SetKeyName(33, "Operacja_32x32_usun_podpis");
			this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Operacja_32x32_zmien_podpis, "Operacja_32x32_zmien_podpis", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 34);
			this.imageCollectionRibbonFullLarge.Images.SetKeyName(34, "Operacja_32x32_zmien_podpis");
			this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Operacja_32x32_wyslij_zaznaczone, "Operacja_32x32_wyslij_zaznaczone", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 35);
			this.imageCollectionRibbonFullLarge.Images.SetKeyName(35, "Operacja_32x32_wyslij_zaznaczone");
			this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Operacja_32x32_wyslij_odbierz_upo, "Operacja_32x32_wyslij_odbierz_upo", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 36);
			this.imageCollectionRibbonFullLarge.Images.SetKeyName(36, "Operacja_32x32_wyslij_odbierz_upo");
			this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.Operacja_32x32_cofnij_do_podpisanych, "Operacja_32x32_cofnij_do_podpisanych", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 37);
			this.imageCollectionRibbonFullLarge.Images.SetKeyName(37, "Operacja_32x32_cofnij_do_podpisanych");
			this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.ico_folder_32x32, "ico_folder_32x32", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 38);
			this.imageCollectionRibbonFullLarge.Images.SetKeyName(38, "ico_folder_32x32");
			this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.ico_folders_32x32, "ico_folders_32x32", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 39);
			this.imageCollectionRibbonFullLarge.Images.SetKeyName(39, "ico_folders_32x32");
			this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.ico_database_32x32, "ico_database_32x32", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 40);
			this.imageCollectionRibbonFullLarge.Images.SetKeyName(40, "ico_database_32x32");
			this.imageCollectionRibbonFullLarge.InsertImage(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources.anal_exit_32x32, "anal_exit_32x32", typeof(global::PELSANIA.RALSAVEL.DMS.App.Properties.Resources), 41);
			this.imageCollectionRibbonFullLarge.Images.SetKeyName(41, "anal_exit_32x32");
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
			this.IsMdiContainer = true;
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

		#endregion

		private System.ComponentModel.IContainer components;
		private DevExpress.XtraBars.Ribbon.RibbonControl ribbon;
		private DevExpress.XtraBars.Ribbon.RibbonStatusBar ribbonStatusBar;
		private DevExpress.XtraBars.Ribbon.ApplicationMenu applicationMenu;
		private DevExpress.XtraBars.BarButtonItem barButtonItemHelp;
		private DevExpress.XtraBars.BarButtonItem barButtonItemAbout;
		private DevExpress.XtraBars.BarButtonItem barButtonItemSettings;
		private DevExpress.XtraBars.BarButtonItem barButtonItemClose;
		private DevExpress.XtraBars.BarButtonItem barButtonItemTest;
		private DevExpress.XtraEditors.Repository.RepositoryItemDateEdit repositoryItemDateEdit;
		private DevExpress.XtraBars.BarStaticItem barStaticItemLeftRepositoryAccessMessage;
		private DevExpress.Utils.ImageCollection imageCollectionRibbonFullSmall;
		private DevExpress.Utils.ImageCollection imageCollectionRibbonFullLarge;
		private PELSANIA.RALSAVEL.DMS.App.Controls.BindableBarStaticItem barStaticItemRightServerMessage;
		private DevExpress.XtraBars.BarStaticItem barStaticItemRightTimerCountDownMessage;
		private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPageEDeclarations;
		private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupSecondEDeclarationsActions;
		private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupFirstEDeclarationsActions;
		private DevExpress.XtraEditors.PanelControl mainControlContainer;



		#endregion

		/// <summary>
		/// Explicit IBaseDialogView implementation that forwards to Form.ShowDialog.
		/// </summary>
		System.Windows.Forms.DialogResult PELSANIA.RALSAVEL.DMS.BusinessLogic.Helpers.IBaseDialogView.ShowDialog()
		{
			return this.ShowDialog();
		}
	}
}
