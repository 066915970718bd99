/*
 * Tests bind a BindableToolStripMenuItem's Checked to a setting and exercise SafeBindingSource.
 * The source must refuse a data source when no synchronization context is current. It must report
 * its current item through TryGetCurrent and return the object that an AddingNew handler supplies.
 * The thread's context is swapped between cases and restored in finally so later tests keep their
 * own.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;

using Xunit;

namespace Mivotor.Common.Controls.Tests
{
	/// <summary>
	/// Data-bound toolbar items and a binding source that needs a UI context.
	/// </summary>
	public class SafeBindingSourceTests
	{
		public class Settings : INotifyPropertyChanged
		{
			private bool m_Enabled;

			public event PropertyChangedEventHandler PropertyChanged;

			public bool Enabled
			{
				get { return m_Enabled; }
				set
				{
					m_Enabled = value;
					// Raising PropertyChanged on each set is what lets a binding follow the new
					// value.
					PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Enabled"));
				}
			}
		}

		private class InlineContext : SynchronizationContext
		{
			public override void Post(SendOrPostCallback d, object state)
			{
				// Runs the posted callback at once on the calling thread, so anything the source
				// posts has finished before the next assertion.
				d(state);
			}
		}

		[Fact]
		public void MenuItemFollowsBoundSettingAndSourceNeedsContext()
		{
			using (Form form = new Form())
			{
				MenuStrip menu = new MenuStrip();
				BindableToolStripMenuItem item = new BindableToolStripMenuItem { Text = "Enabled" };
				menu.Items.Add(item);
				form.Controls.Add(menu);
				form.Show();
				Settings settings = new Settings { Enabled = true };
				item.DataBindings.Add("Checked", settings, "Enabled");
				Assert.True(item.Checked);
			}

			SynchronizationContext previous = SynchronizationContext.Current;
			try
			{
				// With no current context, setting DataSource throws InvalidOperationException.
				SynchronizationContext.SetSynchronizationContext(null);
				Assert.Throws<InvalidOperationException>(() => new SafeBindingSource { DataSource = new BindingList<Settings>() });

				SynchronizationContext.SetSynchronizationContext(new InlineContext());
				BindingList<Settings> list = new BindingList<Settings>();
				SafeBindingSource source = new SafeBindingSource { DataSource = list };
				Settings current;
				// An empty list has no current item; after one add, the current item is that first
				// element.
				Assert.False(source.TryGetCurrent(out current));
				list.Add(new Settings());
				Assert.True(source.TryGetCurrent(out current));
				Assert.Same(list[0], current);

				SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
				SafeBindingSource adding = new SafeBindingSource { DataSource = new BindingList<Settings>() };
				Settings supplied = new Settings();
				adding.AddingNew += (sender, e) => e.NewObject = supplied;
				// AddNew returns the object that the AddingNew handler placed in NewObject.
				Assert.Same(supplied, adding.AddNew());
			}
			finally
			{
				SynchronizationContext.SetSynchronizationContext(previous);
			}
		}
	}
}
