using System;
using System.ComponentModel;
using System.Reflection;
using System.Resources;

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
		/// The name of the string resource.
		/// </summary>
		public string ResourceName
		{
			get { return m_ResourceName; }
		}

		/// <summary>
		/// The resource class that holds the string.
		/// </summary>
		public Type ResourceType
		{
			get { return m_ResourceType; }
		}

		/// <summary>
		/// The text of the resource in the current UI culture.
		/// </summary>
		public override string Description
		{
			get { return LookUp(); }
		}

		/// <summary>
		/// Reads the class's static string property of that name, or else asks its ResourceManager.
		/// </summary>
		private string LookUp()
		{
			PropertyInfo property = m_ResourceType.GetProperty(m_ResourceName, StaticMembers, null, typeof(string), Type.EmptyTypes, null);
			if (property != null)
				return (string)property.GetValue(null, null);

			PropertyInfo managerProperty = m_ResourceType.GetProperty("ResourceManager", StaticMembers);
			ResourceManager manager = (ResourceManager)managerProperty.GetValue(null, null);
			return manager.GetString(m_ResourceName);
		}
	}
}
