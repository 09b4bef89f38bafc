using System;

using Microsoft.Win32;

using CommClassLib.Utils;
using CommClassLib.TcpIpComm;
using CommClassLib.Communication;


namespace CommClassLib.Utils
{
    /// <summary>
    /// Corner values are sums of distinct bits, e.g. TopLeft = 1 + 2 = 3, and All = 15.
    /// </summary>
    [Flags]
    public enum Direction8
    {
        None = 0,

        Top = (1),
        Left = (2),
        Bottom = (4),
        Right = (8),

        TopLeft = (Top + Left),
        TopRight = (Top + Right),
        BottomLeft = (Bottom + Left),
        BottomRight = (Bottom + Right),

        All = (Top + Left + Bottom + Right),
    };

    [Flags]
    public enum DirectionHV
    {
        None = 0,

        Horizon = (1),
        Vertical = (2),

        Both = (Horizon + Vertical),
    }

    public enum Shapes
    {
        None,
        Rectangle,
        Semicircle,
        Triangle,
    }

    /// <summary>
    /// TxRx = 3, so test for one direction with HasFlag.
    /// </summary>
    [Flags]
    public enum Kedr2Direction
    {
        Rx = 0x01,
        Tx = 0x02,
        TxRx = Tx | Rx
    }

    /// <summary>
    /// 0x8x values are notifications, 0x9x values are manipulations, and 0x98 applies to all.
    /// </summary>
    public enum RemoteTXParam:ushort
    {
        None = 0x00,
        Unmanipular1 = 0x80, //Аналогично кнопка "Уведомление 1" на панели
        Unmanipular2 = 0x81, //Аналогично кнопка "Уведомление 2" на панели
        Unmanipular3 = 0x82, //Аналогично кнопка "Уведомление 3" на панели
        Manipular1 = 0x90,   //Аналогично ВКЛ на панели 
        Manipular2 = 0x91,   //Дистанционная остановка передачи 
        Manipular3 = 0x92,   //Аналогично ОТКЛ на панели
        ManipularAll = 0x98
    }

}
