using System.Runtime.InteropServices;

namespace zenvara.sat.externo
{
    /// <summary>
    /// Static Cdecl bindings to GERSAT.dll. Unlike SATGenerico, the library is resolved by the
    /// runtime on the first call to each method, not looked up by hand. A missing file raises
    /// DllNotFoundException and a missing export raises EntryPointNotFoundException at that first
    /// call. With no class modifier the class is internal to this assembly.
    /// </summary>
    class GerSatDll
    {
        /// <summary>
        /// Comando que efetua a ativação do equipamento, imprime o cupom de ativação. 
        /// </summary>
        ///<param name=‘numeroSessao’> nSessao </param>
        ///<param name=‘subComando’> comando (1 ativar, 2 Associar CNPJ)</param> 
        ///<param name=‘codigoDeAtivacao’> codigo de ativação atual </param> 
        /// <return>EMITIDO E ENVIADO || numero de serie ||versao do software ||versao da dll ||data e hora||soma verificadora ||numero de inscricao do contribuine ||CNPJ||data e hora atual ||numero do caixa || versao executavel base ||cupom de ativacao ||codigo de retorno</return>
        [DllImport("GERSAT.dll", EntryPoint = "AtivarSAT", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern char* AtivarSAT(int numeroSessao, int subComando, string codigoDeAtivacao, string CNPJ, int cUF);

        /// <summary>
        /// metodo que envia o certificado para poder ser utilizado na assinatura do arquivo xml. 
        /// </summary>
        ///<param name=‘numeroSessao’> nSessao </param> 
        ///<param name=‘codigoDeAtivacao’> codigo de ativação atual </param> 
        ///<param name=‘CERTIFICADO’> CERTIFICADO em XML exportado e enviado através do POST </param> 
        /// <return> EMITIDO E ENVIADO || Codigo de retorno</return>
        [DllImport("GERSAT.dll", EntryPoint = "ComunicarCertificadoICPBRASIL", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern char* ComunicarCertificadoICPBRASIL(int numeroSessao, string codigoDeAtivacao,string certificado);

        /// <summary>
        /// metodo que envia para o equipamento SAT os dados da venda para que sejam assinados eletronicamente. 
        /// </summary>
        ///<param name=‘numeroSessao’> nSessao </param> 
        ///<param name=‘codigoDeAtivacao’> codigo de ativação atual </param> 
        ///<param name=‘dadosVenda’> dadosVenda em XML </param> 
        /// <return> EMITIDO E ENVIADO || arquivo || Codigo de retorno</return>
        [DllImport("GERSAT.dll", EntryPoint = "EnviarDadosVenda", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern char* EnviarDadosVenda(int numeroSessao, string codigoDeAtivacao, string dadosVenda);

        /// <summary>
        /// Metodo que cancela a venda. 
        /// </summary>
        ///<param name=‘numeroSessao’> nSessao </param> 
        ///<param name=‘codigoDeAtivacao’> codigo de ativação atual </param> 
        ///<param name=‘chave’> che = atributonfe (aba > chCanc) </param> 
        ///<param name=‘dadosCancelamento’> arquivo em XML do arquivo que pede o cancelamento da venda</param> 
        /// <return> EMITIDO E ENVIADO || arquivo do cancelamento || Codigo de retorno</return>
        [DllImport("GERSAT.dll", EntryPoint = "CancelarUltimaVenda", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern char* CancelarUltimaVenda(int numeroSessao, string codigoDeAtivacao, string chave, string dadosCancelamento);        
        
        /// <summary>
        /// metodo que retorna o número de série do equipamento. 
        /// </summary>
        ///<param name=‘numeroSessao’> nSessao </param>        
        /// <return> EMITIDO E ENVIADO || Codigo de retorno</return>
        [DllImport("GERSAT.dll", EntryPoint = "ConsultarSAT", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern char* ConsultarSAT(int numeroSessao);        

        /// <summary>
        /// metodo que executa o teste de comunicação entre o AC e o equipamento SAT. 
        /// </summary>       
        ///<param name=‘numeroSessao’> nSessao </param> 
        ///<param name=‘codigoDeAtivacao’> codigo de ativação atual </param> 
        ///<param name=‘dadosVenda’> dadosVenda em XML </param> 
        /// <return> EMITIDO E ENVIADO || Codigo de retorno</return>
        [DllImport("GERSAT.dll", EntryPoint = "TesteFimAFim", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern char* TesteFimAFim(int numeroSessao, string codigoDeAtivacao, string dadosVenda);        

        /// <summary>
        /// metodo que Efetua a consulta de status operacional do SAT 
        /// </summary>       
        ///<param name=‘numeroSessao’> nSessao </param> 
        ///<param name=‘codigoDeAtivacao’> codigo de ativação atual </param> 
        /// <return> EMITIDO E ENVIADO || Codigo de retorno</return>
        [DllImport("GERSAT.dll", EntryPoint = "ConsultarStatusOperacional", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern char* ConsultarStatusOperacional(int numeroSessao, string codigoDeAtivacao);

        /// <summary>
        /// metodo que efetua a consulta por comandos executados anteriormente. 
        /// </summary>
        ///<param name=‘numeroSessao’> nSessao </param>
        ///<param name=‘codigoDeAtivacao’> codigo de ativação atual </param> 
        ///<param name=‘cNumeroDeSessao’> cNumeroDeSessao da sessao desejada </param> 
        /// <return> EMITIDO E ENVIADO || retorno do comando efetuado anteriormente </return>
        [DllImport("GERSAT.dll", EntryPoint = "ConsultarNumeroSessao", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public static unsafe extern char* ConsultarNumeroSessao(int numeroSessao, string codigoDeAtivacao, int cNumeroDeSessao);        
        
        /// <summary>
        /// metodo que configura a impressora como protocolo TCP/IP 
        /// </summary>
        ///<param name=‘numeroSessao’> nSessao </param> 
        ///<param name=‘codigoDeAtivacao’> codigo de ativação atual </param> 
        ///<param name=‘dadosConfiguracao’> xml proveniente da config </param> 
        /// <return> EMITIDO E ENVIADO || retorno do comando efetuado anteriormente </return>
        [DllImport("GERSAT.dll", EntryPoint = "ConfigurarInterfaceDeRede", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern char* ConfigurarInterfaceDeRede(int numeroSessao, string codigoDeAtivacao, string dadosConfiguracao);        
        
        /// <summary>
        /// metodo que associa assinatura em um arquivo XML de venda (CF-e-SAT) com a assinatura digital resultante da assinatura do AC com seu certificado 
        /// </summary>
        ///<param name=‘numeroSessao’> nSessao </param> 
        ///<param name=‘codigoDeAtivacao’> codigo de ativação atual </param>
        /// <param name="CNPJvalue">digest value</param>
        ///<param name=‘digest value’> valor de digestao do arquivo gerado da tag assXMLemissao em Base64 </param>
        ///<param name=‘assinaturaCNPJs’> valor de digestao do arquivo gerado da tag assXMLemissao </param> 
        /// <return> EMITIDO E ENVIADO || retorno do comando efetuado anteriormente </return>
        [DllImport("GERSAT.dll", EntryPoint = "AssociarAssinatura", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern char* AssociarAssinatura(int numeroSessao, string codigoDeAtivacao, string CNPJvalue, string assinaturaCNPJs);        
        
        /// <summary>
        /// metodo que extrai os logs da impressora 
        /// </summary>
        ///<param name=‘numeroSessao’> nSessao </param> 
        ///<param name=‘codigoDeAtivacao’> codigo de ativação atual </param>         
        /// <return> EMITIDO E ENVIADO || retorno do comando efetuado anteriormente </return>
        [DllImport("GERSAT.dll", EntryPoint = "ExtrairLogs", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern char* ExtrairLogs(int numeroSessao, string codigoDeAtivacao);        
        
        /// <summary>
        /// metodo que bloqueia a impressora 
        /// </summary>
        ///<param name=‘numeroSessao’> nSessao </param> 
        ///<param name=‘codigoDeAtivacao’> codigo de ativação atual </param>         
        /// <return> EMITIDO E ENVIADO || retorno do comando efetuado anteriormente </return>
        [DllImport("GERSAT.dll", EntryPoint = "BloquearSAT", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern char* BloquearSAT(int numeroSessao, string codigoDeAtivacao);        
        
        /// <summary>
        /// metodo que desbloqueia o SAT 
        /// </summary>
        ///<param name=‘numeroSessao’> nSessao </param>
        ///<param name=‘codigoDeAtivacao’> codigo de ativação atual </param>         
        /// <return> EMITIDO E ENVIADO || retorno do comando efetuado anteriormente </return>
        [DllImport("GERSAT.dll", EntryPoint = "DesbloquearSAT", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern char* DesbloquearSAT(int numeroSessao, string codigoDeAtivacao);        
        
        /// <summary>
        /// metodo que solicita a troca do codigo de ativação atual por um escolhido pelo AC 
        /// </summary>
        ///<param name=‘numeroSessao’> nSessao </param>
        ///<param name=‘codigoDeAtivacao’> codigo de ativação atual </param> 
        ///<param name=‘opcao’> 1- novo código, 2- confirma novo codigo </param> 
        ///<param name=‘novoCodigo’> novo codigo de ativacao do equipamento </param> 
        ///<param name=‘confNovoCodigo’> confirmar novo codigo de ativacao do equipamento </param> 
        /// <return> EMITIDO E ENVIADO || retorno do comando efetuado anteriormente </return>
        [DllImport("GERSAT.dll", EntryPoint = "TrocarCodigoDeAtivacao", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern char* TrocarCodigoDeAtivacao(int numeroSessao, string codigoDeAtivacao, int opcao, string novoCodigo, string confNovoCodigo);        

        /// <summary>
        /// metodo que atualiza o software do SAT 
        /// </summary>
        ///<param name=‘numeroSessao’> nSessao </param>
        ///<param name=‘codigoDeAtivacao’> codigo de ativação atual </param>         
        /// <return> EMITIDO E ENVIADO </return>
        [DllImport("GERSAT.dll", EntryPoint = "AtualizarSoftwareSAT", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern char* AtualizarSoftwareSAT(int numeroSessao, string codigoDeAtivacao);        
        
        /// <summary>
        /// Takes no session or activation code and only reports the library version. Like the other
        /// imports here it returns a raw pointer that the caller must read as text. Strings in all
        /// these imports use the default ANSI marshalling, because no CharSet is given. Every
        /// method here is unsafe and needs an unsafe context at the call site.
        /// </summary>
        [DllImport("GERSAT.dll", EntryPoint = "VersaoDllGerSAT", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern char* VersaoDllGerSAT();        

    }
}
