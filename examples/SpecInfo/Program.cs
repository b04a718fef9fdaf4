using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Xml;
using Obvivia.Interfaces.OrderProvider;

namespace SpecInfo
{
	/// <summary>
	/// Loads a project spec XML file in any supported format and prints the spec and its sections;
	/// given a second path, it also writes the spec's preview thumbnail there as PNG.
	/// </summary>
	class Program
	{
		static int Main(string[] args)
		{
			if (args.Length < 1)
			{
				Console.WriteLine("Usage: SpecInfo <project spec xml> [preview png]");
				return 1;
			}

			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.Load(args[0]);
			ProjectSpec Spec = ProjectSpecFactory.CreateFromXml(xmlDoc.DocumentElement);
			Console.WriteLine(Spec);

			foreach (SectionSpec Section in Spec.Sections)
			{
				// A cover option section has no page of its own; its personalized cover has one.
				PageSpec Page = null;
				if (Section is UserSectionSpec) Page = ((UserSectionSpec)Section).PageSpec;
				else if (Section is CoverOptionSectionSpec && ((CoverOptionSectionSpec)Section).HasUserSection)
					Page = ((CoverOptionSectionSpec)Section).UserSection.PageSpec;
				Console.WriteLine("  {0} ({1}): {2}", Section.Name, Section.SectionType, Page != null ? Page.ToString() : "no page size");
			}

			if (args.Length > 1)
			{
				using (Bitmap bmpPreview = Spec.GetPreviewBitmap(200))
				{
					if (bmpPreview == null)
					{
						Console.WriteLine("This spec has no preview.");
						return 1;
					}
					bmpPreview.Save(args[1], ImageFormat.Png);
					Console.WriteLine("Preview ({0} x {1}) written to {2}", bmpPreview.Width, bmpPreview.Height, args[1]);
				}
			}
			return 0;
		}
	}
}
