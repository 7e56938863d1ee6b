/*
 * Declares the SAT device operations the program calls; each takes the session number as text and,
 * except mConsultarSAT, the activation code, and returns the device reply as a string. SATGertec
 * parses the session number to an int, using 0 when parsing fails.
 */
namespace zenvara.sat.externo
{
	public interface ISATDLL
	{
		string mTesteFimAFim(string nSessao, string cAtivacao, string pDadosVenda);
		string mConsultarStatusOperacional(string nSessao, string cAtivacao);
		string mAtivarSAT(string nSessao, int subComando, string cAtivacao, string CNPJ, int cUF);
		string mComunicarCertificadoICPBRASIL(string nSessao, string cAtivacao, string certificado);
		string mEnviarDadosVenda(string nSessao, string cAtivacao, string pDadosVenda);
		string mCancelarUltimaVenda(string nSessao, string cAtivacao, string chave, string pDadosCanc);
		string mConsultarSAT(string nSessao);
		/// <summary>
		/// cNumeroDeSessao is the earlier session to look up, separate from nSessao, which numbers
		/// this call.
		/// </summary>
		string mConsultarNumeroSessao(string nSessao, string cAtivacao, int cNumeroDeSessao);
		string mConfigurarInterfaceDeRede(string nSessao, string cAtivacao, string pDadosConfig);
		string mAssociarAssinatura(string nSessao, string cAtivacao, string CNPJvalue, string assinaturaCNPJs);
		string mAssociarAssinatura(string nSessao, string cAtivacao, string[] CNPJvalue, string assinaturaCNPJs);
		string mAtualizarSoftwareSAT(string nSessao, string cAtivacao);
		string mExtrairLogs(string nSessao, string cAtivacao);
		string mBloquearSAT(string nSessao, string cAtivacao);
		string mDesbloquearSAT(string nSessao, string cAtivacao);
		/// <summary>
		/// opcao arrives as text; SATGertec parses it to an int, using 0 when it isn't numeric.
		/// </summary>
		string mTrocarCodigoDeAtivacao(string nSessao, string cAtivacao, string opcao, string novoCodigo, string confNovoCodigo);
	}
}
