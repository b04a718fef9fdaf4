/*
 * Groups an order name, a project spec and an ordered list of OrderSection objects. Sections
 * returns a copy of that list as an array. InternalCopy lets derived types duplicate another
 * wrapper by cloning the project spec and each section, so the copy shares no section objects with
 * the source.
 */
using System;
using System.Collections.Generic;

namespace Obvivia.Interfaces.OrderProvider
{
public class OrderWrapper
{
	protected	ProjectSpec						specProject;
	protected	string							sOrderName = string.Empty;
	protected	List < OrderSection >			lstSections = new List < OrderSection >();

	public OrderWrapper()
	{
	}
	
	public OrderWrapper( string OrderName, ProjectSpec TargetSpec )
	{
		sOrderName = OrderName;
		specProject = TargetSpec;
	}
	
	public void AddSection( OrderSection Section )
	{
		lstSections.Add( Section );
	}
	
	public string OrderName
	{
		get
		{
			return sOrderName;
		}
		set
		{
			sOrderName = value;
		}
	}
	
	public ProjectSpec ProjectSpec
	{
		get
		{
			return specProject;
		}
	}
	
	public OrderSection[] Sections
	{
		get
		{ 
			return lstSections.ToArray();
		}
	}
	
	public OrderSection FindSectionByName( string TargetName )
	{
		try
		{
			foreach ( OrderSection s in lstSections )
			{
				// Ordinal, case-sensitive comparison; when names repeat, the earliest added
				// section wins, and no match gives null.
				if ( s.Name == TargetName )
					return s;
			}

			return null;
		}
		catch ( Exception ex )
		{
			ErrorService.Show( ex );
			return null;
		}
	}
	
	protected void InternalCopy( OrderWrapper Source )
	{
		sOrderName = Source.sOrderName;
		
		specProject = ( ProjectSpec ) Source.specProject.Clone();
		
		// Copy sections
		foreach ( OrderSection s in Source.Sections )
			AddSection( ( OrderSection ) s.Clone() );
	}
}
}
