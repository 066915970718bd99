using System;
using System.ComponentModel;
using System.Windows.Forms;
using Mivotor.Common.LogicUtil.Progress;

namespace Mivotor.Common.Controls.ProgressControls
{
	/// <summary>
	/// Allows running an operation (with or without progress display) via the IProgressDialog
	/// </summary>
	/// <remarks>This class is thread safe. Only one operation can run at any given time. If an operation is currently running and an attempt to start a new one is made
	/// an Exception is thrown</remarks>
	public class ProgressNotifier : IProgressNotifier
	{
		/// <summary>
		/// Allows defining an inclusive integer progress range.
		/// </summary>
		/// <remarks>For example, progress passed via the <code>UpdateProgress</code>
		/// method can range from 0 to 100 (represent percent of completion). However, if this operation is a sub operation of a larger task, its progress values will only represent
		/// a portion of the overall operation.
		/// For example, assume a large task consisting of four stages A-D, each reporting the percent completion. As B is only 25% of the entire operation, when the notifier is going
		/// to update the progress based on B = 80%, it will only increment the overall progress by 80 * 25% = 20%.</remarks>
		public class Range
		{
			/// <summary>
			/// Specifies the mimimum integer in the progress range.
			/// </summary>
			public int Minimum
			{
				get;
				private set;
			}

			/// <summary>
			/// Specifies the maximum integer of the progress range.
			/// </summary>
			public int Maximum
			{
				get;
				private set;
			}

			/// <summary>
			/// Initialize range with a minimum and maximum values.
			/// </summary>
			/// <remarks>Minimum must be smaller or equal to maximum.</remarks>
			/// <param name="minimum"></param>
			/// <param name="maximum"></param>
			/// <exception cref="ArgumentException">Thrown if minimum is greater than maximum</exception>
			public Range(int minimum, int maximum)
			{
				// Equal bounds are allowed and give a range that maps every progress value to the
				// minimum.
				if (minimum > maximum)
				{
					throw new ArgumentException("minimum must be less than maximum", "minimum");
				}

				Minimum = minimum;
				Maximum = maximum;
			}
		}

		private readonly object m_Lock = new object();
		/// <summary>
		/// Holds a reference to a class that handles progress visualization (e.g. ProgressDialog)
		/// </summary>
		private IProgressDialog m_ProgressDialog;

		/// <summary>
		/// Handles the non-UI thread in case RunOperationAsync is called
		/// </summary>
		private BackgroundWorker m_BackgroundWorker;

		/// <summary>
		/// Indicates whether an operation has received a cancellation request or not
		/// </summary>
		private bool m_CancellationPending;

		/// <summary>
		/// Timer that handles a delay, if any, before the progress dialog appears.
		/// This mechanism allows to display progress only if an operation takes long enough to complete. Many operations only take few hundred milliseconds to run which is
		/// annoying if a progress dialog is shown briefly
		/// </summary>
		private Timer m_DelayTimer;

		/// <summary>
		/// The current progress value. Used to handle progress in async mode
		/// </summary>
		private double m_CurrentPercentProgressValue;

		/// <summary>
		/// Backing field to provide the range onto which the operation's progress is mapped
		/// </summary>
		private Range m_AbsoluteProgressRange;

		/// <summary>
		/// Backing field for the accompanying property AbsoluteMaximumProgressValue
		/// </summary>
		private int m_AbsoluteMaximumProgressValue;

		/// <summary>
		/// Initializes a new instance of type <see cref="ProgressNotifier"/>
		/// </summary>
		public ProgressNotifier()
		{
			m_AbsoluteMaximumProgressValue = 100;
			m_AbsoluteProgressRange = new Range(0, 100);
		}

		/// <summary>
		/// The maximum progress value used for display. e.g. if one wants a percent progress bar, set this to 100.
		/// This value will be the maximum progress value of the Range this class is providing a progress notification for.
		/// </summary>
		public int AbsoluteMaximumProgressValue
		{
			get
			{
				return m_AbsoluteMaximumProgressValue;
			}
			set
			{
				m_AbsoluteMaximumProgressValue = value;
			}
		}

		/// <summary>
		/// The progress range onto which the operation's progress will be mapped (e.g. if the operation reports percent progress, it will be re-calculated
		/// in terms of AbsoluteMaximumProgressValue.
		/// </summary>
		public Range AbsoluteProgressRange
		{
			get
			{
				return m_AbsoluteProgressRange;
			}
			set
			{
				m_AbsoluteProgressRange = value;
				// The maximum only grows to cover the new range and is never lowered; for example,
				// a range of 0..250 raises a maximum of 100 to 250.
				if (value != null && AbsoluteMaximumProgressValue < value.Maximum)
				{
					AbsoluteMaximumProgressValue = value.Maximum;
				}
			}
		}

		/// <summary>
		/// The progress dialog instance used for display of progress notifications
		/// <remarks>When an operation is about to be started, this is set with the dialog instance passed, and then remains constant throughout the operation's lifetime</remarks>
		/// </summary>
		public IProgressDialog ProgressDialog
		{
			get
			{
				return m_ProgressDialog;
			}
		}

		/// <summary>
		/// Backing field for the IsOperationRunning property
		/// </summary>
		private bool m_IsOperationRunning;


		/// <summary>
		/// Indicates whether an operation is currently running or not.
		/// </summary>
		public bool IsOperationRunning
		{
			get
			{
				return m_IsOperationRunning;
			}
		}

		/// <summary>
		/// Provider for the background worker (creates it on demand if required).
		/// </summary>
		private BackgroundWorker BackgroundWorker
		{
			get
			{
				// Created lazily on first use; the handlers are attached once and stay for the
				// lifetime of the notifier.
				if (m_BackgroundWorker == null)
				{
					m_BackgroundWorker = new BackgroundWorker();
					m_BackgroundWorker.WorkerReportsProgress = true;
					m_BackgroundWorker.WorkerSupportsCancellation = true;
					m_BackgroundWorker.DoWork += BackgroundWorkerOnDoWork;
					m_BackgroundWorker.RunWorkerCompleted += BackgroundWorkerOnRunWorkerCompleted;
					m_BackgroundWorker.ProgressChanged += BackgroundWorkerOnProgressChanged;
				}
				return m_BackgroundWorker;
			}
		}

		#region public methods

		/// <summary>
		/// Performs a progress notifier controlled operation in a separate thread. The operation must be provided as a method inside the containing object by subscribing to the
		/// <see cref="DoWork"/> event.</summary>
		/// <param name="progressDialog">An IProgressDialog that controls the progress display</param>
		/// <param name="argument">The argument that is passed to the subscriber of the <see cref="DoWork"/> event</param>
		/// <param name="absoluteProgressProgressRange">A range that defines how this operation's progress is mapped (nested/embedded operations)</param>
		/// <param name="absoluteMaximumProgressValue">The maximum progress value by which this operation's progress is evaluated (e.g. 100 if this operation provides percent values
		/// and no embedding into an outer operation is provided).</param>
		/// <param name="delay">A delay (in seconds) between the invokation of this method and the actual display of the progress dialog, in case the operation takes less time
		/// than [delay] seconds. Initialized to 0.</param>
		/// <exception cref="InvalidOperationException">Thrown if another operation is currently running</exception>
		public void RunOperationAsync(IProgressDialog progressDialog, object argument = null, Range absoluteProgressProgressRange = null, int absoluteMaximumProgressValue = 100, int delay = 0)
		{
			// The busy check comes before the lock, so this call throws "Worker is already
			// running" if the previous worker has not yet raised its completion.
			if (BackgroundWorker.IsBusy)
			{
				throw new InvalidOperationException("Worker is already running");
			}

			lock (m_Lock)
			{
				if (m_IsOperationRunning)
				{
					throw new InvalidOperationException("Another operation is currently running");
				}

				// The flag is set under the lock before any state changes, so a second concurrent
				// start throws instead of overwriting the dialog or ranges.
				m_IsOperationRunning = true;
			}

			//We only set the properties if they are forcefully used. If a default value is not specified, the user needs to set a value through the properties (allows re-use a notifier multiple times)
			if (absoluteProgressProgressRange != null)
			{
				m_AbsoluteProgressRange = absoluteProgressProgressRange;
			}
			// Zero means keep the current value; the default of 100 always overwrites it, so the
			// property is kept only when zero is passed explicitly.
			if (absoluteMaximumProgressValue != 0)
			{
				m_AbsoluteMaximumProgressValue = absoluteMaximumProgressValue;
			}

			m_ProgressDialog = progressDialog;
			m_CancellationPending = false;
			StartDelayTimer(delay);
			// The flag is cleared in the completed handler, which the worker raises on the thread
			// that started it.
			BackgroundWorker.RunWorkerAsync(argument);
		}

		/// <summary>
		/// Performs a progress notifier controlled operation in the calling thread. The operation must be provided as a method inside the containing object by subscribing to the
		/// <see cref="DoWork"/> event
		/// </summary>
		/// <param name="progressDialog">An IProgressDialog that controls the progress display</param>
		/// <param name="argument">The argument that is passed to the subscriber of the <see cref="DoWork"/> event</param>
		/// <param name="absoluteProgressProgressRange">A range that defines how this operation's progress is defined (nested/embedded operations)</param>
		/// <param name="absoluteMaximumProgressValue">The maximum progress value by which this operation's progress is evaluated (e.g. 100 if this operation provides percent values
		/// and no embedding into an outer operation is provided).</param>
		/// <param name="delay">A delay (in seconds) between the invokation of this method and the actual display of the progress dialog, in case the operation takes less time
		/// than [delay] seconds. Initialized to 0.</param>
		/// <remarks>Any exception thrown by the DoWork subscribers is caught and passed to the <see cref="OperationCompleted"/> event as its Error.</remarks>
		/// <exception cref="InvalidOperationException">Thrown if another operation is currently running</exception>
		public void RunOperationSync(IProgressDialog progressDialog, object argument = null, Range absoluteProgressProgressRange = null, int absoluteMaximumProgressValue = 100, int delay = 0)
		{
			lock (m_Lock)
			{
				if (m_IsOperationRunning)
				{
					throw new InvalidOperationException("Another operation is currently running");
				}
				m_IsOperationRunning = true;
			}

			//We only set the properties if they are forcefully used. If a default value is not specified, the user needs to set a value through the properties (allows re-use a notifier multiple times)
			if (absoluteProgressProgressRange != null)
			{
				m_AbsoluteProgressRange = absoluteProgressProgressRange;
			}
			if (absoluteMaximumProgressValue != 0)
			{
				m_AbsoluteMaximumProgressValue = absoluteMaximumProgressValue;
			}

			m_ProgressDialog = progressDialog;
			m_CancellationPending = false;
			StartDelayTimer(delay);
			DoWorkEventArgs args = new DoWorkEventArgs(argument);
			Exception exception = null;
			try
			{
				RaiseDoWorkEvent(args);
			}
			catch (Exception e)
			{
				exception = e;
			}
			// Exceptions from DoWork subscribers are not rethrown; they reach OperationCompleted
			// as its Error.
			try
			{
				RaiseWorkerCompletedEvent(new RunWorkerCompletedEventArgs(args.Result, exception, args.Cancel));
			}
			finally
			{
				StopAndDisposeTimer();
				// Cleared last, so OperationCompleted handlers still see IsOperationRunning as true
				// and cannot start another operation from within them; cleared too when a handler
				// throws.
				lock (m_Lock)
				{
					m_IsOperationRunning = false;


				}
			}
		}

		/// <summary>
		/// Performs a progress notifier controlled operation without the DoWork event pattern (with minimalistic argument requirements) in the calling
		/// thread. Supports event cancellation and progress notification. This method allows encapsulation of an action in a single method.
		/// </summary>
		/// <param name="operation">The operation that is performed, and that will be passed the 'argument' parameter.</param>
		/// <param name="progressDialog">An IProgressDialog that controls the progress display</param>
		/// <param name="argument">The argument that is passed to the operation</param>
		/// <param name="absoluteProgressProgressRange">A range that defines how this operation's progress is defined (nested/embedded operations)</param>
		/// <param name="absoluteMaximumProgressValue">The maximum progress value by which this operation's progress is evaluated (e.g. 100 if this operation provides percent values
		/// and no embedding into an outer operation is provided).</param>
		/// <param name="delay">A delay (in seconds) between the invokation of this method and the actual display of the progress dialog, in case the operation takes less time
		/// than [delay] seconds. Initialized to 0.</param>
		/// <exception cref="InvalidOperationException">Thrown if another operation is currently running</exception>
		/// <exception cref="Exception">Thrown if the methods completes with an Exception. If this method is used (rather than RunOperationAysnc), any exceptions thrown
		/// will be propagated to the calling method</exception>
		public void RunOperationSync(IProgressDialog progressDialog, Action<object> operation, object argument = null, Range absoluteProgressProgressRange = null, int absoluteMaximumProgressValue = 100, int delay = 0)
		{
			lock (m_Lock)
			{
				if (m_IsOperationRunning)
				{
					throw new InvalidOperationException("Another operation is currently running");
				}
				m_IsOperationRunning = true;
			}

			//We only set the properties if they are forcefully used. If a default value is not specified, the user needs to set a value through the properties (allows re-use a notifier multiple times)
			if (absoluteProgressProgressRange != null)
			{
				m_AbsoluteProgressRange = absoluteProgressProgressRange;
			}
			if (absoluteMaximumProgressValue != 0)
			{
				m_AbsoluteMaximumProgressValue = absoluteMaximumProgressValue;
			}

			m_ProgressDialog = progressDialog;
			m_CancellationPending = false;
			StartDelayTimer(delay);
			try
			{
				// Exceptions propagate to the caller; the finally block still stops the timer and
				// releases the running flag.
				operation.Invoke(argument);
			}
			finally
			{
				StopAndDisposeTimer();
				lock (m_Lock)
				{
					m_IsOperationRunning = false;
				}
			}
		}
		#endregion
		/// <summary>
		/// Generates the DoWork event required for operations (in which operations can be performed
		/// by subscribing to this event). For <see cref="RunOperationAsync"/> the event is called from the context of a non-UI thread,
		/// for <see cref="RunOperationSync(IProgressDialog, object, Range, int, int)"/> from the calling thread.
		/// </summary>
		public event EventHandler<DoWorkEventArgs> DoWork;

		/// <summary>
		/// Called when an operation started via the DoWork event pattern has been completed (not called for the overload of RunOperationSync taking an operation).
		/// </summary>
		public event EventHandler<RunWorkerCompletedEventArgs> OperationCompleted;

		/// <summary>
		/// Raised when the progress dialog is about to become active (after a delay)
		/// </summary>
		public event EventHandler DelayExpired;

		#region Background Worker Events

		private void BackgroundWorkerOnProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			UpdateProgressInternal(m_CurrentPercentProgressValue, e.UserState as string);
		}

		private void BackgroundWorkerOnRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// The timer is stopped first, so DelayExpired cannot fire after completion.
			StopAndDisposeTimer();
			try
			{
				RaiseWorkerCompletedEvent(e);
			}
			finally
			{
				lock (m_Lock)
				{
					m_IsOperationRunning = false;
				}
			}
		}

		private void BackgroundWorkerOnDoWork(object sender, DoWorkEventArgs e)
		{
			RaiseDoWorkEvent(e);
		}

		private void DelayTimerOnTick(object sender, EventArgs e)
		{
			// The timer fires only once; it is disposed before the event is raised.
			StopAndDisposeTimer();
			// The event is skipped if the operation finished before the tick arrived.
			if (IsOperationRunning)
			{
				if (DelayExpired != null)
				{
					DelayExpired(this, new EventArgs());
				}
			}
		}

		#endregion

		#region Progress Update

		/// <summary>
		/// Indicates whether an operation has been cancelled or not.
		/// </summary>
		public bool IsCancelled
		{
			get
			{
				return m_CancellationPending;
			}
		}

		/// <summary>
		/// Updates the progress provided to the notifier.
		/// </summary>
		/// <param name="percentProgress">The percent an operation has been completed</param>
		/// <param name="text">A text that is displayed as part of the progress dialog</param>
		public void UpdateProgress(double percentProgress, string text = null)
		{
			// While the worker is busy, progress is marshalled through ReportProgress to the
			// thread that started the worker; otherwise the dialog is updated directly on the
			// calling thread.
			if (BackgroundWorker.IsBusy)
			{
				if (BackgroundWorker.WorkerReportsProgress)
				{
					m_CurrentPercentProgressValue = percentProgress;
					// The worker takes an int, so the full double is kept in
					// m_CurrentPercentProgressValue, and the ProgressChanged handler maps that
					// stored value rather than the truncated e.ProgressPercentage.
					BackgroundWorker.ReportProgress((int)percentProgress, text);
				}
			}
			else
			{
				if (UpdateProgressInternal(percentProgress, text))
				{
					// Pumps the message loop so the dialog repaints and can take a cancel click
					// while the synchronous operation blocks the UI thread.
					System.Windows.Forms.Application.DoEvents();
				}
			}
		}

		/// <summary>
		/// Internal implementation of the UpdateProgress method. This method allows differentiating whether an event needs to be re-raised via the BackgroundWorker
		/// for UI updates, or whether the method is actually responsible for the UI update itself
		/// </summary>
		/// <param name="percentProgress">The percent progress to display</param>
		/// <param name="text">A text to display (optional)</param>
		/// <returns>Returns a flag whether the progress was updated not</returns>
		private bool UpdateProgressInternal(double percentProgress, string text = null)
		{
			bool updated = false;

			if (ProgressDialog != null)
			{
				//map progress to new absolute progress range
				double absoluteProgress = percentProgress * m_AbsoluteMaximumProgressValue / 100.0;
				// Worked example: with a range of 20..45, a maximum of 100 and 80 percent
				// reported, absoluteProgress is 80 and the value is 20 + (int)(25 * 80 / 100) =
				// 40. A maximum of zero makes the division yield NaN or infinity, so the cast
				// gives an undefined value.
				int value = AbsoluteProgressRange.Minimum + (int)((AbsoluteProgressRange.Maximum - AbsoluteProgressRange.Minimum) * absoluteProgress / AbsoluteMaximumProgressValue);

				//check against ui value rather than background worker value.
				//otherwise progress freezes if no changes are requested from within background worker thread
				if (value != ProgressDialog.ProgressValue || string.CompareOrdinal(text, ProgressDialog.Line2) != 0)
				{
					ProgressDialog.UpdateProgress(value, AbsoluteMaximumProgressValue);
					// Cancellation is taken from the dialog on every update; after the user
					// cancels, the new status text is no longer written.
					m_CancellationPending = ProgressDialog.HasUserCancelled;
					if (text != null && !m_CancellationPending)
					{
						ProgressDialog.Line2 = text;
					}

					updated = true;
				}
				else
				{
					m_CancellationPending = ProgressDialog.HasUserCancelled;
				}

			}

			return updated;
		}
		#endregion

		#region RaiseWorkerCompletedEvent
		/// <summary>
		/// Raises the DoWork event.
		/// </summary>
		/// <remarks>If there are no listeners to the DoWork event, no action will occur and the method will return.
		/// If the raising encounters any exceptions, those will be thrown through to the caller.</remarks> 
		/// <param name="argument">The DoWorkEventArgs back ground worker event. Not nullable.</param>
		private void RaiseDoWorkEvent(DoWorkEventArgs argument)
		{
			if (DoWork != null)
			{
				DoWork(this, argument);
			}
		}

		/// <summary>
		/// Raises the OperationCompleted event.
		/// </summary>
		/// <remarks>If there are no listeners to the OperationCompleted event, no action will occur and the method will return.
		/// If the raising encounters any exceptions, those will be thrown through to the caller.</remarks> 
		/// <param name="e">The completion arguments. Their result and error are passed on in a new <seealso cref="RunWorkerCompletedEventArgs"/> instance.</param>
		private void RaiseWorkerCompletedEvent(RunWorkerCompletedEventArgs e)
		{
			if (null != OperationCompleted)
			{
				bool cancelled = false;

				//handle UI and dialog interaction Bug#17048
				if (ProgressDialog != null)
				{
					// The cancelled flag is taken from the dialog rather than from e.Cancelled, so
					// a DoWork handler that only sets Cancel is reported as not cancelled unless
					// the user cancelled in the dialog.
					cancelled = ProgressDialog.HasUserCancelled;
				}

				//this is needed since the pass through arguments are all readonly
				OperationCompleted(this, new
					RunWorkerCompletedEventArgs(e.Error == null && !e.Cancelled ? e.Result : null, e.Error, cancelled));
			}
		}
		#endregion

		#region delay timer routines
		/// <summary>
		/// Starts the delay timer to control visualization of the progress dialog
		/// </summary>
		/// <param name="delay">The number of seconds a progress dialog is not visualized. If the operation terminates in less time than 'delay'
		/// no progress dialog is visualized</param>
		private void StartDelayTimer(int delay)
		{
			// A delay of zero or less starts no timer and DelayExpired is never raised. Any
			// earlier timer is replaced rather than left running.
			if (delay > 0)
			{
				if (m_DelayTimer != null)
				{
					StopAndDisposeTimer();
				}
				m_DelayTimer = new Timer();
				// Seconds are converted to milliseconds; for example, 3 gives 3000.
				m_DelayTimer.Interval = delay * 1000; //convert seconds to milliseconds
				m_DelayTimer.Tick += new EventHandler(DelayTimerOnTick);
				m_DelayTimer.Start();
			}
		}

		/// <summary>
		/// Stops the delay timer (if there is one)
		/// </summary>
		private void StopAndDisposeTimer()
		{
			if (m_DelayTimer != null)
			{
				m_DelayTimer.Stop();
				m_DelayTimer.Dispose();
				m_DelayTimer.Tick -= new EventHandler(DelayTimerOnTick);
				m_DelayTimer = null;
			}
		}
		#endregion
	}
}
