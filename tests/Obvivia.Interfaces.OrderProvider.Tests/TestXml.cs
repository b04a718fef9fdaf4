using System.Xml;

namespace Obvivia.Interfaces.OrderProvider.Tests
{
	/// <summary>Spec XML that the tests load.</summary>
	static class TestXml
	{
		public static XmlElement Parse(string Xml)
		{
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.LoadXml(Xml);
			return xmlDoc.DocumentElement;
		}

		public static XmlElement NewRoot(string Name)
		{
			XmlDocument xmlDoc = new XmlDocument();
			return (XmlElement)xmlDoc.AppendChild(xmlDoc.CreateElement(Name));
		}

		public const string BoundBook =
			"<ProjectSpec Format='V4' ProjectType='BoundBook'><ID>BB1</ID><Name>Book</Name>" +
			"<Section Name='Pages' SectionType='Pages'><Page><Width>200</Width><Height>250</Height></Page>" +
			"<MinPages>20</MinPages><MaxPages>100</MaxPages></Section>" +
			"<Section Name='Cover' SectionType='Option'>" +
			"<OptionSection Name='Cover' SectionType='Pages'><Page><Width>420</Width><Height>260</Height></Page><MinPages>0</MinPages><MaxPages>1</MaxPages></OptionSection>" +
			"</Section></ProjectSpec>";
	}
}
