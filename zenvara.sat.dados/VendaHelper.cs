using CfeSAT;
using System;
using System.Collections.Generic;
using System.Linq;
using zenvara.sat.uteis;

namespace zenvara.sat.dados
{
    public class VendaHelper
    {
        #region ATRIBUTOS

        private List<CFeInfCFeDet> prods;
        private decimal vTotAcr;
        private decimal vTotDesc;
        private decimal vTotIt;
        /// <summary>
        /// Usado para produtos, pois neste objeto tem a chave do produto
        /// </summary>
        private CFeInfCFeDet prod;

        #endregion ATRIBUTOS

        #region PROPRIEDADES

        public CFe cfe { get; private set; }

        #endregion PROPRIEDADES

        public VendaHelper()
        {
            cfe = new CFe();
            vTotAcr = 0;
            vTotDesc = 0;
            vTotIt = 0;
        }

        /// <summary>
        /// Only the constructor without arguments zeroes the running totals. Here they keep their
        /// default of 0 as well. The prods list is left null; SetProdToList rebuilds it from det,
        /// so nItem numbering goes on after the items the CFe passed in already has.
        /// </summary>
        public VendaHelper(CFe cfe)
        {
            this.cfe = cfe;
        }

        #region DESTINATÁRIO

        private void InstanceInfCFe()
        {
            if (cfe.infCFe == null)
                cfe.infCFe = new CFeInfCFe();
        }

        private void InstanceDest()
        {
            InstanceInfCFe();
            if (this.cfe.infCFe.dest == null)
                this.cfe.infCFe.dest = new CFeInfCFeDest();
        }

        /// <summary>
        /// DESTINATÁRIO
        /// </summary>
        /// <param name="doc">CPF/CNPJ</param>
        /// <param name="xNome">Razão Social/Nome</param>
        public void SetDest(string doc, string xNome)
        {
            InstanceDest();
            // Only the digits of doc are kept. The document type is then chosen from those digits.
            // CPF is checked first, then CNPJ, and anything else throws before xNome is set.
            this.cfe.infCFe.dest.Item = Funcoes.ExtrairNumero(doc);
            if (Funcoes.VerCPF(cfe.infCFe.dest.Item))
                cfe.infCFe.dest.ItemElementName = ItemChoiceType.CPF;
            else if (Funcoes.VerCNPJ(cfe.infCFe.dest.Item))
                cfe.infCFe.dest.ItemElementName = ItemChoiceType.CNPJ;
            else
                throw new Exception("Documento do destinatário inválido!");
            cfe.infCFe.dest.xNome = xNome;
        }

        #endregion DESTINATÁRIO

        #region EMITENTE

        /*
         <emit>
            <CNPJ>00000000000191</CNPJ>
            <IE>000000000000</IE>
            <IM>000000</IM>
            <indRatISSQN>N</indRatISSQN>
          </emit>
         */
        /// <summary>
        /// Emitente <emit>
        /// </summary>
        /// <param name="doc">Documento do emitente: CPF/CNPJ</param>
        /// <param name="ie">Inscrição Estadual</param>
        /// <param name="im">Inscrição Municipal</param>
        /// <param name="indRatISSQN">Indicador de rateio do desconto sobre subtotal entre itens sujeitos à ISSQN (aplicável para usuários de federação)
        /// Domínio: [N – NÃO; S - SIM]</param>
        public void SetEmi(string doc, string ie, string im, string indRatISSQN)
        {
            InstanceInfCFe();
            this.cfe.infCFe.emit = new CFeInfCFeEmit();
            this.cfe.infCFe.emit.CNPJ = doc;
            this.cfe.infCFe.emit.IE = ie;
            this.cfe.infCFe.emit.IM = im;
            this.cfe.infCFe.emit.indRatISSQN = indRatISSQN;
        }

        #endregion EMITENTE

        #region PRODUTOS

        /*
        Chave da TAG de detalhamento de produtos: nItem
        Domínio: [N1.. literal ≤ 3 caracteres numéricos]
        Formato: número sequencial, iniciando em 1.
        Valores: 1,2, 3 ... 999
        Ex.: “Detalhe do 1o Item” → nItem[1]="1"
         */

        public void SetProdToList()
        {
            // Prod must have been called first. Otherwise prod, or prod.prod, is null here.
            decimal qCom = prod.prod.qCom.StrToDec();
            decimal vUnCom = prod.prod.vUnCom.StrToDec();
            // The item subtotal is qCom × vUnCom, read back from the formatted strings. For
            // example, "2.0000" × "3.50" adds 7.00. It is never sent, since SetTotal only uses
            // vTotAcr and vTotDesc.
            vTotIt += qCom * vUnCom;
            if (prods == null)
                prods = new List<CFeInfCFeDet>();

            // The existing det array is the source of truth. The list is rebuilt from it, so items
            // added straight to det are kept and the new item is appended after them.
            if (this.cfe.infCFe.det != null)
                prods = this.cfe.infCFe.det.ToList();
            // The item number follows the items already in det. So the first item is "1", the
            // second "2", and so on, also when det was filled elsewhere, for example by the
            // VendaHelper(CFe) constructor.
            prod.nItem = (prods.Count + 1).ToString();
            prods.Add(prod);
            this.cfe.infCFe.det = prods.ToArray();
            // Clearing prod means the next Prod call starts a new item. ICMS, PIS or COFINS tax
            // setters called after this point and before Prod will throw, because they dereference
            // prod.
            prod = null;
        }

        private void InstanceProd()
        {
            if (prod == null)
                prod = new CFeInfCFeDet();
        }

        /// <summary>
        /// Produto <infCFe><det><prod>
        /// </summary>
        /// <param name="xProd"></param>
        /// <param name="vUnCom"></param>
        /// <param name="qCom"></param>
        /// <param name="uCom"></param>
        /// <param name="cEAN"></param>
        /// <param name="cfop"></param>
        /// <param name="cProd">Código do produto. Utilizar 0 em caso de estorno de cancelamento</param>
        /// <param name="indReg"></param>
        /// <param name="ncm"></param>
        /// <param name="vAcrDesc"></param>
        public void Prod(string xProd, decimal vUnCom, decimal qCom, string uCom,
                        string cEAN, string cfop, int cProd, string indReg,
                        string ncm, decimal vAcrDesc)
        {
            InstanceProd();
            this.prod.prod = new CFeInfCFeDetProd();
            this.prod.prod.cEAN = cEAN;
            this.prod.prod.CFOP = cfop;
            // The product code is left-padded with zeros to at least 4 characters, so 7 becomes
            // "0007" and 12345 stays "12345".
            this.prod.prod.cProd = cProd.ToString().PadLeft(4, '0');
            this.prod.prod.indRegra = indReg;
            this.prod.prod.NCM = ncm;
            // Quantity is written with 4 decimals and unit price with 2. SetProdToList parses
            // these strings back, so its subtotal uses the rounded values.
            this.prod.prod.qCom = Funcoes.DecToStr(qCom, 4);
            this.prod.prod.uCom = uCom;
            this.prod.prod.vUnCom = Funcoes.DecToStr(vUnCom, 2);
            this.prod.prod.xProd = xProd;
            // A positive value is a surcharge and a negative one a discount; SetTotal writes their
            // totals.
            if (vAcrDesc > decimal.Zero)
                vTotAcr += vAcrDesc;
            else
                vTotDesc += vAcrDesc;
        }

        #region PRODUTOS_IMPOSTO

        private void InstanceImposto()
        {
            if (this.prod.imposto == null)
                this.prod.imposto = new CFeInfCFeDetImposto();
        }

        /// <summary>
        /// Imposto <infCFe><det><imposto>
        /// </summary>
        public void Imposto()
        {
        }

        #region PRODUTO_IMPOSTO_COFINS

        private void InstanceCofins()
        {
            InstanceImposto();
            if (this.prod.imposto.COFINS == null)
                this.prod.imposto.COFINS = new CFeInfCFeDetImpostoCOFINS();
        }

        /// <summary>
        /// <infCFe><det><imposto><COFINS>
        /// Utilize uma das funções COFINS___ para obter o objeto
        /// </summary>
        /// <param name="cofins"></param>
        public void COFINS(object cofins)
        {
            // cofins is stored as an untyped Item. It should be one of the objects returned by the
            // COFINS builder methods in this class.
            InstanceCofins();
            this.prod.imposto.COFINS.Item = cofins;
        }

        /// <summary>
        /// Cofins NT
        /// </summary>
        /// <param name="cst">Código de Situação Tributária da COFINS.</param>
        /// <returns></returns>
        public object COFINSNT(string cst)
        {
            CFeInfCFeDetImpostoCOFINSCOFINSNT obj = new CFeInfCFeDetImpostoCOFINSCOFINSNT();
            obj.CST = cst;
            return obj;
        }

        /// <summary>
        /// Cofins Aliquota
        /// </summary>
        /// <param name="cst">Código de Situação Tributária da COFINS.
        ///     Domínio: [01 – Operação Tributável (base de cálculo = valor da operação alíquota normal) | 02 – Operação Tributável (base de cálculo = valor da operação (alíquota diferenciada)]
        /// </param>
        /// <param name="pCofins">Alíquota da COFINS (em percentual).
        ///     Formato: 0-2: Valor inteiro
        ///     3-6: Valor decimal
        ///     (usar ponto para separação da casa decimal. Caso não existam decimais, o ponto decimal deve ser omitido).
        ///     Valores: 0 a 99.9999 a cada 0.0001
        ///     Máscara: NN]NN|NN]NNN|NN]NNNN 
        /// </param>
        /// <param name="vBC">Valor da BC da COFINS
        ///     Domínio: [N13.2||N13.3||N13.4||N13.5||N12.6||N12.7||N12.8||N12.9||N12.10]
        /// </param>
        /// <param name="vCofins">Valor da COFINS (Valor da BC do COFINS x Aliq. do COFINS)
        ///     Domínio: [N13.2||N13.3||N13.4||N13.5||N12.6||N12.7||N12.8||N12.9||N12.10] 
        /// </param>
        /// <returns></returns>
        public object COFINSAliq(string cst, decimal pCofins, decimal vBC, decimal vCofins)
        {
            CFeInfCFeDetImpostoCOFINSCOFINSAliq obj = new CFeInfCFeDetImpostoCOFINSCOFINSAliq();
            obj.CST = cst;
            // The percentage is divided by 100 before formatting. For example, 7.6 becomes
            // "0.0760". vCofins is accepted but not written.
            obj.pCOFINS = Funcoes.DecToStr(pCofins / 100, 4);
            obj.vBC = Funcoes.DecToStr(vBC, 2);
            return obj;
        }

        /// <summary>
        /// Cofins Outras
        /// </summary>
        /// <param name="cst">Código de Situação Tributária da COFINS.
        ///     Domínio: [49 – Outras Operações de Saída|50 – Operação com Direito a Crédito - Vinculada Exclusivamente a Receita Tributada no Mercado Interno|99 - Outras Operações - Outras Operações]
        /// </param>
        /// <param name="qBCProd">Quantidade Vendida (de acordo com a unidade de medida da alíquota definida em reais)
        ///     Formato: até seis casas decimais
        ///     Domínio: [N11.6||N11.7||N12.6||N12.7]
        /// </param>
        /// <param name="vAliqProd">Alíquota do COFINS (em reais)
        ///     Domínio: [N11.4||15.4||16.4]
        /// </param>
        /// <param name="pCOFINS">Alíquota da COFINS (em percentual).
        ///     Só pode ser informado um dos grupos: TotTrib, ou pCOFINS e vBC, ou qBCProd e vAliqProd, vCOFINS.
        ///     Domínio: [N6.4||N7.4||N7.5||N6.6||N7.6||N8.6||N8.7||N9.7||N9.8]
        /// </param>
        /// <param name="vBC">Valor da BC da COFINS
        ///     Domínio: [N13.2||N13.3||N13.4||N13.5||N12.6||N12.7||N12.8||N12.9||N12.10]
        /// </param>
        /// <returns></returns>
        public object COFINSOutr(string cst, decimal qBCProd, decimal vAliqProd, decimal pCOFINS, decimal vBC)
        {
            CFeInfCFeDetImpostoCOFINSCOFINSOutr obj = new CFeInfCFeDetImpostoCOFINSCOFINSOutr();

            obj.CST = cst;
            var lst = new List<ItemsChoiceType2>();
            var lst2 = new List<string>();

            // The percentage group wins whenever either pCOFINS or vBC is non-zero. The quantity
            // group is used only when both of those are zero. If all four values are zero, this
            // throws.
            if (pCOFINS != decimal.Zero || vBC != decimal.Zero)
            {
                lst.Add(ItemsChoiceType2.pCOFINS);
                lst.Add(ItemsChoiceType2.vBC);
                lst2.Add(Funcoes.DecToStr(pCOFINS / 100, 4));
                lst2.Add(Funcoes.DecToStr(vBC, 2));
            }
            else if (qBCProd != decimal.Zero || vAliqProd != decimal.Zero)
            {
                lst.Add(ItemsChoiceType2.qBCProd);
                lst.Add(ItemsChoiceType2.vAliqProd);
                // Both quantity values are formatted here with 4 decimals, as in COFINSQtde.
                lst2.Add(Funcoes.DecToStr(qBCProd, 4));
                lst2.Add(Funcoes.DecToStr(vAliqProd, 4));
            }
            else
                throw new Exception("Falta valor em algum imposto!");
            // Items and ItemsElementName are parallel arrays. Element i of one names element i of
            // the other, so both lists must be added to in the same order.
            obj.Items = lst2.ToArray();
            obj.ItemsElementName = lst.ToArray();
            return obj;
        }

        /// <summary>
        /// COFINS Quantidade
        /// <COFINSQtde>
        /// S07 	infCFe/det/imposto/COFINS/COFINSQtde 	Código de Situação Tributária da COFINS. Domínio: [03 - Operação Tributável (base de cálculo = quantidade vendida x alíquota por unidade de produto)]
        /// S09 	infCFe/det/imposto/COFINS/COFINSQtde 	Quantidade Vendida
        ///S10 	infCFe/det/imposto/COFINS/COFINSQtde 	Alíquota do COFINS (em reais)
        /// </summary>
        /// <param name="cst">Código de Situação Tributária da COFINS. Domínio: [03 - Operação Tributável (base de cálculo = quantidade vendida X alíquota por unidade de produto)]</param>
        /// <param name="qBCProd">Quantidade Vendida</param>
        /// <param name="vAliqProd">Alíquota do COFINS (em reais)</param>
        /// <param name="vCofins"></param>
        /// <returns></returns>
        public object COFINSQtde(string cst, decimal qBCProd, decimal vAliqProd, decimal vCofins)
        {
            CFeInfCFeDetImpostoCOFINSCOFINSQtde obj = new CFeInfCFeDetImpostoCOFINSCOFINSQtde();

            obj.CST = cst;
            // Quantity and the per-unit rate use 4 decimals here. PISQtde uses 2 decimals for the
            // same fields. vCofins is not written.
            obj.qBCProd = Funcoes.DecToStr(qBCProd, 4);
            obj.vAliqProd = Funcoes.DecToStr(vAliqProd, 4);
            return obj;
        }

        /// <summary>
        /// COFINS Simples Nacional
        /// </summary>
        /// <param name="cst"></param>
        /// <returns></returns>
        public object COFINSSN(string cst)
        {
            CFeInfCFeDetImpostoCOFINSCOFINSSN obj = new CFeInfCFeDetImpostoCOFINSCOFINSSN();
            obj.CST = cst;
            return obj;
        }

        #endregion PRODUTO_IMPOSTO_COFINS

        #region PRODUTO_IMPOSTO_PIS

        private void InstancePIS()
        {
            InstanceImposto();
            if (this.prod.imposto.PIS == null)
                this.prod.imposto.PIS = new CFeInfCFeDetImpostoPIS();
        }

        /// <summary>
        /// <infCFe><det><imposto><PIS>
        /// Utilize uma das funções PIS___ para obter o objeto
        /// </summary>
        /// <param name="pis"></param>
        public void PIS(object pis)
        {
            // pis is stored as an untyped Item. A null result from PISOutr is stored as it is.
            InstancePIS();
            this.prod.imposto.PIS.Item = pis;
        }

        /// <summary>
        /// PIS NT
        /// </summary>
        /// <param name="cst">Código de Situação Tributária do PIS.
        ///     Domínio: [04 – Operação Tributável (Tributação Monofásica Alíquota Zero)| 05 – Operação Tributável (Alíquota Zero)| 06 – Operação Tributável (Isenta da Contribuição)| 08 – Operação sem Incidência da Contribuição| 99 – Outras Operações]
        /// </param>
        /// <returns></returns>
        public object PISNT(string cst)
        {
            CFeInfCFeDetImpostoPISPISNT obj = new CFeInfCFeDetImpostoPISPISNT();
            obj.CST = cst;
            return obj;
        }

        public object PISAliq(string cst, decimal pPis, decimal vBC, decimal vPis)
        {
            CFeInfCFeDetImpostoPISPISAliq obj = new CFeInfCFeDetImpostoPISPISAliq();
            obj.CST = cst;
            // The rate is divided by 100 before formatting, so 1.65 becomes "0.0165". vPis is not
            // written.
            obj.pPIS = Funcoes.DecToStr(pPis / 100, 4);
            obj.vBC = Funcoes.DecToStr(vBC, 2);
            return obj;
        }

        /// <summary>
        /// Descrição objeto PIS
        /// N° 	                                TAG/Grupo 	                    Descrição
        ///S11 infCFe/det/imposto/PIS/PISOutr 	Código de Situação Tributária do PIS.
        ///                                        Domínio: [49 – Outras Operações de Saída|50 – Operação com Direito a Crédito - Vinculada Exclusivamente a Receita Tributada no Mercado Interno|99 - Outras Operações - Outras Operações]
        ///S16 infCFe/det/imposto/PIS/PISOutr 	Valor da Base de Cálculo do PIS
        ///                                        Domínio: [N13.2||N13.3||N13.4||N13.5||N12.6||N12.7||N12.8||N12.9||N12.10]
        ///S14 infCFe/det/imposto/PIS/PISOutr 	Alíquota do PIS (em reais)
        ///                                        Domínio: [N11.4||N15.4||N16.4]
        ///
        ///						                O grupo de PIS pode ser informado com esses 3 campos (CST, Base de Cálculo e Alíquota) ou somente com CST, ou com apenas um destes campos.
        ///                                         Em caso de um ou mais campos, o CST sempre é obrigatório e os outros campos opcionais.
        /// </summary>
        /// <param name="cst">Código de Situação Tributária do PIS.
        /// Domínio: [49 – Outras Operações de Saída| 50 – Operação com Direito a Crédito - Vinculada Exclusivamente a Receita Tributada no Mercado Interno | 99 - Outras Operações - Outras Operações]
        /// </param>
        /// <param name="vAliqProd"> Alíquota do PIS (em reais)
        /// Domínio: [N11.2||N15.2||N16.2]
        /// </param>
        /// <param name="vBC"> Valor da Base de Cálculo do PIS
        /// Domínio: [N13.2||N13.3||N13.4||N13.5||N12.6||N12.7||N12.8||N12.9||N12.10]
        /// </param>
        /// <returns></returns>
        public object PISOutr(string cst, string vAliqProd, string vBC)
        {
            CFeInfCFeDetImpostoPISPISOutr obj = new CFeInfCFeDetImpostoPISPISOutr();
            obj.CST = cst;

            var lst = new List<string>();
            var lst2 = new List<ItemsChoiceType>();

            // Each argument is a numeric string that is optional. An empty or null value leaves
            // that element out. Any other value is parsed and reformatted to 2 decimals.
            if (!string.IsNullOrEmpty(vAliqProd))
            {
                lst.Add(Funcoes.DecToStr(Funcoes.StrToDec(vAliqProd), 2));
                lst2.Add(ItemsChoiceType.vAliqProd);
            }
            if (!string.IsNullOrEmpty(vBC))
            {
                lst.Add(Funcoes.DecToStr(Funcoes.StrToDec(vBC), 2));
                lst2.Add(ItemsChoiceType.vBC);
            }
            // When both values are missing, null is returned, and no PISOutr object is built even
            // though cst was given.
            if (lst.Count < 1)
            {
                lst = null;
                lst2 = null;
                return null;
            }

            obj.Items = lst.ToArray();
            // The element names are kept parallel to the values: the vAliqProd entry is always
            // added before the vBC entry.
            obj.ItemsElementName = lst2.ToArray();
            return obj;
        }

        /// <summary>
        /// PIS Quantidade
        /// N° 	    TAG / Grupo 	                Descrição
        /// S17 	infCFe/det/imposto/PIS/PISQtde 	Código de Situação Tributária da PIS. Domínio: [03 - Operação Tributável (base de cálculo = quantidade vendida X alíquota por unidade de produto)]
        /// S19 	infCFe/det/imposto/PIS/PISQtde 	Quantidade Vendida
        /// S20 	infCFe/det/imposto/PIS/PISQtde 	Alíquota do PIS (em reais)
        /// </summary>
        /// <param name="cst">Código de Situação Tributária da PIS</param>
        /// <param name="qBCProd">Quantidade Vendida</param>
        /// <param name="vAliqProd">Alíquota do PIS (em reais)</param>
        /// <param name="vPIS"></param>
        /// <returns></returns>
        public object PISQtde(string cst, decimal qBCProd, decimal vAliqProd, decimal vPIS)
        {
            CFeInfCFeDetImpostoPISPISQtde obj = new CFeInfCFeDetImpostoPISPISQtde();
            obj.CST = cst;
            obj.qBCProd = Funcoes.DecToStr(qBCProd, 2);
            obj.vAliqProd = Funcoes.DecToStr(vAliqProd, 2);
            return obj;
        }

        /// <summary>
        /// PIS SN
        /// </summary>
        /// <param name="cst"></param>
        /// <returns></returns>
        public object PISSN(string cst)
        {
            CFeInfCFeDetImpostoPISPISSN obj = new CFeInfCFeDetImpostoPISPISSN();
            obj.CST = cst;
            return obj;
        }

        #endregion PRODUTO_IMPOSTO_PIS

        #region PRODUTO_IMPOSTO_ICMS

        private void InstanceICMS()
        {
            InstanceImposto();
        }

        public void ICMS(object valor)
        {
            InstanceICMS();
            // A new ICMS wrapper replaces any earlier one on this item. valor should be the object
            // returned by one of the ICMS builder methods below.
            CFeInfCFeDetImpostoICMS obj = new CFeInfCFeDetImpostoICMS();
            obj.Item = valor;
            this.prod.imposto.Item = obj;
        }

        /// <summary>
        /// ICMS 00
        /// </summary>
        /// <param name="cst"></param>
        /// <param name="orig"></param>
        /// <param name="pICMS"></param>
        /// <returns></returns>
        public object ICMS00(string cst, string orig, decimal pICMS)
        {
            CFeInfCFeDetImpostoICMSICMS00 obj = new CFeInfCFeDetImpostoICMSICMS00();
            obj.CST = cst;
            obj.Orig = orig;
            // pICMS is formatted as given, with no division by 100 as PIS and COFINS apply. So 18
            // becomes "18.00".
            obj.pICMS = Funcoes.DecToStr(pICMS, 2);

            return obj;
        }

        /// <summary>
        /// ICMS 40
        /// </summary>
        /// <param name="cst"></param>
        /// <param name="orig"></param>
        /// <returns></returns>
        public object ICMS40(string cst, string orig)
        {
            CFeInfCFeDetImpostoICMSICMS40 obj = new CFeInfCFeDetImpostoICMSICMS40();
            obj.CST = cst;
            obj.Orig = orig;

            return obj;
        }

        /// <summary>
        /// ICMS SN102
        /// </summary>
        /// <param name="csosn"></param>
        /// <param name="orig"></param>
        /// <returns></returns>
        public object ICMSSN102(string csosn, string orig)
        {
            CFeInfCFeDetImpostoICMSICMSSN102 obj = new CFeInfCFeDetImpostoICMSICMSSN102();
            obj.CSOSN = csosn;
            obj.Orig = orig;
            return obj;
        }

        /// <summary>
        /// ICMS SN900
        /// </summary>
        /// <param name="csosn"></param>
        /// <param name="orig"></param>
        /// <param name="pICMS"></param>
        /// <param name="vICMS"></param>
        /// <returns></returns>
        public object ICMSSN900(string csosn, string orig, decimal pICMS, decimal vICMS)
        {
            CFeInfCFeDetImpostoICMSICMSSN900 obj = new CFeInfCFeDetImpostoICMSICMSSN900();
            obj.CSOSN = csosn;
            obj.Orig = orig;
            // vICMS is accepted but not written.
            obj.pICMS = Funcoes.DecToStr(pICMS, 2);
            return obj;
        }

        #endregion PRODUTO_IMPOSTO_ICMS

        #endregion PRODUTOS_IMPOSTO
        #endregion PRODUTOS

        #region RETORNAR OBJETO

        /// <summary>
        /// Retornar o objeto produto (CFeInfCFeDet)
        /// </summary>
        public CFeInfCFeDet GetProd()
        {
            // This returns the item still being built. After SetProdToList it returns null.
            return prod;
        }

        #region ENTREGA

        /// <summary>
        /// Entrega <Entrega>
        /// </summary>
        /// <param name="xLgr"></param>
        /// <param name="nro"></param>
        /// <param name="xCpl"></param>
        /// <param name="xBairro"></param>
        /// <param name="xMun"></param>
        /// <param name="UF"></param>
        public void SetEntrega(string xLgr, string nro, string xCpl, string xBairro, string xMun, string UF)
        {
            InstanceInfCFe();
            if (this.cfe.infCFe.entrega == null)
                this.cfe.infCFe.entrega = new CFeInfCFeEntrega();
            cfe.infCFe.entrega.nro = nro;
            cfe.infCFe.entrega.UF = UF;
            cfe.infCFe.entrega.xBairro = xBairro;
            cfe.infCFe.entrega.xCpl = xCpl;
            cfe.infCFe.entrega.xLgr = xLgr;
            cfe.infCFe.entrega.xMun = xMun;
        }

        #endregion ENTREGA

        #region PAGAMENTO

        /// <summary>
        /// cAdmC is written only when it is positive, so 0 or less leaves out the card
        /// administrator. Codes are zero-padded: cAdmC 5 becomes "005" and cMP 3 becomes "03". Each
        /// call appends one payment to the existing pgto array, and repeated calls are not merged.
        /// </summary>
        public void SetPagamento(int cAdmC, int cMP, decimal vMP)
        {
            InstanceInfCFe();
            CFeInfCFeMP pgto = new CFeInfCFeMP();
            if (cAdmC > 0)
                pgto.cAdmC = cAdmC.ToString().PadLeft(3, '0');
            pgto.cMP = cMP.ToString().PadLeft(2, '0');
            pgto.vMP = Funcoes.DecToStr(vMP, 2);
            // The array is copied into a list and back, so that earlier payments survive the
            // append.
            var lst = cfe.infCFe.pgto;
            var lstPGTO = new List<CFeInfCFeMP>();
            if (lst != null)
                lstPGTO = lst.ToList();
            lstPGTO.Add(pgto);
            cfe.infCFe.pgto = lstPGTO.ToArray();
        }

        #endregion PAGAMENTO

        #region TOTAL

        /*
        S01 	infCFe/total/vCFeLei12741 	Valor aproximado dos tributos do total do CF-e , conforme Lei 12.741/12
            Domínio: [N8.2||N9.2||N10.2||N11.2||N12.2||N13.2||N14.2||N15.2]

        S23 	infCFe/total/DescAcrEntr 	Domínio: [DescAcrEntr]
        S24 	infCFe/total/DescAcrEntr/vAcresSubtot 	Valor dos Acréscimos que integram o valor da venda
            Domínio: [N8.2||N9.2||N10.2||N11.2||N12.2]
        S25 	infCFe/total/DescAcrEntr/vDescSubtot 	Valor dos Descontos que integram o valor da venda
            Domínio: [N8.2||N9.2||N10.2||N11.2||N12.2]
        S50 	infCFe/total 	Informação para versão dos dados . String (4) 0006
         */

        /// <summary>
        /// Total <infCFe><total>
        /// </summary>
        /// <param name="versaoDados"></param>
        /// <param name="vCFeLei12741"></param>
        public void SetTotal(string versaoDados, decimal vCFeLei12741)
        {
            InstanceInfCFe();
            if (this.cfe.infCFe.total == null)
                this.cfe.infCFe.total = new CFeInfCFeTotal();
            // vTotAcr and vTotDesc add up the vAcrDesc given to Prod. With none, DescAcrEntr
            // stays null.
            if (vTotAcr > decimal.Zero)
            {
                cfe.infCFe.total.DescAcrEntr = new CFeInfCFeTotalDescAcrEntr();
                this.cfe.infCFe.total.DescAcrEntr.Item = Funcoes.DecToStr(vTotAcr, 2);
                this.cfe.infCFe.total.DescAcrEntr.ItemElementName = ItemChoiceType1.vAcresSubtot;
            }
            // A discount is only written when vTotDesc is negative, and written as its amount. If
            // both the surcharge and the discount apply, this block replaces the DescAcrEntr set
            // above, so only one of vAcresSubtot and vDescSubtot ever reaches the XML.
            if (vTotDesc < decimal.Zero)
            {
                cfe.infCFe.total.DescAcrEntr = new CFeInfCFeTotalDescAcrEntr();
                this.cfe.infCFe.total.DescAcrEntr.Item = Funcoes.DecToStr(-vTotDesc, 2);
                this.cfe.infCFe.total.DescAcrEntr.ItemElementName = ItemChoiceType1.vDescSubtot;
            }
            // The approximate tax total is always written with 2 decimals and is not computed from
            // the items.
            cfe.infCFe.total.vCFeLei12741 = Funcoes.DecToStr(vCFeLei12741, 2);
            cfe.infCFe.versaoDadosEnt = versaoDados;
        }

        public void setIde(string cnpj, string nCaixa, string signAC)
        {
            InstanceInfCFe();
            this.cfe.infCFe.ide = new CFeInfCFeIde();
            cfe.infCFe.ide.CNPJ = cnpj;
            cfe.infCFe.ide.numeroCaixa = nCaixa;
            cfe.infCFe.ide.signAC = signAC;
        }

        #endregion TOTAL

        /// <summary>
        /// Retornar o CFe em formato String (XML)
        /// </summary>
        /// <returns>XML</returns>
        public string GetXML()
        {
            string xml = Serealizar.Gerar<CFe>(cfe);
            // The UTF-8 declaration is prepended to the serializer output, so that output must not
            // already contain a declaration, or there will be two.
            xml = @"<?xml version=""1.0"" encoding=""UTF-8""?>" + xml;
            // The serialized text is compacted. Line breaks are removed, then every run of spaces
            // is collapsed to one, then a single space between tags is dropped. Text values that
            // contain several spaces in a row are collapsed too.
            xml = xml.Replace("\r\n", "");
            xml = new System.Text.RegularExpressions.Regex(" ( *)").Replace(xml, " ");
            xml = xml.Replace(@"> <", @"><");
            return xml;
        }

        public void GravarIO()
        {
            // The XML is built fresh from the current state of cfe at the moment of the call.
            SatIO.GravarXML(GetXML(), Tipos.Funcao.Cfe);
        }

        #endregion RETORNAR OBJETO
    }
}
