using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;

namespace Obvivia.Interfaces.OrderProvider {
	/// <summary>
	/// A cutout based on a path.
	/// </summary>
	public class CutoutPath : CutoutElement {
		/// <summary>The path's points.</summary>
		protected PointF[]				ptsPath;

		/// <summary>The path's point types.</summary>
		protected byte[]				bPathTypes;

		/// <summary>
		/// Constructs a default cutout.
		/// </summary>
		public CutoutPath() {
		}

		/// <summary>Constructs a path cutout element with the specified origin and resolution.</summary>
		public CutoutPath(float Left, float Top, float XResolution, float YResolution) : base(Left, Top, XResolution, YResolution) {
		}

		/// <summary>Gets this cutout element's gp element node name.</summary>
		public override string GPElementNodeName {
			get {
				return Cutout.NODE_GPPATH;
			}
		}

		/// <summary>Adds this cutout element's geometry to the specified graphics path.</summary>
		public override void AddToGraphicsPath(GraphicsPath GP) {
			using (GraphicsPath gpThis = this.GetGraphicsPath())
				GP.AddPath(gpThis, false);
		}

		/// <summary>Loads the cutaout from an xml element specified by the caller.</summary>
		/// <param name="xmlThis">The xml element to load from.</param>
		public override void LoadFromXml(XmlElement xmlThis) {
			this.LoadFromXml(xmlThis, false);
		}

		/// <summary>Loads the cutout from an xml element specified by the caller.</summary>
		/// <param name="xmlThis">The xml element to load from.</param>
		/// <param name="ConvertToMetric">Specifies whether to convert the loaded data to metric.</param>
		public override void LoadFromXml(XmlElement xmlThis, bool ConvertToMetric) {
			base.LoadFromXml(xmlThis, ConvertToMetric);

			// SVG path data is converted once into GraphicsPath points and types, so after a save
			// the element is written as a graphics path.
			if (xmlThis.Name == Cutout.NODE_SVGPATH) {
				SVG.SVGPathProvider		gppPath		= new SVG.SVGPathProvider();
				gppPath.LoadFromXml(xmlThis);
				// The arrays are cloned before the temporary path is disposed so that the element
				// keeps its own copies.
				using (GraphicsPath gpPath = gppPath.CreatePath()) {
					this.ptsPath	= (PointF[])gpPath.PathPoints.Clone();
					this.bPathTypes	= (byte[])gpPath.PathTypes.Clone();
				}
			}
			else if (xmlThis.Name == Cutout.NODE_GPPATH) {
				string		strPoints		= xmlThis.GetAttribute(Cutout.NODE_GRAPHICSPATHPOINTS);
				this.ptsPath				= this.LoadPointsFromString(strPoints);
				string		strTypes		= xmlThis.GetAttribute(Cutout.NODE_GRAPHICSPATHTYPES);
				this.bPathTypes				= this.LoadPathTypesFromString(strTypes);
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

			// Points are written unscaled, even when English units are requested; only the shared
			// cutout header is converted.
			string	strPoints	= this.FormatPointList(this.ptsPath);
			xmlThis.SetAttribute(Cutout.NODE_GRAPHICSPATHPOINTS, strPoints);
			string	strTypes	= this.FormatPathTypeList(this.bPathTypes);
			xmlThis.SetAttribute(Cutout.NODE_GRAPHICSPATHTYPES, strTypes);
		}

		/// <summary>Returns the graphics path that represents this cutout.</summary>
		public override GraphicsPath GetGraphicsPath() {
			// The points and types arrays must have the same length for this constructor to accept
			// them.
			GraphicsPath	gpRetVal	= new GraphicsPath(this.ptsPath, this.bPathTypes);

			// Scale is applied first and Translate is prepended, so a point p maps to (p + origin)
			// / resolution. For example, x = 144 with left 72 and resolution 72 gives 3.
			Matrix			mxTrans		= new Matrix();
			mxTrans.Scale(1.0f / this.nXResolution, 1.0f / this.nYResolution);
			mxTrans.Translate(this.nLeft, this.nTop);
			gpRetVal.Transform(mxTrans);
			mxTrans.Dispose();
			return gpRetVal;
		}

		/// <summary>Clones this cutout element.</summary>
		/// <returns>A cloned cutout element.</returns>
		public override object Clone() {
			CutoutPath	cNew	= new CutoutPath();
			cNew.InternalCopy(this);
			return cNew;
		}

		/// <summary>Copies the source cutout element into this one.</summary>
		/// <param name="Source">The source cutoutelement.</param>
		protected override void InternalCopy(CutoutElement Source) {
			base.InternalCopy(Source);
			CutoutPath		cpSource		= (CutoutPath)Source;
			this.ptsPath				= (PointF[])cpSource.ptsPath?.Clone();
			this.bPathTypes				= (byte[])cpSource.bPathTypes?.Clone();
		}
	}
}
