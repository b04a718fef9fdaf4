using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Text;
using System.Xml;

namespace Obvivia.Interfaces.OrderProvider {
	/// <summary>
	/// A cutout element that are the components of cutouts.
	/// </summary>
	public class CutoutElement : System.ICloneable {
		/// <summary>The distance from the view origin to the cutout's origin.</summary>
		protected float					nLeft;
		/// <summary>The distance from the view origin to the cutout's origin.</summary>
		protected float					nTop;
		/// <summary>The horizontal resolution (dpp) of the cutout data.</summary>
		protected float					nXResolution		= 72.0f;
		/// <summary>The vertical resolution (dpp) of the cutout data.</summary>
		protected float					nYResolution		= 72.0f;

		/// <summary>
		/// Constructs a default cutout element.
		/// </summary>
		protected CutoutElement() {
		}

		/// <summary>Constructs a cutout element with the specified origin and resolution.</summary>
		protected CutoutElement(float Left, float Top, float XResolution, float YResolution) {
			// Elements receive the owning cutout's origin and resolution at construction; later
			// changes to the cutout do not reach them.
			this.nLeft			= Left;
			this.nTop			= Top;
			this.nXResolution	= XResolution;
			this.nYResolution	= YResolution;
		}

		/// <summary>Loads the cutout from an xml element specified by the caller.</summary>
		/// <param name="xmlThis">The xml element to load from.</param>
		public virtual void LoadFromXml(XmlElement xmlThis) {
			this.LoadFromXml(xmlThis, false);
		}

		/// <summary>Loads the cutout from an xml element specified by the caller.</summary>
		/// <param name="xmlThis">The xml element to load from.</param>
		/// <param name="ConvertToMetric">Specifies whether to convert the loaded data to metric.</param>
		public virtual void LoadFromXml(XmlElement xmlThis, bool ConvertToMetric) {
		}

		/// <summary>Saves the cutout into the specified xml element.</summary>
		/// <param name="xmlThis">The xml element to save to.</param>
		public virtual void SaveToXml(XmlElement xmlThis) {
			this.SaveToXml(xmlThis, false);
		}

		/// <summary>Saves the cutout into the specified xml element.</summary>
		/// <param name="xmlThis">The xml element to save to.</param>
		/// <param name="UseEnglishUnits">Whether to save the cutout data in english units instead of metric.</param>
		public virtual void SaveToXml(XmlElement xmlThis, bool UseEnglishUnits) {
		}

		/// <summary>Gets this cutout element's gp element node name.</summary>
		public virtual string GPElementNodeName {
			get {
				// The base type has no node name; a subclass that does not override this would be
				// saved under an empty element name.
				return string.Empty;
			}
		}

		/// <summary>Adds this cutout element's geometry to the specified graphics path.</summary>
		public virtual void AddToGraphicsPath(GraphicsPath GP) {
		}

		/// <summary>Returns the graphics path that represents this cutout.</summary>
		public virtual GraphicsPath GetGraphicsPath() {
			return new GraphicsPath();
		}

		/// <summary>Clones this cutout element.</summary>
		/// <returns>A cloned cutout element.</returns>
		public virtual object Clone() {
			// The base returns null, so every concrete element must override Clone, or
			// Cutout.InternalCopy would add a null element.
			return null;
		}

		/// <summary>Copies the source cutout element into this one.</summary>
		/// <param name="Source">The source cutoutelement.</param>
		protected virtual void InternalCopy(CutoutElement Source) {
			this.nLeft			= Source.nLeft;
			this.nTop			= Source.nTop;
			this.nXResolution	= Source.nXResolution;
			this.nYResolution	= Source.nYResolution;
		}

		/// <summary>Loads points from a string.</summary>
		/// <returns>An array of points - possibly empty.</returns>
		protected PointF[] LoadPointsFromString(string Points) {
			if (string.IsNullOrEmpty(Points))
				return new PointF[0];
			List<PointF>	lstPoints		= new List<PointF>();
			// The string holds flat x,y pairs; a trailing unpaired value is dropped. For example,
			// "1,2,3,4,5" gives (1,2) and (3,4).
			string[]		nums			= Points.Split(',');
			for (int i = 0; i < nums.Length - 1; i += 2)
				lstPoints.Add(new PointF(PersistentFormat.ParseSingle(nums[i]), PersistentFormat.ParseSingle(nums[i + 1])));
			return lstPoints.ToArray();
		}

		/// <summary>Formats the path points list.</summary>
		protected string FormatPointList(PointF[] Points) {
			StringBuilder	sbPoints		= new StringBuilder();
			foreach (PointF ptPoint in Points) {
				// Points are joined with the same separator as their coordinates, which keeps the
				// output readable by LoadPointsFromString.
				if (sbPoints.Length > 0)
					sbPoints.Append(',');
				sbPoints.Append(PersistentFormat.ToString(ptPoint.X));
				sbPoints.Append(',');
				sbPoints.Append(PersistentFormat.ToString(ptPoint.Y));
			}
			return sbPoints.ToString();
		}

		/// <summary>Loads path types from a string.</summary>
		/// <returns>An array of path types - possibly empty.</returns>
		protected byte[] LoadPathTypesFromString(string PathTypes) {
			if (string.IsNullOrEmpty(PathTypes))
				return new byte[0];
			List<byte>	lstTypes		= new List<byte>();
			string[]	nums			= PathTypes.Split(',');

			for (int i = 0; i < nums.Length; i++)
				lstTypes.Add(byte.Parse(nums[i], NumberFormatInfo.InvariantInfo));
			return lstTypes.ToArray();
		}

		/// <summary>Formats the path types list.</summary>
		protected string FormatPathTypeList(byte[] PathTypes) {
			StringBuilder	sbTypes		= new StringBuilder();
			foreach (byte yType in PathTypes) {
				if (sbTypes.Length > 0)
					sbTypes.Append(',');
				sbTypes.Append(yType.ToString(NumberFormatInfo.InvariantInfo));
			}
			return sbTypes.ToString();
		}
	}
}
