/*
 * Turns a pipe-delimited sale description into a CFe coupon object for the SAT fiscal device,
 * reading lines either from a file or from a list held in memory. GerarCfeSAT splits each line on
 * '|' and RowTest dispatches it on its first field to a handler that fills the header, the current
 * item, the totals, the payments or the additional text. Item state passes between rows through
 * detProd: a prod row starts an item, tax rows attach groups to it, and a COFINS row appends it to
 * lstDetProd, which the total row copies into the coupon. Row order therefore matters, and the
 * infCFe row replaces oCfe, so anything written before it is lost. Some rows also write shared
 * settings in variaveis.Instance.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using CfeSAT;

using static zenvara.sat.uteis.Tipos;
using zenvara.sat.uteis;

namespace zenvara.sat.dados
{
  public class VendaHelperTxt
  {
    /// <summary>
    /// Opened by the PathTxt setter and consumed by GerarCfeSAT.
    /// </summary>
    StreamReader reader;
    /// <summary>
    /// In-memory lines; when non-null, GerarCfeSAT reads these instead of the file reader.
    /// </summary>
    List<string> rows;
    /// <summary>
    /// The setter stores the path in the shared variaveis singleton and opens the StreamReader at
    /// once, so a missing file makes the constructor throw. The getter returns the shared value,
    /// which other code writing variaveis may have changed.
    /// </summary>
    private string PathTxt { get { return variaveis.Instance.fullPathFile; } set { variaveis.Instance.fullPathFile = value; reader = new StreamReader(value); } }

    /// <summary>
    /// Coupon under construction; replaced both by InitializeVar and by each infCFe row.
    /// </summary>
    CFe oCfe;
    /// <summary>
    /// Item currently being filled: set by a prod row, modified by tax rows, and appended to
    /// lstDetProd by a COFINS row. The same instance stays current until the next prod row.
    /// </summary>
    CFeInfCFeDet detProd;
    /// <summary>
    /// Finished items; copied into the coupon only when the total row is read.
    /// </summary>
    List<CFeInfCFeDet> lstDetProd;
    List<CFeInfCFeMP> lstPag;
    /// <summary>
    /// Observation entries of the current item; each prod row resets it to null so they do not
    /// carry over between items.
    /// </summary>
    List<CFeInfCFeDetProdObsFiscoDet> lstObsFiscoDet;

    /// <summary>
    /// Construtor de arquivo 
    /// </summary>
    /// <param name="pathTxt">Full path do arquivo com extenão</param>
    public VendaHelperTxt(string pathTxt)
    {
      // The lists must exist before anything else touches them; GerarCfeSAT runs InitializeVar
      // again before parsing.
      InitializeVar();
      PathTxt = pathTxt;
    }
    /// <summary>
    /// Construtor de arquivos em menória
    /// </summary>
    /// <param name="rows">arquivo em memória</param>
    public VendaHelperTxt(List<string> rows)
    {
      InitializeVar();
      this.rows = rows;
    }
    /// <summary>
    /// Lazily creates the tax block, so several tax rows for one item add to the same object
    /// instead of replacing one another. detProd must already be set by a prod or vItem12741 row,
    /// or this throws NullReferenceException.
    /// </summary>
    private void InstanceImposto()
    {
      if (detProd.imposto == null)
        detProd.imposto = new CFeInfCFeDetImposto();
    }
    /// <summary>
    /// detProd and lstObsFiscoDet are not reset here; only a prod row clears them.
    /// </summary>
    private void InitializeVar()
    {
      oCfe = new CFe();
      lstDetProd = new List<CFeInfCFeDet>();
      lstPag = new List<CFeInfCFeMP>();
    }
    /// <summary>
    /// Parses every line in order and returns oCfe as it stands at the end, which is the object
    /// created by the last infCFe row if there was one.
    /// </summary>
    public CFe GerarCfeSAT()
    {
      // Resetting first means repeated calls on an in-memory helper start again with empty item
      // and payment lists.
      InitializeVar();
      if (rows == null)
      {
        string rowAtual;
        // The using block disposes the reader after the loop, closing the file even when a row
        // handler throws.
        using (reader)
          while ((rowAtual = reader.ReadLine()) != null)
          {
            RowTest(Split(rowAtual));
          }
      }
      else
      {
        for (int i = 0; i < rows.Count; i++)
        {
          RowTest(Split(rows[i]));
        }
      }
      // The file reader is closed and dropped after one pass, so a helper built from a path can
      // produce the coupon only once.
      reader = null;
      return oCfe;
    }

    /// <summary>
    /// No trimming is done here; "prod|1|" yields three fields, the last empty, and an empty line
    /// yields a single empty field that matches no tag.
    /// </summary>
    private List<string> Split(string rowAtual)
    {
      return rowAtual.Split(new char[] { '|' }).ToList();
    }

    /// <summary>
    /// Tags are matched exactly and case-sensitively; unknown tags are ignored. Handlers index
    /// fields directly, so a row with too few fields throws ArgumentOutOfRangeException.
    /// </summary>
    private void RowTest(List<string> campos)
    {
      if (campos.Count < 1) return;

      switch (campos[0])
      {
        case "IDENTIFICA":
          // int.Parse throws FormatException on a non-numeric control number.
          variaveis.Instance.nControle = int.Parse(campos[1]);
          break;
        case "infCFe":
          infCFe(campos);
          break;
        case "ide":
          ide(campos);
          break;
        case "emit":
          emit(campos);
          break;
        case "dest":
          dest(campos);
          break;
        case "IMPRESSORA":
          // Stores the printer name in the shared parameters, not in the coupon.
          variaveis.Instance.Param.NomeImpressora = campos[1];
          break;
        case "prod":
          prod(campos);
          break;
        case "vItem12741":
          vItem12741(campos);
          break;
        case "I05c":
          Cest(campos);
          break;
        case "ISSQN":
          ISSQN(campos);
          break;
        case "ICMS00":
          ICMS00(campos);
          break;
        case "ICMS40":
          ICMS40(campos);
          break;
        case "ICMSSN102":
          ICMSSN102(campos);
          break;
        case "ICMSSN900":
          ICMSSN900(campos);
          break;
        case "PISAliq":
          PISAliq(campos);
          break;
        case "PISQtde":
          PISQtde(campos);
          break;
        case "PISNT":
          PISNT(campos);
          break;
        case "PISSN":
          PISSN(campos);
          break;
        case "PISOutr":
          PISOutr(campos);
          break;
        case "PISST":
          PISST(campos);
          break;
        // The generic PIS row picks the group from its CST: the field is trimmed and left-padded,
        // so "1" becomes "01" and goes to PISAliq. A CST outside these lists leaves PIS unset. The
        // chosen handler receives the raw field, not the padded one.
        case "PIS":
          switch (campos[1].Trim().PadLeft(2, '0'))
          {
            case "01":
            case "02":
            case "05":
              PISAliq(campos);
              break;
            case "03":
              PISQtde(campos);
              break;
            case "04":
            case "06":
            case "07":
            case "08":
            case "09":
              PISNT(campos);
              break;
            case "49":
              PISSN(campos);
              break;
            case "99":
              PISOutr(campos);
              break;
          }
          break;
        // Each COFINS row closes the item by appending detProd, so it has to be the last tax row
        // of that item. Two COFINS rows for one item append the same object twice.
        case "COFINSAliq":
          COFINSAliq(campos);
          lstDetProd.Add(detProd);
          break;
        case "COFINSQtde":
          COFINSQtde(campos);
          lstDetProd.Add(detProd);
          break;
        case "COFINSNT":
          COFINSNT(campos);
          lstDetProd.Add(detProd);
          break;
        case "COFINSSN":
          COFINSSN(campos);
          lstDetProd.Add(detProd);
          break;
        case "COFINSOutr":
          COFINSOutr(campos);
          lstDetProd.Add(detProd);
          break;
        case "COFINSST":
          COFINSST(campos);
          lstDetProd.Add(detProd);
          break;
        // Unlike the PIS row, the item is appended even when the CST matches no branch, leaving
        // its COFINS group unset.
        case "COFINS":
          switch (campos[1].Trim().PadLeft(2, '0'))
          {
            case "01":
            case "02":
            case "05":
              COFINSAliq(campos);
              break;
            case "03":
              COFINSQtde(campos);
              break;
            case "04":
            case "06":
            case "07":
            case "08":
            case "09":
              COFINSNT(campos);
              break;
            case "49":
              COFINSSN(campos);
              break;
            case "99":
              COFINSOutr(campos);
              break;
          }
          lstDetProd.Add(detProd);
          break;
        // Copies the items present at this point; an item whose COFINS row comes after the total
        // row is left out of det.
        case "total":
          oCfe.infCFe.det = lstDetProd.ToArray();
          DescAcrEntr(campos);
          break;
        case "pgto":
          Pgto(campos);
          break;
        case "infCpl":
          infCpl(campos);
          break;
        case "obs":
          obs(campos);
          break;
      }
    }
    /// <summary>
    /// Rebuilds the list from the array already on the coupon and writes it back, so each pgto row
    /// appends one payment. Fields are [1] card admin code, [2] payment method, [3] amount.
    /// </summary>
    private void Pgto(List<string> campos)
    {
      if (oCfe.infCFe.pgto != null)
        lstPag = oCfe.infCFe.pgto.ToList();
      if (lstPag == null)
        lstPag = new List<CFeInfCFeMP>();

      CFeInfCFeMP pag = new CFeInfCFeMP();

      // A missing, non-numeric or zero admin code leaves cAdmC unset; 5 becomes "005".
      int cAdmC = 0;
      int.TryParse(campos[1], out cAdmC);
      if (cAdmC > 0)
        pag.cAdmC = cAdmC.ToString().PadLeft(3, '0');
      pag.cMP = campos[2].Trim();
      pag.vMP = Funcoes.DecToStr(Funcoes.StrToDec(campos[3]), 2);
      lstPag.Add(pag);
      oCfe.infCFe.pgto = lstPag.ToArray();


    }

    /// <summary>
    /// Reads base from field 2 (2 decimals) and rate from field 3 (4 decimals); field 1 is not
    /// read. ItemsElementName and Items are parallel arrays and must keep the same order.
    /// </summary>
    private void COFINSST(List<string> campos)
    {
      List<ItemsChoiceType3> lstType = new List<ItemsChoiceType3>();
      List<string> lstValor = new List<string>();

      lstType.Add(ItemsChoiceType3.vBC);
      lstValor.Add(Funcoes.DecToStr(Funcoes.StrToDec(campos[2]), 2));
      lstType.Add(ItemsChoiceType3.pCOFINS);
      lstValor.Add(Funcoes.DecToStr(Funcoes.StrToDec(campos[3]), 4));

      CFeInfCFeDetImpostoCOFINSST cofinsst = new CFeInfCFeDetImpostoCOFINSST();
      cofinsst.ItemsElementName = lstType.ToArray();
      cofinsst.Items = lstValor.ToArray();

      InstanceImposto();
      detProd.imposto.COFINSST = cofinsst;
    }
    private void PISST(List<string> campos)
    {
      List<ItemsChoiceType1> lstType = new List<ItemsChoiceType1>();
      List<string> lstValor = new List<string>();

      lstType.Add(ItemsChoiceType1.vBC);
      lstValor.Add(Funcoes.DecToStr(Funcoes.StrToDec(campos[2]), 2));
      lstType.Add(ItemsChoiceType1.pPIS);
      lstValor.Add(Funcoes.DecToStr(Funcoes.StrToDec(campos[3]), 4));

      CFeInfCFeDetImpostoPISST pisst = new CFeInfCFeDetImpostoPISST();
      pisst.ItemsElementName = lstType.ToArray();
      pisst.Items = lstValor.ToArray();

      InstanceImposto();
      detProd.imposto.PISST = pisst;
    }
    /// <summary>
    /// Total row layout: [1] tax amount for vCFeLei12741, [2] surcharge, [3] discount. Only one
    /// adjustment element is written; when both are positive the surcharge wins. For
    /// "total|0|0|2.5" vCFeLei12741 stays unset and a vDescSubtot of 2.5 is written.
    /// </summary>
    private void DescAcrEntr(List<string> campos)
    {
      if (oCfe.infCFe.total == null)
        oCfe.infCFe.total = new CFeInfCFeTotal();

      decimal val = Funcoes.StrToDec(campos[1].Trim());
      if (val > 0)
        oCfe.infCFe.total.vCFeLei12741 = Funcoes.DecToStr(val, 2);

      decimal vAcres = Funcoes.StrToDec(campos[2]);
      decimal vdesc = Funcoes.StrToDec(campos[3]);

      if (vAcres > 0)
      {
        CFeInfCFeTotalDescAcrEntr vdescacr = new CFeInfCFeTotalDescAcrEntr();
        vdescacr.Item = Funcoes.DecToStr(Funcoes.StrToDec(campos[2].Trim()), 2);
        vdescacr.ItemElementName = ItemChoiceType1.vAcresSubtot;
        oCfe.infCFe.total.DescAcrEntr = vdescacr;
      }
      else if (vdesc > 0)
      {
        CFeInfCFeTotalDescAcrEntr vDescAcres = new CFeInfCFeTotalDescAcrEntr();
        vDescAcres.ItemElementName = ItemChoiceType1.vDescSubtot;
        vDescAcres.Item = Funcoes.DecToStr(Funcoes.StrToDec(campos[3].Trim()), 2);
        oCfe.infCFe.total.DescAcrEntr = vDescAcres;
      }

    }

    /// <summary>
    /// Creates the item when no prod row has come yet, but a following prod row replaces detProd
    /// and discards this value.
    /// </summary>
    private void vItem12741(List<string> campos)
    {
      if (detProd == null) detProd = new CFeInfCFeDet();
      if (detProd.imposto == null) detProd.imposto = new CFeInfCFeDetImposto();

      detProd.imposto.vItem12741 = Funcoes.DecToStr(Funcoes.StrToDec(campos[1].Trim()), 2);
    }

    /// <summary>
    /// Throws away everything built so far and starts a new coupon.
    /// </summary>
    private void infCFe(List<string> campos)
    {
      oCfe = new CFe();
      oCfe.infCFe = new CFeInfCFe();

      // The data version comes from the digits of the configured software version's description,
      // divided by 100: digits "007" give 0.07. The comma replace keeps the decimal point under
      // cultures such as pt-BR, where ToString would give "0,07". Non-numeric text gives 0.
      string ver = Funcoes.ExtrairNumero(variaveis.Instance.Param.VerSoftBasicoConf.GetValueFromDescription<VersaoSW>());
      decimal verDec = 0;
      decimal.TryParse(ver, out verDec);

      oCfe.infCFe.versaoDadosEnt = (verDec / 100M).ToString().Replace(',', '.');
    }
    private void ide(List<string> campos)
    {
      oCfe.infCFe.ide = new CFeInfCFeIde();
      oCfe.infCFe.ide.CNPJ = Funcoes.ExtrairNumero(campos[1].Trim());
      // The signature in the row is used only when it is exactly 344 characters long or contains
      // "SGR-SAT"; otherwise the configured SignAC is used.
      if (campos[2].Trim().Length == 344 || campos[2].Contains("SGR-SAT"))
        oCfe.infCFe.ide.signAC = campos[2].Trim();
      else
        oCfe.infCFe.ide.signAC = variaveis.Instance.Param.SignAC;
      // The register number in field 3 is optional; when it is missing, non-numeric or below 1 the
      // configured nPDV is used. The result is padded to three digits, so 7 gives "007", and an
      // invalid nPDV gives "000".
      int nCaixa = 0;
      if (campos.Count > 3)
        int.TryParse(campos[3], out nCaixa);
      if (nCaixa < 1)
        int.TryParse(variaveis.Instance.Param.nPDV, out nCaixa);
      oCfe.infCFe.ide.numeroCaixa = nCaixa.ToString().PadLeft(3, '0');
    }
    /// <summary>
    /// IM is set only when field 3 is non-empty; the ISSQN handler later requires it to be
    /// non-null. Needs at least five fields.
    /// </summary>
    private void emit(List<string> campos)
    {
      oCfe.infCFe.emit = new CFeInfCFeEmit();
      oCfe.infCFe.emit.CNPJ = Funcoes.ExtrairNumero(campos[1].Trim());
      oCfe.infCFe.emit.IE = Funcoes.ExtrairNumero(campos[2].Trim());
      if (campos[3].Trim().Length > 0)
        oCfe.infCFe.emit.IM = Funcoes.ExtrairNumero(campos[3].Trim());
      oCfe.infCFe.emit.indRatISSQN = campos[4].Trim().ToUpper();
    }
    /// <summary>
    /// An empty document field keeps only the name. A document that passes neither the CPF nor the
    /// CNPJ check replaces dest with an empty object, dropping the name as well.
    /// </summary>
    private void dest(List<string> campos)
    {
      oCfe.infCFe.dest = new CFeInfCFeDest();
      if (!campos[2].Trim().Equals(string.Empty))
        oCfe.infCFe.dest.xNome = Funcoes.Limpa_Texto(campos[2].Trim());
      if (!campos[1].Trim().Equals(string.Empty))
      {
        oCfe.infCFe.dest.Item = Funcoes.ExtrairNumero(campos[1].Trim());
        if (Funcoes.VerCPF(oCfe.infCFe.dest.Item))
          oCfe.infCFe.dest.ItemElementName = ItemChoiceType.CPF;
        else if (Funcoes.VerCNPJ(oCfe.infCFe.dest.Item))
          oCfe.infCFe.dest.ItemElementName = ItemChoiceType.CNPJ;
        else
          oCfe.infCFe.dest = new CFeInfCFeDest();
      }
    }
    /// <summary>
    /// Maps fields 1 to 6 in order into the delivery address block, replacing any earlier one;
    /// needs at least seven fields.
    /// </summary>
    private void entrega(List<string> campos)
    {
      CFeInfCFeEntrega entrega = new CFeInfCFeEntrega();
      entrega.xLgr = Funcoes.Limpa_Texto(campos[1].Trim());
      entrega.nro = Funcoes.Limpa_Texto(campos[2].Trim());
      entrega.xCpl = Funcoes.Limpa_Texto(campos[3].Trim());
      entrega.xBairro = Funcoes.Limpa_Texto(campos[4].Trim());
      entrega.xMun = Funcoes.Limpa_Texto(campos[5].Trim());
      entrega.UF = Funcoes.Limpa_Texto(campos[6].Trim());
      oCfe.infCFe.entrega = entrega;
    }
    /// <summary>
    /// Starts a new item and needs at least 13 fields. An empty field leaves the property null;
    /// quantity keeps 4 decimals, unit price 3, discount and other charges 2.
    /// </summary>
    private void prod(List<string> campos)
    {
      detProd = new CFeInfCFeDet();
      lstObsFiscoDet = null;
      string val = campos[1].Trim();
      if (val.Length > 0)
        detProd.nItem = val;
      detProd.prod = new CFeInfCFeDetProd();

      val = Funcoes.ExtrairNumero(campos[2]);
      if (val.Length > 0)
        detProd.prod.cProd = val;
      // Codes of seven digits or fewer are not passed on as cEAN; longer ones go through
      // Barras.Validar.
      val = Funcoes.ExtrairNumero(campos[3]);
      if (val.Length > 7)
        detProd.prod.cEAN = Funcoes.Barras.Validar(val);
      val = Funcoes.Limpa_Texto(campos[4]);
      if (val.Length > 0)
        detProd.prod.xProd = val;
      val = Funcoes.ExtrairNumero(campos[5]);
      if (val.Length > 0)
        detProd.prod.NCM = val;
      val = campos[6].Trim();
      if (val.Length > 0)
        detProd.prod.CFOP = val;
      val = Funcoes.Limpa_Texto(campos[7]);
      detProd.prod.uCom = val;
      // A unit shorter than two characters after cleaning becomes "UN".
      if (detProd.prod.uCom.Length < 2)
        detProd.prod.uCom = "UN";
      val = Funcoes.Limpa_Texto(campos[8]);
      if (val.Length > 0)
        detProd.prod.qCom = Funcoes.DecToStr(Funcoes.StrToDec(val), 4);
      val = campos[9].Trim();
      if (val.Length > 0)
        detProd.prod.vUnCom = Funcoes.DecToStr(Funcoes.StrToDec(val), 3);
      val = campos[10].Trim();
      if (val.Length > 0)
        detProd.prod.indRegra = val.ToUpper();
      val = campos[11].Trim();
      if (val.Length > 0)
        detProd.prod.vDesc = Funcoes.DecToStr(Funcoes.StrToDec(val), 2);
      val = campos[12].Trim();
      if (val.Length > 0)
        detProd.prod.vOutro = Funcoes.DecToStr(Funcoes.StrToDec(val), 2);

    }
    /// <summary>
    /// imposto.Item holds a single ICMS or ISSQN group, so the last such row for an item wins. The
    /// CST is padded, so "0" becomes "00".
    /// </summary>
    private void ICMS00(List<string> campos)
    {
      CFeInfCFeDetImpostoICMS icms = new CFeInfCFeDetImpostoICMS();
      CFeInfCFeDetImpostoICMSICMS00 icms00 = new CFeInfCFeDetImpostoICMSICMS00();
      icms00.Orig = campos[1].Trim();
      icms00.CST = campos[2].Trim().PadLeft(2, '0');
      icms00.pICMS = Funcoes.DecToStr(Funcoes.StrToDec(campos[3]), 2);
      icms.Item = icms00;
      InstanceImposto();
      detProd.imposto.Item = icms;
    }
    private void ICMS40(List<string> campos)
    {
      CFeInfCFeDetImpostoICMS icms = new CFeInfCFeDetImpostoICMS();
      CFeInfCFeDetImpostoICMSICMS40 icms40 = new CFeInfCFeDetImpostoICMSICMS40();
      icms40.Orig = campos[1].Trim();
      icms40.CST = campos[2].Trim().PadLeft(2, '0');
      icms.Item = icms40;
      InstanceImposto();
      detProd.imposto.Item = icms;
    }
    private void ICMSSN102(List<string> campos)
    {
      CFeInfCFeDetImpostoICMS icms = new CFeInfCFeDetImpostoICMS();
      CFeInfCFeDetImpostoICMSICMSSN102 icmssn102 = new CFeInfCFeDetImpostoICMSICMSSN102();
      icmssn102.Orig = campos[1].Trim();
      icmssn102.CSOSN = campos[2].Trim();
      icms.Item = icmssn102;
      InstanceImposto();
      detProd.imposto.Item = icms;
    }
    private void ICMSSN900(List<string> campos)
    {
      CFeInfCFeDetImpostoICMS icms = new CFeInfCFeDetImpostoICMS();
      CFeInfCFeDetImpostoICMSICMSSN900 icmssn900 = new CFeInfCFeDetImpostoICMSICMSSN900();
      icmssn900.Orig = campos[1].Trim();
      icmssn900.CSOSN = campos[2].Trim();
      // The rate is read from field 6; fields 3 to 5 are not read.
      icmssn900.pICMS = Funcoes.DecToStr(Funcoes.StrToDec(campos[6]), 2);
      icms.Item = icmssn900;
      InstanceImposto();
      detProd.imposto.Item = icms;
    }
    /// <summary>
    /// Needs a prior prod row. With software version 0.08 the code goes to prod.CEST and is kept
    /// only at exactly 7 digits. Otherwise it becomes a "Cod. Cest" observation, is skipped when it
    /// has no digits, and accumulates with the item's earlier ones, the array being rebuilt on each
    /// row.
    /// </summary>
    private void Cest(List<string> campos)
    {
      if (campos.Count < 2) return;

      if (variaveis.Instance.Param.VerSoftBasicoConf == VersaoSW.Versao0_08)
      {
        detProd.prod.CEST = Funcoes.ExtrairNumero(campos[1]);
        if (detProd.prod.CEST.Length != 7)
          detProd.prod.CEST = null;
      }
      else
      {
        CFeInfCFeDetProdObsFiscoDet obsFiscoDet = new CFeInfCFeDetProdObsFiscoDet();
        obsFiscoDet.xCampoDet = "Cod. Cest";
        obsFiscoDet.xTextoDet = Funcoes.ExtrairNumero(campos[1]);
        if (string.IsNullOrWhiteSpace(obsFiscoDet.xTextoDet))
          return;

        if (lstObsFiscoDet == null)
          lstObsFiscoDet = new List<CFeInfCFeDetProdObsFiscoDet>();
        lstObsFiscoDet.Add(obsFiscoDet);

        if (lstObsFiscoDet != null && lstObsFiscoDet.Count > 0)
          detProd.prod.obsFiscoDet = lstObsFiscoDet.ToArray();
      }
    }
    /// <summary>
    /// The three codes are kept only at exactly 7, 5 and 20 characters and are otherwise left null;
    /// cNatOp is padded to two digits.
    /// </summary>
    private void ISSQN(List<string> campos)
    {
      CFeInfCFeDetImpostoISSQN iSSQN = new CFeInfCFeDetImpostoISSQN();
      iSSQN.vDeducISSQN = Funcoes.DecToStr(Funcoes.StrToDec(campos[1]), 2);
      iSSQN.vAliq = Funcoes.DecToStr(Funcoes.StrToDec(campos[2]), 2);

      string val = campos[3].Trim();
      if (!string.IsNullOrEmpty(val) && val.Length.Equals(7))
        iSSQN.cMunFG = val;

      val = campos[4].Trim();
      if (!string.IsNullOrEmpty(val) && val.Length.Equals(5))
        iSSQN.cListServ = val;

      val = campos[5].Trim();
      if (!string.IsNullOrEmpty(val) && val.Length.Equals(20))
        iSSQN.cServTribMun = val;

      iSSQN.cNatOp = campos[6].Trim().PadLeft(2, '0');

      iSSQN.indIncFisc = campos[7].Trim();

      InstanceImposto();
      detProd.imposto.Item = iSSQN;

      // The service group is already on the item when this throws. The emit row must come earlier,
      // or emit is null and a NullReferenceException is raised instead of this message.
      if (oCfe.infCFe.emit.IM == null)
        throw new Exception("Serviço deve ser informado o IM. tag Emit pos 03");
    }
    /// <summary>
    /// Base keeps 2 decimals and rate 4; the CST is taken as written, unlike PISNT and PISSN, which
    /// pad it.
    /// </summary>
    private void PISAliq(List<string> campos)
    {
      CFeInfCFeDetImpostoPIS pis = new CFeInfCFeDetImpostoPIS();
      CFeInfCFeDetImpostoPISPISAliq pisAliq = new CFeInfCFeDetImpostoPISPISAliq();
      pisAliq.CST = campos[1].Trim();
      pisAliq.vBC = Funcoes.DecToStr(Funcoes.StrToDec(campos[2]), 2);
      pisAliq.pPIS = Funcoes.DecToStr(Funcoes.StrToDec(campos[3]), 4);
      pis.Item = pisAliq;

      InstanceImposto();
      detProd.imposto.PIS = pis;
    }
    /// <summary>
    /// Both quantity base and rate per unit keep 2 decimals here.
    /// </summary>
    private void PISQtde(List<string> campos)
    {
      CFeInfCFeDetImpostoPIS pis = new CFeInfCFeDetImpostoPIS();
      CFeInfCFeDetImpostoPISPISQtde pisQtde = new CFeInfCFeDetImpostoPISPISQtde();
      pisQtde.CST = campos[1].Trim();
      pisQtde.qBCProd = Funcoes.DecToStr(Funcoes.StrToDec(campos[2]), 2);
      pisQtde.vAliqProd = Funcoes.DecToStr(Funcoes.StrToDec(campos[3]), 2);
      pis.Item = pisQtde;

      InstanceImposto();
      detProd.imposto.PIS = pis;
    }
    private void PISNT(List<string> campos)
    {
      CFeInfCFeDetImpostoPIS pis = new CFeInfCFeDetImpostoPIS();
      CFeInfCFeDetImpostoPISPISNT pisNT = new CFeInfCFeDetImpostoPISPISNT();
      pisNT.CST = campos[1].Trim().PadLeft(2, '0');
      pis.Item = pisNT;

      InstanceImposto();
      detProd.imposto.PIS = pis;
    }
    private void PISSN(List<string> campos)
    {
      CFeInfCFeDetImpostoPIS pis = new CFeInfCFeDetImpostoPIS();
      CFeInfCFeDetImpostoPISPISSN pisSN = new CFeInfCFeDetImpostoPISPISSN();
      pisSN.CST = campos[1].Trim().PadLeft(2, '0');
      pis.Item = pisSN;

      InstanceImposto();
      detProd.imposto.PIS = pis;
    }
    /// <summary>
    /// Element names and values are parallel arrays: vBC (2 decimals) first, then pPIS (4
    /// decimals).
    /// </summary>
    private void PISOutr(List<string> campos)
    {
      List<ItemsChoiceType> lstType = new List<ItemsChoiceType>();
      List<string> lstValor = new List<string>();
      lstType.Add(ItemsChoiceType.vBC);
      lstValor.Add(Funcoes.DecToStr(Funcoes.StrToDec(campos[2]), 2));
      lstType.Add(ItemsChoiceType.pPIS);
      lstValor.Add(Funcoes.DecToStr(Funcoes.StrToDec(campos[3]), 4));

      CFeInfCFeDetImpostoPISPISOutr pisOut = new CFeInfCFeDetImpostoPISPISOutr();
      pisOut.ItemsElementName = lstType.ToArray();
      pisOut.Items = lstValor.ToArray();
      pisOut.CST = campos[1].Trim();
      CFeInfCFeDetImpostoPIS pis = new CFeInfCFeDetImpostoPIS();
      pis.Item = pisOut;

      InstanceImposto();
      detProd.imposto.PIS = pis;
    }
    /// <summary>
    /// Of the COFINS handlers, only this one pads the CST.
    /// </summary>
    private void COFINSAliq(List<string> campos)
    {
      CFeInfCFeDetImpostoCOFINS cofins = new CFeInfCFeDetImpostoCOFINS();
      CFeInfCFeDetImpostoCOFINSCOFINSAliq cofinsAliq = new CFeInfCFeDetImpostoCOFINSCOFINSAliq();
      cofinsAliq.CST = campos[1].Trim().PadLeft(2, '0');
      cofinsAliq.vBC = Funcoes.DecToStr(Funcoes.StrToDec(campos[2]), 2);
      cofinsAliq.pCOFINS = Funcoes.DecToStr(Funcoes.StrToDec(campos[3]), 4);
      cofins.Item = cofinsAliq;

      InstanceImposto();
      detProd.imposto.COFINS = cofins;

    }

    private void COFINSQtde(List<string> campos)
    {
      CFeInfCFeDetImpostoCOFINS cofins = new CFeInfCFeDetImpostoCOFINS();
      CFeInfCFeDetImpostoCOFINSCOFINSQtde cofinsqtde = new CFeInfCFeDetImpostoCOFINSCOFINSQtde();
      cofinsqtde.CST = campos[1].Trim();
      cofinsqtde.qBCProd = Funcoes.DecToStr(Funcoes.StrToDec(campos[2]), 2);
      cofinsqtde.vAliqProd = Funcoes.DecToStr(Funcoes.StrToDec(campos[3]), 2);
      cofins.Item = cofinsqtde;

      InstanceImposto();
      detProd.imposto.COFINS = cofins;

    }
    private void COFINSNT(List<string> campos)
    {
      CFeInfCFeDetImpostoCOFINS cofins = new CFeInfCFeDetImpostoCOFINS();
      CFeInfCFeDetImpostoCOFINSCOFINSNT cofinsnt = new CFeInfCFeDetImpostoCOFINSCOFINSNT();
      cofinsnt.CST = campos[1].Trim();
      cofins.Item = cofinsnt;

      InstanceImposto();
      detProd.imposto.COFINS = cofins;
    }
    private void COFINSSN(List<string> campos)
    {
      CFeInfCFeDetImpostoCOFINS cofins = new CFeInfCFeDetImpostoCOFINS();
      CFeInfCFeDetImpostoCOFINSCOFINSSN cofinssn = new CFeInfCFeDetImpostoCOFINSCOFINSSN();
      cofinssn.CST = campos[1].Trim();
      cofins.Item = cofinssn;
      InstanceImposto();
      detProd.imposto.COFINS = cofins;
    }
    /// <summary>
    /// Same layout as PISOutr: vBC then pCOFINS in parallel arrays, CST from field 1.
    /// </summary>
    private void COFINSOutr(List<string> campos)
    {
      List<ItemsChoiceType2> lstType = new List<ItemsChoiceType2>();
      List<string> lstValor = new List<string>();
      lstType.Add(ItemsChoiceType2.vBC);
      lstValor.Add(Funcoes.DecToStr(Funcoes.StrToDec(campos[2]), 2));
      lstType.Add(ItemsChoiceType2.pCOFINS);
      lstValor.Add(Funcoes.DecToStr(Funcoes.StrToDec(campos[3]), 4));

      CFeInfCFeDetImpostoCOFINSCOFINSOutr cofinsOut = new CFeInfCFeDetImpostoCOFINSCOFINSOutr();
      cofinsOut.ItemsElementName = lstType.ToArray();
      cofinsOut.Items = lstValor.ToArray();
      cofinsOut.CST = campos[1].Trim();
      CFeInfCFeDetImpostoCOFINS cofins = new CFeInfCFeDetImpostoCOFINS();
      cofins.Item = cofinsOut;

      InstanceImposto();
      detProd.imposto.COFINS = cofins;
    }

    /// <summary>
    /// Drops the tag, then adds each field with a period appended, cleaned, and followed by a
    /// space, and finally cleans the whole text again. It replaces infAdic, so text from earlier
    /// obs rows is lost.
    /// </summary>
    private void infCpl(List<string> campos)
    {
      campos.RemoveAt(0);
      oCfe.infCFe.infAdic = new CFeInfCFeInfAdic();
      for (int i = 0; i < campos.Count; i++)
        oCfe.infCFe.infAdic.infCpl += Funcoes.Limpa_Texto_Mask(campos[i].Trim() + ".") + " ";
      oCfe.infCFe.infAdic.infCpl = Funcoes.Limpa_Texto_Mask(oCfe.infCFe.infAdic.infCpl);
    }
    /// <summary>
    /// Same joining as infCpl, but it appends to any existing text instead of replacing it, so an
    /// obs row after infCpl adds to its text.
    /// </summary>
    private void obs(List<string> campos)
    {
      campos.RemoveAt(0);
      if (oCfe.infCFe.infAdic == null)
        oCfe.infCFe.infAdic = new CFeInfCFeInfAdic();
      for (int i = 0; i < campos.Count; i++)
        oCfe.infCFe.infAdic.infCpl += Funcoes.Limpa_Texto_Mask(campos[i].Trim() + ".") + " ";
      oCfe.infCFe.infAdic.infCpl = Funcoes.Limpa_Texto_Mask(oCfe.infCFe.infAdic.infCpl);
    }
  }
}
