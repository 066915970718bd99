using System;
using System.Collections.Generic;
using System.Reflection;

namespace Mivotor.Common.Serialization.Implementation
{
	/// <summary>
	/// What a reader or writer and all its sub-sources or sub-targets share: the conditions and the known types.
	/// </summary>
	internal sealed class CmSerializationContext
	{
		private readonly CmSerializationConditions m_Conditions = new CmSerializationConditions();
		private readonly Dictionary<string, Type> m_KnownTypes = new Dictionary<string, Type>();
		private readonly HashSet<Type> m_AddedTypes = new HashSet<Type>();

		/// <summary>
		/// Gets the conditions.
		/// </summary>
		public CmSerializationConditions Conditions
		{
			get { return m_Conditions; }
		}

		/// <summary>
		/// Adds a type, and the types its contract's KnownTypes method returns, to the known types.
		/// </summary>
		public void AddKnownType( Type type )
		{
			if (type == null || !m_AddedTypes.Add( type ))
			{
				return;
			}
			m_KnownTypes[type.FullName ?? type.Name] = type;
			CmDataContractAttribute contract = CmObjectSerializer.GetContract( type );
			if (contract == null)
			{
				return;
			}
			if (!string.IsNullOrEmpty( contract.ContractName ))
			{
				m_KnownTypes[contract.ContractName] = type;
			}
			if (string.IsNullOrEmpty( contract.KnownTypes ))
			{
				return;
			}
			// The method is looked up by name on the type and its bases, public or not.
			for (Type declaring = type; declaring != null; declaring = declaring.BaseType)
			{
				MethodInfo method = declaring.GetMethod( contract.KnownTypes,
					BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
					null, Type.EmptyTypes, null );
				if (method != null)
				{
					IEnumerable<Type> knownTypes = method.Invoke( null, null ) as IEnumerable<Type>;
					if (knownTypes != null)
					{
						foreach (Type knownType in knownTypes)
						{
							AddKnownType( knownType );
						}
					}
					return;
				}
			}
		}

		/// <summary>
		/// Finds a written type name among the known types, then among the loaded assemblies; null when not found.
		/// </summary>
		public Type ResolveType( string name )
		{
			Type type;
			if (m_KnownTypes.TryGetValue( name, out type ))
			{
				return type;
			}
			type = Type.GetType( name, false );
			if (type == null)
			{
				foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
				{
					type = assembly.GetType( name, false );
					if (type != null)
					{
						break;
					}
				}
			}
			return type;
		}
	}
}
