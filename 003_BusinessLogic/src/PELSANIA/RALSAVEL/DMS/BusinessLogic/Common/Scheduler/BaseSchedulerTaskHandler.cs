/*
 * Scheduler tasks that work on one model section derive from this base. The constructor rejects a
 * null section and hands that section's task synchronizer to BaseTaskHandler. When the caller
 * gives no progress view, task start builds one from the section's binding control.
 */
using System;
using System.Collections.Generic;

using PELSANIA.RALSAVEL.DMS.Presentation.Core.BusinessLogic.BO.ProgressHandling;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Common.Scheduler
{
	public abstract class BaseSchedulerTaskHandler<TBaseModelSection> : BaseTaskHandler, ISchedulerTaskHandler
		where TBaseModelSection : BaseModelSection	
	{
		[NonSerialized]
		private TBaseModelSection modelSection;

		public abstract EnumSchedulerTaskHandlerKinds SchedulerTaskHandlerKind { get; }

		protected TBaseModelSection ModelSection
		{
			get { return modelSection; }
			private set { modelSection = value; }
		}

		public BaseSchedulerTaskHandler(TBaseModelSection modelSection)
			: base(modelSection == null ? null : modelSection.TaskSynchronizer)
		{
			if (modelSection == null)
			{
				throw (new ArgumentNullException("Argument modelSection jest wymagany."));
			}
			ModelSection = modelSection;
		}

		protected override bool StartTaskEx(IProgressView progressView, List<ITaskHandler> tasksFifo)
		{
			IProgressView workingProgressView = progressView ?? ProgressViewHelper.CreateProgressView(ModelSection.ControlForBindingListChangedEvent);
			return (base.StartTaskEx(workingProgressView, tasksFifo));
		}

	}
}
