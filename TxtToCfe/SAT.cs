using System;
using System.Linq;
using System.Runtime.InteropServices;
using zenvara.sat.externo;
using zenvara.sat.imprimir;
using zenvara.sat.uteis;
using static zenvara.sat.uteis.Tipos;

namespace TxtToCfe
{
    /// <summary>
    /// Chamadas do SAT usadas pelas telas: status operacional, reimpressão de um cupom salvo,
    /// corte forçado do papel e a chave do cupom autorizado de um cancelamento salvo.
    /// </summary>
    public static class SAT
    {
        public static StatusOp StatusOperacionalToObj()
        {
            return Caixa.ConsultarStatusOperacionalToObj();
        }

        /// <summary>
        /// Reimprime o arquivo salvo "AD&lt;chave&gt;.xml" (venda) ou "ADC&lt;chave&gt;" (cancelamento).
        /// A pasta do mês vem da própria chave do arquivo.
        /// </summary>
        public static void ReImpressao(string arquivo, bool bCanc)
        {
            string nome = arquivo.Replace(".xml", "");
            if (bCanc)
                new Imprimir_Cupom(CarregarSalvo<CfeCanc6.CFeCanc>(nome, Funcao.CfeCancRet)).imprimir();
            else
                new Imprimir_Cupom(CarregarSalvo<CfeRecepcao.CFe>(nome, Funcao.CfeRet)).imprimir();
        }

        /// <summary>
        /// Envia à impressora configurada o comando de corte (CorteEspecifico, senão CortePapel),
        /// escrito como códigos decimais separados por vírgula, por exemplo "27,109".
        /// Sem comando ou sem impressora não faz nada.
        /// </summary>
        public static void CutterForce()
        {
            string comando = string.IsNullOrWhiteSpace(variaveis.Instance.CorteEspecifico) ? variaveis.Instance.CortePapel : variaveis.Instance.CorteEspecifico;
            if (string.IsNullOrWhiteSpace(comando) || string.IsNullOrWhiteSpace(variaveis.Instance.NomeImpressora))
                return;

            byte[] bytes = comando.Split(',').Select(c => byte.Parse(c.Trim())).ToArray();
            EnviarBytes(variaveis.Instance.NomeImpressora, bytes);
        }

        /// <summary>
        /// "ADC&lt;chave&gt;" -> "AD&lt;chave do cupom cancelado&gt;", lido do chCanc do cancelamento salvo.
        /// </summary>
        public static string GetChaveAutorizadoOfCancelado(string chaveCancelado)
        {
            return CarregarSalvo<CfeCanc6.CFeCanc>(chaveCancelado, Funcao.CfeCancRet).infCFe.chCanc.Replace("CFe", "AD");
        }

        /// <summary>
        /// Lê o cupom salvo com o nome dado ("AD…"/"ADC…"), na pasta do mês da própria chave;
        /// UltimoCFe volta ao que era.
        /// </summary>
        internal static T CarregarSalvo<T>(string nome, Funcao funcao) where T : new()
        {
            string ultimoCFe = variaveis.Instance.UltimoCFe;
            try
            {
                variaveis.Instance.UltimoCFe = nome;
                return (T)Serealizar.Deserealizar<T>(new T(), SatIO.LoadFileXML(SatIO.FileName(funcao)).OuterXml);
            }
            finally
            {
                variaveis.Instance.UltimoCFe = ultimoCFe;
            }
        }

        #region Impressão direta (winspool)
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class DOCINFOA
        {
            [MarshalAs(UnmanagedType.LPStr)] public string pDocName;
            [MarshalAs(UnmanagedType.LPStr)] public string pOutputFile;
            [MarshalAs(UnmanagedType.LPStr)] public string pDataType;
        }

        [DllImport("winspool.drv", EntryPoint = "OpenPrinterA", CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern bool OpenPrinter(string szPrinter, out IntPtr hPrinter, IntPtr pd);

        [DllImport("winspool.drv", EntryPoint = "ClosePrinter", SetLastError = true)]
        private static extern bool ClosePrinter(IntPtr hPrinter);

        [DllImport("winspool.drv", EntryPoint = "StartDocPrinterA", CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern bool StartDocPrinter(IntPtr hPrinter, int level, [In, MarshalAs(UnmanagedType.LPStruct)] DOCINFOA di);

        [DllImport("winspool.drv", EntryPoint = "EndDocPrinter", SetLastError = true)]
        private static extern bool EndDocPrinter(IntPtr hPrinter);

        [DllImport("winspool.drv", EntryPoint = "WritePrinter", SetLastError = true)]
        private static extern bool WritePrinter(IntPtr hPrinter, byte[] pBytes, int dwCount, out int dwWritten);

        private static void EnviarBytes(string impressora, byte[] bytes)
        {
            IntPtr hPrinter;
            if (!OpenPrinter(impressora, out hPrinter, IntPtr.Zero))
                throw new Exception("Erro na configuração da impressora: " + impressora);
            try
            {
                int escritos;
                if (!StartDocPrinter(hPrinter, 1, new DOCINFOA { pDocName = "Corte", pDataType = "RAW" }) ||
                    !WritePrinter(hPrinter, bytes, bytes.Length, out escritos) || escritos != bytes.Length)
                    throw new Exception("Erro ao enviar o corte para a impressora: " + impressora);
                EndDocPrinter(hPrinter);
            }
            finally
            {
                ClosePrinter(hPrinter);
            }
        }
        #endregion
    }
}
