using System;
using System.Drawing;
using System.Xml;

namespace Obvivia.Interfaces.OrderProvider
{
	/// <summary>
	/// Specifies a structure for describing the geometry and details of a PageSegment.  This is an internal,
	/// unscaled value of the true physical dimensions of a page.
	/// </summary>
	public class PageSegment : ICloneable
	{
		/// <summary>
		/// Display name for the column
		/// </summary>
		protected string sName;

		/// <summary>
		/// Physical size of page at full intended output resolution
		/// </summary>
		protected RectangleF rcSegment;

		/// <summary>
		/// View rotation in degrees
		/// </summary>
		protected int nRotation;

		/// <summary>
		/// Constructor (empty)
		/// </summary>
		public PageSegment()
			: this(string.Empty, RectangleF.Empty)
		{
		}

		/// <summary>
		/// Constructor initializing fields
		/// </summary>
		/// <param name="Name">Column display name</param>
		/// <param name="SegmentRectangle">Column dimensions</param>
		public PageSegment(string Name, RectangleF SegmentRectangle)
			: this(Name, SegmentRectangle, 0)
		{
		}

		/// <summary>
		/// Constructor initializing fields
		/// </summary>
		/// <param name="Name">Column display name</param>
		/// <param name="SegmentRectangle">Column dimensions</param>
		/// <param name="ViewRotation">Rotation, in degrees, of the segment</param>
		public PageSegment(string Name, RectangleF SegmentRectangle, int ViewRotation)
		{
			this.sName = Name;
			this.rcSegment = SegmentRectangle;
			this.nRotation = ViewRotation;
		}

		/// <summary>
		/// Accessor for column display name
		/// </summary>
		public string Name
		{
			get { return this.sName; }
			set { this.sName = value; }
		}

		/// <summary>
		/// Accessor for the segment geometry
		/// </summary>
		public RectangleF SegmentRectangle
		{
			get { return rcSegment; }
			set { rcSegment = value; }
		}

		/// <summary>
		/// Accessor for the segment rotation in degrees
		/// </summary>
		public int ViewRotation
		{
			get { return this.nRotation; }
			set
			{
				// Only multiples of 90 are accepted, including negatives and values above 360. The
				// constructor and LoadFromXml bypass this check.
				if(value % 90 != 0)
					throw new Exception("View rotation must be an even multiple of 90 degrees");
				nRotation = value;
			}
		}

		/// <summary>
		/// Loads the Segment definition from an XML element
		/// </summary>
		/// <param name="xmlThis">XmlElement to load from</param>
		public void LoadFromXml(XmlElement xmlThis)
		{
			this.LoadFromXml(xmlThis, false);
		}

		/// <summary>
		/// Loads the Segment definition from an XML element
		/// </summary>
		/// <param name="xmlThis">XmlElement to load from</param>
		/// <param name="ConvertToMetric">True to convert from inch-based dimensions to metric, false to skip</param>
		public void LoadFromXml(XmlElement xmlThis, bool ConvertToMetric)
		{
			this.sName = XmlSupport.ReadText(xmlThis, "Name");
			this.nRotation = XmlSupport.ReadText (xmlThis, "ViewRotation", 0);

			XmlNode resultNode = xmlThis.SelectSingleNode ("Rectangle");
			// Without a Rectangle element, the current rectangle is kept; a new segment keeps
			// RectangleF.Empty.
			if (resultNode is XmlElement)
			{
				this.rcSegment = XmlSupport.ReadText ((XmlElement)resultNode, RectangleF.Empty);
			}

			if (ConvertToMetric)
			{
				// The whole rectangle, position and size, is converted to millimetres.
				this.rcSegment = MathSupport.ToMillimeters (this.rcSegment);
			}
		}

		/// <summary>
		/// Persists this object to an XML element
		/// </summary>
		/// <param name="xmlThis">XmlElement to write to</param>
		public void SaveToXml(XmlElement xmlThis)
		{
			this.SaveToXml (xmlThis, false);
		}

		/// <summary>
		/// Persists this object to an XML element
		/// </summary>
		/// <param name="xmlThis">XmlElement to write to</param>
		/// <param name="UseEnglishUnits">Indicates whether or not to write persistent storage as english units</param>
		public void SaveToXml(XmlElement xmlThis, bool UseEnglishUnits)
		{
			XmlSupport.WriteText(xmlThis, "Name", this.sName);
			XmlSupport.WriteText (xmlThis, "ViewRotation", this.nRotation.ToString());

			XmlElement xmlThisRect = xmlThis.OwnerDocument.CreateElement("Rectangle");
			if (UseEnglishUnits)
			{
				// Inch output is rounded by ProjectSpec.EnglishSaveRounding, matching
				// PageDimensions.SaveToXml.
				XmlSupport.WriteText(xmlThisRect, MathSupport.ToInches(rcSegment, ProjectSpec.EnglishSaveRounding));
			}
			else
			{
				XmlSupport.WriteText(xmlThisRect, rcSegment);
			}
			xmlThis.AppendChild (xmlThisRect);
		}

		/// <summary>
		/// Clone the object into a deep clone
		/// </summary>
		/// <returns>Deep clone</returns>
		public object Clone()
		{
			// All fields are value types or immutable strings, so this copy is fully independent.
			return new PageSegment (this.sName, this.rcSegment, this.nRotation);
		}
	}
}
