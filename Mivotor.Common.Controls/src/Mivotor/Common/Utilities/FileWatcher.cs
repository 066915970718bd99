using System;
using System.IO;
using System.Threading;

namespace Mivotor.Common.Utilities
{
	/// <summary>
	/// Watches one file and raises <see cref="FileChanged"/> when it is written, created or renamed
	/// into place. The event is raised on the thread that created the watcher when that thread has
	/// a synchronization context (a UI thread has one), otherwise on a worker thread.
	/// </summary>
	public sealed class FileWatcher : IDisposable
	{
		private readonly string m_FilePath;
		private readonly SynchronizationContext m_Context;
		private FileSystemWatcher m_Watcher;

		/// <summary>
		/// Starts watching the file at <paramref name="absolutePath"/>.
		/// </summary>
		public FileWatcher(string absolutePath)
		{
			m_FilePath = absolutePath;
			m_Context = SynchronizationContext.Current;
			m_Watcher = new FileSystemWatcher(Path.GetDirectoryName(absolutePath), Path.GetFileName(absolutePath));
			m_Watcher.NotifyFilter = NotifyFilters.LastWrite | NotifyFilters.Size | NotifyFilters.FileName;
			m_Watcher.Changed += OnWatcherEvent;
			m_Watcher.Created += OnWatcherEvent;
			m_Watcher.Renamed += OnWatcherEvent;
			m_Watcher.EnableRaisingEvents = true;
		}

		/// <summary>
		/// Raised when the watched file changes; <see cref="FileSystemEventArgs.FullPath"/> is the file's path.
		/// </summary>
		public event FileSystemEventHandler FileChanged;

		/// <summary>
		/// The path of the watched file.
		/// </summary>
		public string FilePath
		{
			get { return m_FilePath; }
		}

		private void OnWatcherEvent(object sender, FileSystemEventArgs e)
		{
			var args = new FileSystemEventArgs(WatcherChangeTypes.Changed, Path.GetDirectoryName(m_FilePath), Path.GetFileName(m_FilePath));
			if (m_Context != null)
				m_Context.Post(state => Raise(args), null);
			else
				Raise(args);
		}

		private void Raise(FileSystemEventArgs args)
		{
			// A change that arrives after Dispose is dropped.
			FileSystemEventHandler handler = FileChanged;
			if (m_Watcher != null && handler != null)
				handler(this, args);
		}

		/// <summary>
		/// Stops watching.
		/// </summary>
		public void Dispose()
		{
			if (m_Watcher != null)
			{
				m_Watcher.EnableRaisingEvents = false;
				m_Watcher.Dispose();
				m_Watcher = null;
			}
		}
	}
}
