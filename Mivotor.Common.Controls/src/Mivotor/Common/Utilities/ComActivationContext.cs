using System;
using System.IO;
using System.Reflection;

namespace Mivotor.Common.Utilities
{
	/// <summary>
	/// An activation context built from a side-by-side manifest file, under which COM classes named
	/// in that manifest are created.
	/// </summary>
	/// <remarks>
	/// This host has no side-by-side activation: activating and deactivating the context do
	/// nothing, and COM classes are found as registered.
	/// </remarks>
	public sealed class ComActivationContext
	{
		/// <summary>
		/// One activation of a context, returned by <see cref="Activate"/> and handed back to <see cref="Deactivate"/>.
		/// </summary>
		public sealed class Activation
		{
		}

		/// <summary>
		/// Creates the context described by the manifest at <paramref name="manifestPath"/>; with no
		/// side-by-side activation on this host, the manifest is not read.
		/// </summary>
		public ComActivationContext(string manifestPath)
		{
		}

		/// <summary>
		/// Whether the application's own manifest (the file "&lt;program&gt;.manifest" beside the
		/// program) names the COM class <paramref name="clsid"/>.
		/// </summary>
		public static bool IsReferencedInApplicationManifest(Guid clsid)
		{
			Assembly program = Assembly.GetEntryAssembly();
			if (program == null)
				return false;

			string manifest = program.Location + ".manifest";
			if (!File.Exists(manifest))
				return false;

			return File.ReadAllText(manifest).IndexOf(clsid.ToString("B"), StringComparison.OrdinalIgnoreCase) >= 0;
		}

		/// <summary>
		/// Makes this context the active one until the returned activation is deactivated; with no
		/// side-by-side activation on this host, nothing is activated.
		/// </summary>
		public Activation Activate()
		{
			return new Activation();
		}

		/// <summary>
		/// Ends <paramref name="activation"/>; with no side-by-side activation on this host, there is nothing to end.
		/// </summary>
		public void Deactivate(Activation activation)
		{
		}
	}
}
