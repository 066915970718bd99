using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Windows.Forms;

namespace Mivotor.Common.Controls
{
	/// <summary>
	/// Safe binding source uses synchronization context, so changes to the list
	/// are reported on the main thread. 
	/// <br/>
	/// Changes to the list may come from worker threads. 
	/// <br/>
	/// The synchronization context is captured when the DataSource is set, so the
	/// DataSource must be set on a thread that has a synchronization context.
	/// </summary>
	[SuppressMessage("Microsoft.Design", "CA1035:ICollectionImplementationsHaveStronglyTypedMembers", Justification = "Safe to ignore per FxCop Info")]
	[SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix", Justification = "The relationship to the direct base class is most important")]
	[SuppressMessage("Microsoft.Design", "CA1039:ListsAreStronglyTyped", Justification = "Safe to ignore per FxCop Info")]
	public class SafeBindingSource : BindingSource
	{
		#region Private Members

		/// <summary>
		/// Captured in the DataSource setter; while it is null every notification is raised
		/// synchronously on the calling thread.
		/// </summary>
		SynchronizationContext m_SynchronizationContext;

		#endregion Private Members

		#region Properties

		/// <summary>
		/// Gets or sets the list that the connector is bound to.
		/// </summary>
		[AttributeProvider(typeof (IListSource))]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue("")]
		public new object DataSource
		{
			get
			{
				return base.DataSource;
			}
			set
			{
				// Failing here keeps the connector from binding on a thread with no context, where
				// posted notifications would have nowhere to go.
				if (SynchronizationContext.Current == null)
				{
					throw (new InvalidOperationException());
				}
				// The context is captured before base.DataSource is assigned because that
				// assignment raises notifications which already need to be posted.
				m_SynchronizationContext = SynchronizationContext.Current;
				base.DataSource = value;
			}
		}
		#endregion Properties

		/// <summary>
		/// Returns false when Position is outside 0..Count-1, for example -1 on an empty list, or
		/// when Current is not a T.
		/// </summary>
		public bool TryGetCurrent<T>(out T obj) where T : class
		{
			obj = (Position >= 0)
			      && (Position < Count)
			      	? Current as T
			      	: default(T);
			return obj != null;
		}

		#region List Changed

		/// <summary>
		/// Runs on the captured context, so handlers of the base event see the list change on that
		/// thread rather than on the worker that caused it.
		/// </summary>
		protected void ListChangedCallback(object obj)
		{
			var args = obj as ListChangedEventArgs;
			// ReSharper disable once RedundantBaseQualifier
			base.OnListChanged(args);
		}

		/// <summary>
		/// Occurs when the list managed by the <see cref="T:System.Windows.Forms.BindingSource"></see> changes.
		/// </summary>
		/// <param name="args">A <see cref="T:System.ComponentModel.ListChangedEventArgs"></see> that contains the event data. </param>
		[SuppressMessage("Microsoft.Naming", "CA1725:ParameterNamesShouldMatchBaseDeclaration", Justification = "We follow Lowy's naming guidelines here")]
		protected override void OnListChanged(ListChangedEventArgs args)
		{
			if (m_SynchronizationContext == null)
			{
				base.OnListChanged(args);
				return;
			}
			// Post is asynchronous, so handlers run after the worker has moved on and the list may
			// already have changed again by then.
			m_SynchronizationContext.Post(ListChangedCallback, args);
		}

		#endregion List Changed

		#region Adding New

		protected void AddingNewCallback(object obj)
		{
			var args = obj as AddingNewEventArgs;
			// ReSharper disable once RedundantBaseQualifier
			base.OnAddingNew(args);
		}

		/// <summary>
		/// Occurs before an item is added to the list managed by the <see cref="T:System.Windows.Forms.BindingSource"></see>.
		/// </summary>
		/// <param name="args">An <see cref="T:System.ComponentModel.AddingNewEventArgs"></see> that contains the event data. </param>
		[SuppressMessage("Microsoft.Naming", "CA1725:ParameterNamesShouldMatchBaseDeclaration", Justification = "We follow Lowy's naming guidelines here")]
		protected override void OnAddingNew(AddingNewEventArgs args)
		{
			if (m_SynchronizationContext == null)
			{
				base.OnAddingNew(args);
				return;
			}
			// Send waits for the handler, so an object it supplies through NewObject is already set
			// when the base class reads it on return from this call.
			m_SynchronizationContext.Send(AddingNewCallback, args);
		}

		#endregion Adding New

		#region CurrentChanged

		protected void CurrentChangedCallback(object obj)
		{
			var args = obj as EventArgs;
			// ReSharper disable once RedundantBaseQualifier
			base.OnCurrentChanged(args);
		}

		/// <summary>
		/// Occurs when after the <see cref="P:System.Windows.Forms.BindingSource.Current"></see> item has changed.
		/// </summary>
		/// <param name="args">An <see cref="T:System.EventArgs"></see> that contains the event data. </param>
		[SuppressMessage("Microsoft.Naming", "CA1725:ParameterNamesShouldMatchBaseDeclaration", Justification = "We follow Lowy's naming guidelines here")]
		protected override void OnCurrentChanged(EventArgs args)
		{
			if (m_SynchronizationContext == null)
			{
				base.OnCurrentChanged(args);
				return;
			}
			// Position and Current are read at handler time, not at the time of the change, since
			// the event is only queued here.
			m_SynchronizationContext.Post(CurrentChangedCallback, args);
		}

		#endregion CurrentChanged

		#region CurrentItemChanged

		protected void CurrentItemChangedCallback(object obj)
		{
			var args = obj as EventArgs;
			// ReSharper disable once RedundantBaseQualifier
			base.OnCurrentItemChanged(args);
		}

		/// <summary>
		/// Occurs after the item pointed to by the Current property has been updated.
		/// </summary>
		/// <param name="args">An <see cref="T:System.EventArgs"></see> that contains the event data. </param>
		[SuppressMessage("Microsoft.Naming", "CA1725:ParameterNamesShouldMatchBaseDeclaration", Justification = "We follow Lowy's naming guidelines here")]
		protected override void OnCurrentItemChanged(EventArgs args)
		{
			if (m_SynchronizationContext == null)
			{
				base.OnCurrentItemChanged(args);
				return;
			}
			m_SynchronizationContext.Post(CurrentItemChangedCallback, args);
		}

		#endregion CurrentItemChanged

		#region PositionChanged

		protected void PositionChangedCallback(object obj)
		{
			var args = obj as EventArgs;
			// ReSharper disable once RedundantBaseQualifier
			base.OnPositionChanged(args);
		}

		/// <summary>
		/// Occurs when the <see cref="P:System.Windows.Forms.BindingSource.Position"></see> is changed.
		/// </summary>
		/// <param name="args">An <see cref="T:System.EventArgs"></see> that contains the event data. </param>
		[SuppressMessage("Microsoft.Naming", "CA1725:ParameterNamesShouldMatchBaseDeclaration", Justification = "We follow Lowy's naming guidelines here")]
		protected override void OnPositionChanged(EventArgs args)
		{
			if (m_SynchronizationContext == null)
			{
				base.OnPositionChanged(args);
				return;
			}
			m_SynchronizationContext.Post(PositionChangedCallback, args);
		}

		#endregion PositionChanged

		#region BindingComplete

		protected void BindingCompleteCallback(object obj)
		{
			var args = obj as BindingCompleteEventArgs;
			// ReSharper disable once RedundantBaseQualifier
			base.OnBindingComplete(args);
		}

		/// <summary>
		/// Occurs when there is a change in the value, formatting, or parsing status of a bound control or a change in the <see cref="P:System.Windows.Forms.BindingSource.Position"></see>.
		/// </summary>
		/// <param name="args">A <see cref="T:System.Windows.Forms.BindingCompleteEventArgs"></see> that contains the event data. </param>
		[SuppressMessage("Microsoft.Naming", "CA1725:ParameterNamesShouldMatchBaseDeclaration", Justification = "We follow Lowy's naming guidelines here")]
		protected override void OnBindingComplete(BindingCompleteEventArgs args)
		{
			if (m_SynchronizationContext == null)
			{
				base.OnBindingComplete(args);
				return;
			}
			// Completion and error notifications are queued too, so their handlers run after the
			// binding operation that raised them has returned.
			m_SynchronizationContext.Post(BindingCompleteCallback, args);
		}

		#endregion BindingComplete

		#region DataError

		protected void DataErrorCallback(object obj)
		{
			var args = obj as BindingManagerDataErrorEventArgs;
			// ReSharper disable once RedundantBaseQualifier
			base.OnDataError(args);
		}

		/// <summary>
		/// Occurs when an <see cref="T:System.Exception"></see> is thrown in a validation handler.
		/// </summary>
		/// <param name="args">A <see cref="T:System.Windows.Forms.BindingManagerDataErrorEventArgs"></see> that contains the event data. </param>
		[SuppressMessage("Microsoft.Naming", "CA1725:ParameterNamesShouldMatchBaseDeclaration", Justification = "We follow Lowy's naming guidelines here")]
		protected override void OnDataError(BindingManagerDataErrorEventArgs args)
		{
			if (m_SynchronizationContext == null)
			{
				base.OnDataError(args);
				return;
			}
			m_SynchronizationContext.Post(DataErrorCallback, args);
		}

		#endregion DataError

		#region DataMemberChanged

		protected void DataMemberChangedCallback(object obj)
		{
			var args = obj as EventArgs;
			// ReSharper disable once RedundantBaseQualifier
			base.OnDataMemberChanged(args);
		}

		/// <summary>
		/// Occurs when the <see cref="P:System.Windows.Forms.BindingSource.DataMember"></see> is changed.
		/// </summary>
		/// <param name="args">An <see cref="T:System.EventArgs"></see> that contains the event data. </param>
		[SuppressMessage("Microsoft.Naming", "CA1725:ParameterNamesShouldMatchBaseDeclaration", Justification = "We follow Lowy's naming guidelines here")]
		protected override void OnDataMemberChanged(EventArgs args)
		{
			if (m_SynchronizationContext == null)
			{
				base.OnDataMemberChanged(args);
				return;
			}
			m_SynchronizationContext.Post(DataMemberChangedCallback, args);
		}

		#endregion DataMemberChanged

		#region DataSourceChanged

		protected void DataSourceChangedCallback(object obj)
		{
			var args = obj as EventArgs;
			// ReSharper disable once RedundantBaseQualifier
			base.OnDataSourceChanged(args);
		}

		/// <summary>
		/// Occurs when the <see cref="P:System.Windows.Forms.BindingSource.DataSource"></see> is changed.
		/// </summary>
		/// <param name="args">An <see cref="T:System.EventArgs"></see> that contains the event data. </param>
		[SuppressMessage("Microsoft.Naming", "CA1725:ParameterNamesShouldMatchBaseDeclaration", Justification = "We follow Lowy's naming guidelines here")]
		protected override void OnDataSourceChanged(EventArgs args)
		{
			if (m_SynchronizationContext == null)
			{
				base.OnDataSourceChanged(args);
				return;
			}
			// The DataSource setter has already captured the context, so the change notification
			// it raises is posted rather than raised synchronously.
			m_SynchronizationContext.Post(DataSourceChangedCallback, args);
		}

		#endregion DataSourceChanged
	}
}
