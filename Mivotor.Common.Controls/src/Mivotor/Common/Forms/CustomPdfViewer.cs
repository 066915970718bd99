/*
 * Shows a PDF in an embedded WebBrowser by copying the source file to a uniquely named temp .pdf
 * and navigating to that copy, with any '#' fragment appended, so the browser only ever opens the
 * copy. Setting FilePath loads the file. When AutoRefresh is on, a FileWatcher on the source path
 * calls OnFileChanged, which loads the file again. Each load hands the temp copy that was shown
 * before to FileCleaner, which deletes queued paths on a 5-second timer and falls back to
 * delete-on-reboot. Serialization and designer-host handling go through
 * ControlSerializationHelper, and a nested property filter exposes FilePath and AutoRefresh to the
 * property grid.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Timers;
using Mivotor.Common.Controls.Properties;
using Mivotor.Common.Forms;
using Mivotor.Common.Globalization;
using Mivotor.Common.Serialization;
using Mivotor.Common.Utilities;
using Timer = System.Timers.Timer;

namespace Mivotor.Common.Forms
{
	/// <summary>
	/// Represents a control to view PDF file.
	/// </summary>
	[ToolboxBitmap( typeof( ResFinder ), @"Mivotor.Common.Controls.Resources.PdfViewer.ico" )]
	[GlobalizedType( BaseName = "Mivotor.Common.Controls.Properties.Resources", DisplayNameId = "PdfViewerName" )]
    [CmDataContract]
	public class CustomPdfViewer : UserControl, IControlCmSerializable, IHostableControl, ICmSerializable, ICmExtensibleDataObject, IPropertyFilter
	{
		#region Private Fields

		/// <summary>
		/// A path starting with this prefix is resolved against s_RootPath by AbsoluteFilePath,
		/// e.g. ".\docs\a.pdf" becomes "&lt;assembly directory&gt;\docs\a.pdf".
		/// </summary>
		private static readonly string s_RelativePathPlaceholder = @".\";
		private static string s_RootPath = Path.GetDirectoryName( Assembly.GetExecutingAssembly().Location );

		private readonly DesignerHostWrapper m_DesignerHost;
		private readonly CustomPropertyFilter m_PropertyFilter;
		/// <summary>
		/// Null whenever nothing is watched; only WatchFile and DisposeFileWatcher assign it.
		/// </summary>
		private FileWatcher m_FileWatcher;
		/// <summary>
		/// Holds the temp copies waiting for deletion; disposed together with the control.
		/// </summary>
		private FileCleaner m_FileCleaner = new FileCleaner();

		private String m_FilePath;
		private bool m_AutoRefresh;
		private IContainer components;
		private WebBrowser m_WebBrowser;

		#endregion // Private Fields

		#region Public Properties

		/// <summary>
		/// Gets or sets the file path
		/// </summary>
		[CmDataMember]
		public String FilePath
		{
			get { return m_FilePath; }
			set
			{
				// The comparison ignores case, so changing "A.pdf" to "a.pdf", or setting the same
				// path again, neither reloads nor rewatches.
				if (!String.Equals( value, m_FilePath, StringComparison.CurrentCultureIgnoreCase ))
				{
					m_FilePath = value;
					// Load runs before watch; WatchFile creates a watcher only when AutoRefresh is
					// true and the file exists.
					LoadFile( m_FilePath );
					WatchFile( m_FilePath );
				}
			}
		}

		/// <summary>
		/// Gets or sets whether to update the currently displayed PDF
		/// if the underlying PDF file gets changed.
		/// </summary>
		[CmDataMember]
		public bool AutoRefresh
		{
			get { return m_AutoRefresh; }
			set
			{
				if (value != m_AutoRefresh)
				{
					m_AutoRefresh = value;
					// Switching on starts watching the current FilePath; switching off drops the
					// watcher but leaves the displayed copy as it is.
					if (m_AutoRefresh) WatchFile( FilePath );
					else DisposeFileWatcher();
				}
			}
		}

		#endregion // Public Properties

		#region Events Handling
		
		private void OnFileChanged( object sender, FileSystemEventArgs e )
		{
			// Reloads from the watcher's full path; WatchFile then replaces the watcher only if
			// that path differs from the one already watched.
			LoadFile( e.FullPath );
			WatchFile( e.FullPath );
		}
		
		#endregion // Events Handling

		#region Private and Protected Methods

		/// <summary>
		/// Gets the absolute file path.
		/// </summary>
		/// <param name="filePath">filePath file path</param>
		private static String AbsoluteFilePath( String filePath )
		{
			// The prefix test ignores case; any other relative form such as "docs\a.pdf" is
			// returned unchanged.
			if (filePath.StartsWith( s_RelativePathPlaceholder, StringComparison.OrdinalIgnoreCase ))
				return Path.Combine( s_RootPath, filePath.Substring( s_RelativePathPlaceholder.Length ) );
			return filePath;
		}

		/// <summary>
		/// start watch the file.
		/// </summary>
		private void WatchFile( String filePath )
		{
			if (!String.IsNullOrEmpty( filePath ))
			{
				String absoluteFilePath = AbsoluteFilePath( filePath );
				// The watcher needs a plain file path, so a fragment is cut off: "doc.pdf#page=3"
				// is watched as "doc.pdf".
				int queryIndex = absoluteFilePath.IndexOf( '#' );
				if (queryIndex >= 0) absoluteFilePath = absoluteFilePath.Substring( 0, queryIndex );
				// An existing watcher on the same path, compared ignoring case, is kept rather
				// than recreated.
				if (m_FileWatcher == null ||
					!String.Equals( m_FileWatcher.FilePath, absoluteFilePath, StringComparison.CurrentCultureIgnoreCase ))
				{
					// filePath has changed in this time
					DisposeFileWatcher();
					// A missing file gets no watcher; a later FilePath change or AutoRefresh
					// toggle tries again.
					if (AutoRefresh && !String.IsNullOrEmpty( absoluteFilePath ) && File.Exists( absoluteFilePath ))
					{
						m_FileWatcher = new FileWatcher( absoluteFilePath );
						m_FileWatcher.FileChanged += OnFileChanged;
					}
				}
			}
		}

		private void DisposeFileWatcher()
		{
			if (m_FileWatcher != null)
			{
				// Unsubscribing before Dispose stops the watcher from reaching OnFileChanged after
				// it is released.
				m_FileWatcher.FileChanged -= OnFileChanged;
				m_FileWatcher.Dispose();
				m_FileWatcher = null;
			}
		}

		/// <summary>
		/// Load pdf file
		/// </summary>
		/// <param name="filePathAndQuery">filePathAndQuery filePath and query</param>
		private void LoadFile( String filePathAndQuery )
		{
			try
			{
				// Captures the temp copy currently shown before navigating away, so it can be
				// queued for deletion once the new page is loaded.
				var oldFilePath = m_WebBrowser.Url != null ? m_WebBrowser.Url.LocalPath : String.Empty;
				var absoluteFilePath = AbsoluteFilePath( filePathAndQuery );
				int queryIndex = absoluteFilePath.IndexOf( '#' );
				String filePath = absoluteFilePath;
				String query = String.Empty;
				// Splits "C:\x.pdf#page=2" into filePath "C:\x.pdf" and query "#page=2"; only
				// filePath is checked and copied, and the query is appended to the temp copy's
				// path.
				if (queryIndex >= 0)
				{
					filePath = absoluteFilePath.Substring( 0, queryIndex );
					query = absoluteFilePath.Substring( queryIndex );
				}

				// check if this file exists
				if (String.IsNullOrEmpty( filePath ) || !File.Exists( filePath ))
				{
					// file not found
					m_WebBrowser.DocumentText = String.Format( Resources.PdfViewerFileNotFoundFormat, filePath );
				}
				else
				{
					// copy source file to a temp file, and use this temp file to display
					var workingFilePath = GetWorkingFilePath();
					// A fresh name from GetWorkingFilePath is used for every load, so the copy
					// shown before is never overwritten while it is displayed.
					File.Copy( filePath, workingFilePath, true );
					m_WebBrowser.Navigate( workingFilePath + query );
				}
				m_WebBrowser.Refresh();
				// When nothing was shown before, oldFilePath is empty and nothing is queued.
				if (!String.IsNullOrEmpty( oldFilePath ))
				{
					// delete unused temp pdf file
					m_FileCleaner.Clean( oldFilePath );
				}
			}
			catch (Exception ex)
			{
				// Any failure in resolving, copying or navigating is shown as a message in the
				// browser instead of escaping to the caller, such as the FilePath setter.
				m_WebBrowser.DocumentText = String.Format( Resources.PdfViewerFailFormat, ex.Message );
			}
		}

		private static String GetWorkingFilePath()
		{
			String filePath;
			do
			{
				// Retries with new GUIDs until the name is unused in the temp directory.
				filePath = Path.Combine( Path.GetTempPath(), Guid.NewGuid().ToString( "N" ) + ".pdf" );
			} while (File.Exists( filePath ));
			return filePath;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				DisposeFileWatcher();
				// Deletes the copy on screen directly, because FileCleaner only holds copies that
				// were replaced; any error here is ignored.
				if (m_WebBrowser.Url != null)
				{
					try
					{
						// delete the temp pdf file currently displayed
						var workingFilePath = m_WebBrowser.Url.LocalPath;
						if (!String.IsNullOrEmpty( workingFilePath ) && File.Exists( workingFilePath ))
						{
							// Navigating to an empty address first moves the browser off the temp
							// copy before File.Delete runs.
							m_WebBrowser.Navigate( String.Empty );
							m_WebBrowser.Refresh();
							File.Delete( workingFilePath );
						}
					}
					catch
					{ }
				}
				if (components != null)
				{
					components.Dispose();
				}
				// Stops the cleanup timer; paths still queued at this point are not deleted by
				// this class.
				m_FileCleaner.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager( typeof( CustomPdfViewer ) );
			this.m_WebBrowser = new WebBrowser();
			this.SuspendLayout();
			// 
			// m_WebBrowser
			// 
			resources.ApplyResources( this.m_WebBrowser, "m_WebBrowser" );
			this.m_WebBrowser.MinimumSize = new Size( 20, 20 );
			this.m_WebBrowser.Name = "m_WebBrowser";
			// 
			// CustomPdfViewer
			// 
			resources.ApplyResources( this, "$this" );
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add( this.m_WebBrowser );
			this.Name = "CustomPdfViewer";
			this.ResumeLayout( false );
		}

		#endregion // Private and Protected Methods

		#region IControlCmSerializable

		/// <summary>
		/// Gets the serialization id.
		/// </summary>
		public String SerializationId
		{
			// A fixed identifier, independent of the control's Name.
			get { return ("CustomPdfViewer"); }
		}

		/// <summary>
		/// Gets or sets the designer host.
		/// </summary>
		public IDesignerHost DesignerHost
		{
			get { return (m_DesignerHost.Host); }
			set
			{
				m_DesignerHost.Host = value;

				// Passes the host on to every serializable child control, each of which must also
				// implement IHostableControl for the cast.
				foreach (IControlCmSerializable control in this.SerializableControls)
				{
					((IHostableControl)control).DesignerHost = value;
				}
			}
		}

		/// <summary>
		/// Reads the object data from a serialization source.
		/// </summary>
		public void ReadFrom( ICmSerializationSource source )
		{
			ControlSerializationHelper.ReadStandardControlProperties( this, source );
		}

		/// <summary>
		/// Writes the object data to a serialization target.
		/// </summary>
		public void WriteTo( ICmSerializationTarget target )
		{
			ControlSerializationHelper.WriteStandardControlProperties( this, target );
		}

		/// <summary>
		/// Gets or sets the extension data.
		/// </summary>
		public CmExtensionDataObject ExtensionData { get; set; }

		#endregion

		#region Implementation

		/// <summary>
		/// Serialized under the member name "Controls"; child types the serializer does not know
		/// are stored as UnknownControl.
		/// </summary>
		[CmDataMember( MemberName = "Controls", SerializeUnknownTypeAs = typeof( UnknownControl ) )]
		private List<IControlCmSerializable> SerializableControls
		{
			get { return (ControlSerializationHelper.GetSerializableControls( this )); }
			set { ControlSerializationHelper.SetSerializableControls( this, value, m_DesignerHost.Host ); }
		}

		#endregion // Implementation

		#region IPropertyFilter Members

		/// <summary>
		/// Gets the property filter.
		/// </summary>
		public object PropertyFilter
		{
			get { return (m_PropertyFilter); }
		}

		#endregion

		/// <summary>
		/// Initializes a new instance of the CustomPdfViewer class
		/// </summary>
		public CustomPdfViewer()
		{
			// InitializeComponent must run first so that m_WebBrowser exists before any load.
			InitializeComponent();
			m_PropertyFilter = new CustomPropertyFilter( this );
			m_DesignerHost = new DesignerHostWrapper( this );
		}

		#region Nested Class

		/// <summary>
		/// The getters read straight from the viewer, while the setters go through the descriptor
		/// found in PropertyCollection and do nothing when no descriptor with that name is found.
		/// </summary>
		private class CustomPropertyFilter : ControlPropertyFilter
		{
			private CustomPdfViewer PdfViewer
			{
				get; set;
			}

			public CustomPropertyFilter( CustomPdfViewer owner )
				: base( owner )
			{
				PdfViewer = owner;
			}

			[GlobalizedProperty(
				DisplayNameId = "PdfViewerFilePathDisplayName",
				DescriptionId = "PdfViewerFilePathDescription",
				CategoryId = "BehaviorCategory" )]
			[CmDataMember]
			public String FilePath
			{
				get { return (PdfViewer.FilePath); }
				set
				{
					PropertyDescriptor property = PropertyCollection.Find( "FilePath", false );
					if (property != null)
					{
						property.SetValue( Control, value );
					}
				}
			}

			[GlobalizedProperty(
				DisplayNameId = "PdfViewerAutoRefreshDisplayName",
				DescriptionId = "PdfViewerAutoRefreshDescription",
				CategoryId = "BehaviorCategory" )]
			[CmDataMember]
			public bool AutoRefresh
			{
				get { return (PdfViewer.AutoRefresh); }
				set
				{
					PropertyDescriptor property = PropertyCollection.Find( "AutoRefresh", false );
					if (property != null)
					{
						property.SetValue( Control, value );
					}
				}
			}
		}

		private class FileCleaner : IDisposable
		{
			private readonly ConcurrentQueue<String> m_FileQueue = new ConcurrentQueue<String>();
			private readonly Object m_Lock = new Object();
			private Timer m_CleanUpTimer;

			/// <summary>
			/// Null or empty paths are ignored; every accepted path restarts the timer if it is
			/// stopped.
			/// </summary>
			public void Clean( String filePath )
			{
				if (!String.IsNullOrEmpty( filePath ))
				{
					m_FileQueue.Enqueue( filePath );
					StartCleaningUp();
				}
			}

			private void StartCleaningUp()
			{
				// The lock keeps timer creation here and teardown in StopCleaningUp from
				// interleaving, since Elapsed runs on a thread-pool thread.
				lock (m_Lock)
				{
					if (m_CleanUpTimer == null)
					{
						// 5000 ms interval; after the first tick the handler drains the queue and
						// disposes the timer, so a later Clean builds a new one.
						m_CleanUpTimer = new Timer( 5000 );
						m_CleanUpTimer.Elapsed += OnCleanUp;
					}
					if (!m_CleanUpTimer.Enabled) m_CleanUpTimer.Start();
				}
			}

			private void StopCleaningUp()
			{
				lock (m_Lock)
				{
					if (m_CleanUpTimer != null)
					{
						m_CleanUpTimer.Stop();
						m_CleanUpTimer.Elapsed -= OnCleanUp;
						m_CleanUpTimer.Dispose();
						m_CleanUpTimer = null;
					}
				}
			}

			private void OnCleanUp( Object sender, ElapsedEventArgs e )
			{
				String filePath;
				while (m_FileQueue.TryDequeue( out filePath )) DeleteFile( filePath );
				StopCleaningUp();
			}

			/// <summary>
			/// A delete that throws, for instance because the file is still in use, falls back to
			/// DeleteFileOnReboot.
			/// </summary>
			private void DeleteFile( String filePath )
			{
				try
				{
					if (File.Exists( filePath ))
					{
						File.Delete( filePath );
					}
				}
				catch
				{
					DeleteFileOnReboot( filePath );
				}
			}

			private void DeleteFileOnReboot( String filePath )
			{
				try
				{
					if (File.Exists( filePath ))
					{
						// A null new name combined with DelayUntilReboot registers the file for
						// deletion at the next restart; the returned bool is ignored.
						MoveFileEx( filePath, null, MoveFileFlags.DelayUntilReboot );
					}
				}
				catch
				{ }
			}

			[DllImport( "kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode )]
			private static extern bool MoveFileEx(
				string lpExistingFileName, string lpNewFileName, MoveFileFlags dwFlags );

			/// <summary>
			/// Mirrors the Win32 MoveFileEx flag values; only DelayUntilReboot is used here.
			/// </summary>
			[Flags]
			private enum MoveFileFlags
			{
				None = 0,
				ReplaceExisting = 1,
				CopyAllowed = 2,
				DelayUntilReboot = 4,
				WriteThrough = 8,
				CreateHardlink = 16,
				FailIfNotTrackable = 32,
			}

			/// <summary>
			/// Stopping the timer is the only cleanup; queued paths are left in place.
			/// </summary>
			public void Dispose()
			{
				StopCleaningUp();
			}
		}

		#endregion
	}
}
