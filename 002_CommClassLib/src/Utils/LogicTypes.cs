/*
 * Logic operation codes; XmlType names this UtilsLogicTypes, apart from
 * ValbelorComponents.LogicTypes in serialized XML.
 */
using System.Linq.Expressions;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace CommClassLib.Utils
{
    [XmlType("UtilsLogicTypes", Namespace = "http://schemas.example.com/Utils")]
    public enum LogicTypes
    {
        Or = 0x01,
        And = 0X02,
        Inverted = 0x03
    }

}
