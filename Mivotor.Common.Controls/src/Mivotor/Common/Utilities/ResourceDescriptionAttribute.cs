using System;
using System.ComponentModel;
using System.Reflection;

namespace Mivotor.Common.Utilities
{
	/// <summary>
	/// A description read from a string resource of a generated (usually internal) resource class.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	public class ResourceDescriptionAttribute : DescriptionAttribute
	{
		private const BindingFlags StaticMembers = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

		private readonly string m_ResourceName;
		private readonly Type m_ResourceType;

		/// <summary>
		/// Names the string resource <paramref name="resourceName"/> of the resource class <paramref name="resourceType"/>.
		/// </summary>
		public ResourceDescriptionAttribute(string resourceName, Type resourceType)
		{
			m_ResourceName = resourceName;
			m_ResourceType = resourceType;
		}

		/// <summary>
		/// The text of the resource in the current UI culture.
		/// </summary>
		public override string Description
		{
			get { return LookUp(); }
		}

		/// <summary>
		/// Reads the class's static string property of that name.
		/// </summary>
		private string LookUp()
		{
			PropertyInfo property = m_ResourceType.GetProperty(m_ResourceName, StaticMembers, null, typeof(string), Type.EmptyTypes, null);
			return (string)property.GetValue(null, null);
		}
	}
}
