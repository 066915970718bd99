using System;

namespace Mivotor.Common.Serialization
{
	/// <summary>
	/// Marks a field or property, public or private, of a <see cref="CmDataContractAttribute"/> class as serialized.
	/// </summary>
	[AttributeUsage( AttributeTargets.Field | AttributeTargets.Property, Inherited = true, AllowMultiple = false )]
	public sealed class CmDataMemberAttribute : Attribute
	{
		/// <summary>
		/// Gets or sets the element name of the member; the member's own name when not set.
		/// </summary>
		public string MemberName { get; set; }

		/// <summary>
		/// Gets or sets the name of a condition; the member is handled only when the target or source defines it.
		/// </summary>
		public string Condition { get; set; }

		/// <summary>
		/// Gets or sets whether a read fails when the member is absent. False by default.
		/// </summary>
		public bool IsRequired { get; set; }

		/// <summary>
		/// Gets or sets the element type of a list member.
		/// </summary>
		public Type KnownType { get; set; }

		/// <summary>
		/// Gets or sets the concrete type created when the member is read.
		/// </summary>
		public Type SerializationType { get; set; }

		/// <summary>
		/// Gets or sets the type created for an entry whose written type cannot be found; it keeps the entry's data.
		/// </summary>
		public Type SerializeUnknownTypeAs { get; set; }
	}
}
