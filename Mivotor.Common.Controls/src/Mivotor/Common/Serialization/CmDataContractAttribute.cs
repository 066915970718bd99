using System;

namespace Mivotor.Common.Serialization
{
	/// <summary>
	/// Marks a class whose <see cref="CmDataMemberAttribute"/> fields and properties are written and read by the
	/// serialization framework.
	/// </summary>
	[AttributeUsage( AttributeTargets.Class | AttributeTargets.Struct, Inherited = true, AllowMultiple = false )]
	public sealed class CmDataContractAttribute : Attribute
	{
		/// <summary>
		/// Gets or sets the name under which the contract is known; the type name when not set.
		/// </summary>
		public string ContractName { get; set; }

		/// <summary>
		/// Gets or sets the name of a static method of the class that returns an <c>IEnumerable&lt;Type&gt;</c> of
		/// the types that may appear in its members.
		/// </summary>
		public string KnownTypes { get; set; }
	}
}
