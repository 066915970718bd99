/*
 * Tests drive ProgressForm through a subclass that exposes its tree, progress value, maximum and
 * OK/Cancel button. They cover root and child nodes added by key, nodes succeeded and failed, and
 * Finished filling the bar while the form stays open after a failure. They also cover hidden nodes
 * shown on demand, Cancel pressed before finishing, and automatic closing after full success.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using Xunit;

namespace Mivotor.Common.Controls.Tests
{
	/// <summary>
	/// The multi-step progress tree.
	/// </summary>
	public class ProgressFormTests
	{
		private class Progress : ProgressForm
		{
			public bool Succeeded(int index)
			{
				// Each tree node's Tag holds the NodeInfo that records whether the step succeeded.
				return ((NodeInfo)TreeView.Nodes[index].Tag).Succeeded;
			}

			public int RootCount
			{
				get { return TreeView.Nodes.Count; }
			}

			public int Value
			{
				get { return ProgressValue; }
				set { ProgressValue = value; }
			}

			public int Max
			{
				get { return ProgressMax; }
				set { ProgressMax = value; }
			}

			public Button OkCancel
			{
				get { return (Button)CancelButton; }
			}
		}

		[Fact]
		public void MarksStepsAndStaysOpenAfterFailure()
		{
			using (Progress progress = new Progress { AutoClose = ProgressForm.AutoCloseType.CloseOnSuccess })
			{
				progress.Show();
				string cancelText = progress.OkCancel.Text;
				progress.AddNode(ProgressNodeType.InjectionNode, "n1", "Sample 1", 2, false);
				progress.AddChildNode("n1", ProgressNodeType.InfoNode, "c1", "step", 1, false);
				// The parent key "unknown" was never added, so this child is not created and
				// succeeding it has no effect; one root remains.
				progress.AddChildNode("unknown", ProgressNodeType.InfoNode, "c2", "lost", 1, false);
				progress.SucceedNode("unknown");
				Assert.Equal(1, progress.RootCount);

				progress.Value = 0;
				// Succeeding the only child c1 marks root n1 as succeeded and advances the value
				// from 0 to 1.
				progress.SucceedNode("c1");
				Assert.True(progress.Succeeded(0));
				Assert.Equal(1, progress.Value);
				// Failing the root clears its success and sets the form's Failed flag.
				progress.FailNode("n1");
				Assert.True(progress.Failed);
				Assert.False(progress.Succeeded(0));

				// Neither value is taken as given: a maximum of 0 reads back as 4, and a value of
				// Max + 1 (5) reads back as 3.
				progress.Max = 0;
				progress.Value = progress.Max + 1;
				Assert.Equal(4, progress.Max);
				Assert.Equal(3, progress.Value);

				// Finished sets the value to the maximum and changes the button text away from its
				// cancel text. After a failure, though, the form stays visible even with
				// CloseOnSuccess.
				progress.Finished();
				Assert.Equal(progress.Max, progress.Value);
				Assert.NotEqual(cancelText, progress.OkCancel.Text);
				Assert.True(progress.Visible);
				Assert.False(progress.CancelRequest);
			}
		}

		[Fact]
		public void ShowsHiddenNodes()
		{
			using (Progress progress = new Progress())
			{
				progress.Show();
				// Nodes added with the last argument true are hidden and not counted as roots
				// until ShowProgressNodes; child c1 of n2 never counts as a root.
				progress.AddNode(ProgressNodeType.InfoNode, "n1", "Sample 1", 1, true);
				progress.AddNode(ProgressNodeType.InfoNode, "n2", "Sample 2", 1, true);
				progress.AddChildNode("n2", ProgressNodeType.InfoNode, "c1", "step", 1, true);
				Assert.Equal(0, progress.RootCount);
				progress.ShowProgressNodes();
				Assert.Equal(2, progress.RootCount);
			}
		}

		[Fact]
		public void CancelBeforeFinishRequestsCancelAndSuccessClosesAutomatically()
		{
			Progress cancelled = new Progress();
			cancelled.Show();
			cancelled.AddNode(ProgressNodeType.InfoNode, "n1", "Sample 1", 1, false);
			// Clicking the button before Finished requests cancel and disposes the form; adding a
			// node afterwards must not throw.
			cancelled.OkCancel.PerformClick();
			Assert.True(cancelled.CancelRequest);
			Assert.True(cancelled.IsDisposed);
			cancelled.AddNode(ProgressNodeType.InfoNode, "n2", "after", 1, false);

			using (Progress done = new Progress { AutoClose = ProgressForm.AutoCloseType.CloseOnSuccess })
			{
				done.Show();
				// With every node succeeded and CloseOnSuccess set, Finished hides the form and no
				// cancel is requested.
				done.AddNode(ProgressNodeType.InfoNode, "n1", "Sample 1", 1, false);
				done.SucceedNode("n1");
				done.Finished();
				Assert.False(done.Visible);
				Assert.False(done.CancelRequest);
			}
		}
	}
}
