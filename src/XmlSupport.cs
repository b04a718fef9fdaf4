/*
 * Converts values to and from XML for persistence: numbers, booleans, dates, sizes, points,
 * rectangles, enumerated values through XmlTranslator, and binary streams or images encoded as
 * Base64 text. Values are stored in three layouts: as attributes (Read/Write), as text of named
 * child elements (ReadText/WriteText), or as attributes on a named child element
 * (ReadNode/WriteNode). A value must be read with the counterpart of the method that wrote it.
 * Numbers are written in the invariant culture. Most readers catch parse errors and return the
 * caller's default rather than throwing, and some also pass the exception to ErrorService.Log.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Drawing.Imaging;

namespace Obvivia.Interfaces.OrderProvider
{
    internal class XmlSupport
    {
        /// <summary>
        /// Returns only direct child elements whose Name, including any namespace prefix, equals
        /// ElementName, in document order. Text, comments and deeper descendants are skipped, and
        /// no match gives an empty array.
        /// </summary>
        public static XmlElement[] FindElements(XmlElement xml, string ElementName)
        {
            List<XmlElement> Results = new List<XmlElement>();
            XmlNode nodChild = xml.FirstChild;
            while (null != nodChild)
            {
                if (nodChild is XmlElement)
                {
                    XmlElement elChild = (XmlElement)nodChild;
                    if (elChild.Name == ElementName)
                    {
                        Results.Add(elChild);
                    }
                }
                nodChild = nodChild.NextSibling;
            }

            return Results.ToArray();
        }

        #region Read functions - the current XML format
        /// <summary>
        /// Like the int, long, double, float, size and rectangle readers below, returns the default
        /// when the attribute is absent (GetAttribute then yields an empty string) or when
        /// conversion throws. Convert.ToBoolean accepts True or False in any letter case, so
        /// Format(bool) output reads back.
        /// </summary>
        static public bool Read(XmlElement xml, string sName, bool nDefault)
        {
            try
            {
                string s = xml.GetAttribute(sName);
                if (s == "")
                    return nDefault;

                return Convert.ToBoolean(s);
            }
            catch
            {
                return nDefault;
            }
        }
        static public string Read(XmlElement xml, string sName, string sDefault)
        {
            try
            {
                string s = xml.GetAttribute(sName);
                if (s == "")
                    return sDefault;

                return s;
            }
            catch
            {
                return sDefault;
            }
        }
        /// <summary>
        /// Convert.ToInt32 parses with the current culture, while the double overload is pinned to
        /// the invariant culture.
        /// </summary>
        static public int Read(XmlElement xml, string sName, int nDefault)
        {
            try
            {
                string s = xml.GetAttribute(sName);
                if (s == "")
                    return nDefault;

                return Convert.ToInt32(s);
            }
            catch
            {
                return nDefault;
            }
        }
        static public long Read(XmlElement xml, string sName, long nDefault)
        {
            try
            {
                string s = xml.GetAttribute(sName);
                if (s == "")
                    return nDefault;

                return Convert.ToInt64(s);
            }
            catch
            {
                return nDefault;
            }
        }
        /// <summary>
        /// The invariant culture matches Format(double), so "1.5" reads as 1.5 whatever the user's
        /// locale.
        /// </summary>
        static public double Read(XmlElement xml, string sName, double nDefault)
        {
            try
            {
                string s = xml.GetAttribute(sName);
                if (s == "")
                    return nDefault;

                return Convert.ToDouble(s, NumberFormatInfo.InvariantInfo);
            }
            catch
            {
                return nDefault;
            }
        }
        /// <summary>
        /// Float attributes go through PersistentFormat.ParseSingle rather than Convert.
        /// </summary>
        static public float Read(XmlElement xml, string sName, float nDefault)
        {
            try
            {
                string s = xml.GetAttribute(sName);
                if (s == "")
                    return nDefault;

                return PersistentFormat.ParseSingle(s);
            }
            catch
            {
                return nDefault;
            }
        }

        /// <summary>
        /// A missing attribute gives an empty string, which ParseDateTime maps to dtDefault.
        /// </summary>
        static public DateTime Read(XmlElement xml, string sName, DateTime dtDefault)
        {
            return (ParseDateTime(xml.GetAttribute(sName), dtDefault));
        }

        /// <summary>
        /// Reads the form produced by MakeDateTimeString. Any string not starting with G goes to
        /// DateTime.Parse under the current culture. For G strings, digits accumulate into n[i] and
        /// each dash moves to the next slot, so the dash count i picks which DateTime constructor
        /// is used.
        /// </summary>
        public static DateTime ParseDateTime(string sValue, DateTime dtDefault)
        {
            try
            {
                // NOTE: This function saves time by only understanding
                // one format (which we write ourselves)
                if (sValue == "")
                    return (dtDefault);

                if (sValue[0] != 'G')
                    return (DateTime.Parse(sValue));

                // Seven slots: year, month, day, hour, minute, second, millisecond. A seventh dash
                // indexes past the array, and the throw is caught, returning dtDefault.
                int[] n = new int[7];
                int i = 0;
                string s = sValue.Substring(1);
                for (int j = 0; j < s.Length; j++)
                {
                    char c = s[j];
                    if (c == '-')
                    {
                        i++;
                        n[i] = 0;
                    }
                    else
                    {
                        n[i] = (n[i] * 10) + (int)(c - '0');
                    }
                }

                // 2005-03-24-15-30-00-000
                switch (i)
                {
                    // Example: "G2005-03-24" ends with i = 2 and n = {2005, 3, 24}, giving
                    // midnight on 24 March 2005. Counts of 1, 3 or 4 dashes fall to the default
                    // case.
                    case 2: return (new DateTime(n[0], n[1], n[2]));
                    case 5: return (new DateTime(n[0], n[1], n[2], n[3], n[4], n[5]));
                    case 6: return (new DateTime(n[0], n[1], n[2], n[3], n[4], n[5], n[6]));
                    default: return (dtDefault);
                }
            }
            catch
            {
                return (dtDefault);
            }
        }

        /// <summary>
        /// Example: 24 March 2005 at 15:30:00.000 gives "G2005-03-24-15-30-00-000". Literal dashes
        /// and the invariant culture's Gregorian calendar keep the output the same in every
        /// culture. The Kind and time zone are not stored.
        /// </summary>
        public static string MakeDateTimeString(DateTime dt)
        {
            return ("G" + dt.ToString("yyyy'-'MM'-'dd'-'HH'-'mm'-'ss'-'fff", DateTimeFormatInfo.InvariantInfo));
        }

        /// <summary>
        /// Passes the raw attribute, empty when absent, to the translator. The translator decides
        /// what an empty or unknown name maps to, and Translator.Default is used only if it throws.
        /// </summary>
        static public object Read(XmlElement xml, string sName, XmlTranslator Translator)
        {
            try
            {
                return Translator.ConvertToObject(xml.GetAttribute(sName));
            }
            catch
            {
                return Translator.Default;
            }
        }

        /// <summary>
        /// Same as the attribute form, but the text comes from the child element sName. A missing
        /// child gives the translator an empty string.
        /// </summary>
        static public object ReadText(XmlElement xml, string sName, XmlTranslator Translator)
        {
            try
            {
                return Translator.ConvertToObject(ReadText(xml, sName));
            }
            catch
            {
                return Translator.Default;
            }
        }

        /// <summary>
        /// Expects "width,height". Split with a limit of 2 puts everything after the first comma
        /// into p[1], so "3,4,5" fails on "4,5" and returns szDefault. A string with no comma has
        /// upper bound 0 and also returns szDefault.
        /// </summary>
        static public System.Drawing.Size Read(XmlElement xml, string sName, System.Drawing.Size szDefault)
        {
            try
            {
                string s = xml.GetAttribute(sName);
                if (s == "")
                    return szDefault;

                string[] p = s.Split(new char[] { ',' }, 2);
                if (p.GetUpperBound(0) < 1)
                    return szDefault;

                int w = Convert.ToInt32(p[0]);
                int h = Convert.ToInt32(p[1]);

                return new System.Drawing.Size(w, h);
            }
            catch
            {
                return szDefault;
            }
        }
        static public System.Drawing.SizeF Read(XmlElement xml, string sName, System.Drawing.SizeF szDefault)
        {
            try
            {
                string s = xml.GetAttribute(sName);
                if (s == "")
                    return szDefault;

                string[] p = s.Split(new char[] { ',' }, 2);
                if (p.GetUpperBound(0) < 1)
                    return szDefault;

                float w = PersistentFormat.ParseSingle(p[0]);
                float h = PersistentFormat.ParseSingle(p[1]);

                return new SizeF(w, h);
            }
            catch
            {
                return szDefault;
            }
        }

        /// <summary>
        /// Write(Rectangle) emits X, Y, Width, Height, and the Rectangle constructor takes x, y,
        /// width, height, so "10,20,30,40" reads back as X 10, Y 20, Width 30, Height 40. Fewer
        /// than four parts return rcDefault.
        /// </summary>
        static public System.Drawing.Rectangle Read(XmlElement xml, string sName, System.Drawing.Rectangle rcDefault)
        {
            try
            {
                string s = xml.GetAttribute(sName);
                if (s == "")
                    return rcDefault;

                string[] p = s.Split(new char[] { ',' }, 4);
                if (p.GetUpperBound(0) < 3)
                    return rcDefault;

                int l = Convert.ToInt32(p[0]);
                int t = Convert.ToInt32(p[1]);
                int r = Convert.ToInt32(p[2]);
                int b = Convert.ToInt32(p[3]);

                return new System.Drawing.Rectangle(l, t, r, b);
            }
            catch
            {
                return rcDefault;
            }
        }
        /// <summary>
        /// Same layout as the Rectangle overload, with each part parsed by
        /// PersistentFormat.ParseSingle.
        /// </summary>
        static public System.Drawing.RectangleF Read(XmlElement xml, string sName, System.Drawing.RectangleF rcDefault)
        {
            try
            {
                string s = xml.GetAttribute(sName);
                if (s == "")
                    return rcDefault;

                string[] p = s.Split(new char[] { ',' }, 4);
                if (p.GetUpperBound(0) < 3)
                    return rcDefault;

                float l = PersistentFormat.ParseSingle(p[0]);
                float t = PersistentFormat.ParseSingle(p[1]);
                float r = PersistentFormat.ParseSingle(p[2]);
                float b = PersistentFormat.ParseSingle(p[3]);

                return new RectangleF(l, t, r, b);
            }
            catch
            {
                return rcDefault;
            }
        }

        /// <summary>
        /// Decodes Base64 text into a new MemoryStream positioned at 0. The element must hold
        /// exactly one child, and it must be a text node. Anything else, including CDATA or an
        /// empty element, returns null. Decode errors are logged and also return null.
        /// Convert.FromBase64String skips white space, so the line breaks added by AddLinefeeds do
        /// not matter.
        /// </summary>
        public static System.IO.Stream ReadStream(XmlElement xml)
        {
            try
            {
                if (xml.ChildNodes.Count != 1) return null;

                XmlNode xNode = xml.FirstChild;
                if (xNode.NodeType != XmlNodeType.Text) return null;

                XmlText xText = (XmlText)xNode;
                byte[] buf = System.Convert.FromBase64String(xText.Value);

                return new MemoryStream(buf);
            }
            catch (Exception e)
            {
                ErrorService.Log(e);
                return null;
            }
        }

        /// <summary>
        /// SelectSingleNode treats ElementName as an XPath relative to xml, so a plain name matches
        /// the first direct child of that name. No match returns null.
        /// </summary>
        public static System.Drawing.Image ReadImage(XmlElement xml, string ElementName)
        {
            XmlElement el = (XmlElement)(xml.SelectSingleNode(ElementName));
            if (null == el) return null;
            return ReadImage(el);
        }

        /// <summary>
        /// A non-empty Source attribute takes priority over embedded data. It is combined with the
        /// process's current directory, and Path.Combine keeps a rooted Source as is. A missing
        /// file returns null without looking at the embedded data. Otherwise the element's text is
        /// decoded by ReadStream. Any exception while loading is logged and yields null.
        /// </summary>
        public static System.Drawing.Image ReadImage(XmlElement xml)
        {
            try
            {
                // First, see if the image is named by the "Source" attribute.
                string sSrc = xml.GetAttribute("Source");
                if (sSrc != string.Empty)
                {
                    string sFull = System.IO.Path.Combine(System.Environment.CurrentDirectory, sSrc);
                    if (!File.Exists(sFull))
                        return null;

                    return Image.FromFile(sFull);
                }

                // Then read the contents as embedded
                System.IO.Stream Source = ReadStream(xml);
                if (null == Source) return null;
                return (Image.FromStream(Source));
            }
            catch (Exception ex)
            {
                ErrorService.Log(ex);
                return null;
            }
        }

        #endregion

        #region Write functions - this is the current XML format

        /// <summary>
        /// The translator supplies the text for its own wrapped value through ConvertToString, and
        /// Read(..., XmlTranslator) turns it back into a value.
        /// </summary>
        public static void Write(XmlElement xml, string Name, XmlTranslator xlat)
        {
            xml.SetAttribute(Name, xlat.ConvertToString);
        }

        /// <summary>
        /// SetAttribute replaces any existing attribute of the same Name, so writing twice keeps
        /// the last value.
        /// </summary>
        public static void Write(XmlElement xml, string Name, string s)
        {
            xml.SetAttribute(Name, s);
        }
        public static void Write(XmlElement xml, string Name, bool b)
        {
            xml.SetAttribute(Name, Format(b));
        }
        public static void Write(XmlElement xml, string Name, int n)
        {
            xml.SetAttribute(Name, Format(n));
        }
        public static void Write(XmlElement xml, string Name, long n)
        {
            xml.SetAttribute(Name, Format(n));
        }
        public static void Write(XmlElement xml, string Name, float n)
        {
            xml.SetAttribute(Name, Format(n));
        }
        public static void Write(XmlElement xml, string Name, double n)
        {
            xml.SetAttribute(Name, Format(n));
        }
        public static void Write(XmlElement xml, string Name, System.Drawing.Point pt)
        {
            xml.SetAttribute(Name, string.Format("{0},{1}", Format(pt.X), Format(pt.Y)));
        }
        public static void Write(XmlElement xml, string Name, System.Drawing.PointF pt)
        {
            xml.SetAttribute(Name, string.Format("{0},{1}", Format(pt.X), Format(pt.Y)));
        }
        public static void Write(XmlElement xml, string Name, System.Drawing.Size sz)
        {
            xml.SetAttribute(Name, string.Format("{0},{1}", Format(sz.Width), Format(sz.Height)));
        }
        public static void Write(XmlElement xml, string Name, System.Drawing.SizeF sz)
        {
            xml.SetAttribute(Name, string.Format("{0},{1}", Format(sz.Width), Format(sz.Height)));
        }
        /// <summary>
        /// Order is X, Y, Width, Height, the same order the Rectangle reader passes to the
        /// constructor.
        /// </summary>
        public static void Write(XmlElement xml, string Name, System.Drawing.Rectangle rc)
        {
            xml.SetAttribute(Name, string.Format("{0},{1},{2},{3}",
                Format(rc.X), Format(rc.Y), Format(rc.Width), Format(rc.Height)));
        }
        public static void Write(XmlElement xml, string Name, System.Drawing.RectangleF rc)
        {
            xml.SetAttribute(Name, string.Format("{0},{1},{2},{3}",
                Format(rc.X), Format(rc.Y), Format(rc.Width), Format(rc.Height)));
        }

        /// <summary>
        /// Writes one child element per field. Rectangle fields use plain int ToString, while the
        /// RectangleF and size overloads go through PersistentFormat.ToString. ReadText(xml,
        /// Rectangle) reads these same element names.
        /// </summary>
        static public void WriteText(XmlElement xml, System.Drawing.Rectangle rc)
        {
            WriteText(xml, "Left", rc.Left.ToString());
            WriteText(xml, "Top", rc.Top.ToString());
            WriteText(xml, "Width", rc.Width.ToString());
            WriteText(xml, "Height", rc.Height.ToString());
        }

        static public void WriteText(XmlElement xml, System.Drawing.RectangleF rc)
        {
            WriteText(xml, "Left", PersistentFormat.ToString(rc.Left));
            WriteText(xml, "Top", PersistentFormat.ToString(rc.Top));
            WriteText(xml, "Width", PersistentFormat.ToString(rc.Width));
            WriteText(xml, "Height", PersistentFormat.ToString(rc.Height));
        }

        static public void WriteText(XmlElement xml, System.Drawing.Size sz)
        {
            WriteText(xml, "Width", PersistentFormat.ToString(sz.Width));
            WriteText(xml, "Height", PersistentFormat.ToString(sz.Height));
        }

        static public void WriteText(XmlElement xml, System.Drawing.SizeF sz)
        {
            WriteText(xml, "Width", PersistentFormat.ToString(sz.Width));
            WriteText(xml, "Height", PersistentFormat.ToString(sz.Height));
        }

        static public void WriteText(XmlElement xml, System.Drawing.PointF pt)
        {
            WriteText(xml, "X", PersistentFormat.ToString(pt.X));
            WriteText(xml, "Y", PersistentFormat.ToString(pt.Y));
        }

        public static void Write(XmlElement xml, string Name, DateTime dt)
        {
            xml.SetAttribute(Name, MakeDateTimeString(dt));
        }

        /// <summary>
        /// Writes the stream's bytes as Base64 text appended to xml, broken into 72-character lines
        /// by AddLinefeeds. A MemoryStream is copied whole by ToArray, whatever its Position.
        /// </summary>
        public static void WriteStream(XmlElement xml, System.IO.Stream InStream)
        {
            XmlText xText;
            if (InStream is MemoryStream)
            {
                MemoryStream ms = (MemoryStream)InStream;
                xText = xml.OwnerDocument.CreateTextNode(AddLinefeeds(Convert.ToBase64String(ms.ToArray())));
            }
            else
            {
                // For other streams the stream must be seekable, so that Length works, and must be
                // positioned at its start. Read may return fewer bytes than requested, so it is
                // called until the buffer is full or the stream ends.
                byte[] buf = new byte[InStream.Length];
                int nRead = 0, n;
                // Stops at the first Read that returns zero. If the stream ends before Length
                // bytes, the rest of buf stays zero and is still encoded.
                while (nRead < buf.Length && (n = InStream.Read(buf, nRead, buf.Length - nRead)) > 0)
                    nRead += n;
                xText = xml.OwnerDocument.CreateTextNode(AddLinefeeds(Convert.ToBase64String(buf)));
            }
            xml.AppendChild(xText);
        }

        /// <summary>
        /// A null image writes nothing, not even the empty element, so ReadImage(xml, ElementName)
        /// later finds no child and returns null.
        /// </summary>
        public static void WriteImage(XmlElement xml, string ElementName, Image InImage)
        {
            if (null == InImage) return;
            XmlElement xRoot = xml.OwnerDocument.CreateElement(ElementName);
            Write(xRoot, InImage);
            xml.AppendChild(xRoot);
        }

        public static void WriteImage(XmlElement xml, string ElementName, Image InImage, ImageFormat Format)
        {
            if (null == InImage) return;
            XmlElement xRoot = xml.OwnerDocument.CreateElement(ElementName);
            Write(xRoot, InImage, Format);
            xml.AppendChild(xRoot);
        }

        /// <summary>
        /// Saves with the format the image reports in RawFormat, then encodes the bytes with
        /// WriteStream.
        /// </summary>
        public static void Write(XmlElement xml, Image InImage)
        {
            MemoryStream ms = new MemoryStream();
            InImage.Save(ms, InImage.RawFormat);
            WriteStream(xml, ms);
        }

        /// <summary>
        /// Encodes a new Bitmap copy of InImage in Format and disposes the copy after saving.
        /// InImage itself is left as it was, and the caller keeps ownership of it.
        /// </summary>
        public static void Write(XmlElement xml, Image InImage, ImageFormat Format)
        {
            MemoryStream ms = new MemoryStream();
            Bitmap bmpSource = new Bitmap(InImage);
            bmpSource.Save(ms, Format);
            bmpSource.Dispose();
            WriteStream(xml, ms);
        }

        #endregion

        #region Legacy read functions - the former XML format

        /// <summary>
        /// Reads from a forward-only reader. It skips nodes until a text node or end tag, decodes
        /// the text as a Base64 image, then moves past the closing end tag so the reader sits on
        /// the next node. With no text before the end tag it returns null but still consumes the
        /// end tag. Decode and image errors reach the caller.
        /// </summary>
        public static System.Drawing.Image Read(System.Xml.XmlTextReader xml)
        {
            if (null == xml) return null;

            Image Result = null;
            while (!xml.EOF && XmlNodeType.Text != xml.NodeType && XmlNodeType.EndElement != xml.NodeType) xml.Read();

            if (xml.NodeType == XmlNodeType.Text)
            {
                // FromBase64String throws on bad data.
                MemoryStream ms = new MemoryStream(Convert.FromBase64String(xml.Value));
                Result = Image.FromStream(ms);
            }

            while (!xml.EOF && xml.NodeType != XmlNodeType.EndElement) xml.Read();
            // Moves past the EndElement itself, so the caller does not see it again.
            xml.Read();

            return Result;

        }

        #endregion

        #region New Read functions

        /// <summary>
        /// Returns the first text child only. CDATA sections and text inside nested elements are
        /// ignored. A null or textless element gives an empty string.
        /// </summary>
        public static string ReadText(XmlElement xml)
        {
            if (null == xml)
                return string.Empty;

            XmlNode nChild = xml.FirstChild;
            while (null != nChild)
            {
                if (nChild.NodeType == XmlNodeType.Text)
                {
                    XmlText xText = (XmlText)nChild;
                    return (xText.Value);
                }

                nChild = nChild.NextSibling;
            }

            return string.Empty;
        }

        /// <summary>
        /// Name is an XPath evaluated from xml, and the first match is cast to XmlElement. Errors,
        /// such as an invalid XPath or a match that is not an element, are logged and give an empty
        /// string.
        /// </summary>
        public static string ReadText(XmlElement xml, string Name)
        {
            try
            {
                if (null == xml)
                    return string.Empty;

                XmlElement el = (XmlElement)(xml.SelectSingleNode(Name));
                if (null == el)
                    return string.Empty;

                return ReadText(el);
            }
            catch (Exception ex)
            {
                ErrorService.Log(ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// An absent or empty child reaches Convert.ToInt32 as an empty string, which throws
        /// FormatException. The exception is logged and nDefault returned. The float and bool
        /// overloads return their default without logging in that case.
        /// </summary>
        public static int ReadText(XmlElement xml, string Name, int nDefault)
        {
            try
            {
                if (null == xml)
                    return nDefault;

                string s = ReadText(xml, Name);
                return Convert.ToInt32(s);
            }
            catch (Exception ex)
            {
                ErrorService.Log(ex);
                return nDefault;
            }
        }


        public static float ReadText(XmlElement xml, string Name, float nDefault)
        {
            try
            {
                if (null == xml)
                    return nDefault;

                string s = ReadText(xml, Name);
                if (s == "")
                    return nDefault;

                return PersistentFormat.ParseSingle(s);
            }
            catch (Exception ex)
            {
                ErrorService.Log(ex);
                return nDefault;
            }
        }

        public static bool ReadText(XmlElement xml, string Name, bool bDefault)
        {
            try
            {
                if (null == xml)
                    return bDefault;

                string s = ReadText(xml, Name);
                if (s == "")
                    return bDefault;

                return Convert.ToBoolean(s);
            }
            catch (Exception ex)
            {
                ErrorService.Log(ex);
                return bDefault;
            }
        }

        public static DateTime ReadText(XmlElement xml, string Name, DateTime dtDefault)
        {
            try
            {
                if (null == xml)
                    return dtDefault;

                string s = ReadText(xml, Name);
                // An empty or unparsable value returns dtDefault, as a missing xml does.
                return (ParseDateTime(s, dtDefault));
            }
            catch (Exception ex)
            {
                ErrorService.Log(ex);
                return dtDefault;
            }
        }

        /// <summary>
        /// Each field falls back on its own, so a missing Height child keeps rcDefault.Height while
        /// the other three are still read. The int overload logs each missing field.
        /// </summary>
        static public System.Drawing.Rectangle ReadText(XmlElement xml, System.Drawing.Rectangle rcDefault)
        {
            try
            {
                System.Drawing.Rectangle rcResult = new Rectangle();
                rcResult.X = ReadText(xml, "Left", rcDefault.X);
                rcResult.Y = ReadText(xml, "Top", rcDefault.Y);
                rcResult.Width = ReadText(xml, "Width", rcDefault.Width);
                rcResult.Height = ReadText(xml, "Height", rcDefault.Height);

                return rcResult;
            }
            catch
            {
                return rcDefault;
            }
        }

        /// <summary>
        /// Float fields use PersistentFormat.ParseSingle, and empty children return their default
        /// fields without logging.
        /// </summary>
        public static System.Drawing.RectangleF ReadText(XmlElement xml, System.Drawing.RectangleF rcDefault)
        {
            try
            {
                System.Drawing.RectangleF rcResult = new RectangleF();
                rcResult.X = ReadText(xml, "Left", rcDefault.X);
                rcResult.Y = ReadText(xml, "Top", rcDefault.Y);
                rcResult.Width = ReadText(xml, "Width", rcDefault.Width);
                rcResult.Height = ReadText(xml, "Height", rcDefault.Height);

                return rcResult;
            }
            catch
            {
                return rcDefault;
            }
        }

        public static System.Drawing.SizeF ReadText(XmlElement xml, System.Drawing.SizeF szDefault)
        {
            try
            {
                System.Drawing.SizeF szResult = new SizeF();
                szResult.Width = ReadText(xml, "Width", szDefault.Width);
                szResult.Height = ReadText(xml, "Height", szDefault.Height);

                return szResult;
            }
            catch
            {
                return szDefault;
            }
        }

        public static System.Drawing.Size ReadText(XmlElement xml, System.Drawing.Size szDefault)
        {
            try
            {
                System.Drawing.Size szResult = new Size();
                szResult.Width = ReadText(xml, "Width", szDefault.Width);
                szResult.Height = ReadText(xml, "Height", szDefault.Height);

                return szResult;
            }
            catch
            {
                return szDefault;
            }
        }

        /// <summary>
        /// Reads child elements X and Y as written by WriteText(xml, PointF).
        /// </summary>
        public static System.Drawing.PointF ReadText(XmlElement xml, System.Drawing.PointF ptDefault)
        {
            try
            {
                System.Drawing.PointF ptResult = new PointF();
                ptResult.X = ReadText(xml, "X", ptDefault.X);
                ptResult.Y = ReadText(xml, "Y", ptDefault.Y);

                return ptResult;
            }
            catch
            {
                return ptDefault;
            }
        }

        /// <summary>
        /// Reads the element's own text rather than a named child's.
        /// </summary>
        public static float ReadText(XmlElement xml, float nDefault)
        {
            try
            {
                if (null == xml)
                    return nDefault;

                string s = ReadText(xml);
                if (s == "")
                    return nDefault;

                return PersistentFormat.ParseSingle(s);
            }
            catch
            {
                return nDefault;
            }
        }

        #endregion New read functions

        #region New Write functions

        /// <summary>
        /// Appends a text node after any existing children. Calling it twice on the same element
        /// gives two text nodes, and ReadText returns only the first.
        /// </summary>
        public static void WriteText(XmlElement xml, string s)
        {
            XmlText xText = xml.OwnerDocument.CreateTextNode(s);
            xml.AppendChild(xText);
        }

        /// <summary>
        /// A null or empty Text still creates the child element, but with no text node, so readers
        /// see an empty string and fall back to their defaults; the int reader logs first.
        /// </summary>
        public static void WriteText(XmlElement xml, string Name, string Text)
        {
            XmlElement xChild = xml.OwnerDocument.CreateElement(Name);
            if(!String.IsNullOrEmpty(Text))
                WriteText(xChild, Text);
            xml.AppendChild(xChild);
        }

        public static void WriteText(XmlElement xml, string Name, XmlTranslator xlat)
        {
            XmlElement xChild = xml.OwnerDocument.CreateElement(Name);
            WriteText(xChild, xlat.ConvertToString);
            xml.AppendChild(xChild);
        }

        /// <summary>
        /// Pairs with ReadText(xml, Name, DateTime). The G-prefixed form is parsed without regard
        /// to culture.
        /// </summary>
        public static void WriteText(XmlElement xml, string Name, DateTime dt)
        {
            XmlElement xChild = xml.OwnerDocument.CreateElement(Name);
            WriteText(xChild, MakeDateTimeString(dt));
            xml.AppendChild(xChild);
        }

        #endregion

        #region Generic New Read functions

        /// <summary>
        /// Unlike ReadText, the values sit as attributes X and Y on the child NodeName and are read
        /// through the float attribute reader, so each missing or bad attribute keeps its default.
        /// If no element matches, the default point is returned unchanged.
        /// </summary>
        public static System.Drawing.PointF ReadNode(XmlElement xml, string NodeName, System.Drawing.PointF ptDefault)
        {
            try
            {
                System.Drawing.PointF ptResult = new PointF(ptDefault.X, ptDefault.Y);
                XmlNode nChild = xml.SelectSingleNode(NodeName);
                if (nChild is XmlElement)
                {
                    XmlElement xChild = (XmlElement)nChild;
                    ptResult.X = Read(xChild, "X", ptResult.X);
                    ptResult.Y = Read(xChild, "Y", ptResult.Y);
                }

                return ptResult;
            }
            catch
            {
                return ptDefault;
            }
        }
        /// <summary>
        /// Attributes Left, Top, Width and Height match WriteNode(RectangleF). Left and Top are
        /// assigned to the rectangle's X and Y.
        /// </summary>
        public static System.Drawing.RectangleF ReadNode(XmlElement xml, string NodeName, System.Drawing.RectangleF rcDefault)
        {
            try
            {
                System.Drawing.RectangleF rcResult = new RectangleF(rcDefault.Location, rcDefault.Size);
                XmlNode nChild = xml.SelectSingleNode(NodeName);
                if (nChild is XmlElement)
                {
                    XmlElement xChild = (XmlElement)nChild;
                    rcResult.X = Read(xChild, "Left", rcResult.Left);
                    rcResult.Y = Read(xChild, "Top", rcResult.Top);
                    rcResult.Width = Read(xChild, "Width", rcResult.Width);
                    rcResult.Height = Read(xChild, "Height", rcResult.Height);
                }

                return rcResult;
            }
            catch
            {
                return rcDefault;
            }
        }

        #endregion

        #region Generic New Write functions

        /// <summary>
        /// Creates a new child on each call, so writing the same NodeName twice leaves two
        /// children, and ReadNode reads the first.
        /// </summary>
        public static void WriteNode(XmlElement xml, string NodeName, System.Drawing.PointF pt)
        {
            XmlElement xChild = xml.OwnerDocument.CreateElement(NodeName);
            xChild.SetAttribute("X", PersistentFormat.ToString(pt.X));
            xChild.SetAttribute("Y", PersistentFormat.ToString(pt.Y));
            xml.AppendChild(xChild);
        }

        public static void WriteNode(XmlElement xml, string NodeName, System.Drawing.RectangleF rc)
        {
            XmlElement xChild = xml.OwnerDocument.CreateElement(NodeName);
            xChild.SetAttribute("Left", PersistentFormat.ToString(rc.Left));
            xChild.SetAttribute("Top", PersistentFormat.ToString(rc.Top));
            xChild.SetAttribute("Width", PersistentFormat.ToString(rc.Width));
            xChild.SetAttribute("Height", PersistentFormat.ToString(rc.Height));
            xml.AppendChild(xChild);
        }

        #endregion

        /// <summary>
        /// Prefixes a CRLF, then emits 72-character lines separated by CRLF. The remainder, 72 or
        /// fewer characters, comes last with no trailing break. Example: 100 characters give CRLF,
        /// 72 characters, CRLF, 28 characters. Exactly 72 gives CRLF plus the input, and an empty
        /// string gives just CRLF.
        /// </summary>
        public static string AddLinefeeds(string sIn)
        {
            StringBuilder sb = new StringBuilder("\r\n");
            int i = 0;
            int c = 0;
            while (i < sIn.Length)
            {
                c = sIn.Length - i;
                if (c <= 72) break;
                sb.Append(sIn.Substring(i, 72));
                sb.Append("\r\n");
                i += 72;
            }
            // c holds the remaining length from the last loop pass. When the loop never runs,
            // because the input is empty, c is 0 and nothing is appended.
            sb.Append(sIn.Substring(i, c));
            return (sb.ToString());
        }

        /// <summary>
        /// bool.ToString gives True or False, which Convert.ToBoolean reads back.
        /// </summary>
        public static string Format(bool n)
        {
            return (n.ToString());
        }

        public static string Format(int n)
        {
            return (n.ToString(NumberFormatInfo.InvariantInfo));
        }

        public static string Format(long n)
        {
            return (n.ToString(NumberFormatInfo.InvariantInfo));
        }

        /// <summary>
        /// Invariant culture keeps the decimal separator a dot. Float readers parse with
        /// PersistentFormat.ParseSingle.
        /// </summary>
        public static string Format(float n)
        {
            return (n.ToString(NumberFormatInfo.InvariantInfo));
        }

        public static string Format(double n)
        {
            return (n.ToString(NumberFormatInfo.InvariantInfo));
        }
        

    }
}
