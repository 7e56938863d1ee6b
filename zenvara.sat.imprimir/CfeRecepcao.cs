/*
 * Maps a signed CF-e XML document onto a tree of classes that XmlSerializer fills: the CFe root
 * holds infCFe, which holds the header, issuer, buyer, items, totals, payments and extra notes.
 * Every leaf stays a string, so amounts, dates and codes come through exactly as written and any
 * parsing is left to the callers. Elements with no matching member are skipped by the serializer
 * rather than failing. The two choice fields report which element was present through a paired
 * enum property.
 */
using System.Xml.Serialization;

// Signed sale CF-e returned by the SAT (field 6 of the EnviarDadosVenda reply), xsd.exe style,
// only the members read. No XML namespace; member order is element order.
namespace CfeRecepcao
{
    /// <summary>
    /// The root element must be named CFe with no namespace, or Deserialize throws
    /// InvalidOperationException.
    /// </summary>
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    public class CFe
    {
        public envCFeCFeInfCFe infCFe { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class envCFeCFeInfCFe
    {
        public envCFeCFeInfCFeIde ide { get; set; }

        public envCFeCFeInfCFeEmit emit { get; set; }

        public envCFeCFeInfCFeDest dest { get; set; }

        /// <summary>
        /// Each repeated det sibling becomes one array entry, in document order, with no wrapping
        /// container element.
        /// </summary>
        [XmlElement("det")]
        public envCFeCFeInfCFeDet[] det { get; set; }

        public envCFeCFeInfCFeTotal total { get; set; }

        public envCFeCFeInfCFePgto pgto { get; set; }

        public envCFeCFeInfCFeInfAdic infAdic { get; set; }

        /// <summary>
        /// Read from the attribute on infCFe, not from a child element.
        /// </summary>
        [XmlAttribute]
        public string Id { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class envCFeCFeInfCFeIde
    {
        public string cNF { get; set; }

        public string nserieSAT { get; set; }

        public string nCFe { get; set; }

        public string dEmi { get; set; }

        public string hEmi { get; set; }

        public string CNPJ { get; set; }

        public string signAC { get; set; }

        public string assinaturaQRCODE { get; set; }

        public string numeroCaixa { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class envCFeCFeInfCFeEmit
    {
        public string CNPJ { get; set; }

        public string xNome { get; set; }

        public string xFant { get; set; }

        public envCFeCFeInfCFeEmitEnderEmit enderEmit { get; set; }

        public string IE { get; set; }

        public string IM { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class envCFeCFeInfCFeEmitEnderEmit
    {
        public string xLgr { get; set; }

        public string nro { get; set; }

        public string xMun { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class envCFeCFeInfCFeDest
    {
        /// <summary>
        /// Whichever of CNPJ or CPF appears goes into Item, and its element name is recorded in
        /// ItemElementName.
        /// </summary>
        [XmlElement("CNPJ", typeof(string))]
        [XmlElement("CPF", typeof(string))]
        [XmlChoiceIdentifier("ItemElementName")]
        public string Item { get; set; }

        /// <summary>
        /// Set only by the choice mapping. If neither element appears, Item is null and this keeps
        /// its default, CNPJ (enum value 0), so check Item before trusting it.
        /// </summary>
        [XmlIgnore]
        public ItemChoiceType ItemElementName { get; set; }

        public string xNome { get; set; }
    }

    /// <summary>
    /// The member names must match the element names in the choice attributes exactly, because the
    /// serializer matches them by name.
    /// </summary>
    [XmlType(IncludeInSchema = false)]
    public enum ItemChoiceType
    {
        CNPJ,
        CPF,
    }

    [XmlType(AnonymousType = true)]
    public class envCFeCFeInfCFeDet
    {
        public envCFeCFeInfCFeDetProd prod { get; set; }

        public envCFeCFeInfCFeDetImposto imposto { get; set; }

        /// <summary>
        /// The item number comes from the attribute on det.
        /// </summary>
        [XmlAttribute]
        public string nItem { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class envCFeCFeInfCFeDetProd
    {
        public string cProd { get; set; }

        public string cEAN { get; set; }

        public string xProd { get; set; }

        public string uCom { get; set; }

        public string qCom { get; set; }

        public string vUnCom { get; set; }

        public string vProd { get; set; }

        public string indRegra { get; set; }

        public string vDesc { get; set; }

        public string vOutro { get; set; }

        public string vItem { get; set; }

        public string vRatDesc { get; set; }

        public string vRatAcr { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class envCFeCFeInfCFeDetImposto
    {
        /// <summary>
        /// Element name is matched literally, digits included.
        /// </summary>
        public string vItem12741 { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class envCFeCFeInfCFeTotal
    {
        public envCFeCFeInfCFeTotalICMSTot ICMSTot { get; set; }

        public string vCFe { get; set; }

        public envCFeCFeInfCFeTotalDescAcrEntr DescAcrEntr { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class envCFeCFeInfCFeTotalICMSTot
    {
        public string vProd { get; set; }

        public string vDesc { get; set; }

        public string vOutro { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class envCFeCFeInfCFeTotalDescAcrEntr
    {
        /// <summary>
        /// Holds either a surcharge or a discount on the subtotal, and ItemElementName tells which
        /// one it is.
        /// </summary>
        [XmlElement("vAcresSubtot", typeof(string))]
        [XmlElement("vDescSubtot", typeof(string))]
        [XmlChoiceIdentifier("ItemElementName")]
        public string Item { get; set; }

        [XmlIgnore]
        public ItemChoiceType1 ItemElementName { get; set; }
    }

    /// <summary>
    /// Kept separate from ItemChoiceType because each choice needs its own enum, whose names are
    /// these two elements.
    /// </summary>
    [XmlType(IncludeInSchema = false)]
    public enum ItemChoiceType1
    {
        vAcresSubtot,
        vDescSubtot,
    }

    [XmlType(AnonymousType = true)]
    public class envCFeCFeInfCFePgto
    {
        /// <summary>
        /// Each repeated MP element becomes one payment entry, in document order.
        /// </summary>
        [XmlElement("MP")]
        public envCFeCFeInfCFePgtoMP[] MP { get; set; }

        public string vTroco { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class envCFeCFeInfCFePgtoMP
    {
        public string cMP { get; set; }

        public string vMP { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class envCFeCFeInfCFeInfAdic
    {
        public string infCpl { get; set; }

        /// <summary>
        /// Each repeated obsFisco element becomes one entry, in document order.
        /// </summary>
        [XmlElement("obsFisco")]
        public envCFeCFeInfCFeInfAdicObsFisco[] obsFisco { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class envCFeCFeInfCFeInfAdicObsFisco
    {
        public string xTexto { get; set; }
    }
}
