namespace CommClassLib.Graph
{
    public enum GraphType_t
    {
        t_NONE = 0,
        t_CBNT_NTWRK,
        t_COMM_MX_V1,
        t_COMM_MX_V2
    }

    /// <summary>
    /// The values are implicit from 0, so inserting a member shifts every later one.
    /// </summary>
    public enum VertexTypes_t
    {
        t_COMMAND = 0,
        t_LOGIC,
        t_SWITCH,
        t_RELAY,
        t_DEVICE,
        t_PERMIT_SWITCH_GROUP,
        t_SWITCH_GROUP,
        t_LINK_LINE
    };

    /// <summary>
    /// Subtypes share one numbering across logic, devices and group links, so inserting a member
    /// anywhere renumbers all later ones.
    /// </summary>
    public enum VertexSubTypes_t
    {
        t_NONE = 0,

        //логика
        t_AND,
        t_OR,
        t_NOT,
        t_XOR,

        //устройства
        t_ERM,
        t_MM,
        t_RX,
        t_COMMON_DEV,

        //групоые коммуникационные связи
        t_MSTR,
        t_COMM_MX_V2
    };

    /// <summary>
    /// Роль вершины - источник или сток.Используется при указании linkPoint фигуры - источник или сток
    /// </summary>
    public enum RoleVertex_t
    {
        t_SOURCE = 0,   //Исходящий
        t_SINK,         //Входящий
        t_BOTH          //Оба (источник или сток)
    }

    /// <summary>
    /// Тип вершины:
    /// t_START - началом считается западная сторона
    /// t_END -концом считается восточная сторона
    /// </summary>
    public enum LinkPointType_t
    {
        t_START = 0,
        t_END = 1
    }

}
