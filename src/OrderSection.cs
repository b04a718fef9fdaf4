/*
 * Holds one named section of an order: its render settings, the file names added through AddFile,
 * and two page counts that callers set. Filenames returns a fresh array on each call, so editing
 * that array leaves the section unchanged. Clone builds an empty instance through the protected
 * constructor and fills it with InternalCopy.
 */
using System;
using System.Collections.Generic;

namespace Obvivia.Interfaces.OrderProvider
{
public class OrderSection : ICloneable
{
	// Protected data
	protected	string							sName;
	
	/// <summary>
	/// Gets the rendering settings for items in the section.
	/// </summary>
	protected	SectionRenderSpec				objRenderSpec;
	protected	int								nUserPageCount;
	protected	int								nTotalPageCount;
	protected	List < string >					lstFilenames = new List < string >();
	
	public OrderSection( string TargetName, SectionRenderSpec TargetRenderSpec )
	{
		sName = TargetName;
		objRenderSpec = TargetRenderSpec;
	}
	
	protected OrderSection()
	{
	}

	public void AddFile( string Filename )
	{
		lstFilenames.Add( Filename );
	}
	
	public string Name
	{
		get
		{
			return sName;
		}
		set
		{
			sName = value;
		}
	}
	
	public SectionRenderSpec RenderSpec 
	{
		get 
		{
			return objRenderSpec;
		}
	}
	
	public int UserPageCount
	{
		get
		{
			return nUserPageCount;
		}
		set
		{
			nUserPageCount = value;
		}
	}
	
	public int TotalPageCount
	{
		get
		{
			return nTotalPageCount;
		}
		set
		{
			nTotalPageCount = value;
		}
	}
	
	public string[] Filenames
	{
		get
		{
			return lstFilenames.ToArray();
		}
	}
	
	public Object Clone()
	{
		OrderSection	os = new OrderSection();
		
		// Important: Do a deep copy.
		os.InternalCopy( this );
		return os;
	}
	
	protected void InternalCopy( OrderSection Source )
	{
		sName = Source.sName;
		// Cloning keeps the copy's render settings apart from the source's. The source must have a
		// non-null render spec, or this line throws.
		objRenderSpec = ( SectionRenderSpec ) Source.objRenderSpec.Clone();

		foreach ( string s in Source.lstFilenames )
		    lstFilenames.Add( s );

		nUserPageCount = Source.nUserPageCount;
		nTotalPageCount = Source.nTotalPageCount;
	}
}


}
