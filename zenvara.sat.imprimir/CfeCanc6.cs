/*
 * Maps the cancellation CF-e for XmlSerializer, which reads it back into CFeCanc. Elements with no
 * matching member are skipped by the serializer rather than rejected.
 */
using System.Xml.Serialization;

// Signed cancellation CF-e returned by the SAT (field 6 of the CancelarUltimaVenda reply),
// xsd.exe style, only the members read. No XML namespace; member order is element order.
namespace CfeCanc6
{
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    public class CFeCanc
    {
        public cancCFeCFeCancInfCFe infCFe { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class cancCFeCFeCancInfCFe
    {
        /// <summary>Date of the cancelled sale (yyyyMMdd).</summary>
        public string dEmi { get; set; }

        /// <summary>Time of the cancelled sale (HHmmss).</summary>
        public string hEmi { get; set; }

        public cancCFeCFeCancInfCFeIde ide { get; set; }

        public cancCFeCFeCancInfCFeEmit emit { get; set; }

        public cancCFeCFeCancInfCFeDest dest { get; set; }

        public cancCFeCFeCancInfCFeTotal total { get; set; }

        /// <summary>"CFe" + key of the cancellation.</summary>
        [XmlAttribute]
        public string Id { get; set; }

        /// <summary>"CFe" + key of the cancelled sale.</summary>
        [XmlAttribute]
        public string chCanc { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class cancCFeCFeCancInfCFeIde
    {
        public string nserieSAT { get; set; }

        public string nCFe { get; set; }

        /// <summary>
        /// ide carries its own dEmi and hEmi besides the pair on infCFe; both are read as plain
        /// strings, not as dates.
        /// </summary>
        public string dEmi { get; set; }

        public string hEmi { get; set; }

        public string signAC { get; set; }

        public string assinaturaQRCODE { get; set; }

        public string numeroCaixa { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class cancCFeCFeCancInfCFeEmit
    {
        public string CNPJ { get; set; }

        public string xNome { get; set; }

        public string xFant { get; set; }

        public cancCFeCFeCancInfCFeEmitEnderEmit enderEmit { get; set; }

        public string IE { get; set; }

        public string IM { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class cancCFeCFeCancInfCFeEmitEnderEmit
    {
        public string xLgr { get; set; }

        public string nro { get; set; }

        public string xMun { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class cancCFeCFeCancInfCFeDest
    {
        /// <summary>
        /// The element actually read, CNPJ or CPF, is recorded in ItemElementName next to the value
        /// in Item.
        /// </summary>
        [XmlElement("CNPJ", typeof(string))]
        [XmlElement("CPF", typeof(string))]
        [XmlChoiceIdentifier("ItemElementName")]
        public string Item { get; set; }

        [XmlIgnore]
        public ItemChoiceType ItemElementName { get; set; }
    }

    /// <summary>
    /// Shares its name with CfeSAT.ItemChoiceType but is a separate type in this namespace; member
    /// names must match the element names.
    /// </summary>
    [XmlType(IncludeInSchema = false)]
    public enum ItemChoiceType
    {
        CNPJ,
        CPF,
    }

    [XmlType(AnonymousType = true)]
    public class cancCFeCFeCancInfCFeTotal
    {
        /// <summary>
        /// Total kept as the text found in the XML.
        /// </summary>
        public string vCFe { get; set; }
    }
}
