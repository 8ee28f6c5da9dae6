/*
 * Resolves serialized type names against the running assembly, whatever assembly name was
 * recorded. Returns null when either name is empty or the type is not found there.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;
using UnityEngine;

public sealed class VersionDeserializationBinder : SerializationBinder 
{
	public override System.Type BindToType( string assemblyName, string typeName )
	{
		if ( !string.IsNullOrEmpty( assemblyName ) && !string.IsNullOrEmpty( typeName ) ) 
		{
			System.Type typeToDeserialize = null;
			
			assemblyName = Assembly.GetExecutingAssembly().FullName;

			typeToDeserialize = System.Type.GetType( String.Format( "{0}, {1}", typeName, assemblyName ) );

			return typeToDeserialize;
		}
		
		return null;
	}
}
