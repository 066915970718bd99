/*
 * Runs ProgressNotifier against a FakeDialog that keeps the last progress values, counts updates
 * and records the thread of the last update. The synchronous test maps percentages into a Range of
 * the dialog's maximum and checks that a cancel set on the dialog shows in IsCancelled and in the
 * completion arguments. Other tests check that a bad range is refused, a second start during a run
 * throws, work exceptions reach OperationCompleted as Error, and a throwing completion handler
 * still ends the run. The asynchronous test uses a queueing SynchronizationContext as the UI
 * thread, so it can check which thread progress, completion and delay callbacks run on.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;

using Mivotor.Common.Controls.ProgressControls;
using Xunit;

namespace Mivotor.Common.Controls.Tests
{
	/// <summary>
	/// A long operation reporting to a caller's progress dialog.
	/// </summary>
	public class ProgressNotifierTests
	{
		private class FakeDialog : IProgressDialog
		{
			/// <summary>
			/// Updates counts calls, and UpdateThread holds the managed thread ID of the last call.
			/// The async test compares it with the test thread.
			/// </summary>
			public int Updates;
			public int UpdateThread;

			public string Title { get; set; }
			public string CancelMessage { get; set; }
			public string Line1 { get; set; }
			public string Line2 { get; set; }
			public string Line3 { get; set; }
			public bool HasUserCancelled { get; set; }
			public int ProgressValue { get; private set; }
			public int MaximumProgressValue { get; private set; }
			public bool CanCancel { get; set; }

			public void UpdateProgress(int progressValue, int maxProgressValue)
			{
				Updates++;
				UpdateThread = Thread.CurrentThread.ManagedThreadId;
				ProgressValue = progressValue;
				MaximumProgressValue = maxProgressValue;
			}
		}

		[Fact]
		public void RunsSyncMapsPercentIntoRangeAndReportsCancel()
		{
			FakeDialog dialog = new FakeDialog();
			ProgressNotifier notifier = new ProgressNotifier();
			// The flag starts as true, so the later assert shows the handler really read false
			// before the cancel.
			bool cancelledInside = true;
			notifier.DoWork += (sender, e) =>
			{
				notifier.UpdateProgress(50, "half");
				cancelledInside = notifier.IsCancelled;
				// The cancel is set on the dialog partway through the work, and is expected to
				// show afterwards as IsCancelled and completed.Cancelled.
				dialog.HasUserCancelled = true;
				notifier.UpdateProgress(80, "more");
			};
			RunWorkerCompletedEventArgs completed = null;
			notifier.OperationCompleted += (sender, e) => completed = e;

			notifier.RunOperationSync(dialog, null, new ProgressNotifier.Range(20, 45), 100);

			Assert.False(cancelledInside);
			// With Range(20, 45) and a maximum of 100, the asserted 40 equals the second call's 80
			// percent mapped linearly: 20 + 0.8 × 25 = 40. Line2 still holds the first call's
			// text.
			Assert.Equal(40, dialog.ProgressValue);
			Assert.Equal(100, dialog.MaximumProgressValue);
			Assert.Equal("half", dialog.Line2);
			Assert.True(notifier.IsCancelled);
			Assert.True(completed.Cancelled);
			Assert.False(notifier.IsOperationRunning);
		}

		/// <summary>
		/// A UI-thread context: posted callbacks wait in a queue until the test thread pumps them.
		/// </summary>
		private class QueueContext : SynchronizationContext
		{
			/// <summary>
			/// Post only queues the callback. Send is not overridden, so the base class runs sent
			/// callbacks at once on the calling thread.
			/// </summary>
			private readonly ConcurrentQueue<KeyValuePair<SendOrPostCallback, object>> m_Queue =
				new ConcurrentQueue<KeyValuePair<SendOrPostCallback, object>>();

			public override void Post(SendOrPostCallback d, object state)
			{
				m_Queue.Enqueue(new KeyValuePair<SendOrPostCallback, object>(d, state));
			}

			public void Pump()
			{
				KeyValuePair<SendOrPostCallback, object> item;
				// Pump runs callbacks on the calling thread until the queue is empty. That
				// includes callbacks posted by other callbacks while it runs.
				while (m_Queue.TryDequeue(out item))
				{
					item.Key(item.Value);
				}
			}
		}

		[Fact]
		public void RejectsBadRangeAndSecondStartAndHandsWorkErrorsToCompletion()
		{
			// A range whose start (5) is above its end (1) is refused.
			Assert.Throws<ArgumentException>(() => new ProgressNotifier.Range(5, 1));

			ProgressNotifier notifier = new ProgressNotifier();
			notifier.DoWork += (sender, e) => { throw new InvalidOperationException("work failed"); };
			Exception error = null;
			Exception restart = null;
			notifier.OperationCompleted += (sender, e) =>
			{
				error = e.Error;
				// The restart is tried inside the completion handler. Its
				// InvalidOperationException shows the run still counts as running while
				// OperationCompleted is raised, and IsOperationRunning is false only after the
				// handler returns.
				restart = Record.Exception(() => notifier.RunOperationSync(new FakeDialog()));
			};
			notifier.RunOperationSync(new FakeDialog());
			Assert.Equal("work failed", error.Message);
			Assert.IsType<InvalidOperationException>(restart);
			Assert.False(notifier.IsOperationRunning);
		}

		[Fact]
		public void CompletionHandlerThatThrowsStillEndsTheRun()
		{
			ProgressNotifier notifier = new ProgressNotifier();
			notifier.DoWork += (sender, e) => { throw new InvalidOperationException("work failed"); };
			// Reading e.Result when e.Error is set throws (RunWorkerCompletedEventArgs does this),
			// so this handler always throws. In the synchronous run that exception comes out of
			// RunOperationSync.
			notifier.OperationCompleted += (sender, e) => Assert.NotNull(e.Result);
			Assert.NotNull(Record.Exception(() => notifier.RunOperationSync(new FakeDialog())));
			Assert.False(notifier.IsOperationRunning);

			SynchronizationContext previous = SynchronizationContext.Current;
			QueueContext context = new QueueContext();
			SynchronizationContext.SetSynchronizationContext(context);
			try
			{
				notifier.RunOperationAsync(new FakeDialog());
				Exception thrown = null;
				Stopwatch watch = Stopwatch.StartNew();
				while (thrown == null && watch.ElapsedMilliseconds < 10000)
				{
					// In the asynchronous run, completion is posted to the context, so the
					// handler's exception comes out of Pump. The loop gives up after 10 seconds.
					thrown = Record.Exception(() => context.Pump());
					Thread.Sleep(10);
				}
				Assert.NotNull(thrown);
				Assert.False(notifier.IsOperationRunning);
			}
			finally
			{
				// The previous context is restored so later tests on this thread are not affected.
				SynchronizationContext.SetSynchronizationContext(previous);
			}
		}

		[Fact]
		public void RunsAsyncWithProgressCompletionAndDelayOnTheUiThread()
		{
			SynchronizationContext previous = SynchronizationContext.Current;
			QueueContext context = new QueueContext();
			SynchronizationContext.SetSynchronizationContext(context);
			try
			{
				int uiThread = Thread.CurrentThread.ManagedThreadId;
				FakeDialog dialog = new FakeDialog();
				ProgressNotifier notifier = new ProgressNotifier();
				notifier.DoWork += (sender, e) =>
				{
					notifier.UpdateProgress(25, "quarter");
					// The sleep keeps the work running long enough for the delay passed as
					// RunOperationAsync's last argument to expire. The test expects that delay to
					// be reported exactly once.
					Thread.Sleep(1600);
				};
				int completedThread = 0;
				int delays = 0;
				notifier.OperationCompleted += (sender, e) => completedThread = Thread.CurrentThread.ManagedThreadId;
				notifier.DelayExpired += (sender, e) => delays++;

				notifier.RunOperationAsync(dialog, null, null, 100, 1);
				// A second start while the first run is still going must throw.
				Assert.Throws<InvalidOperationException>(() => notifier.RunOperationAsync(dialog));
				Stopwatch watch = Stopwatch.StartNew();
				while (completedThread == 0 && watch.ElapsedMilliseconds < 10000)
				{
					Application.DoEvents();
					// Posted callbacks run here, on the test thread, so the asserts below can
					// require that both the progress update and the completion ran on that thread.
					context.Pump();
					Thread.Sleep(10);
				}

				Assert.Equal(uiThread, completedThread);
				Assert.Equal(uiThread, dialog.UpdateThread);
				Assert.Equal(25, dialog.ProgressValue);
				Assert.Equal("quarter", dialog.Line2);
				Assert.Equal(1, delays);
				Assert.False(notifier.IsOperationRunning);
			}
			finally
			{
				// The previous context is restored even if an assert fails.
				SynchronizationContext.SetSynchronizationContext(previous);
			}
		}
	}
}
