using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Mivotor.Common.Controls
{
	/// <summary>
	/// The Windows API functions this library calls (gdi32, user32, kernel32, netapi32).
	/// </summary>
	internal static class NativeMethods
	{
		#region gdi32

		/// <summary>
		/// Creates a memory device context compatible with the given device.
		/// </summary>
		[DllImport("gdi32.dll")]
		internal static extern IntPtr CreateCompatibleDC(IntPtr hdc);

		/// <summary>
		/// Deletes a device context made by <see cref="CreateCompatibleDC"/>.
		/// </summary>
		[DllImport("gdi32.dll")]
		internal static extern bool DeleteDC(IntPtr hdc);

		/// <summary>
		/// Converts an enhanced metafile into Windows metafile bits. With no buffer it returns
		/// the size the bits need; otherwise the number of bytes written, or 0 on failure.
		/// </summary>
		[DllImport("gdi32.dll")]
		internal static extern uint GetWinMetaFileBits(IntPtr hemf, uint cbBuffer, [Out] byte[] lpbBuffer, int fnMapMode, IntPtr hdcRef);

		/// <summary>
		/// Creates a Windows metafile from its bits; the caller owns the returned handle.
		/// </summary>
		[DllImport("gdi32.dll")]
		internal static extern IntPtr SetMetaFileBitsEx(uint nSize, byte[] lpData);

		/// <summary>
		/// Deletes an enhanced metafile handle.
		/// </summary>
		[DllImport("gdi32.dll")]
		internal static extern bool DeleteEnhMetaFile(IntPtr hemf);

		#endregion

		#region user32

		/// <summary>
		/// Reads a value of a window, e.g. its style for index -16 (GWL_STYLE).
		/// </summary>
		[DllImport("user32.dll")]
		internal static extern int GetWindowLong(IntPtr hWnd, int nIndex);

		/// <summary>
		/// Sends a message to a window and returns its answer.
		/// </summary>
		[DllImport("user32.dll")]
		internal static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

		/// <summary>
		/// Stops drawing in the given window; a zero handle lets the locked window draw again.
		/// </summary>
		[DllImport("user32.dll")]
		internal static extern bool LockWindowUpdate(IntPtr hWndLock);

		#endregion

		#region kernel32

		/// <summary>
		/// Frees a global memory block; returns zero on success.
		/// </summary>
		[DllImport("kernel32.dll")]
		internal static extern IntPtr GlobalFree(IntPtr hMem);

		#endregion

		#region netapi32

		/// <summary>
		/// The kinds of computers <see cref="GetServerList"/> lists.
		/// </summary>
		[Flags]
		internal enum SV_101_TYPES : uint
		{
			/// <summary>A workstation.</summary>
			SV_TYPE_WORKSTATION = 0x00000001,
			/// <summary>A server.</summary>
			SV_TYPE_SERVER = 0x00000002,
		}

		/// <summary>
		/// One computer of the list (level 101 of NetServerEnum).
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		internal struct SERVER_INFO_101
		{
			/// <summary>The platform id.</summary>
			public int sv101_platform_id;
			/// <summary>The computer name.</summary>
			[MarshalAs(UnmanagedType.LPWStr)]
			public string sv101_name;
			/// <summary>The major version of the operating system.</summary>
			public int sv101_version_major;
			/// <summary>The minor version of the operating system.</summary>
			public int sv101_version_minor;
			/// <summary>The kinds of the computer.</summary>
			public SV_101_TYPES sv101_type;
			/// <summary>The comment of the computer.</summary>
			[MarshalAs(UnmanagedType.LPWStr)]
			public string sv101_comment;
		}

		private const int MAX_PREFERRED_LENGTH = -1;
		private const int NERR_Success = 0;
		private const int ERROR_MORE_DATA = 234;

		[DllImport("netapi32.dll", CharSet = CharSet.Unicode)]
		private static extern int NetServerEnum(string servername, int level, out IntPtr bufptr, int prefmaxlen,
			out int entriesread, out int totalentries, SV_101_TYPES servertype, string domain, IntPtr resumeHandle);

		[DllImport("netapi32.dll")]
		private static extern int NetApiBufferFree(IntPtr buffer);

		/// <summary>
		/// Lists the computers of the given kinds in a domain (the primary domain for a null or
		/// empty name). A failing query gives the entries it returned, usually none.
		/// </summary>
		internal static IEnumerable<SERVER_INFO_101> GetServerList(SV_101_TYPES serverType, string domain)
		{
			List<SERVER_INFO_101> servers = new List<SERVER_INFO_101>();
			IntPtr buffer = IntPtr.Zero;
			int entriesRead;
			int totalEntries;
			try
			{
				int result = NetServerEnum(null, 101, out buffer, MAX_PREFERRED_LENGTH, out entriesRead, out totalEntries,
					serverType, String.IsNullOrEmpty(domain) ? null : domain, IntPtr.Zero);
				if ((result == NERR_Success || result == ERROR_MORE_DATA) && buffer != IntPtr.Zero)
				{
					int size = Marshal.SizeOf(typeof(SERVER_INFO_101));
					for (int i = 0; i < entriesRead; i++)
					{
						servers.Add((SERVER_INFO_101)Marshal.PtrToStructure(new IntPtr(buffer.ToInt64() + i * size), typeof(SERVER_INFO_101)));
					}
				}
			}
			finally
			{
				if (buffer != IntPtr.Zero)
				{
					NetApiBufferFree(buffer);
				}
			}
			return servers;
		}

		#endregion
	}
}
