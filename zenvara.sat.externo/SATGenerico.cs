/*
 * Forwards commands for a SAT fiscal device to a native library whose file is chosen at run time
 * from the configured device maker. Each public m-method first calls LoadDLL, which asks GetDLL
 * for a file name and loads it into the shared static fields. The method then looks up its export
 * by name, wraps the pointer in the matching delegate type and calls it, parsing the session
 * number from text first. The native result pointer is read back as an ANSI string. A missing
 * library, a missing export or an unparsable number raises an exception to the caller.
 */
using System;
using System.Runtime.InteropServices;

namespace zenvara.sat.externo
{
    /// <summary>
    /// Holds no instance state: every instance reads and writes the same static fields, so all
    /// instances use whichever library the most recent LoadDLL loaded.
    /// </summary>
    public class SATGenerico : ISATDLL
    {
        #region DLLS GERAIS
        /// <summary>
        /// File name last returned by GetDLL. It is empty until the first LoadDLL and is
        /// overwritten on every call, where it feeds the error messages.
        /// </summary>
        private static string dllName = string.Empty;
        /// <summary>
        /// Module handle from the last LoadLibrary call. GetProcAddress reads it, and LoadDLL
        /// resets it on every command, to IntPtr.Zero when loading fails.
        /// </summary>
        private static IntPtr dll = IntPtr.Zero;

        #region DELEGATES

        /// <summary>
        /// Each delegate mirrors one export's parameter list and is invoked with the StdCall
        /// convention. LPStr sends each string as a null-terminated ANSI copy. The result is taken
        /// as a raw IntPtr so the caller can copy the text out with PtrToStringAnsi.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate IntPtr AssociarAssinatura(int numeroSessao, [MarshalAs(UnmanagedType.LPStr)] string codigoDeAtivacao, [MarshalAs(UnmanagedType.LPStr)] string CNPJvalue, [MarshalAs(UnmanagedType.LPStr)] string assinaturaCNPJs);

        /// <summary>
        /// Same export as AssociarAssinatura, for libraries that take the CNPJs as an array of
        /// ANSI strings.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate IntPtr AssociarAssinaturaArray(int numeroSessao, [MarshalAs(UnmanagedType.LPStr)] string codigoDeAtivacao, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPStr)] string[] CNPJvalue, [MarshalAs(UnmanagedType.LPStr)] string assinaturaCNPJs);

        /// <summary>
        /// subComando and cUF travel as plain ints, passed through from the caller unchanged.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate IntPtr AtivarSAT(int numeroSessao, int subComando, [MarshalAs(UnmanagedType.LPStr)] string codigoDeAtivacao, [MarshalAs(UnmanagedType.LPStr)] string CNPJ, int cUF);

        /// <summary>
        /// Carries only the session number and the activation code; the same shape is used for
        /// BloquearSAT, DesbloquearSAT and ExtrairLogs below.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate IntPtr AtualizarSoftwareSAT(int numeroSessao, [MarshalAs(UnmanagedType.LPStr)] string codigoDeAtivacao);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate IntPtr BloquearSAT(int numeroSessao, [MarshalAs(UnmanagedType.LPStr)] string codigoDeAtivacao);

        /// <summary>
        /// Argument order is key, then cancellation data; the call site must keep this order,
        /// because both are strings and a swap would still compile.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate IntPtr CancelarUltimaVenda(int numeroSessao, [MarshalAs(UnmanagedType.LPStr)] string codigoDeAtivacao, [MarshalAs(UnmanagedType.LPStr)] string chave, [MarshalAs(UnmanagedType.LPStr)] string dadosCancelamento);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate IntPtr ComunicarCertificadoICPBRASIL(int numeroSessao, [MarshalAs(UnmanagedType.LPStr)] string codigoDeAtivacao, [MarshalAs(UnmanagedType.LPStr)] string certificado);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate IntPtr ConfigurarInterfaceDeRede(int numeroSessao, [MarshalAs(UnmanagedType.LPStr)] string codigoDeAtivacao, [MarshalAs(UnmanagedType.LPStr)] string dadosConfiguracao);

        /// <summary>
        /// Takes two ints: the session number of this call and the earlier session number whose
        /// stored answer is wanted.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate IntPtr ConsultarNumeroSessao(int numeroSessao, [MarshalAs(UnmanagedType.LPStr)] string codigoDeAtivacao, int cNumeroDeSessao);

        /// <summary>
        /// The only delegate without an activation code; the export receives just the session
        /// number.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate IntPtr ConsultarSAT(int numeroSessao);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate IntPtr ConsultarStatusOperacional(int numeroSessao, [MarshalAs(UnmanagedType.LPStr)] string codigoDeAtivacao);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate IntPtr DesbloquearSAT(int numeroSessao, [MarshalAs(UnmanagedType.LPStr)] string codigoDeAtivacao);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate IntPtr EnviarDadosVenda(int numeroSessao, [MarshalAs(UnmanagedType.LPStr)] string codigoDeAtivacao, [MarshalAs(UnmanagedType.LPStr)] string dadosVenda);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate IntPtr ExtrairLogs(int numeroSessao, [MarshalAs(UnmanagedType.LPStr)] string codigoDeAtivacao);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate IntPtr TesteFimAFim(int numeroSessao, [MarshalAs(UnmanagedType.LPStr)] string codigoDeAtivacao, [MarshalAs(UnmanagedType.LPStr)] string dadosVenda);

        /// <summary>
        /// opcao is passed as an int, as the device library expects.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate IntPtr TrocarCodigoDeAtivacao(int numeroSessao, [MarshalAs(UnmanagedType.LPStr)] string codigoDeAtivacao, int opcao, [MarshalAs(UnmanagedType.LPStr)] string novoCodigo, [MarshalAs(UnmanagedType.LPStr)] string confNovoCodigo);
        #endregion
        #region IMPORTS

        /// <summary>
        /// Returns the module handle, or IntPtr.Zero when the file cannot be loaded. A bare file
        /// name is resolved through the Windows DLL search order, and loading a module that is
        /// already loaded returns its existing handle.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern IntPtr LoadLibrary(string dllToLoad);

        /// <summary>
        /// Looks up an export by its exact name and returns IntPtr.Zero when the module has no such
        /// export.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern IntPtr GetProcAddress(IntPtr hModule, string procedureName);
        #endregion

        /// <summary>
        /// Executa o teste de comunicação entre o AC e o equipamento SAT sem a necessidade da existência da chave pública do AC no repositório do equipamento SAT.
        /// </summary>
        public string mTesteFimAFim(string nSessao, string cAtivacao, string pDadosVenda)
        {
            // Sets the pattern every command method below repeats: load, look up the export, build
            // the delegate, call it and convert the result.
            try
            {
                // Must run before GetProcAddress because it refreshes the static handle; if the
                // maker setting changes between calls, the next command binds to the newly chosen
                // file.
                LoadDLL();
                // The export name is case-sensitive and must match the library's export table
                // character for character.
                IntPtr ip = GetProcAddress(dll, "TesteFimAFim");
                // A Zero pointer means the loaded library lacks this export, for example when the
                // configured maker's file is a different build; the message names both the method
                // and the file.
                if (ip == IntPtr.Zero)
                    throw new Exception(string.Format("Método \"{0}\" não encontrado na dll \"{1}\"", "TesteFimAFim", Environment.CurrentDirectory + dllName));
                // The delegate type decides how each argument is marshalled, so it must describe
                // the export's real signature.
                TesteFimAFim teste = (TesteFimAFim)Marshal.GetDelegateForFunctionPointer(ip, typeof(TesteFimAFim));
               // int.Parse rejects non-numeric text such as "12a" and values beyond the int range;
               // "007" becomes 7. It runs before the native call, so bad input never reaches the
               // device. PtrToStringAnsi returns null when the export returns a Zero pointer.
               return Marshal.PtrToStringAnsi(teste(int.Parse(nSessao), cAtivacao, pDadosVenda));
            }
            catch (Exception ex)
            {
                // Every exception, whether from loading, lookup, parsing or the native call,
                // reaches the caller.
                throw ex;
            }
            finally
            {
            }
        }
        /// <summary>
        ///Efetua a consulta de status operacional do SAT.
        /// </summary>
        public string mConsultarStatusOperacional(string nSessao, string cAtivacao)
        {
            try
            {
                LoadDLL();
                IntPtr ip = GetProcAddress(dll, "ConsultarStatusOperacional");
                if (ip == IntPtr.Zero)
                    throw new Exception(string.Format("Método \"{0}\" não encontrado na dll \"{1}\"", "ConsultarStatusOperacional", Environment.CurrentDirectory + dllName));
                ConsultarStatusOperacional status = (ConsultarStatusOperacional)Marshal.GetDelegateForFunctionPointer(ip, typeof(ConsultarStatusOperacional));
               // Sends no payload beyond the session and the activation code; the status text
               // comes back as one ANSI string.
               return Marshal.PtrToStringAnsi(status(int.Parse(nSessao), cAtivacao));
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Ativa o equipamento SAT.
        /// </summary>
        public string mAtivarSAT(string nSessao, int subComando, string cAtivacao, string CNPJ, int cUF)
        {
            try
            {
                LoadDLL();
                IntPtr ip = GetProcAddress(dll, "AtivarSAT");
                if (ip == IntPtr.Zero)
                    throw new Exception(string.Format("Método \"{0}\" não encontrado na dll \"{1}\"", "AtivarSAT", Environment.CurrentDirectory + dllName));
                AtivarSAT ativar = (AtivarSAT)Marshal.GetDelegateForFunctionPointer(ip, typeof(AtivarSAT));
                // Only nSessao needs parsing; subComando and cUF already arrive as ints, so "42",
                // 1 and 35 reach the export as 42, 1 and 35.
                return Marshal.PtrToStringAnsi(ativar(int.Parse(nSessao), subComando, cAtivacao, CNPJ, cUF));
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
            }
        }
        /// <summary>
        /// Comunica ao equipamento o certificado emitido pela ICP-Brasil, que será utilizado na assinatura dos dados das vendas.
        /// </summary>
        public string mComunicarCertificadoICPBRASIL(string nSessao, string cAtivacao, string certificado)
        {
            try
            {
                LoadDLL();
                IntPtr ip = GetProcAddress(dll, "ComunicarCertificadoICPBRASIL");
                if (ip == IntPtr.Zero)
                    throw new Exception(string.Format("Método \"{0}\" não encontrado na dll \"{1}\"", "ComunicarCertificadoICPBRASIL", Environment.CurrentDirectory + dllName));
                ComunicarCertificadoICPBRASIL comunicar = (ComunicarCertificadoICPBRASIL)Marshal.GetDelegateForFunctionPointer(ip, typeof(ComunicarCertificadoICPBRASIL));
     
                // The certificate text is passed whole as one ANSI string; no encoding or trimming
                // is done here.
                return Marshal.PtrToStringAnsi(comunicar(int.Parse(nSessao), cAtivacao, certificado));
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
            }
        }
        /// <summary>
        /// Envia os dados da venda para o equipamento SAT, que fica responsável por assinar estes dados e retornar o CF-e-SAT na resposta.
        /// </summary>
        public string mEnviarDadosVenda(string nSessao, string cAtivacao, string pDadosVenda)
        {
            try
            {
                LoadDLL();
                IntPtr ip = GetProcAddress(dll, "EnviarDadosVenda");
                if (ip == IntPtr.Zero)
                    throw new Exception(string.Format("Método \"{0}\" não encontrado na dll \"{1}\"", "EnviarDadosVenda", Environment.CurrentDirectory + dllName));
                EnviarDadosVenda enviar = (EnviarDadosVenda)Marshal.GetDelegateForFunctionPointer(ip, typeof(EnviarDadosVenda));
                // The sale XML goes out as a single ANSI string, so characters outside the
                // system's ANSI code page may not survive the conversion unchanged.
                return Marshal.PtrToStringAnsi(enviar(int.Parse(nSessao), cAtivacao, pDadosVenda));
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
            }
        }
        /// <summary>
        /// Cancela o cupom fiscal eletrônico de venda, após receber o xml de cancelamento que deve ser previamente assinado com o certificado da AC.
        /// </summary>
        public string mCancelarUltimaVenda(string nSessao, string cAtivacao, string chave, string pDadosCanc)
        {
            try
            {
                LoadDLL();
                IntPtr ip = GetProcAddress(dll, "CancelarUltimaVenda");
                if (ip == IntPtr.Zero)
                    throw new Exception(string.Format("Método \"{0}\" não encontrado na dll \"{1}\"", "CancelarUltimaVenda", Environment.CurrentDirectory + dllName));
                CancelarUltimaVenda cancelar = (CancelarUltimaVenda)Marshal.GetDelegateForFunctionPointer(ip, typeof(CancelarUltimaVenda));
                // chave precedes pDadosCanc, matching the delegate and export order.
                return Marshal.PtrToStringAnsi(cancelar(int.Parse(nSessao), cAtivacao, chave, pDadosCanc));
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
            }
        }
        /// <summary>
        /// Retorna o número de série do equipamento SAT.
        /// </summary>
        public string mConsultarSAT(string nSessao)
        {
            try
            {
                LoadDLL();
                IntPtr ip = GetProcAddress(dll, "ConsultarSAT");
                if (ip == IntPtr.Zero)
                    throw new Exception(string.Format("Método \"{0}\" não encontrado na dll \"{1}\"", "ConsultarSAT", Environment.CurrentDirectory + dllName));
                ConsultarSAT consul = (ConsultarSAT)Marshal.GetDelegateForFunctionPointer(ip, typeof(ConsultarSAT));
                // Parses and sends only the session number, with no activation code.
                return Marshal.PtrToStringAnsi(consul(int.Parse(nSessao)));
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
            }
        }
        /// <summary>
        /// Consulta uma determinada sessão informada pelo AC e retornar a resposta armazenada no equipamento SAT em uma sessão anterior.
        /// </summary>
        public string mConsultarNumeroSessao(string nSessao, string cAtivacao, int cNumeroDeSessao)
        {
            try
            {
                LoadDLL();
                IntPtr ip = GetProcAddress(dll, "ConsultarNumeroSessao");
                if (ip == IntPtr.Zero)
                    throw new Exception(string.Format("Método \"{0}\" não encontrado na dll \"{1}\"", "ConsultarNumeroSessao", Environment.CurrentDirectory + dllName));
                ConsultarNumeroSessao consul = (ConsultarNumeroSessao)Marshal.GetDelegateForFunctionPointer(ip, typeof(ConsultarNumeroSessao));
                // The current session is parsed from text while the queried session is already an
                // int: "15" and 12 reach the export as 15 and 12.
                return Marshal.PtrToStringAnsi(consul(int.Parse(nSessao), cAtivacao, cNumeroDeSessao));
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
            }
        }
        /// <summary>
        /// Configura a interface de rede utilizada pelo equipamento SAT.
        /// </summary>
        public string mConfigurarInterfaceDeRede(string nSessao, string cAtivacao, string pDadosConfig)
        {
            try
            {
                LoadDLL();
                IntPtr ip = GetProcAddress(dll, "ConfigurarInterfaceDeRede");
                if (ip == IntPtr.Zero)
                    throw new Exception(string.Format("Método \"{0}\" não encontrado na dll \"{1}\"", "ConfigurarInterfaceDeRede", Environment.CurrentDirectory + dllName));
                ConfigurarInterfaceDeRede config = (ConfigurarInterfaceDeRede)Marshal.GetDelegateForFunctionPointer(ip, typeof(ConfigurarInterfaceDeRede));
                // The configuration XML is forwarded unchanged as an ANSI string.
                return Marshal.PtrToStringAnsi(config(int.Parse(nSessao), cAtivacao, pDadosConfig));
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
            }
        }
        /// <summary>
        /// Associa a assinatura (em base64) em um arquivo xml de um Equipamento SAT, gerando o seu CF-e-SAT de Venda, e retorna como resposta o EnviarDadosVenda.
        /// </summary>        
        public string mAssociarAssinatura(string nSessao, string cAtivacao, string CNPJvalue, string assinaturaCNPJs)
        {
            try
            {
                LoadDLL();
                IntPtr ip = GetProcAddress(dll, "AssociarAssinatura");
                if (ip == IntPtr.Zero)
                    throw new Exception(string.Format("Método \"{0}\" não encontrado na dll \"{1}\"", "AssociarAssinatura", Environment.CurrentDirectory + dllName));
                AssociarAssinatura assinatura = (AssociarAssinatura)Marshal.GetDelegateForFunctionPointer(ip, typeof(AssociarAssinatura));
                // This string overload binds the export through the AssociarAssinatura delegate,
                // so CNPJvalue goes as one ANSI string.
                return Marshal.PtrToStringAnsi(assinatura(int.Parse(nSessao), cAtivacao, CNPJvalue, assinaturaCNPJs));
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Associa a assinatura do AC, com os CNPJs enviados como array (software house e contribuinte).
        /// </summary>
        public string mAssociarAssinatura(string nSessao, string cAtivacao, string[] CNPJvalue, string assinaturaCNPJs)
        {
            try
            {
                LoadDLL();
                IntPtr ip = GetProcAddress(dll, "AssociarAssinatura");
                if (ip == IntPtr.Zero)
                    throw new Exception(string.Format("Método \"{0}\" não encontrado na dll \"{1}\"", "AssociarAssinatura", Environment.CurrentDirectory + dllName));
                // Binds the same export name as the string overload but through
                // AssociarAssinaturaArray, so CNPJvalue is marshalled as a native array of ANSI
                // string pointers. Which overload runs depends only on whether the caller passes a
                // string or a string[].
                AssociarAssinaturaArray assinatura = (AssociarAssinaturaArray)Marshal.GetDelegateForFunctionPointer(ip, typeof(AssociarAssinaturaArray));
                return Marshal.PtrToStringAnsi(assinatura(int.Parse(nSessao), cAtivacao, CNPJvalue, assinaturaCNPJs));
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Solicita que o equipamento SAT baixe e inicialize as últimas atualizações disponíveis no momento para o seu software 
        /// </summary>
        public string mAtualizarSoftwareSAT(string nSessao, string cAtivacao)
        {
            try
            {
                LoadDLL();
                IntPtr ip = GetProcAddress(dll, "AtualizarSoftwareSAT");
                if (ip == IntPtr.Zero)
                    throw new Exception(string.Format("Método \"{0}\" não encontrado na dll \"{1}\"", "AtualizarSoftwareSAT", Environment.CurrentDirectory + dllName));
                AtualizarSoftwareSAT atualizar = (AtualizarSoftwareSAT)Marshal.GetDelegateForFunctionPointer(ip, typeof(AtualizarSoftwareSAT));
                // Takes only the session and the activation code; the device's answer is returned
                // as text.
                return Marshal.PtrToStringAnsi(atualizar(int.Parse(nSessao), cAtivacao));
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
            }
        }
        /// <summary>
        /// Solicita que o equipamento SAT retorne todos os logs armazenados
        /// </summary>
        public string mExtrairLogs(string nSessao, string cAtivacao)
        {
            try
            {
                LoadDLL();
                IntPtr ip = GetProcAddress(dll, "ExtrairLogs");
                if (ip == IntPtr.Zero)
                    throw new Exception(string.Format("Método \"{0}\" não encontrado na dll \"{1}\"", "ExtrairLogs", Environment.CurrentDirectory + dllName));
                ExtrairLogs extrair = (ExtrairLogs)Marshal.GetDelegateForFunctionPointer(ip, typeof(ExtrairLogs));
                // The logs come back in the same returned ANSI string as any other result; nothing
                // here splits or decodes them.
                return Marshal.PtrToStringAnsi(extrair(int.Parse(nSessao), cAtivacao));
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
            }
        }
        /// <summary>
        /// Bloqueia o equipamento SAT
        /// </summary>        
        public string mBloquearSAT(string nSessao, string cAtivacao)
        {
            try
            {
                LoadDLL();
                IntPtr ip = GetProcAddress(dll, "BloquearSAT");
                if (ip == IntPtr.Zero)
                    throw new Exception(string.Format("Método \"{0}\" não encontrado na dll \"{1}\"", "BloquearSAT", Environment.CurrentDirectory + dllName));
                BloquearSAT bloquear = (BloquearSAT)Marshal.GetDelegateForFunctionPointer(ip, typeof(BloquearSAT));
                // Same call shape as mDesbloquearSAT; only the export name and the delegate
                // differ.
                return Marshal.PtrToStringAnsi(bloquear(int.Parse(nSessao), cAtivacao));
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
            }
        }
        /// <summary>
        /// Desbloqueia o equipamento SAT
        /// </summary>
        public string mDesbloquearSAT(string nSessao, string cAtivacao)
        {
            try
            {
                LoadDLL();
                IntPtr ip = GetProcAddress(dll, "DesbloquearSAT");
                if (ip == IntPtr.Zero)
                    throw new Exception(string.Format("Método \"{0}\" não encontrado na dll \"{1}\"", "DesbloquearSAT", Environment.CurrentDirectory + dllName));
                DesbloquearSAT desbloquear = (DesbloquearSAT)Marshal.GetDelegateForFunctionPointer(ip, typeof(DesbloquearSAT));
                // Mirrors mBloquearSAT step for step.
                return Marshal.PtrToStringAnsi(desbloquear(int.Parse(nSessao), cAtivacao));
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
            }
        }        
        /// <summary>
        ///  Solicita a troca do código atual da ativação do equipamento SAT por um código escolhido pelo AC 
        /// </summary>
        public string mTrocarCodigoDeAtivacao(string nSessao, string cAtivacao, string opcao, string novoCodigo, string confNovoCodigo)
        {
            try
            {
                LoadDLL();
                IntPtr ip = GetProcAddress(dll, "TrocarCodigoDeAtivacao");
                if (ip == IntPtr.Zero)
                    throw new Exception(string.Format("Método \"{0}\" não encontrado na dll \"{1}\"", "TrocarCodigoDeAtivacao", Environment.CurrentDirectory + dllName));
                TrocarCodigoDeAtivacao trocar = (TrocarCodigoDeAtivacao)Marshal.GetDelegateForFunctionPointer(ip, typeof(TrocarCodigoDeAtivacao));
                // Both nSessao and opcao are parsed before the call, so "3" and "1" become 3 and
                // 1. If either parse fails, the export is never invoked.
                return Marshal.PtrToStringAnsi(trocar(int.Parse(nSessao), cAtivacao, int.Parse(opcao), novoCodigo, confNovoCodigo));
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
            }
        }
        #endregion

        #region FUNCÕES GERAIS
        /// <summary>
        /// Runs at the start of every command. It recomputes the file name from the current
        /// settings and loads it again, leaving the fresh handle in the static field. A failed load
        /// throws before any export lookup.
        /// </summary>
        private void LoadDLL()
        {
            // Reads the setting on each call rather than caching it, so a changed maker takes
            // effect on the next command.
            dllName = GetDLL();
            dll = LoadLibrary(dllName);
            // A Zero handle means Windows could not load the file or one of its dependencies. The
            // message builds a path from PathStartup and the file name.
            if (dll == IntPtr.Zero)
                throw new Exception(string.Format("DLL não encontrada em \"{0}\"", System.IO.Path.Combine(uteis.variaveis.Instance.PathStartup, dllName)));
        }

        /// <summary>
        /// Pure mapping from the configured maker to a library file name, with no file access.
        /// BEMATECH gives "BemaSAT.dll", DIMEP gives "SAT.dll", and GERTEC gives "GERSAT.dll".
        /// </summary>
        public static string GetDLL()
        {
            // Overwritten by every branch, including default, so the result is never empty.
            string ret = string.Empty;
            switch (uteis.variaveis.Instance.Param.SATMod)
            {
                case uteis.Tipos.SATFab.BEMATECH:
                    ret = "BemaSAT.dll";
                    break;
                // DIMEP and ImpressoraNakaoka share the same SAT.dll file name.
                case uteis.Tipos.SATFab.DIMEP:
                case uteis.Tipos.SATFab.ImpressoraNakaoka:
                    ret = "SAT.dll";
                    break;

                // GERTEC and GERSATNUVEM both resolve to "GERSAT.dll".
                case uteis.Tipos.SATFab.GERTEC:
                case uteis.Tipos.SATFab.GERSATNUVEM:                    
                    ret = "GERSAT.dll";
                    break;
                // Any maker value not listed above, including values added to the enum later,
                // falls back to "dllsat.dll".
                default:
                    ret = "dllsat.dll";
                    break;
            }

            return ret;
        }
        #endregion
    }
}
