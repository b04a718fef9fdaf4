/*
 * Finds and creates ProductProvider plug-ins from a directory tree. GetProviders checks each
 * immediate subdirectory for a DLL named after it. LoadAssembly picks the first exported concrete
 * ProductProvider type, and CreateProvider builds it through the public parameterless constructor
 * that GetConstructor finds, then calls Initialize. A failure inside LoadAssembly or
 * CreateProvider is logged and skips only that plug-in. An exception while enumerating directories
 * ends the scan, and the providers found so far are returned.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Reflection;

namespace Obvivia.Interfaces.OrderProvider
{
	public class ExternalProviders
	{
		public static ProductProvider[] GetProviders( string TargetDirectory, string DataDirectory )
		{
			List < ProductProvider >		lstProviders = new List < ProductProvider >();
			
			try
			{
				if ( Directory.Exists( TargetDirectory ) )
				{
					string			sDllFile;
					Type			t;
					ProductProvider	pp;
					
					foreach ( string sDirectory in Directory.GetDirectories( TargetDirectory ) )
					{
						// For a subdirectory "Shipping" the candidate is "Shipping\Shipping.dll".
						// Folders without that file are skipped, and deeper folders are never
						// searched.
						sDllFile = Path.GetFileName( sDirectory ) + ".dll";
						sDllFile = Path.Combine( sDirectory, sDllFile );
						if ( File.Exists( sDllFile ) )
						{
							t = LoadAssembly( sDllFile );
							if ( t != null )
							{
								pp = CreateProvider( t, DataDirectory );
								if ( pp != null )
									lstProviders.Add( pp );
							}
						}
					}
				}
			}
			catch ( Exception ex )
			{
				ErrorService.Log( ex );
			}
			return lstProviders.ToArray();
		}
		
		private static Type LoadAssembly( string Filename )
		{
			Assembly	assem = null;
			
			try
			{
				assem = Assembly.LoadFile( Filename );
				Type	tBase = typeof( ProductProvider );
				Type	tAssembly = null;
				
				// Takes the first exported type that ProductProvider is assignable from. Abstract
				// types are skipped, as they can never be created.
				foreach ( Type t in assem.GetExportedTypes() )
				{
					if ( tBase.IsAssignableFrom( t ) && !t.IsAbstract )
					{
						tAssembly = t;
						break;
					}
				}
				
				// Null when no exported type qualifies, and GetProviders then skips the folder
				// without logging.
				return tAssembly;
			}
			catch ( Exception ex )
			{
				ErrorService.Log( ex );
				return null;
			}
		}
		
		private static ProductProvider CreateProvider( Type t, string DataDirectory )
		{
			ProductProvider		pp;
			ConstructorInfo		ci;
			
			try
			{
				ci = GetConstructor( t );
				if ( ci == null )
				{
					ErrorService.Log( "Unable to create provider {0}: {1}",
						t.FullName, t.Assembly.CodeBase );
					return null;
				}
					
				pp = ( ProductProvider ) ci.Invoke( null );
				// If Initialize throws, the new provider is discarded, and both its type and the
				// exception are logged.
				pp.Initialize( DataDirectory );
				return pp;
			}
			catch ( Exception ex )
			{
				ErrorService.Log( "Unable to create provider {0}: {1}",
					t.FullName, t.Assembly.CodeBase );
				ErrorService.Log( ex );
				return null;
			}
		}
		
		public static ConstructorInfo GetConstructor( Type t )
		{
			ParameterInfo[]			a;

			foreach ( ConstructorInfo ci in t.GetConstructors() )
			{
				if ( ci.IsPublic )
				{
					a = ci.GetParameters();
					if ( a.Length == 0 )
						return ci;
				}
			}
			
			return null;
		}
	}
}
