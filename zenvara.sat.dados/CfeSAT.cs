/*
 * Maps the sale CF-e for XmlSerializer; serialising a filled CFe yields the request XML. infCFe
 * holds ide, emit, an optional dest and entrega, one det per item with its prod and imposto, then
 * total, pgto and infAdic. Every leaf is a string written as is, so amounts and quantities must
 * already be formatted text. A property left null is omitted, while an empty string writes an
 * empty element. A choice between elements works one of two ways: an object Item whose runtime
 * type picks the element, or a string Item paired with an enum that names it.
 */
using System.Xml.Serialization;

// Sale CF-e sent to the SAT (EnviarDadosVenda), xsd.exe style, only the members used. No XML
// namespace; member order is element order.
namespace CfeSAT
{
    /// <summary>
    /// AnonymousType only keeps the class out of the schema's type names; it does not change
    /// element names.
    /// </summary>
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    public class CFe
    {
        public CFeInfCFe infCFe { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class CFeInfCFe
    {
        public CFeInfCFeIde ide { get; set; }

        public CFeInfCFeEmit emit { get; set; }

        public CFeInfCFeDest dest { get; set; }

        public CFeInfCFeEntrega entrega { get; set; }

        /// <summary>
        /// XmlElement on an array writes each entry as a repeated det directly under infCFe, with
        /// no wrapper element.
        /// </summary>
        [XmlElement("det")]
        public CFeInfCFeDet[] det { get; set; }

        public CFeInfCFeTotal total { get; set; }

        /// <summary>
        /// XmlArrayItem writes a single pgto wrapper holding one MP element per array entry.
        /// </summary>
        [XmlArrayItem("MP", IsNullable = false)]
        public CFeInfCFeMP[] pgto { get; set; }

        public CFeInfCFeInfAdic infAdic { get; set; }

        /// <summary>
        /// Written as an attribute of infCFe, not as a child element.
        /// </summary>
        [XmlAttribute]
        public string versaoDadosEnt { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class CFeInfCFeIde
    {
        public string CNPJ { get; set; }

        public string signAC { get; set; }

        public string numeroCaixa { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class CFeInfCFeEmit
    {
        public string CNPJ { get; set; }

        public string IE { get; set; }

        public string IM { get; set; }

        public string indRatISSQN { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class CFeInfCFeDest
    {
        /// <summary>
        /// Item is written as CNPJ or as CPF, according to ItemElementName; each enum member name
        /// must equal its element name.
        /// </summary>
        [XmlElement("CNPJ", typeof(string))]
        [XmlElement("CPF", typeof(string))]
        [XmlChoiceIdentifier("ItemElementName")]
        public string Item { get; set; }

        /// <summary>
        /// Defaults to CNPJ, the first member, so a CPF stored in Item is written as CNPJ unless
        /// this is set as well.
        /// </summary>
        [XmlIgnore]
        public ItemChoiceType ItemElementName { get; set; }

        public string xNome { get; set; }
    }

    /// <summary>
    /// IncludeInSchema = false: the enum only selects element names and is never written itself.
    /// </summary>
    [XmlType(IncludeInSchema = false)]
    public enum ItemChoiceType
    {
        CNPJ,
        CPF,
    }

    [XmlType(AnonymousType = true)]
    public class CFeInfCFeEntrega
    {
        public string xLgr { get; set; }

        public string nro { get; set; }

        public string xCpl { get; set; }

        public string xBairro { get; set; }

        public string xMun { get; set; }

        public string UF { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class CFeInfCFeDet
    {
        public CFeInfCFeDetProd prod { get; set; }

        public CFeInfCFeDetImposto imposto { get; set; }

        /// <summary>
        /// Item number, written as an attribute of each det.
        /// </summary>
        [XmlAttribute]
        public string nItem { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class CFeInfCFeDetProd
    {
        public string cProd { get; set; }

        public string cEAN { get; set; }

        public string xProd { get; set; }

        public string NCM { get; set; }

        public string CEST { get; set; }

        public string CFOP { get; set; }

        public string uCom { get; set; }

        public string qCom { get; set; }

        public string vUnCom { get; set; }

        public string indRegra { get; set; }

        public string vDesc { get; set; }

        public string vOutro { get; set; }

        /// <summary>
        /// Repeated obsFiscoDet elements, each carrying xCampoDet as an attribute and xTextoDet as
        /// a child.
        /// </summary>
        [XmlElement("obsFiscoDet")]
        public CFeInfCFeDetProdObsFiscoDet[] obsFiscoDet { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class CFeInfCFeDetProdObsFiscoDet
    {
        public string xTextoDet { get; set; }

        [XmlAttribute]
        public string xCampoDet { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class CFeInfCFeDetImposto
    {
        public string vItem12741 { get; set; }

        /// <summary>
        /// Item must be a CFeInfCFeDetImpostoICMS or a CFeInfCFeDetImpostoISSQN; its runtime type
        /// picks the ICMS or ISSQN element, and any other type makes serialisation fail.
        /// </summary>
        [XmlElement("ICMS", typeof(CFeInfCFeDetImpostoICMS))]
        [XmlElement("ISSQN", typeof(CFeInfCFeDetImpostoISSQN))]
        public object Item { get; set; }

        /// <summary>
        /// PIS, PISST, COFINS and COFINSST each appear only when set.
        /// </summary>
        public CFeInfCFeDetImpostoPIS PIS { get; set; }

        public CFeInfCFeDetImpostoPISST PISST { get; set; }

        public CFeInfCFeDetImpostoCOFINS COFINS { get; set; }

        public CFeInfCFeDetImpostoCOFINSST COFINSST { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class CFeInfCFeDetImpostoICMS
    {
        /// <summary>
        /// Exactly one of the four ICMS groups, chosen by the runtime type of Item.
        /// </summary>
        [XmlElement("ICMS00", typeof(CFeInfCFeDetImpostoICMSICMS00))]
        [XmlElement("ICMS40", typeof(CFeInfCFeDetImpostoICMSICMS40))]
        [XmlElement("ICMSSN102", typeof(CFeInfCFeDetImpostoICMSICMSSN102))]
        [XmlElement("ICMSSN900", typeof(CFeInfCFeDetImpostoICMSICMSSN900))]
        public object Item { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class CFeInfCFeDetImpostoICMSICMS00
    {
        public string Orig { get; set; }

        public string CST { get; set; }

        public string pICMS { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class CFeInfCFeDetImpostoICMSICMS40
    {
        public string Orig { get; set; }

        public string CST { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class CFeInfCFeDetImpostoICMSICMSSN102
    {
        public string Orig { get; set; }

        public string CSOSN { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class CFeInfCFeDetImpostoICMSICMSSN900
    {
        public string Orig { get; set; }

        public string CSOSN { get; set; }

        public string pICMS { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class CFeInfCFeDetImpostoISSQN
    {
        public string vDeducISSQN { get; set; }

        public string vAliq { get; set; }

        public string cMunFG { get; set; }

        public string cListServ { get; set; }

        public string cServTribMun { get; set; }

        public string cNatOp { get; set; }

        public string indIncFisc { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class CFeInfCFeDetImpostoPIS
    {
        /// <summary>
        /// One PIS group, chosen by the runtime type stored in Item.
        /// </summary>
        [XmlElement("PISAliq", typeof(CFeInfCFeDetImpostoPISPISAliq))]
        [XmlElement("PISQtde", typeof(CFeInfCFeDetImpostoPISPISQtde))]
        [XmlElement("PISNT", typeof(CFeInfCFeDetImpostoPISPISNT))]
        [XmlElement("PISSN", typeof(CFeInfCFeDetImpostoPISPISSN))]
        [XmlElement("PISOutr", typeof(CFeInfCFeDetImpostoPISPISOutr))]
        public object Item { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class CFeInfCFeDetImpostoPISPISAliq
    {
        public string CST { get; set; }

        public string vBC { get; set; }

        public string pPIS { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class CFeInfCFeDetImpostoPISPISQtde
    {
        public string CST { get; set; }

        public string qBCProd { get; set; }

        public string vAliqProd { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class CFeInfCFeDetImpostoPISPISNT
    {
        public string CST { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class CFeInfCFeDetImpostoPISPISSN
    {
        public string CST { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class CFeInfCFeDetImpostoPISPISOutr
    {
        public string CST { get; set; }

        /// <summary>
        /// Parallel arrays: entry i of Items is written under the name in entry i of
        /// ItemsElementName, so both need the same length and order. For example, { "0.00",
        /// "0.0000" } with { vBC, pPIS } writes vBC and then pPIS.
        /// </summary>
        [XmlElement("vBC", typeof(string))]
        [XmlElement("pPIS", typeof(string))]
        [XmlElement("vAliqProd", typeof(string))]
        [XmlChoiceIdentifier("ItemsElementName")]
        public string[] Items { get; set; }

        [XmlIgnore]
        public ItemsChoiceType[] ItemsElementName { get; set; }
    }

    /// <summary>
    /// Each choice set allows different names, hence one enum per set; ItemsChoiceType1 to 3 follow
    /// the same pairing rule.
    /// </summary>
    [XmlType(IncludeInSchema = false)]
    public enum ItemsChoiceType
    {
        vBC,
        pPIS,
        vAliqProd,
    }

    [XmlType(AnonymousType = true)]
    public class CFeInfCFeDetImpostoPISST
    {
        [XmlElement("vBC", typeof(string))]
        [XmlElement("pPIS", typeof(string))]
        [XmlChoiceIdentifier("ItemsElementName")]
        public string[] Items { get; set; }

        [XmlIgnore]
        public ItemsChoiceType1[] ItemsElementName { get; set; }
    }

    [XmlType(IncludeInSchema = false)]
    public enum ItemsChoiceType1
    {
        vBC,
        pPIS,
    }

    [XmlType(AnonymousType = true)]
    public class CFeInfCFeDetImpostoCOFINS
    {
        /// <summary>
        /// One COFINS group, chosen by the runtime type stored in Item.
        /// </summary>
        [XmlElement("COFINSAliq", typeof(CFeInfCFeDetImpostoCOFINSCOFINSAliq))]
        [XmlElement("COFINSQtde", typeof(CFeInfCFeDetImpostoCOFINSCOFINSQtde))]
        [XmlElement("COFINSNT", typeof(CFeInfCFeDetImpostoCOFINSCOFINSNT))]
        [XmlElement("COFINSSN", typeof(CFeInfCFeDetImpostoCOFINSCOFINSSN))]
        [XmlElement("COFINSOutr", typeof(CFeInfCFeDetImpostoCOFINSCOFINSOutr))]
        public object Item { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class CFeInfCFeDetImpostoCOFINSCOFINSAliq
    {
        public string CST { get; set; }

        public string vBC { get; set; }

        public string pCOFINS { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class CFeInfCFeDetImpostoCOFINSCOFINSQtde
    {
        public string CST { get; set; }

        public string qBCProd { get; set; }

        public string vAliqProd { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class CFeInfCFeDetImpostoCOFINSCOFINSNT
    {
        public string CST { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class CFeInfCFeDetImpostoCOFINSCOFINSSN
    {
        public string CST { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class CFeInfCFeDetImpostoCOFINSCOFINSOutr
    {
        public string CST { get; set; }

        /// <summary>
        /// Same parallel-array pairing as in PISOutr, with four possible names.
        /// </summary>
        [XmlElement("vBC", typeof(string))]
        [XmlElement("pCOFINS", typeof(string))]
        [XmlElement("qBCProd", typeof(string))]
        [XmlElement("vAliqProd", typeof(string))]
        [XmlChoiceIdentifier("ItemsElementName")]
        public string[] Items { get; set; }

        [XmlIgnore]
        public ItemsChoiceType2[] ItemsElementName { get; set; }
    }

    [XmlType(IncludeInSchema = false)]
    public enum ItemsChoiceType2
    {
        vBC,
        pCOFINS,
        qBCProd,
        vAliqProd,
    }

    [XmlType(AnonymousType = true)]
    public class CFeInfCFeDetImpostoCOFINSST
    {
        [XmlElement("vBC", typeof(string))]
        [XmlElement("pCOFINS", typeof(string))]
        [XmlChoiceIdentifier("ItemsElementName")]
        public string[] Items { get; set; }

        [XmlIgnore]
        public ItemsChoiceType3[] ItemsElementName { get; set; }
    }

    [XmlType(IncludeInSchema = false)]
    public enum ItemsChoiceType3
    {
        vBC,
        pCOFINS,
    }

    [XmlType(AnonymousType = true)]
    public class CFeInfCFeTotal
    {
        public CFeInfCFeTotalDescAcrEntr DescAcrEntr { get; set; }

        public string vCFeLei12741 { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class CFeInfCFeTotalDescAcrEntr
    {
        /// <summary>
        /// Either an increase or a discount on the subtotal, never both; ItemElementName says
        /// which.
        /// </summary>
        [XmlElement("vAcresSubtot", typeof(string))]
        [XmlElement("vDescSubtot", typeof(string))]
        [XmlChoiceIdentifier("ItemElementName")]
        public string Item { get; set; }

        /// <summary>
        /// Defaults to vAcresSubtot, so a discount is written as an increase unless this is set.
        /// </summary>
        [XmlIgnore]
        public ItemChoiceType1 ItemElementName { get; set; }
    }

    [XmlType(IncludeInSchema = false)]
    public enum ItemChoiceType1
    {
        vAcresSubtot,
        vDescSubtot,
    }

    [XmlType(AnonymousType = true)]
    public class CFeInfCFeMP
    {
        public string cMP { get; set; }

        public string vMP { get; set; }

        /// <summary>
        /// Left null, cAdmC is not written.
        /// </summary>
        public string cAdmC { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class CFeInfCFeInfAdic
    {
        public string infCpl { get; set; }
    }
}
