/*
 * Edits the e-Declarations user settings in a dialog. Load copies the sending-confirmation flag,
 * the gate choice, the scheduler task mask, the timer switch and the interval from the settings
 * object into the controls. The OK click writes them back and saves. Which scheduler tasks are
 * offered depends on the concrete type of the folders holder passed to the constructor. Task
 * selections are stored as a flags mask: it is split into checked items on load and OR-ed back
 * together on save.
 */
using System;
using System.Windows.Forms;

using PELSANIA.RALSAVEL.DMS.BusinessLogic.Common.Scheduler;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.Configuration;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.Common.Filtering;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.FileAccess.Filtering;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.EDeclarations.BO.DataAccess.Filtering;

namespace PELSANIA.RALSAVEL.DMS.Presentation.Forms
{
    public partial class EDeclarationsUserSettingsForm : DevExpress.XtraEditors.XtraForm
    {
        protected BaseEDeclarationDocumentFoldersHolder FoldersHolder { get; private set; }

        /// <summary>
        /// Load reads this settings object and the OK click changes it before Save; Cancel leaves
        /// it untouched because only buttonOK_Click writes to it.
        /// </summary>
        private EDeclarationsUserSettings eDeclarationsUserSettings = EDeclarationsUserSettings.DefaultInstance;

        public EDeclarationsUserSettingsForm(BaseEDeclarationDocumentFoldersHolder foldersHolder)
        {
            // Load uses FoldersHolder to choose the task list, so a null holder is rejected before
            // the controls are built.
            if (foldersHolder == null) {
                throw new ArgumentNullException("Argument foldersHolder jest wymagany.");
            }

            this.FoldersHolder = foldersHolder;

            InitializeComponent();
        }

        private void UserConfigForm_Load(object sender, EventArgs e)
        {
            this.checkEditSendingConfirmationRequired.Checked = this.eDeclarationsUserSettings.SendingConfirmationRequired;
            this.radioGroupUseTestGate.EditValue = this.eDeclarationsUserSettings.UseTestGate;

            // Dodaj pozycje zadań w zależności od typu folderu dokumentów
            if (this.FoldersHolder is FileAccessEDeclarationDocumentFoldersHolder) {
                // File-access holders get the import task and data-access holders get the refresh
                // task. A holder of any other type gets neither, only the two common tasks added
                // below.
                this.checkedListBoxControlSchedulerTasks.Items.Add(
                    new DevExpress.XtraEditors.Controls.CheckedListBoxItem(
                        EnumSchedulerTaskHandlerKinds.ImportDocumentsTask,
                        "Importowanie"
                    )
                );
            } else if (this.FoldersHolder is DataAccessEDeclarationDocumentFoldersHolder) {
                this.checkedListBoxControlSchedulerTasks.Items.Add(
                    new DevExpress.XtraEditors.Controls.CheckedListBoxItem(
                        EnumSchedulerTaskHandlerKinds.RefreshFoldersContentTask,
                        "Odświeżanie wszystkiego"
                    )
                );
            }
            this.checkedListBoxControlSchedulerTasks.Items.Add(
                new DevExpress.XtraEditors.Controls.CheckedListBoxItem(
                    EnumSchedulerTaskHandlerKinds.ValidationTask,
                    "Weryfikacja"
                )
            );
            this.checkedListBoxControlSchedulerTasks.Items.Add(
                new DevExpress.XtraEditors.Controls.CheckedListBoxItem(
                    EnumSchedulerTaskHandlerKinds.GateSendReceiveTask,
                    "Wysyłanie/Odbieranie"
                )
            );

            EnumSchedulerTaskHandlerKinds schedulerTasks = this.eDeclarationsUserSettings.SchedulerTasks;
            EnumSchedulerTaskHandlerKinds schedulerTaskKind;
            // An item is checked only if all of its flag bits are in the stored mask. For example,
            // a stored mask of ValidationTask|GateSendReceiveTask checks those two items and
            // leaves the first one unchecked.
            foreach (DevExpress.XtraEditors.Controls.CheckedListBoxItem item in this.checkedListBoxControlSchedulerTasks.Items) {
                schedulerTaskKind = (EnumSchedulerTaskHandlerKinds)item.Value;

                item.CheckState = (schedulerTasks & schedulerTaskKind) == schedulerTaskKind ? CheckState.Checked : CheckState.Unchecked;
            }

            this.checkEditSchedulerTasksTimerEnabled.Checked = this.eDeclarationsUserSettings.SchedulerTasksTimerEnabled;
            // NumericUpDown rejects values outside its Minimum and Maximum, so the stored interval
            // must lie in the 1 to 480 range set in the designer.
            this.numericUpDownSchedulerTasksTimerIntervalMinutes.Value = this.eDeclarationsUserSettings.SchedulerTasksTimerIntervalMinutes;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            this.eDeclarationsUserSettings.SendingConfirmationRequired = this.checkEditSendingConfirmationRequired.Checked;
            // The radio items carry the values false and true, so EditValue unboxes to bool.
            this.eDeclarationsUserSettings.UseTestGate = (bool)this.radioGroupUseTestGate.EditValue;
            
            // Automatyczne wykonywanie zadań dla e-Deklaracji
            EnumSchedulerTaskHandlerKinds schedulerTasks = EnumSchedulerTaskHandlerKinds.None;
            EnumSchedulerTaskHandlerKinds schedulerTaskKind;
            // The mask is rebuilt only from the listed items, so a stored task kind not offered
            // for this holder type is dropped on save.
            foreach (DevExpress.XtraEditors.Controls.CheckedListBoxItem item in this.checkedListBoxControlSchedulerTasks.Items) {
                if (item.CheckState == CheckState.Checked) {
                    schedulerTaskKind = (EnumSchedulerTaskHandlerKinds)item.Value;
                    schedulerTasks |= schedulerTaskKind;
                }
            }
            this.eDeclarationsUserSettings.SchedulerTasks = schedulerTasks;
            // If no task is checked, the timer is saved as disabled even when the Aktywne box is
            // ticked.
            this.eDeclarationsUserSettings.SchedulerTasksTimerEnabled = 
                schedulerTasks != EnumSchedulerTaskHandlerKinds.None ? this.checkEditSchedulerTasksTimerEnabled.Checked : false;
            this.eDeclarationsUserSettings.SchedulerTasksTimerIntervalMinutes = 
                (int)this.numericUpDownSchedulerTasksTimerIntervalMinutes.Value;
            
            this.eDeclarationsUserSettings.Save();
        }
    }
}
