using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;

namespace Obvivia.Interfaces.OrderProvider {
	/// <summary>
	/// A cutout based on an ellipse.
	/// </summary>
	public class CutoutEllipse : CutoutElement {
		/// <summary>The bounding rectangle of the ellipse.</summary>
		protected RectangleF			rcBounds;

		/// <summary>
		/// Constructs a default cutout.
		/// </summary>
		public CutoutEllipse() {
		}

		/// <summary>Constructs an elliptical cutout element with the specified origin and resolution.</summary>
		public CutoutEllipse(float Left, float Top, float XResolution, float YResolution) : base(Left, Top, XResolution, YResolution) {
		}

		/// <summary>Gets this cutout element's gp element node name.</summary>
		public override string GPElementNodeName {
			get {
				return Cutout.NODE_GPELLIPSE;
			}
		}

		/// <summary>Adds this cutout elemnet's geometry to the specified graphics path.</summary>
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

			// An SVG ellipse gives a centre and radii; the stored bounds are its top-left corner
			// and its full size. For example, cx=50, rx=10 gives left 40 and width 20.
			if (xmlThis.Name == Cutout.NODE_SVGELLIPSE) {
				// Attributes that are missing or cannot be parsed become 0 through ParseSingle,
				// which produces an empty bounding box.
				float				nCX			= PersistentFormat.ParseSingle(xmlThis.GetAttribute("cx"));
				float				nCY			= PersistentFormat.ParseSingle(xmlThis.GetAttribute("cy"));
				float				nRX			= PersistentFormat.ParseSingle(xmlThis.GetAttribute("rx"));
				float				nRY			= PersistentFormat.ParseSingle(xmlThis.GetAttribute("ry"));
				this.rcBounds					= new RectangleF(nCX - nRX, nCY - nRY, 2.0f * nRX, 2.0f * nRY);
			}
			else if (xmlThis.Name == Cutout.NODE_SVGCIRCLE) {
				float				nCX			= PersistentFormat.ParseSingle(xmlThis.GetAttribute("cx"));
				float				nCY			= PersistentFormat.ParseSingle(xmlThis.GetAttribute("cy"));
				float				nR			= PersistentFormat.ParseSingle(xmlThis.GetAttribute("r"));
				this.rcBounds					= new RectangleF(nCX - nR, nCY - nR, 2.0f * nR, 2.0f * nR);
			}
			else if (xmlThis.Name == Cutout.NODE_GPELLIPSE) {
				float				nLeft		= PersistentFormat.ParseSingle(xmlThis.GetAttribute("left"));
				float				nTop		= PersistentFormat.ParseSingle(xmlThis.GetAttribute("top"));
				float				nWidth		= PersistentFormat.ParseSingle(xmlThis.GetAttribute("width"));
				float				nHeight		= PersistentFormat.ParseSingle(xmlThis.GetAttribute("height"));
				this.rcBounds					= new RectangleF(nLeft, nTop, nWidth, nHeight);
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

			// The bounds are in the cutout's own dot coordinates, like the points of paths and
			// polygons, so they are saved as they are in both unit modes.
			xmlThis.SetAttribute("left", PersistentFormat.ToString(this.rcBounds.Left));
			xmlThis.SetAttribute("top", PersistentFormat.ToString(this.rcBounds.Top));
			xmlThis.SetAttribute("width", PersistentFormat.ToString(this.rcBounds.Width));
			xmlThis.SetAttribute("height", PersistentFormat.ToString(this.rcBounds.Height));
		}

		/// <summary>Returns the graphics path that represents this cutout.</summary>
		public override GraphicsPath GetGraphicsPath() {
			GraphicsPath	gpRetVal	= new GraphicsPath();
			gpRetVal.AddEllipse(this.rcBounds);

			// This uses the same order as the other elements: translate by the origin, then divide
			// by the resolution.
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
			CutoutEllipse	cNew	= new CutoutEllipse();
			cNew.InternalCopy(this);
			return cNew;
		}

		/// <summary>Copies the source cutout element into this one.</summary>
		/// <param name="Source">The source cutoutelement.</param>
		protected override void InternalCopy(CutoutElement Source) {
			base.InternalCopy(Source);
			this.rcBounds				= ((CutoutEllipse)Source).rcBounds;
		}
	}
}
