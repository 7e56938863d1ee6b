using System.Collections.Generic;
using zenvara.sat.dados;
using zenvara.sat.externo;
using zenvara.sat.uteis;
using static zenvara.sat.uteis.Tipos;

namespace TxtToCfe
{
    /// <summary>
    /// Cancela no SAT o cupom autorizado salvo como "AD&lt;chave&gt;.xml" e devolve as linhas do
    /// retorno (Cancelar.RetornoOK ou RetornoCancel) para a tela mostrar.
    /// </summary>
    public class Cancelamento
    {
        public List<string> Gerar(string chave)
        {
            CfeRecepcao.CFe cfe = SAT.CarregarSalvo<CfeRecepcao.CFe>(chave, Funcao.CfeRet);
            // o pedido de cancelamento é gravado com o nome da chave do CF-e (CFe<chave>), como no TXT
            variaveis.Instance.UltimoCFe = cfe.infCFe.Id;

            CancelarHelper helper = new CancelarHelper(cfe.infCFe.Id,
                                                       cfe.infCFe.dest == null ? string.Empty : cfe.infCFe.dest.Item,
                                                       cfe.infCFe.ide.CNPJ,
                                                       cfe.infCFe.ide.numeroCaixa,
                                                       cfe.infCFe.ide.signAC);
            helper.GravarIO();

            Cancelar cancelar = new Cancelar();
            cancelar.ValidarXML();

            string[] arrRet = Caixa.CancelarCfe(Funcoes.GetSessao(), variaveis.Instance.cAtivacao, cfe.infCFe.Id, helper.GetXML());
            if (arrRet.Length > 6 && arrRet[1].Trim() == "07000")
                return cancelar.RetornoOK(arrRet);
            return cancelar.RetornoCancel(arrRet);
        }
    }
}
