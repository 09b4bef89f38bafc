/*
 * Enumerations for sides, logic kinds, view/edit mode, display state and guide element kinds, plus
 * two structs that describe relay groups by their logic type.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace CommClassLib.ValbelorComponents
{
    public enum Dimentions
    {
        Left,
        Right,
        Top,
        Bottom
    }

    [XmlType("ValbelorLogicTypes", Namespace = "http://schemas.example.com/ValbelorComponents")]
    public enum LogicTypes
    {
        /// <summary>
        /// NONE is 0, the value a default LogicTypes field takes.
        /// </summary>
        NONE,
        OR,
        AND,
        NOKEYS
    }

    public enum SchModes
    {
        View,
        Edit
    }

    public enum State
    {
        /// <summary>
        /// Active is -1, so NActive after it is 0 and becomes the default of a State field;
        /// Shadowed is 1 and SemiShadowed 2.
        /// </summary>
        Active = -1,
        NActive,
        Shadowed,
        SemiShadowed
    }

    public enum SchGdType
    {
        SchGroup,
        Relay,
        SchLogic,
        CmdPort
    }

    public enum KeyCondition
    {
        On  = 0X01,
        Off = 0X00
    }

    /// <summary>
    /// Структура с параметрами для группы реле в SchGroupLogicGuide
    /// </summary>
    public struct SchGudeSchGrp_n_RelayStruct
    {
        public int NumRelay;
        public bool isGrpExist;
        public LogicTypes CommonGroupLogicType; // Если нет группы реле никакого типа логики
    }

    /// <summary>
    /// Структура-указатель на Relay по значению 
    /// </summary>
    public struct SchGuideStruct
    {
        public LogicTypes CommonGroupLogType;
        public bool isGrpExist;
        /// <summary>
        /// RelayGrpLst is a List reference: copying SchGuideStruct shares the same list, and a
        /// default instance holds null.
        /// </summary>
        public List<SchGudeSchGrp_n_RelayStruct> RelayGrpLst; 
    }


}
