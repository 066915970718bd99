/*
 * Activates a COM activation context for the FormulaOne control for the lifetime of each instance,
 * meant for use in a using block. The context is built once per process from a manifest next to
 * this assembly. It is built only if the application manifest does not already reference the
 * control's CLSID. The static fields cache that result. Dispose deactivates the activation made by
 * the constructor.
 */
using System;
using System.IO;
using Mivotor.Common.Utilities;
using Mivotor.Common.Controls.Properties;

namespace Mivotor.Common.Controls.SpreadsheetControl
{
	/// <summary>
	/// Manages a side-by-side activation context to ensure the correct version of the FormulaOne COM Control
	/// is used when the control is not referenced in the application manifest.
	/// </summary>
	public sealed class FormulaOneSideBySideActivationContextScope : IDisposable
	{
		#region Static Calls
		public const string DynamicActivationContextManifestName = "Formula1SideBySideActivationContext.manifest";

		private static ComActivationContext s_ActivationContext;
		private static bool s_IsActivationContextInitialized;
		private static bool s_IsError; // don't retry once initializing the context has failed

		private ComActivationContext.Activation m_Activation;

		private static ComActivationContext GetActivationContext()
		{
			// After a failed initialization, every later call throws InvalidOperationException
			// without trying again.
			if (s_IsError)
				throw (new InvalidOperationException());

			try
			{
				if (!s_IsActivationContextInitialized)
				{
					// When the application manifest already lists the control, s_ActivationContext
					// stays null and no instance activates anything.
					bool useSideBySideActivationContext = !IsFormulaOneReferencedInApplicationManifest();

					if (useSideBySideActivationContext)
					{
						string manifestPath = GetDynamicActivationContextManifestPath();
						s_ActivationContext = new ComActivationContext(manifestPath);
					}

					// This flag is set even when the context stays null, so the manifest check
					// runs only once.
					s_IsActivationContextInitialized = true;
				}

				return s_ActivationContext;
			}
			catch
			{
				s_IsError = true;
				throw;
			}
		}

		private static bool IsFormulaOneReferencedInApplicationManifest()
		{
			var clsid = new Guid("{B96F4D00-7A8E-4B55-AE22-1DAD515991D3}");
			return ComActivationContext.IsReferencedInApplicationManifest(clsid);
		}

		private static string GetDynamicActivationContextManifestPath()
		{
			// CodeBase is a URI; LocalPath turns it into a file path, and its directory is where
			// the manifest must sit.
			Uri uri = new Uri(typeof(FormulaOneSideBySideActivationContextScope).Assembly.CodeBase);
			string dir = Path.GetDirectoryName(uri.LocalPath);
			if (string.IsNullOrEmpty(dir))
				throw (new InvalidOperationException(Resources.InvalidCodeBaseDir));

			string activationContextPath = Path.Combine(dir, DynamicActivationContextManifestName);
			return activationContextPath;
		}
		#endregion
		#region Instance
		public FormulaOneSideBySideActivationContextScope()
		{
			var ctx = GetActivationContext();
			// With a null context, m_Activation stays null, which makes Dispose a no-op.
			if (ctx != null)
				m_Activation = ctx.Activate();
		}

		public void Dispose()
		{
			if (m_Activation != null)
			{
				// A non-null m_Activation means the cached context was non-null at construction,
				// so the same context is returned here.
				var ctx = GetActivationContext();
				ctx.Deactivate(m_Activation);
				// Clearing the activation makes a second Dispose call do nothing.
				m_Activation = null;
			}
		}
		#endregion
	}
}
