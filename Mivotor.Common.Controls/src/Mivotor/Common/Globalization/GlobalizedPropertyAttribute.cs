using System;

namespace Mivotor.Common.Globalization
{
	/// <summary>
	/// Gives the resource ids of a property's display name, description and category, read from the
	/// resources that the class's <see cref="GlobalizedTypeAttribute"/> names.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, Inherited = true)]
	public class GlobalizedPropertyAttribute : Attribute
	{
		/// <summary>
		/// The resource id of the display name.
		/// </summary>
		public string DisplayNameId { get; set; }

		/// <summary>
		/// The resource id of the description.
		/// </summary>
		public string DescriptionId { get; set; }

		/// <summary>
		/// The resource id of the category.
		/// </summary>
		public string CategoryId { get; set; }
	}
}
