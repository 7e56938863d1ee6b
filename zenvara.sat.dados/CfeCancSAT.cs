using System.Xml.Serialization;

// Cancellation request sent to the SAT (CancelarUltimaVenda), xsd.exe style, only the members
// used. No XML namespace; member order is element order.
namespace CfeCancSAT
{
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    public class CFeCanc
    {
        public CFeCancInfCFe infCFe { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class CFeCancInfCFe
    {
        public infCFeIde ide { get; set; }

        public infCFeEmit emit { get; set; }

        public infCFeDest dest { get; set; }

        public infCFeTotal total { get; set; }

        [XmlAttribute]
        public string chCanc { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class infCFeIde
    {
        public string CNPJ { get; set; }

        public string signAC { get; set; }

        public string numeroCaixa { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class infCFeEmit
    {
    }

    [XmlType(AnonymousType = true)]
    public class infCFeDest
    {
        [XmlElement("CNPJ", typeof(string))]
        [XmlElement("CPF", typeof(string))]
        [XmlChoiceIdentifier("ItemElementName")]
        public string Item { get; set; }

        [XmlIgnore]
        public ItemChoiceType ItemElementName { get; set; }

        /// <summary>
        /// xsd.exe-style flag. Set to false when the request carries no recipient (layouts after
        /// 0.06); Item is then left empty and nothing is written.
        /// </summary>
        [XmlIgnore]
        public bool ItemFieldSpecified { get; set; }
    }

    [XmlType(IncludeInSchema = false)]
    public enum ItemChoiceType
    {
        CNPJ,
        CPF,
    }

    [XmlType(AnonymousType = true)]
    public class infCFeTotal
    {
    }
}
