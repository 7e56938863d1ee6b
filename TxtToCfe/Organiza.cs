using System.Collections.Generic;
using System.IO;
using zenvara.sat.uteis;
using static zenvara.sat.uteis.Tipos;

namespace TxtToCfe
{
    /// <summary>
    /// Move para as pastas &lt;yyMM&gt;\Autorizado e &lt;yyMM&gt;\Cancelado os cupons (AD*.xml e ADC*.xml)
    /// que uma versão anterior deixou soltos em Notas\Cfe ou na pasta do mês, para a tela listá-los.
    /// </summary>
    public class Organiza
    {
        public void OrganizarArquivosVersaoAnterior()
        {
            string ultimoCFe = variaveis.Instance.UltimoCFe;
            try
            {
                string pastaCfe = SatIO.GetLocal(Funcao.Cfe);
                List<string> pastas = new List<string> { pastaCfe };
                foreach (string pastaMes in Directory.GetDirectories(pastaCfe))
                    if (Funcoes.ExtrairNumero(Path.GetFileName(pastaMes)).Length == 4)
                        pastas.Add(pastaMes);

                foreach (string pasta in pastas)
                {
                    foreach (string arquivo in Directory.GetFiles(pasta, "AD*.xml"))
                    {
                        string nome = Path.GetFileNameWithoutExtension(arquivo);
                        variaveis.Instance.UltimoCFe = nome;
                        string destino = SatIO.FileName(nome.StartsWith("ADC") ? Funcao.CfeCancRet : Funcao.CfeRet);
                        if (!File.Exists(destino))
                            File.Move(arquivo, destino);
                    }
                }
            }
            finally
            {
                variaveis.Instance.UltimoCFe = ultimoCFe;
            }
        }
    }
}
