using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;

namespace Obvivia.Interfaces.OrderProvider {
	/// <summary>
	/// A cutout based on a polygon.
	/// </summary>
	public class CutoutPolygon : CutoutElement {
		/// <summary>The polygon points.</summary>
		protected PointF[]				pointsPolygon	= new PointF[0];

		/// <summary>
		/// Constructs a default cutout.
		/// </summary>
		public CutoutPolygon() {
		}

		/// <summary>Constructs a polygonal cutout element with the specified origin and resolution.</summary>
		public CutoutPolygon(float Left, float Top, float XResolution, float YResolution) : base(Left, Top, XResolution, YResolution) {
		}

		/// <summary>Gets this cutout element's gp element node name.</summary>
		public override string GPElementNodeName {
			get {
				return Cutout.NODE_GPPOLYGON;
			}
		}

		/// <summary>Adds this cutout element's geometry to the specified graphics path.</summary>
		public override void AddToGraphicsPath(GraphicsPath GP) {
			using (GraphicsPath gpThis = this.GetGraphicsPath())
				GP.AddPath(gpThis, false);
		}

		/// <summary>Loads the cutout from an xml element specified by the caller.</summary>
		/// <param name="xmlThis">The xml element to load from.</param>
		public override void LoadFromXml(XmlElement xmlThis) {
			this.LoadFromXml(xmlThis, false);
		}

		/// <summary>Loads the cutout from an xml element specified by the caller.</summary>
		/// <param name="xmlThis">The xml element to load from.</param>
		/// <param name="ConvertToMetric">Specifies whether to convert the loaded data to metric.</param>
		public override void LoadFromXml(XmlElement xmlThis, bool ConvertToMetric) {
			base.LoadFromXml(xmlThis, ConvertToMetric);

			// The SVG points list is read as x,y pairs; a comma may stand between any two numbers,
			// and parsing stops at the first thing that is not a number.
			if (xmlThis.Name == Cutout.NODE_SVGPOLYGON) {
				string						strPoints		= xmlThis.GetAttribute("points");
				SVG.CSSParser				cssParser		= new SVG.CSSParser(strPoints);
				cssParser.SkipWhitespace();
				List<PointF>				lstPoints		= new List<PointF>();
				while (!cssParser.EOS) {
					float					nX				= cssParser.ParseNumber();
					cssParser.ParseChar(',');
					float					nY				= cssParser.ParseNumber();
					if (float.IsNaN(nX) || float.IsNaN(nY))
						break;
					// Each read skips the whitespace before it, so only a comma is taken here.
					cssParser.ParseChar(',');
					lstPoints.Add(new PointF(nX, nY));
				}
				this.pointsPolygon						= lstPoints.ToArray();
			}
			else if (xmlThis.Name == Cutout.NODE_GPPOLYGON) {
				string		strPoints		= xmlThis.GetAttribute(Cutout.NODE_GRAPHICSPATHPOINTS);
				this.pointsPolygon			= this.LoadPointsFromString(strPoints);
			}
		}

		/// <summary>Saves the cutout into the specified xml element.</summary>
		/// <param name="xmlThis">The xml element to save to.</param>
		public override void SaveToXml(XmlElement xmlThis) {
			this.SaveToXml(xmlThis, false);
		}

		/// <summary>Saves the cutout into the specified xml element.</summary>
		/// <param name="xmlThis">The xml element to save to.</param>
		/// <param name="UseEnglishUnits">Whether to save the cutout data in english units instead of metric.</param>
		public override void SaveToXml(XmlElement xmlThis, bool UseEnglishUnits) {
			base.SaveToXml(xmlThis, UseEnglishUnits);

			// Points are saved unscaled in both unit modes.
			string	strPoints	= this.FormatPointList(this.pointsPolygon);
			xmlThis.SetAttribute(Cutout.NODE_GRAPHICSPATHPOINTS, strPoints);
		}

		/// <summary>Returns the graphics path that represents this cutout.</summary>
		public override GraphicsPath GetGraphicsPath() {
			GraphicsPath	gpRetVal	= new GraphicsPath();
			// An empty point array is passed to AddPolygon unchanged, so a polygon that loaded no
			// points may make GetGraphicsPath fail.
			gpRetVal.AddPolygon(this.pointsPolygon);

			Matrix			mxTrans		= new Matrix();
			// Scale is applied first and Translate is prepended, so a point p maps to (p + origin)
			// / resolution.
			mxTrans.Scale(1.0f / this.nXResolution, 1.0f / this.nYResolution);
			mxTrans.Translate(this.nLeft, this.nTop);
			gpRetVal.Transform(mxTrans);
			mxTrans.Dispose();

			return gpRetVal;
		}

		/// <summary>Clones this cutout element.</summary>
		/// <returns>A cloned cutout element.</returns>
		public override object Clone() {
			CutoutPolygon	cNew	= new CutoutPolygon();
			cNew.InternalCopy(this);
			return cNew;
		}

		/// <summary>Copies the source cutout element into this one.</summary>
		/// <param name="Source">The source cutoutelement.</param>
		protected override void InternalCopy(CutoutElement Source) {
			base.InternalCopy(Source);
			CutoutPolygon	cpSource	= (CutoutPolygon)Source;
			this.pointsPolygon			= (PointF[])cpSource.pointsPolygon.Clone();
		}
	}
}
