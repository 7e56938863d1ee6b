/*
 * Builds a SAT cancellation request from pipe-delimited key|value lines, read either from a file
 * or from a list already in memory. Each line is split on '|' and dispatched by its first field to
 * a setter that fills the CFeCanc being built. Some keys write shared state in variaveis.Instance
 * instead, such as the control number and printer name. The path constructor also stores the file
 * path in that shared state and opens the reader at once; GerarCancSAT then runs the whole parse
 * and returns the object.
 */
namespace zenvara.sat.dados
{
    using System.IO;
    using CfeCancSAT;
    using System.Collections.Generic;
    using System;
    using System.Linq;
    using zenvara.sat.uteis;

    public class CancelarHelperTxt
    {
        private StreamReader reader;
        private List<string> rows;
        private CFeCanc oCanc;

        /// <summary>
        /// Setting the path overwrites the shared fullPathFile and opens a new StreamReader on the
        /// file, which throws if the file cannot be opened.
        /// </summary>
        private string PathTxt
        {
            get
            {
                return variaveis.Instance.fullPathFile;
            }
            set
            {
                variaveis.Instance.fullPathFile = value;
                reader = new StreamReader(value);
            }
        }

        public CancelarHelperTxt(string pathTxt)
        {
            PathTxt = pathTxt;
            InstanceObj();
        }

        public CancelarHelperTxt(List<string> rows)
        {
            this.rows = rows;
            InstanceObj();
        }

        /// <summary>
        /// Creates the document with every nested part present, so the setters can assign fields
        /// without null checks.
        /// </summary>
        private void InstanceObj()
        {
            oCanc = new CFeCanc();
            oCanc.infCFe = new CFeCancInfCFe();
            oCanc.infCFe.emit = new infCFeEmit();
            oCanc.infCFe.total = new infCFeTotal();
            oCanc.infCFe.ide = new infCFeIde();
            oCanc.infCFe.dest = new infCFeDest();
        }

        /// <summary>
        /// When no list of lines was given, the file reader is used. The reader is closed and
        /// dropped, so a second call after reading the file would fail on a null reader.
        /// </summary>
        public CFeCanc GerarCancSAT()
        {
            string rowAtual;
            if (rows == null)
            {
                // The using block disposes the reader once the file is read, or when a line
                // throws.
                using (reader)
                    while ((rowAtual = reader.ReadLine()) != null)
                    {
                        RowTest(Split(rowAtual));
                    }
            }
            else
            {
                for (int i = 0; i < rows.Count; i++)
                {
                    RowTest(Split(rows[i]));
                }
            }

            // emit and total are replaced with fresh empty objects, so the returned document
            // carries no values in those parts.
            reader = null;
            oCanc.infCFe.emit = new infCFeEmit();
            oCanc.infCFe.total = new infCFeTotal();
            return oCanc;
        }

        private List<string> Split(string rowAtual)
        {
            return rowAtual.Split('|').ToList();
        }

        /// <summary>
        /// Each recognised key reads campos[1], so a recognised key with no '|' after it throws;
        /// unknown keys are only written to the console. The IDENTIFICA value must be an integer,
        /// as int.Parse throws otherwise.
        /// </summary>
        private void RowTest(List<string> campos)
        {
            if (campos.Count < 1)
                return;

            switch (campos[0])
            {
                case "IDENTIFICA":
                    variaveis.Instance.nControle = int.Parse(campos[1]);
                    break;

                case "SATCNPJ":
                    ide(campos);
                    break;

                case "signAC":
                    signAC(campos);
                    break;

                case "infCFe":
                    infCFe(campos);
                    break;

                case "IMPRESSORA":
                    variaveis.Instance.Param.NomeImpressora = campos[1];
                    break;

                case "nCaixa":
                    nCaixa(campos);
                    break;

                case "dest":
                    dest(campos);
                    break;

                default:
                    Console.WriteLine(campos[0]);
                    break;
            }
        }

        private void signAC(List<string> campos)
        {
            // The given signature is kept only if its trimmed length is exactly 344 or it contains
            // SGR-SAT; otherwise the configured Param.SignAC is used.
            if (campos[1].Trim().Length == 344 || campos[1].Contains("SGR-SAT"))
                oCanc.infCFe.ide.signAC = campos[1].Trim();
            else
                oCanc.infCFe.ide.signAC = variaveis.Instance.Param.SignAC;
        }

        private void nCaixa(List<string> campos)
        {
            // Pads to three characters, e.g. 7 becomes 007; longer values are kept whole.
            oCanc.infCFe.ide.numeroCaixa = campos[1].Trim().PadLeft(3, '0');
        }

        private void infCFe(List<string> campos)
        {
            // The key is stored untrimmed, unlike the other fields.
            oCanc.infCFe.chCanc =
                     campos[1];
        }

        private void ide(List<string> campos)
        {
            oCanc.infCFe.ide.CNPJ = Funcoes.ExtrairNumero(campos[1].Trim());
        }

        /// <summary>
        /// The recipient is read only under Versao0_06. There, a blank value leaves it untouched,
        /// and a number passing neither the CPF nor the CNPJ check is cleared to empty; CPF is
        /// tested before CNPJ, the reverse of CancelarHelper. Under any other version, the item is
        /// marked as not specified.
        /// </summary>
        private void dest(List<string> campos)
        {
            if (variaveis.Instance.Param.VerSoftBasicoConf == Tipos.VersaoSW.Versao0_06)
            {
                if (!campos[1].Trim().Equals(string.Empty))
                {
                    oCanc.infCFe.dest.Item = Funcoes.ExtrairNumero(campos[1].Trim());
                    if (Funcoes.VerCPF(oCanc.infCFe.dest.Item))
                        oCanc.infCFe.dest.ItemElementName = ItemChoiceType.CPF;
                    else if (Funcoes.VerCNPJ(oCanc.infCFe.dest.Item))
                        oCanc.infCFe.dest.ItemElementName = ItemChoiceType.CNPJ;
                    else
                        oCanc.infCFe.dest.Item = string.Empty;
                }
            }
            else
                oCanc.infCFe.dest.ItemFieldSpecified = false;
        }
    }
}
