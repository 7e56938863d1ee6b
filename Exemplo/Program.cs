/*
 * Reads a sale, or with -c a cancellation, from a text file, sends it to the SAT and prints the
 * returned lines. Configuration is loaded first and saved after either path; the printed lines
 * come from RetornoOK or RetornoCancel.
 */
using System;
using System.Collections.Generic;
using zenvara.sat.dados;
using zenvara.sat.externo;
using zenvara.sat.uteis;

namespace Exemplo
{
    /// <summary>
    /// Exemplo do README: "Exemplo.exe venda.txt" envia a venda do arquivo ao SAT;
    /// "Exemplo.exe -c cancelamento.txt" cancela. Mostra as linhas de retorno.
    /// </summary>
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            // "-c" counts only as the first of at least two arguments; otherwise the run is a
            // sale.
            bool bCanc = args.Length > 1 && args[0] == "-c";
            // The file is always the last argument, so running with no arguments throws here.
            string arquivo = args[args.Length - 1];
            SatIO.LerConfig();

            List<string> retorno;
            if (bCanc)
            {
                CfeCancSAT.CFeCanc canc = new CancelarHelperTxt(arquivo).GerarCancSAT();
                Cancelar cancelar = new Cancelar();
                cancelar.GravarXML(canc);
                cancelar.ValidarXML();
                string[] arrRet = Caixa.CancelarCfe(Funcoes.GetSessao(), variaveis.Instance.Param.cAtivacao, canc.infCFe.chCanc, new CancelarHelper(canc).GetXML());
                // Success needs more than six fields with code 07000 in field 1.
                retorno = arrRet.Length > 6 && arrRet[1] == "07000" ? cancelar.RetornoOK(arrRet) : cancelar.RetornoCancel(arrRet);
            }
            else
            {
                Venda venda = new Venda(new VendaHelperTxt(arquivo).GerarCfeSAT());
                venda.GravarXML();
                // An invalid sale is never sent; its error rows are printed instead.
                if (!venda.isCfeValid(venda.GetXML()))
                    retorno = venda.rowsError;
                else
                {
                    string[] arrRet = Caixa.EnviarCfe(venda.GetXML());
                    // Sales use code 06000 in field 1.
                    retorno = arrRet.Length > 6 && arrRet[1] == "06000" ? venda.RetornoOK(arrRet) : venda.RetornoCancel(arrRet);
                }
            }
            SatIO.GravarConfig();

            foreach (string linha in retorno)
                Console.WriteLine(linha);
            // Returns 0 even when the SAT rejects the request.
            return 0;
        }
    }
}
