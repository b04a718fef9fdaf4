/*
 * Keeps an ordered list of tab positions and moves it to and from XML as repeated Tab child
 * elements, optionally converting units on the way in or out. Clone and the Positions getter both
 * hand out copies, so callers cannot change the stored list through them.
 */
#region Using directives

using System;
using System.Xml;
using System.Collections.Generic;

#endregion

namespace Obvivia.Interfaces.OrderProvider
{
    public class PageTabList : ICloneable
    {
        List<float> lstPositions = new List<float>();
        public PageTabList() { }
        /// <summary>
        /// The list is built from a copy of the array, so later edits to TabPositions do not reach
        /// this object.
        /// </summary>
        public PageTabList(float[] TabPositions)
        {
            lstPositions = new List<float>(TabPositions);
        }

        public float[] Positions
        {
            get
            {
                return lstPositions.ToArray();
            }
        }

        public void LoadFromXml(XmlElement xmlThis)
        {
            LoadFromXml(xmlThis, false);
        }
        /// <summary>
        /// Appends to any positions already held rather than replacing them. A Tab whose text
        /// yields NaN, the fallback given to ReadText, is skipped.
        /// </summary>
        public void LoadFromXml(XmlElement xmlThis, bool ConvertToMetric)
        {
            float nValue;
            foreach (XmlNode xmlNode in xmlThis.SelectNodes("Tab"))
            {
                if (xmlNode is XmlElement)
                {
                    nValue = XmlSupport.ReadText((XmlElement)xmlNode, float.NaN);
                    if (!float.IsNaN(nValue))
                    {
                        // Convert measurements to metric?
                        if (ConvertToMetric)
                        {
                            nValue = MathSupport.ToMillimeters(nValue);
                        }
                        lstPositions.Add(nValue);
                    }
                }
            }
        }
        public void SaveToXml(XmlElement xmlThis)
        {
            SaveToXml(xmlThis, false);
        }

        /// <summary>
        /// Stored positions are left unchanged; only the written text is converted to inches,
        /// rounded with ProjectSpec.EnglishSaveRounding.
        /// </summary>
        public void SaveToXml(XmlElement xmlThis, bool UseEnglishUnits)
        {
            XmlElement xmlTab;
            float nValue;
            foreach (float nTabPosition in lstPositions)
            {
                xmlTab = xmlThis.OwnerDocument.CreateElement("Tab");
                nValue = nTabPosition;
                if (UseEnglishUnits)
                {
                    nValue = MathSupport.ToInches(nTabPosition, ProjectSpec.EnglishSaveRounding);
                }
                XmlSupport.WriteText(xmlTab, PersistentFormat.ToString(nValue));
                xmlThis.AppendChild(xmlTab);
            }
        }

        public object Clone()
        {
            return new PageTabList(lstPositions.ToArray());
        }
    }
}
