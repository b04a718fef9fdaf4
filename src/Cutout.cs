using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Xml;

namespace Obvivia.Interfaces.OrderProvider {
	/// <summary>
	/// Cutout designates a cut out within a flat cover.
	/// </summary>
	public class Cutout : System.ICloneable {
		#region Xml translation constants (SVG node names)
		/// <summary>SVG container node name for nested elements.</summary>
		public const string NODE_SVGELEMENTS		= "svgelements";
		/// <summary>SVG path node name.</summary>
		public const string NODE_SVGPATH			= "path";
		/// <summary>SVG circle node name.</summary>
		public const string NODE_SVGCIRCLE			= "circle";
		/// <summary>SVG ellipse node name.</summary>
		public const string NODE_SVGELLIPSE			= "ellipse";
		/// <summary>SVG polygon node name.</summary>
		public const string NODE_SVGPOLYGON			= "polygon";
		/// <summary>SVG rect node name.</summary>
		public const string NODE_SVGRECT			= "rectangle";
		#endregion

		#region Xml translation constants (graphics path node names)
		/// <summary>XML container node name for graphics path elements.</summary>
		public const string NODE_GPELEMENTS			= "gpelements";
		/// <summary>XML path node name for graphics path elements.</summary>
		public const string NODE_GPPATH				= "gppath";
		/// <summary>XML ellipse node name for graphics path elements.</summary>
		public const string NODE_GPELLIPSE			= "gpellipse";
		/// <summary>XML polygon node name for graphics path elements.</summary>
		public const string NODE_GPPOLYGON			= "gppolygon";
		/// <summary>XML rect node name for graphics path elements.</summary>
		public const string NODE_GPRECT				= "gprect";

		/// <summary>Path points attribute.</summary>
		public const string NODE_GRAPHICSPATHPOINTS	= "PathPoints";
		/// <summary>Path types attribute.</summary>
		public const string NODE_GRAPHICSPATHTYPES	= "PathTypes";
		#endregion

		/// <summary>The distance from the view origin to the cutout's origin.</summary>
		protected float							nLeft;
		/// <summary>The distance from the view origin to the cutout's origin.</summary>
		protected float							nTop;
		/// <summary>The horizontal resolution (dpp) of the cutout data.</summary>
		protected float							nXResolution		= 72.0f;
		/// <summary>The vertical resolution (dpp) of the cutout data.</summary>
		protected float							nYResolution		= 72.0f;

		/// <summary>All the elements of the cutout.</summary>
		protected List<CutoutElement>			lstElements			= new List<CutoutElement>();

		/// <summary>Constructs an empty cutout.</summary>
		public Cutout() {
		}

		/// <summary>Constructs a cutout with the specified start point and resolution.</summary>
		public Cutout(float Left, float Top, float XResolution, float YResolution) {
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
			// Missing attributes fall back to 0, so a cutout read without XResolution or
			// YResolution gets a zero resolution, unlike the 72 set by the field initializers and
			// the empty constructor.
			this.nLeft			= XmlSupport.ReadText(xmlThis, "OffsetLeft",  0.0f);
			this.nTop			= XmlSupport.ReadText(xmlThis, "OffsetTop",   0.0f);
			this.nXResolution	= XmlSupport.ReadText(xmlThis, "XResolution", 0.0f);
			this.nYResolution	= XmlSupport.ReadText(xmlThis, "YResolution", 0.0f);
			// The unit conversion must happen before the elements are built, because every element
			// below is constructed with these converted values as its origin and resolution.
			if (ConvertToMetric) {
				this.nLeft			= MathSupport.ToMillimeters(this.nLeft);
				this.nTop			= MathSupport.ToMillimeters(this.nTop);
				this.nXResolution	= MathSupport.ToDPMM(this.nXResolution);
				this.nYResolution	= MathSupport.ToDPMM(this.nYResolution);
			}

			// Each load starts from an empty list, so loading twice replaces the elements instead
			// of appending to them.
			this.lstElements		= new List<CutoutElement>();
			// An SVG container takes precedence; the graphics path container is looked up only
			// when no svgelements element exists.
			XmlNode xmlElementsNode	= xmlThis.SelectSingleNode(Cutout.NODE_SVGELEMENTS);
			if (!(xmlElementsNode is XmlElement))
				xmlElementsNode		= xmlThis.SelectSingleNode(Cutout.NODE_GPELEMENTS);
			if (xmlElementsNode is XmlElement) {
				// Child element names are compared case-sensitively, and any other name, including
				// "rectangle" and "gprect", is skipped silently.
				foreach (XmlNode xmlChild in xmlElementsNode.ChildNodes) {
					if (xmlChild is XmlElement) {
						if (xmlChild.Name == Cutout.NODE_SVGPATH || xmlChild.Name == Cutout.NODE_GPPATH) {
							CutoutPath cpPath		= new CutoutPath(this.nLeft, this.nTop, this.nXResolution, this.nYResolution);
							cpPath.LoadFromXml((XmlElement)xmlChild, ConvertToMetric);
							this.lstElements.Add(cpPath);
						}
						else if (xmlChild.Name == Cutout.NODE_SVGCIRCLE || xmlChild.Name == Cutout.NODE_SVGELLIPSE || xmlChild.Name == Cutout.NODE_GPELLIPSE) {
							CutoutEllipse ceEllipse	= new CutoutEllipse(this.nLeft, this.nTop, this.nXResolution, this.nYResolution);
							ceEllipse.LoadFromXml((XmlElement)xmlChild, ConvertToMetric);
							this.lstElements.Add(ceEllipse);
						}
						else if (xmlChild.Name == Cutout.NODE_SVGPOLYGON || xmlChild.Name == Cutout.NODE_GPPOLYGON) {
							CutoutPolygon cpPolygon	= new CutoutPolygon(this.nLeft, this.nTop, this.nXResolution, this.nYResolution);
							cpPolygon.LoadFromXml((XmlElement)xmlChild, ConvertToMetric);
							this.lstElements.Add(cpPolygon);
						}
					}
				}
			}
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
			// In English units the offsets are written in inches and the resolution in dots per
			// inch, as LoadFromXml reads them back.
			if (UseEnglishUnits) {
				XmlSupport.WriteText(xmlThis, "OffsetLeft",  PersistentFormat.ToString(MathSupport.ToInches(this.nLeft, ProjectSpec.EnglishSaveRounding)));
				XmlSupport.WriteText(xmlThis, "OffsetTop",   PersistentFormat.ToString(MathSupport.ToInches(this.nTop, ProjectSpec.EnglishSaveRounding)));
				XmlSupport.WriteText(xmlThis, "XResolution", PersistentFormat.ToString(MathSupport.ToDPI(this.nXResolution)));
				XmlSupport.WriteText(xmlThis, "YResolution", PersistentFormat.ToString(MathSupport.ToDPI(this.nYResolution)));
			}
			else {
				XmlSupport.WriteText(xmlThis, "OffsetLeft",  PersistentFormat.ToString(this.nLeft));
				XmlSupport.WriteText(xmlThis, "OffsetTop",   PersistentFormat.ToString(this.nTop));
				XmlSupport.WriteText(xmlThis, "XResolution", PersistentFormat.ToString(this.nXResolution));
				XmlSupport.WriteText(xmlThis, "YResolution", PersistentFormat.ToString(this.nYResolution));
			}

			// Elements are always written under the graphics path container with graphics path
			// node names, so SVG input is saved back in graphics path form.
			XmlElement xmlChild			= xmlThis.OwnerDocument.CreateElement(Cutout.NODE_GPELEMENTS);
			XmlElement xmlGrandchild;
			foreach (CutoutElement ceElement in this.lstElements) {
				xmlGrandchild			= xmlThis.OwnerDocument.CreateElement(ceElement.GPElementNodeName);
				ceElement.SaveToXml(xmlGrandchild, UseEnglishUnits);
				xmlChild.AppendChild(xmlGrandchild);
			}
			xmlThis.AppendChild(xmlChild);
		}

		/// <summary>Returns the graphics path that represents this cutout.</summary>
		public GraphicsPath GetGraphicsPath() {
			// Each element adds its own already transformed sub-path, so the returned path is in
			// view units; the caller owns it and must dispose it.
			GraphicsPath		gpRetVal		= new GraphicsPath();
			foreach (CutoutElement ceElement in this.lstElements)
				ceElement.AddToGraphicsPath(gpRetVal);
			return gpRetVal;
		}

		/// <summary>Clones this cutout.</summary>
		/// <returns>A cloned cutout.</returns>
		public virtual object Clone() {
			Cutout		cNew			= new Cutout();
			cNew.InternalCopy(this);
			return cNew;
		}

		/// <summary>Copies the source cutout into this one.</summary>
		/// <param name="Source">The source cutout.</param>
		protected virtual void InternalCopy(Cutout Source) {
			this.nLeft			= Source.nLeft;
			this.nTop			= Source.nTop;
			this.nXResolution	= Source.nXResolution;
			this.nYResolution	= Source.nYResolution;
			// A fresh list of cloned elements is built so that the clone and the source share no
			// element instances.
			this.lstElements	= new List<CutoutElement>();
			foreach (CutoutElement ceElement in Source.lstElements)
				this.lstElements.Add((CutoutElement)ceElement.Clone());
		}
	}
}
