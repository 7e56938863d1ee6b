/*
 * Converts objects to and from XML text with XmlSerializer. Gerar serializes into memory, reloads
 * the result as an XElement to remove the xsi and xsd namespace declarations from the root, and
 * returns indented text with no declaration. Deserealizar accepts either a file path or XML text
 * and returns an object that the caller casts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using System.Xml.Linq;
using System.IO;
namespace zenvara.sat.uteis
{
    public static class Serealizar
    {
        #region Serializar
        public static string Gerar<T>(T objeto)
        {
            XElement xml = null;

            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(T));

                using (MemoryStream stream = new MemoryStream())
                {
                    using (TextReader reader = new StreamReader(stream, Encoding.UTF8))
                    {
                        
                        serializer.Serialize(stream, objeto);
                        // Without rewinding, the reader would start at the end of the stream and
                        // XElement.Load would find nothing to parse.
                        stream.Position = 0;
                        xml = XElement.Load(reader);

                        // Only the root element's attributes are checked, matched by local name,
                        // which drops the xmlns:xsi and xmlns:xsd declarations.
                        xml.Attributes().Where(x => x.Name.LocalName.Equals("xsd") || x.Name.LocalName.Equals("xsi")).Remove();
                    }
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }

            return xml.ToString();
        }

        /// <summary>
        /// objeto supplies only its runtime type, so it must be non-null.
        /// </summary>
        public static object Deserealizar<T>(T objeto, string xDados)
        {
            try
            {
                // An existing path is read into memory as UTF-8, though a byte-order mark in the
                // file takes precedence. Any other text is parsed directly as XML.
                if (File.Exists(xDados))
                {
                    StreamReader reader = new StreamReader(SatIO.ByteToStr(SatIO.ReadFile(xDados)), Encoding.UTF8, true);
                    XmlSerializer serializer = new XmlSerializer(objeto.GetType());
                    return serializer.Deserialize(reader);
                }
                else
                {
                    StringReader reader = new StringReader(xDados);
                    XmlSerializer serializer = new XmlSerializer(objeto.GetType());
                    return serializer.Deserialize(reader);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }        
        #endregion
    }
}
