/*
 * Reads and writes the files of the SAT workflow under PathStartup\Notas. Folder, name prefix and
 * suffix are chosen by Tipos.Funcao, and FileName joins them, creating the folder on the way.
 * State is shared through the variaveis singleton: Param's nPDV, UltimaSessao and UltimoCFe shape
 * the file names. FullPath records the current file in PathXmlEmProcesso, which GravarLog and
 * CopiarThread read later. Parametros and Email settings are serialized through Serealizar into
 * the Config and Email files and read back by LerConfig and LerConfigEmail, which show and save
 * errors instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using zenvara.sat.uteis;

namespace zenvara.sat.uteis
{
    public static class SatIO
    {
        static DateTime DataStatus;
        #region Pasta
        /// <summary>
        /// Every folder starts at PathStartup\Notas. CfeRet and CfeCancRet go into an Autorizado or
        /// Cancelado subfolder of the AnoMes folder, so with AnoMes "2403" a CfeRet folder is
        /// ...\Notas\Cfe\2403\Autorizado. Funcao values with no case here, such as Config and
        /// Email, stay in \Notas itself. The folder is created before returning, so callers can
        /// write into it straight away.
        /// </summary>
        static string Pasta(Tipos.Funcao funcao)
        {
            string sDir = variaveis.Instance.PathStartup + @"\Notas";
            switch (funcao)
            {
                case Tipos.Funcao.Cfe:
                    sDir += @"\Cfe";
                    break;
                case Tipos.Funcao.CfeRet:
                    sDir += @"\Cfe\" + AnoMes() + "\\Autorizado";
                    break;
                case Tipos.Funcao.CfeCanc:
                    sDir += @"\Cfe";
                    break;
                case Tipos.Funcao.CfeCancRet:
                    sDir += @"\Cfe\" + AnoMes() + "\\Cancelado";
                    break;
                case Tipos.Funcao.PastaMes:
                    sDir += @"\Cfe\" + AnoMes();
                    break;
                case Tipos.Funcao.PastaNuvem:
                    sDir += @"\Cfe\Nuvem";
                    break;
            }
            CriarDiretorio(sDir);
            return sDir;
        }

        /// <summary>
        /// Returns four characters used as the month folder name. While no CFe has been recorded,
        /// they come from the clock as yyMM. Otherwise they are characters 2 to 5 of
        /// Funcoes.ExtrairNumero(UltimoCFe), so the folder follows the last CFe rather than today's
        /// date. A result shorter than six characters makes Substring throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        static string AnoMes()
        {
            string ret = string.Empty;

            if (string.IsNullOrEmpty(variaveis.Instance.Param.UltimoCFe))
                ret = DateTime.Now.ToString("yyMM");
            else
                ret = Funcoes.ExtrairNumero(variaveis.Instance.Param.UltimoCFe).Substring(2, 4);

            return ret;
        }

        /// <summary>
        /// Returns the folder only, with no file name. Unlike FileName, it also works for Funcao
        /// values that Prefixo has no case for, such as PastaMes.
        /// </summary>
        public static string GetLocal(Tipos.Funcao funcao)
        {
            return Pasta(funcao);
        }
        #endregion

        #region prefixo
        /// <summary>
        /// Returns the file name part with a leading backslash, built from the current Param
        /// values. For Cfe it is the PDV number left-padded to three digits plus UltimaSessao; nPDV
        /// "1" with session "000123" gives \001000123. CfeRet and PastaNuvem reuse UltimoCFe with
        /// "CFe" swapped for "AD".
        /// </summary>
        static string Prefixo(Tipos.Funcao funcao)
        {
            string ret = string.Empty;

            switch (funcao)
            {
                case Tipos.Funcao.Cfe:
                    ret = @"\" + variaveis.Instance.Param.nPDV.PadLeft(3, '0') + variaveis.Instance.Param.UltimaSessao;
                    break;
                case Tipos.Funcao.CfeRet:
                    ret = @"\" + variaveis.Instance.Param.UltimoCFe.Replace("CFe", "AD");
                    break;
                case Tipos.Funcao.CfeCanc:
                    ret = @"\" + variaveis.Instance.Param.UltimoCFe;
                    break;
                // Replacing AD first and CFe second gives an ADC name from either form; for
                // example, "AD123" and "CFe123" both become "ADC123".
                case Tipos.Funcao.CfeCancRet:
                    ///caso ja tenho ADC não precisa mais adicionar
                    if (variaveis.Instance.Param.UltimoCFe.Contains("ADC"))
                        ret = @"\" + variaveis.Instance.Param.UltimoCFe;
                    else
                        ret = @"\" + variaveis.Instance.Param.UltimoCFe.Replace("AD", "ADC").Replace("CFe", "ADC");
                    break;

                case Tipos.Funcao.Config:
                    ret = @"\Config";
                    break;
                case Tipos.Funcao.Email:
                    ret = @"\Email";
                    break;
                case Tipos.Funcao.PastaNuvem:
                    ret = @"\" + variaveis.Instance.Param.UltimoCFe.Replace("CFe", "AD");
                    break;
            }

            // Every case adds at least a backslash, so ret is empty only when no case matched, as
            // with PastaMes. Those values throw here.
            if (ret.Trim().Equals(""))
            {
                throw new Exception("Nome do Arquivo Vazio..: NameFile ");
            }
            return ret;
        }

        static string DescStatus()
        {
            return DataStatus.ToString("yyyyMMddTHHmmss");
        }
        #endregion

        #region Sufixo
        /// <summary>
        /// Every Funcao gets .xml. GravarTXT makes its .txt name by string replacement on this
        /// suffix.
        /// </summary>
        static string Sufixo(Tipos.Funcao funcao)
        {
            string ret = string.Empty;
            switch (funcao)
            {
                default:
                    ret = ".xml";
                    break;
            }
            return ret;
        }
        #endregion

        #region MontarNome
        /// <summary>
        /// Joins folder, prefix and suffix; for Cfe this gives ...\Notas\Cfe\001000123.xml. Pasta
        /// runs first, so the folder is created even when Prefixo then throws.
        /// </summary>
        public static string FileName(Tipos.Funcao funcao)
        {
            return Pasta(funcao) + Prefixo(funcao) + Sufixo(funcao);
        }

        /// <summary>
        /// Besides building the name, records it as the file in progress and deletes any file
        /// already at that path. Writers that go through it therefore always start from a fresh
        /// file.
        /// </summary>
        static string FullPath(Tipos.Funcao funcao)
        {
            try
            {
                #region Tratava nome mda do arquivo
                // GravarLog later reads PathXmlEmProcesso to name error logs, and CopiarThread
                // uses it as the copy source.
                variaveis.Instance.PathXmlEmProcesso = FileName(funcao);
                DeletarXML(variaveis.Instance.PathXmlEmProcesso);
                #endregion
            }
            catch
            {
                throw;
            }
            return variaveis.Instance.PathXmlEmProcesso;
        }
        #endregion

        /// <summary>
        /// Parsing first means malformed XML throws XmlException before FullPath deletes or records
        /// anything.
        /// </summary>
        public static void GravarXML(string sXml, Tipos.Funcao funcao)
        {
            try
            {
                XmlDocument xml = new XmlDocument();
                xml.LoadXml(sXml);
                GravarXML(xml, funcao);
            }
            catch
            {
                throw;
            }
        }

        public static void GravarXML(XmlDocument xDoc, Tipos.Funcao funcao)
        {
            try
            {
                // UTF8Encoding(false) writes no byte-order mark. Formatting.None adds no
                // indentation, so the document keeps the layout it was loaded with.
                using (XmlTextWriter wt = new XmlTextWriter(FullPath(funcao), new UTF8Encoding(false)))
                {
                    wt.Formatting = Formatting.None;
                    xDoc.WriteTo(wt);wt.Close();
                }
            }
            catch 
            {
                throw;
            }
        }

        public static void GravarLog(string local, Tipos.LogAtividade ativ)
        {
            string xml = Serealizar.Gerar<Tipos.LogAtividade>(ativ);
            XmlDocument xDoc = new XmlDocument();
            xDoc.LoadXml(xml);
            string sPathName = string.Empty;
            CriarDiretorio(local);
            if (string.IsNullOrEmpty(variaveis.Instance.PathXmlEmProcesso))
                sPathName = local + string.Format(@"\@@Erro_{0}.xml", DateTime.Now.ToString("dd-MM-yyyy-HHmmss"));
            else
                sPathName = local + variaveis.Instance.PathXmlEmProcesso.Substring(variaveis.Instance.PathXmlEmProcesso.LastIndexOf('\\')).Replace(".xml", "x_erro.xml");

            using (XmlTextWriter wt = new XmlTextWriter(sPathName, new UTF8Encoding(false)))
            {
                xDoc.WriteTo(wt);
                wt.Close();
            }
        }

        #region Deletar Rename
        /// <summary>
        /// Deletes only when the file exists, so a missing file is not an error. Other IO failures
        /// are rethrown.
        /// </summary>
        static void DeletarXML(string pathFile)
        {
            try
            {
                FileInfo fi = new FileInfo(pathFile);
                if (fi.Exists)
                    fi.Delete();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Does nothing when pathFile is missing. FileInfo.MoveTo throws IOException if newPath
        /// already exists.
        /// </summary>
        public static void Renomear(string pathFile, string newPath)
        {
            try
            {
                FileInfo fi = new FileInfo(pathFile);
                if (fi.Exists)
                    fi.MoveTo(newPath);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region pasta
        /// <summary>
        /// DirectoryInfo.Create also builds any missing parent folders; an existing folder is left
        /// as it is.
        /// </summary>
        public static void CriarDiretorio(string nmPasta)
        {
            try
            {
                DirectoryInfo diInfo = new DirectoryInfo(nmPasta);
                if (!diInfo.Exists)
                    diInfo.Create();
            }
            catch
            {
                throw;
            }
        }

        static void DeletarDiretorio()
        {
        }
        #endregion

        #region Log texto
        /// <summary>
        /// Goes through FullPath, so it sets PathXmlEmProcesso and deletes that Funcao's .xml file
        /// before appending the text to the .txt beside it.
        /// </summary>
        public static void GravarTXT(string texto, Tipos.Funcao funcao)
        {
            GravarTXT(texto, FullPath(funcao).Replace(".xml", ".txt"));
        }

        /// <summary>
        /// Opens the file in append mode and creates it if missing. Each call adds the text plus a
        /// newline.
        /// </summary>
        public static void GravarTXT(string texto, string fileName)
        {
            StreamWriter sw = new StreamWriter(fileName, true);
            sw.WriteLine(texto);
            sw.Close();
        }
        #endregion

        #region Arquivo
        /// <summary>
        /// File.Create truncates an existing file, so afterwards the file holds only this text.
        /// </summary>
        public static void FileWrite(string texto, string fullpath)
        {
            using (StreamWriter sw = new StreamWriter(File.Create(fullpath)))
            {
                sw.Write(texto);
                sw.Close();
            }
        }

        /// <summary>
        /// Writes each entry on its own line. An empty array leaves an empty file.
        /// </summary>
        public static void FileWrite(string[] rowsText, string fullpath)
        {
            using (StreamWriter sw = new StreamWriter(File.Create(fullpath)))
            {
                foreach (string txt in rowsText)
                    sw.WriteLine(txt);
                sw.Close();
            }
        }

        /// <summary>
        /// sDados may be a path or XML text. An existing path is read fully into memory and parsed
        /// from there, so the file is closed before parsing. Anything else is parsed as XML, so a
        /// missing path also ends in an XmlException.
        /// </summary>
        public static XmlDocument LoadFileXML(string sDados)
        {
            bool isFile = false;
            try
            {
                XmlDocument xDados = new XmlDocument();

                if (File.Exists(sDados))
                {
                    isFile = true;
                    xDados.Load(ByteToStr(ReadFile(sDados)));
                }
                else
                    xDados.LoadXml(sDados);

                return xDados;
            }
            catch(Exception e)
            {
                // When reading a file failed, GravarLog writes one error log per process holding
                // the file to PathStartup\Log. The original exception is then rethrown.
                if(isFile)
                {
                    List<Process> lockingProcesses = ArquivoPreso.WhoIsLocking(sDados);
                    foreach (var lockingProcess in lockingProcesses)
                    {
                        Tipos.LogAtividade log = new Tipos.LogAtividade();
                        log.operacao = Tipos.Operacao.Outras_LerConfig;
                        log.status = Tipos.Status.Erro;
                        log.msg = $"O arquivo {sDados}, está em uso no processo {lockingProcess.ProcessName}, PID {lockingProcess.Id}";
                        GravarLog(variaveis.Instance.PathStartup + @"\Log", log);
                    }
                }
                throw e;
            }
        }

        /// <summary>
        /// OuterXml is the re-serialized document, not the file's bytes verbatim.
        /// </summary>
        public static string LoadFileToTexto(string sDados)
        {
            return LoadFileXML(sDados).OuterXml;
        }

        /// <summary>
        /// Read the file as byte
        /// </summary>
        /// <param name="filePath">path of the file to be read</param>
        /// <returns>a byte array</returns>
        public static byte[] ReadFile(string filePath)
        {
            byte[] buffer;
            FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read);

            try
            {
                // The cast to int limits the file to int.MaxValue bytes. An empty file gives a
                // zero-length buffer, and the loop below exits at once.
                int length = (int)fileStream.Length; // get file length
                buffer = new byte[length];          // create buffer
                int count;                          // actual number of bytes read
                int sum = 0;                        // total number of bytes read

                // read until Read method returns 0 (end of the stream has been reached)
                while ((count = fileStream.Read(buffer, sum, length - sum)) > 0)
                    sum += count;  // sum is a buffer offset for next reading
            }
            catch(Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Closing in finally releases the handle even when Read throws.
                fileStream.Close();
            }

            return buffer;
        }

        //Convert Byte Array into a Stream
        public static MemoryStream ByteToStr(byte[] buffer)
        {
            
            // The MemoryStream wraps the array starting at position 0, so it is ready for
            // XmlDocument.Load or a StreamReader.
            return new MemoryStream(buffer);
        }

        ///Converts a byte array to a string using ISO-8859-1 encoding
        public static string ByteToString(byte[] buffer)
        {
            // ISO-8859-1 maps each byte to exactly one char, so any byte array converts without an
            // exception.
            return System.Text.Encoding.GetEncoding("ISO-8859-1").GetString(buffer);
        }
        #endregion

        #region Ler Gravar Configuração
        /// <summary>
        /// Serealizar.Gerar returns the element text without a declaration, so a UTF-8 declaration
        /// is prepended. The old Config file, \Notas\Config.xml, is deleted and the document is
        /// rewritten without a byte-order mark.
        /// </summary>
        public static void GravarConfig()
        {
            StringBuilder sFile = new StringBuilder();
            sFile.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");

            sFile.Append(Serealizar.Gerar<Parametros>(variaveis.Instance.Param));

            sFile.ToString().Replace("\r\n     ", "").Replace("\r\n    ", "").Replace("\r\n   ", "").Replace("\r\n  ", "")
                            .Replace("\r\n ", "").Replace(">    <", "><").Replace(">   <", "><").Replace(">  <", "><").Replace("> <", "><");

            string PathFile = FileName(Tipos.Funcao.Config);
            DeletarXML(PathFile);
            XmlDocument xDoc = new XmlDocument();
            xDoc.LoadXml(sFile.ToString());

            using (XmlTextWriter wt = new XmlTextWriter(PathFile, new UTF8Encoding(false)))
            {
                xDoc.WriteTo(wt);
                wt.Close();
            }
        }

        public static void GravarConfigEmail()
        {
            // Senha and De are replaced inside the shared Emails object itself, so they stay in
            // their Malito._Enc form after this call until LerConfigEmail reloads them. Both must
            // be non-null, because Equals is called on them.
            if (!variaveis.Instance.Emails.Senha.Equals(string.Empty))
                variaveis.Instance.Emails.Senha = Malito._Enc(variaveis.Instance.Emails.Senha);

            if (!variaveis.Instance.Emails.De.Equals(string.Empty))
                variaveis.Instance.Emails.De = Malito._Enc(variaveis.Instance.Emails.De);

            StringBuilder sFile = new StringBuilder();
            sFile.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");

            // The whole serialized Email, including the already-processed Senha and De, goes
            // through Malito._Enc a second time and is wrapped in a malito element.
            sFile.Append("<malito>" + Malito._Enc(Serealizar.Gerar<Email>(variaveis.Instance.Emails)) + "</malito>");

            sFile.ToString().Replace("\r\n     ", "").Replace("\r\n    ", "").Replace("\r\n   ", "").Replace("\r\n  ", "")
                            .Replace("\r\n ", "").Replace(">    <", "><").Replace(">   <", "><").Replace(">  <", "><").Replace("> <", "><");

            string PathFile = FileName(Tipos.Funcao.Email);
            DeletarXML(PathFile);
            XmlDocument xDoc = new XmlDocument();
            xDoc.LoadXml(sFile.ToString());

            using (XmlTextWriter wt = new XmlTextWriter(PathFile, new UTF8Encoding(false)))
            {
                xDoc.WriteTo(wt);
                wt.Close();
            }
        }

        /// <summary>
        /// Creates the settings file with the defaults when it does not exist. Rewrites the
        /// settings from memory first unless the session is "000000", then reloads them from
        /// disk. Any failure is shown and saved as a text file in PathStartup instead of being
        /// thrown.
        /// </summary>
        public static void LerConfig()
        {
            try
            {
                // A first run writes defaults through CreateConfig, which clears UltimaSessao, so
                // the rewrite below runs as well. A null Param with an existing file throws at
                // UltimaSessao and ends in the catch.
                if (!File.Exists(FileName(Tipos.Funcao.Config)))
                    CreateConfig();

                //atualiza arquivo para nova Versao
                if (!variaveis.Instance.Param.UltimaSessao.Equals("000000"))
                    GravarConfig();

                // The file is reloaded and passed as text, so Deserealizar takes its string
                // branch. Param is replaced by what is on disk.
                variaveis.Instance.Param = (Parametros)Serealizar.Deserealizar<Parametros>(new Parametros(), LoadFileXML(FileName(Tipos.Funcao.Config)).OuterXml);
            }
            catch (Exception erro)
            {
                StringBuilder erros = new StringBuilder();
                erros.Append("Erro ao ler xml de configuração\n");
                erros.Append("Necessário reconfigurar\n\n");

                erros.Append(string.Format("Message:[{0}]\n", erro.Message));
                erros.Append(string.Format("Source:[{0}]\n", erro.Source));
                erros.Append(string.Format("StackTrace:[{0}]\n", erro.StackTrace));

                if (erro.InnerException != null)
                {
                    erros.Append(string.Format("InnerMessage:[{0}]\n", erro.InnerException.Message));
                    erros.Append(string.Format("InnerSource:[{0}]\n", erro.InnerException.Source));
                    erros.Append(string.Format("InnerStackTrace:[{0}]\n", erro.InnerException.StackTrace));
                }
                MessageBox.Show(erros.ToString(), ".:: Lendo Configurações", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                // The current time is appended to "Config", and the file is written with no
                // extension.
                GravarTXT(erros.ToString(), Path.Combine(variaveis.Instance.PathStartup, "Config" + DateTime.Now.ToString("yyyyMMddHHmmss")));
            }
        }

        public static void LerConfigEmail()
        {
            try
            {
                // A missing Email file is not reported as missing: LoadFileXML parses the path
                // text as XML, throws, and the catch below handles it.
                string sDados = LoadFileXML(FileName(Tipos.Funcao.Email)).OuterXml;
                
                if (sDados.Trim().Length < 1)
                    return;

                // Takes the text between <malito> and </malito>, runs it through Malito._Dec and
                // prepends a declaration before deserializing. Each non-empty Senha and De then
                // goes through Malito._Dec, undoing GravarConfigEmail's steps in reverse order.
                int ini = sDados.IndexOf("<malito>") + "<malito>".Length;
                sDados = ("<?xml version=\"1.0\" encoding=\"UTF-8\"?>" + Malito._Dec(sDados.Substring(ini, sDados.IndexOf("</malito>") - ini)));
                variaveis.Instance.Emails = (Email)Serealizar.Deserealizar<Email>(new Email(), sDados);
                if (!variaveis.Instance.Emails.Senha.Equals(string.Empty)) variaveis.Instance.Emails.Senha = Malito._Dec(variaveis.Instance.Emails.Senha);
                if (!variaveis.Instance.Emails.De.Equals(string.Empty)) variaveis.Instance.Emails.De = Malito._Dec(variaveis.Instance.Emails.De);
            }
            catch (Exception erro)
            {
                StringBuilder erros = new StringBuilder();
                erros.Append("Erro ao ler xml de configuração de EMAIL\n");
                erros.Append("Necessário reconfigurar\n\n");

                erros.Append(string.Format("Message:[{0}]\n", erro.Message));
                erros.Append(string.Format("Source:[{0}]\n", erro.Source));
                erros.Append(string.Format("StackTrace:[{0}]\n", erro.StackTrace));

                if (erro.InnerException != null)
                {
                    erros.Append(string.Format("InnerMessage:[{0}]\n", erro.InnerException.Message));
                    erros.Append(string.Format("InnerSource:[{0}]\n", erro.InnerException.Source));
                    erros.Append(string.Format("InnerStackTrace:[{0}]\n", erro.InnerException.StackTrace));
                }
                MessageBox.Show(erros.ToString(), ".:: Lendo Configurações de Email", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                GravarTXT(erros.ToString(), Path.Combine(variaveis.Instance.PathStartup, "ConfigEmail" + DateTime.Now.ToString("yyyyMMddHHmmss")));
            }
        }

        /// <summary>
        /// Fills Param with fixed defaults and saves them: PDV 001, empty session and last CFe, and
        /// both print flags off.
        /// </summary>
        static void CreateConfig()
        {
            if (variaveis.Instance.Param == null)
                variaveis.Instance.Param = new Parametros();

            variaveis.Instance.Param.cAtivacao = "satdimep";
            variaveis.Instance.Param.nPDV = "001";
            variaveis.Instance.Param.UltimaSessao = string.Empty;
            variaveis.Instance.Param.UltimoCFe = string.Empty;
            variaveis.Instance.Param.NomeImpressora = "Diebold Procomp TSP143MU_A";
            variaveis.Instance.Param.SignAC = "SGR-SAT SISTEMA DE GESTAO E RETAGUARDA DO SAT";
            variaveis.Instance.Param.PrintTXTResum = false;
            variaveis.Instance.Param.PrintPreview = false;

            GravarConfig();
        }
        #endregion

        #region classe generica
        /// <summary>
        /// A plain XmlSerializer round trip without Gerar's cleanup. ToXML keeps the declaration,
        /// which says utf-16 because StringWriter is UTF-16, and keeps the xsi and xsd namespace
        /// declarations.
        /// </summary>
        public class Generico<T>
        {
            public static T FromXML(string xml)
            {
                using (var stringReader = new System.IO.StringReader(xml))
                {
                    var serializer = new XmlSerializer(typeof(T));
                    // Throws InvalidOperationException when the text does not match T's serialized
                    // shape.
                    return (T)serializer.Deserialize(stringReader);
                }
            }

            public static string ToXML(T obj)
            {
                using (var stringWriter = new System.IO.StringWriter(new StringBuilder()))
                {
                    var serializer = new XmlSerializer(typeof(T));
                    serializer.Serialize(stringWriter, obj);
                    return stringWriter.ToString();
                }
            }
        }
        #endregion

        /// <summary>
        /// Copies on a new thread, so the caller does not wait; a copy that fails is dropped and
        /// not reported back to it.
        /// </summary>
        public static void CopyFile()
        {
            System.Threading.Thread thr = new System.Threading.Thread(new System.Threading.ThreadStart(CopiarThread));
            thr.Start();
        }

        /// <summary>
        /// Reads PathXmlEmProcesso and UltimoCFe when the thread runs, not when CopyFile was
        /// called, so changes made in between change what is copied. The target is in
        /// \Notas\Cfe\Nuvem, with the CFe name switched to AD. An existing target is replaced.
        /// </summary>
        static void CopiarThread()
        {
            try
            {
                if (File.Exists(variaveis.Instance.PathXmlEmProcesso))
                {
                    string Destino = FileName(Tipos.Funcao.PastaNuvem);
                    if (File.Exists(Destino))
                        DeletarXML(Destino);

                    File.Copy(variaveis.Instance.PathXmlEmProcesso, Destino, true);
                }
            }
            catch
            {
            }
        }
    }
}
