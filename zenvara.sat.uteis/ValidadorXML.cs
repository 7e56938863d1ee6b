using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Schema;

namespace zenvara.sat.uteis
{
    /// <summary>
    /// Checks an XML document against an XSD. Retorno is 0 when the document is valid, else the
    /// number of problems found, and RetornoString holds their messages.
    /// </summary>
    public class ValidadorXML
    {
        public int Retorno { get; private set; }
        public string RetornoString { get; private set; } = string.Empty;

        /// <summary>
        /// xmlOuArquivo is a file path when such a file exists, else the XML text.
        /// </summary>
        public void ValidarXML(string xmlOuArquivo, string arquivoSchema)
        {
            List<string> erros = new List<string>();
            try
            {
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.ValidationType = ValidationType.Schema;
                settings.ValidationFlags |= XmlSchemaValidationFlags.ReportValidationWarnings;
                settings.Schemas.Add(null, arquivoSchema);
                settings.ValidationEventHandler += (s, e) => erros.Add(e.Message);

                using (TextReader texto = File.Exists(xmlOuArquivo) ? (TextReader)new StreamReader(xmlOuArquivo) : new StringReader(xmlOuArquivo))
                using (XmlReader reader = XmlReader.Create(texto, settings))
                {
                    while (reader.Read()) { }
                }
            }
            catch (Exception ex)
            {
                erros.Add(ex.Message);
            }
            Retorno = erros.Count;
            RetornoString = string.Join("; ", erros);
        }
    }
}
