// Stand-in for System.DirectoryServices.ActiveDirectory, written from this library's calls.
// This machine belongs to no Active Directory domain or forest, so the look-ups answer as they
// do on such a machine: the domain or forest is not found.

using System.Collections;

namespace System.DirectoryServices.ActiveDirectory
{
	/// <summary>
	/// An Active Directory domain.
	/// </summary>
	public class Domain
	{
		private Domain()
		{
		}

		/// <summary>
		/// The domain's DNS name.
		/// </summary>
		public string Name
		{
			get { return String.Empty; }
		}

		/// <summary>
		/// The domain this computer belongs to; throws, since it belongs to none.
		/// </summary>
		public static Domain GetComputerDomain()
		{
			throw new ActiveDirectoryObjectNotFoundException("This computer is not joined to a domain.");
		}

		/// <summary>
		/// Binds to the domain's directory entry.
		/// </summary>
		public void GetDirectoryEntry()
		{
			throw new ActiveDirectoryObjectNotFoundException("The domain cannot be reached.");
		}
	}

	/// <summary>
	/// The domains of a forest.
	/// </summary>
	public class DomainCollection : ReadOnlyCollectionBase
	{
	}

	/// <summary>
	/// An Active Directory forest.
	/// </summary>
	public class Forest
	{
		private Forest()
		{
		}

		/// <summary>
		/// The forest's domains.
		/// </summary>
		public DomainCollection Domains
		{
			get { return new DomainCollection(); }
		}

		/// <summary>
		/// The forest of the current user's domain; throws, since there is none.
		/// </summary>
		public static Forest GetCurrentForest()
		{
			throw new ActiveDirectoryObjectNotFoundException("The current context is not associated with a forest.");
		}
	}

	/// <summary>
	/// An object of the directory was not found.
	/// </summary>
	public class ActiveDirectoryObjectNotFoundException : Exception
	{
		/// <summary>
		/// Creates the exception with its message.
		/// </summary>
		public ActiveDirectoryObjectNotFoundException(string message) : base(message)
		{
		}
	}

	/// <summary>
	/// A directory operation failed.
	/// </summary>
	public class ActiveDirectoryOperationException : Exception
	{
	}

	/// <summary>
	/// The directory server did not answer.
	/// </summary>
	public class ActiveDirectoryServerDownException : Exception
	{
	}
}
