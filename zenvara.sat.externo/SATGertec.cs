using System;
using System.Runtime.InteropServices;
using System.Text;

namespace zenvara.sat.externo
{
    /// <summary>
    /// Thin wrapper over the device library exposed through GerSatDll: every method parses the
    /// session number, makes one native call and copies the returned ANSI text into a managed
    /// string.
    /// </summary>
    public unsafe class SATGertec : ISATDLL
    {
        /// <summary>
        /// A função de teste fim à fim tem como objetivo receber uma mensagem em pDadosVenda contendo um CF-e-SAT definido no Manual
        /// de Integração Fiscal do Aplicativo Comercial, montar o Cupom correspondente o imprimir.
        ///
        /// </summary>
        /// <param name="nSessao">Número da sessão atual, deve estar numa faixa entre 0 e 999999 caso contrário o retorno é inválido</param>
        /// <param name="cAtivacao">Código de ativação atual do SAT</param>
        /// <param name="pDadosVenda">Arquivo XML com os dados da venda</param>
        /// <returns>retorna string contendo a mensagem de retorno recebida pela função teste fim à fim</returns>
        public string mTesteFimAFim(string nSessao, string cAtivacao, string pDadosVenda)
        {
            int intParsed = 0;
            // TryParse result is discarded, so a null, empty, non-numeric or out-of-range session
            // string reaches the device as 0 rather than raising an error here.
            _ = Int32.TryParse(nSessao, out intParsed);
            // The reply is read as ANSI from the pointer the library returns; this wrapper never
            // frees that pointer.
            return Marshal.PtrToStringAnsi((IntPtr)GerSatDll.TesteFimAFim(intParsed, cAtivacao, pDadosVenda));
        }

        /// <summary>
        /// Função da camada de aplicativo comercial que informa sobre o estado de funcionamento geral do equipamento SAT.
        ///
        /// Seu retorno pode ser utilizado pelo Contribuinte para orienta-lo sobre como proceder em casos de mau funcionamento
        /// do equipamento ou do SAT, indicando, por exemplo, que o equipamento se encontra inoperante, bloqueado, com memória
        /// de armazenamento cheia, ou ainda informando se existe comunicação com SEFAZ ou com a rede elétrica.
        /// </summary>
        /// <param name="nSessao">Identificador da sessão</param>
        /// <param name="cAtivacao">Código de ativação atual do SAT</param>
        /// <returns>retorna string contendo a mensagem de retorno recebida pela função consultar Status Operacional</returns>
        public string mConsultarStatusOperacional(string nSessao, string cAtivacao)
        {
            try
            {
                int intParsed = 0;
                // Same parsing rule as the other methods: an unparsable session becomes 0.
                _ = Int32.TryParse(nSessao, out intParsed);

                string res = Marshal.PtrToStringAnsi((IntPtr)GerSatDll.ConsultarStatusOperacional(intParsed, cAtivacao));
                // The ANSI reply is turned back into its raw bytes with the machine's default code
                // page and then decoded as UTF-8, so accented text in the status message shows
                // correctly only when the device actually sent UTF-8 bytes.
                byte[] bytes = Encoding.Default.GetBytes(res);
                return Encoding.UTF8.GetString(bytes);
            }
            catch (Exception ex)
            {
                // Rethrowing with "throw ex" resets the stack trace to this method, so callers
                // lose the frame where the interop call failed.
                throw ex;
            }
        }

        /// <summary>
        /// Ativa o SAT enviando os códigos de ativação e o CNPJ e o código do estado.
        ///
        /// Os códigos de estado informados no vetorEstado obedecem à tabela definida em [BRA06].
        ///
        /// Essa função envia o CNPJ para o SAT que deve validar todos esses dados com base nos dados do certificado digital
        /// embarcado e retornar suas respostas com base nessa validação segundo os códigos de retorno previstos no manual de
        /// integração
        /// </summary>
        /// <param name="nSessao">Número de identificação da sessão atual</param>
        /// <param name="subComando">Código que define o tipo de ativação</param>
        /// <param name="cAtivacao">Código de ativação atual do SAT só deve ser diferente caso seja um ativarSAT</param>
        /// <param name="CNPJ">CNPJ da software house ao qual o certificado pertence</param>
        /// <param name="cUF">código da unidade federativa UF onde o aplicativo comercial será instalado</param>
        /// <returns>retorna string contendo a mensagem de retorno recebida pela função AtivarSat</returns>
        public string mAtivarSAT(string nSessao, int subComando, string cAtivacao, string CNPJ, int cUF)
        {
            // subComando and cUF pass straight to the device as given; only the session string is
            // parsed here.
            int intParsed = 0;
            _ = Int32.TryParse(nSessao, out intParsed);
            return Marshal.PtrToStringAnsi((IntPtr)GerSatDll.AtivarSAT(intParsed, subComando, cAtivacao, CNPJ, cUF));
        }

        /// <summary>
        /// Comunicar pares do ICP-Brasil e a AC Secretaria da Receita Federal do Brasil  (Comunicar Certificado Digital ICP-Brasil)
        ///
        /// </summary>
        /// <param name="nSessao">número da sessao</param>
        /// <param name="cAtivacao">código de ativação</param>
        /// <param name="certificado">Certificado digital de segurança do equipamento SAT divulgado pela AC Secretaria da Receita
        /// Federal do Brasil.Documento XML compontado do certificado em questão</param>
        /// <returns>retorna string contendo a mensagem de retorno recebida pela função ComunicarCertificadoICPBRASIL</returns>
        public string mComunicarCertificadoICPBRASIL(string nSessao, string cAtivacao, string certificado)
        {
            // The certificate XML is handed to the library unchanged.
            int intParsed = 0;
            _ = Int32.TryParse(nSessao, out intParsed);
            return Marshal.PtrToStringAnsi((IntPtr)GerSatDll.ComunicarCertificadoICPBRASIL(intParsed, cAtivacao, certificado));
        }

        /// <summary>
        /// Envia os dados da venda para a CFe-SAT  (enviarDadosVenda)
        ///
        /// enviarDadosVenda	Envia os dados da venda para emitir CF-e-SAT de venda
        ///</summary>
        /// <param name="nSessao">número da sessao</param>
        /// <param name="cAtivacao">código de ativação</param>
        /// <param name="pDadosVenda">Dados da venda no formato XML e de acordo com o formato definido no Manual de Integração Fiscal do Aplicativo Comercial</param>
        /// <returns>retorna string contendo a mensagem de retorno recebida pela função enviar dados de venda</returns>
        public string mEnviarDadosVenda(string nSessao, string cAtivacao, string pDadosVenda)
        {
            // The sale XML is passed as is; any validation happens in the device and shows up in
            // the returned text.
            int intParsed = 0;
            _ = Int32.TryParse(nSessao, out intParsed);
            return Marshal.PtrToStringAnsi((IntPtr)GerSatDll.EnviarDadosVenda(intParsed, cAtivacao, pDadosVenda));
        }

        /// <summary>
        /// Cancela um CF-e-SAT emitido anteriormente  (cancelarUltimaVenda)
        /// </summary>
        /// <param name="nSessao">número da sessao</param>
        /// <param name="cAtivacao">código de ativação</param>
        /// <param name="chave">Chave de consulta de uma CFe-SAT de venda. É composta por 47 dígitos numéricos que identificam uma determinada CFe-SAT de venda</param>
        /// <param name="pDadosCanc">
        /// O documento XML gerado pelo aplicativo comercial deverá ser enviado na função cancelarUltimaVenda(...) por meio dos
        /// seguintes campos:
        /// – Parâmetro pDadosCanc:	Documento XML gerado pelo aplicativo comercial de acordo com o formato definido no Manual de
        /// Integração Fiscal do Aplicativo Comercial</param>
        /// <returns>retorna string contendo a mensagem de retorno recebida pela função CancelarUltimaVenda</returns>
        public string mCancelarUltimaVenda(string nSessao, string cAtivacao, string chave, string pDadosCanc)
        {
            // The key and the cancellation XML are sent unchanged; this method does no length or
            // format check on the key.
            int intParsed = 0;
            _ = Int32.TryParse(nSessao, out intParsed);
            return Marshal.PtrToStringAnsi((IntPtr)GerSatDll.CancelarUltimaVenda(intParsed, cAtivacao, chave, pDadosCanc));
        }

        /// <summary>
        /// Função da Camada de Aplicativo Comercial que consulta o SAT.
        ///
        ///consultarSAT	Retorna a string do SAT referente à consulta.
        /// </summary>
        /// <returns> retorna a string do SAT referente a consulta</returns>
        public string mConsultarSAT(string nSessao)
        {
            // The only call without an activation code, so it can reach the device before any
            // activation code is known.
            int intParsed = 0;
            _ = Int32.TryParse(nSessao, out intParsed);
            return Marshal.PtrToStringAnsi((IntPtr)GerSatDll.ConsultarSAT(intParsed));
        }

        /// <summary>
        /// Consulta um número de sessão  (ConsultarNumeroSessao)<para/>
        /// consultarNumeroSessao	Retorna a string do SAT referente a consulta de número de sessão
        /// </summary>
        /// <param name="nSessao">numero da sessao</param>
        /// <param name="cAtivacao">código de ativação</param>
        /// <param name="cNumeroDeSessao">Identifica o número de uma determinada sessão a ser consultada.</param>
        /// <returns>retorna a string do SAT referente a consulta de número de sessão</returns>
        public string mConsultarNumeroSessao(string nSessao, string cAtivacao, int cNumeroDeSessao)
        {
            // The session being queried is already an int, unlike nSessao, which goes through the
            // same parse-or-zero rule.
            int intParsed = 0;
            _ = Int32.TryParse(nSessao, out intParsed);
            return Marshal.PtrToStringAnsi((IntPtr)GerSatDll.ConsultarNumeroSessao(intParsed, cAtivacao, cNumeroDeSessao));
        }

        /// <summary>
        /// Modifica as configurações gerais de rede no equipamento SAT
        /// </summary>
        /// <param name="nSessao">número da sessao</param>
        /// <param name="cAtivacao">código da ativação</param>
        /// <param name="pDadosConfig">Dados de configuração das interfaces de rede no formato XML e de acordo com o formato definido
        /// no Manual de Integração Fiscal do Contribuinte</param>
        /// <returns>retorna string contendo a mensagem de retorno recebida pela função ConfigurarInterfaceDeRede</returns>
        public string mConfigurarInterfaceDeRede(string nSessao, string cAtivacao, string pDadosConfig)
        {
            // The network configuration XML is passed through without changes.
            int intParsed = 0;
            _ = Int32.TryParse(nSessao, out intParsed);
            return Marshal.PtrToStringAnsi((IntPtr)GerSatDll.ConfigurarInterfaceDeRede(intParsed, cAtivacao, pDadosConfig));
        }

        /// <summary>
        /// Associa o par de chaves entre o aplicativo comercial e o equipamento SAT
        ///
        /// associarAssinatura	Associa o par de chaves entre o aplicativo comercial e o equipamento SAT
        /// </summary>
        /// <param name="nSessao">número da sessao</param>
        /// <param name="cAtivacao">código de ativação</param>
        /// <param name="CNPJvalue">O CNPJ completo da empresa a ser associada</param>
        /// <param name="assinaturaCNPJs">CNPJs avulsos e de Filiais informadas no campo
        /// [Signature] do arquivo AC.DAT do certificado digital em questão (ver seção A.7
        /// [Certificado de Assinatura] sobre os CNPJs informados no campo
        /// [Signature] do certificado digital).<para/>
        /// Todos os CNPJ’s informados no campo [Signature] do arquivo AC.DAT do certificado digital devem ser enviados na função
        /// associarAssinatura(...), onde o 1o CNPJ enviado obrigatoriamente será o CNPJ principal ao qual o certificado pertence, e
        /// os seguintes serão os CNPJs avulsos e de Filiais, cada um separado pelo caractere separador ‘ | ’
        /// <para/>
        /// • Formato dos CNPJs:
        /// Cada um dos CNPJs enviados na função associarAssinatura(...) deverá ser informado com 14 dígitos numéricos sem
        /// qualquer máscara.
        /// </param>
        /// <returns> retorna string contendo a mensagem de retorno recebida pela função AssociarAssinatura</returns>
        public string mAssociarAssinatura(string nSessao, string cAtivacao, string CNPJvalue, string assinaturaCNPJs)
        {
            // Both CNPJ strings are sent as given, so any pipe-separated list has to be built by
            // the caller.
            int intParsed = 0;
            _ = Int32.TryParse(nSessao, out intParsed);
            return Marshal.PtrToStringAnsi((IntPtr)GerSatDll.AssociarAssinatura(intParsed, cAtivacao, CNPJvalue, assinaturaCNPJs));
        }

        /// <summary>
        /// The array overload always throws NotSupportedException for this device; callers must use
        /// the string overload.
        /// </summary>
        public string mAssociarAssinatura(string nSessao, string cAtivacao, string[] CNPJvalue, string assinaturaCNPJs)
        {
            throw new NotSupportedException();
        }

        public string mAtualizarSoftwareSAT(string nSessao, string cAtivacao)
        {
            int intParsed = 0;
            _ = Int32.TryParse(nSessao, out intParsed);
            // Same parse-then-call pattern; the reply text is the only result, and any failure has
            // to be read from it.
            return Marshal.PtrToStringAnsi((IntPtr)GerSatDll.AtualizarSoftwareSAT(intParsed, cAtivacao));
        }

        public string mExtrairLogs(string nSessao, string cAtivacao)
        {
            int intParsed = 0;
            _ = Int32.TryParse(nSessao, out intParsed);
            // The log content comes back within the reply string, so its length is limited only by
            // what the library returns.
            return Marshal.PtrToStringAnsi((IntPtr)GerSatDll.ExtrairLogs(intParsed, cAtivacao));
        }

        public string mBloquearSAT(string nSessao, string cAtivacao)
        {
            int intParsed = 0;
            _ = Int32.TryParse(nSessao, out intParsed);
            // Locking and unlocking below share the same pattern and differ only in the native
            // entry point.
            return Marshal.PtrToStringAnsi((IntPtr)GerSatDll.BloquearSAT(intParsed, cAtivacao));
        }

        public string mDesbloquearSAT(string nSessao, string cAtivacao)
        {
            int intParsed = 0;
            _ = Int32.TryParse(nSessao, out intParsed);
            return Marshal.PtrToStringAnsi((IntPtr)GerSatDll.DesbloquearSAT(intParsed, cAtivacao));
        }

        public string mTrocarCodigoDeAtivacao(string nSessao, string cAtivacao, string opcao, string novoCodigo, string confNovoCodigo)
        {
            // Two strings are parsed here; each falls back to 0 on its own, so a bad opcao sends
            // option 0 even when the session parses.
            int nSessaoParsed = 0;
            int opcaoParsed = 0;
            _ = Int32.TryParse(nSessao, out nSessaoParsed);
            _ = Int32.TryParse(opcao, out opcaoParsed);
            // The new code and its confirmation go to the device unchanged; checking that they
            // match is left to the device.
            return Marshal.PtrToStringAnsi((IntPtr)GerSatDll.TrocarCodigoDeAtivacao(nSessaoParsed, cAtivacao, opcaoParsed, novoCodigo, confNovoCodigo));
        }
    }
}
