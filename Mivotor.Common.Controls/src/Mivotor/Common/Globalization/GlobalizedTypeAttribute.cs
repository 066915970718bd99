using System;

namespace Mivotor.Common.Globalization
{
	/// <summary>
	/// Names the resources that hold the localized texts of a class and of its globalized properties.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = true)]
	public class GlobalizedTypeAttribute : Attribute
	{
		/// <summary>
		/// The base name of the resources, for example "Mivotor.Common.Controls.Properties.Resources".
		/// They are looked up in the assembly of the class.
		/// </summary>
		public string BaseName { get; set; }

		/// <summary>
		/// The id of the class's display name in those resources, if it has one.
		/// </summary>
		public string DisplayNameId { get; set; }
	}
}
