using System;
using System.Drawing.Drawing2D;
using System.Xml;

namespace Obvivia.Interfaces.OrderProvider.SVG
{
	/// <summary>
	/// Provides a GraphicsPath originally designed for use with a cutout using svg path data.
	/// </summary>
	public class SVGPathProvider : GraphicsPathProvider, ICloneable
	{
		#region Members

		/// <summary>
		/// The list of SVG subpaths that make up the path.
		/// </summary>
		private SVGPath svg;

		#endregion Members

		#region Constructor

		/// <summary>
		/// Create a <code>SVGPathProvider</code>
		/// </summary>
		public SVGPathProvider()
		{
		}

		#endregion

		#region Methods

		/// <summary>
		/// Loads the SVG path provider from XML
		/// </summary>
		/// <param name="xmlSVGPath">The node with the path data.</param>
		public void LoadFromXml (XmlElement xmlSVGPath)
		{
			// A fresh path replaces the previous one, so loading twice never merges data.
			svg = new SVGPath();
			svg.LoadFromXml(xmlSVGPath);
		}

		/// <summary>
		/// Saves the SVG path provider to XML
		/// </summary>
		/// <param name="xmlRoot">The root node.</param>
		public void SaveToXml(XmlElement xmlRoot)
		{
			// svg is set only by LoadFromXml or Clone, so saving before either fails.
			svg.SaveToXml(xmlRoot);
		}
	
		/// <summary>
		/// Creates the path for the cutout.
		/// </summary>
		/// <returns>The cutout path.</returns>
		public override GraphicsPath CreatePath()
		{
			// Builds a new path on each call from the stored subpaths.
			return svg.CreatePath ();
		}

		#endregion Methods

		#region ICloneable Members

		public virtual object Clone()
		{
			SVGPathProvider clone = new SVGPathProvider();

			// The clone gets its own copy of the path data so edits to one do not affect the
			// other.
			clone.svg = (SVGPath) svg.Clone();

			return clone;
		}

		#endregion ICloneable Members
	}
}
