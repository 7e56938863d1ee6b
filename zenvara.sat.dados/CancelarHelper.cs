/*
 * Holds a SAT cancellation document, built either from loose fields or from an existing CFeCanc,
 * and serialises it into a compact single-line XML string that GravarIO saves under the CfeCanc
 * function.
 */
namespace zenvara.sat.dados
{
    using CfeCancSAT;
    using System;
    using zenvara.sat.uteis;
    using static zenvara.sat.uteis.Tipos;

    public class CancelarHelper
    {
        private CFeCanc oCanc;

        /// <summary>
        /// After Funcoes.ExtrairNumero, the document is set as recipient only if it is longer than
        /// 8 characters; it is tried as a CNPJ first, then a CPF, and one matching neither throws.
        /// A shorter or empty value leaves dest without an item. total and emit are created empty.
        /// </summary>
        public CancelarHelper(string chCfe,
                              string doc,
                              string cnpj,
                              string nCaixa,
                              string signAC)
        {
            oCanc = new CFeCanc();
            oCanc.infCFe = new CFeCancInfCFe();
            oCanc.infCFe.chCanc = chCfe;

            oCanc.infCFe.dest = new infCFeDest();
            doc = Funcoes.ExtrairNumero(doc);
            if (doc.Length > 8)
            {
                oCanc.infCFe.dest.Item = doc;
                if (Funcoes.VerCNPJ(oCanc.infCFe.dest.Item))
                    oCanc.infCFe.dest.ItemElementName = ItemChoiceType.CNPJ;
                else if (Funcoes.VerCPF(oCanc.infCFe.dest.Item))
                    oCanc.infCFe.dest.ItemElementName = ItemChoiceType.CPF;
                else
                    throw new Exception("Documento inválido: CPF/CNPJ");
            }

            oCanc.infCFe.ide = new infCFeIde();
            oCanc.infCFe.ide.CNPJ = cnpj;
            oCanc.infCFe.ide.numeroCaixa = nCaixa;
            oCanc.infCFe.ide.signAC = signAC;
            oCanc.infCFe.total = new infCFeTotal();
            oCanc.infCFe.emit = new infCFeEmit();
        }

        public CancelarHelper(CFeCanc canc)
        {
            oCanc = canc;
        }

        /// <summary>
        /// Prepends the UTF-8 declaration and strips line breaks together with their indentation.
        /// Longer indents are replaced first, because removing the one-space form first would leave
        /// the rest of a deeper indent behind. For example, '&gt;\r\n  &lt;ide&gt;' becomes
        /// '&gt;&lt;ide&gt;', and the final step joins tags still separated by a single space.
        /// </summary>
        public string GetXML()
        {
            string retorno = Serealizar.Gerar(oCanc);
            retorno = @"<?xml version=""1.0"" encoding=""UTF-8""?>" + retorno;
            retorno = retorno.Replace("\r\n     ", "")
                             .Replace("\r\n    ", "")
                             .Replace("\r\n   ", "")
                             .Replace("\r\n  ", "")
                             .Replace("\r\n ", "")
                             .Replace("> <", "><");
            return retorno;
        }

        public void GravarIO()
        {
            SatIO.GravarXML(GetXML(), Funcao.CfeCanc);
        }
    }
}
