/*
 * Chooses the reader for a project XML element by its Format value. Only an exact match with
 * ProjectSpec.FORMAT_CURRENT uses the current reader. Any other value, including a missing Format
 * read as empty, goes to the LegacyFormat2 factory.
 */
#region Using directives

using System;
using System.Xml;

#endregion

namespace Obvivia.Interfaces.OrderProvider
{
    public class ProjectSpecFactory
    {
        public static ProjectSpec CreateFromXml(XmlElement xmlThis)
        {
            string strFormat = XmlSupport.Read(xmlThis, "Format", string.Empty);
            if (strFormat != ProjectSpec.FORMAT_CURRENT)
            {
                return LegacyFormat2.ProjectSpecFactory.CreateFromXml(xmlThis);
            }
            else
            {
                return ProjectSpec.CreateFromXml(xmlThis);
            }
        }
        public static ProjectSpec LegacyCreateFromXmlVersion1(XmlElement xmlThis)
        {
            throw new Exception("The selected project was created with an earlier version of the software and is no longer supported.");
        }
    }
}
