using System;
using System.Runtime.InteropServices;

namespace CommClassLib.IEC61850.DataTypes
{
    //! Параметры подписок в порядке вложенности данных устройства
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct t_pathInSub
    {
        public byte subNum;    //!< <номер подписки
        public byte activLvlCount; //!< <количество активных уровней
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7)]
        public byte[] levelNum;  //!< <порядок вложенности сигнала в струтуру в модуле
    }
    //!Структура для хранения команд, спользуемых в подписках 
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct t_subCommands
    {
        public byte type;  //!< <тип сигнала: диаметрально противоположный, входной дискретный, выходной дискретный, измеряемый сигнал.                            
        public byte slotNum;    //!< <номер слота 
        public byte numTX; //!< <номер oChannel-a отправляющего входной дискретный, значения измеряемного сигнала                             
        public byte value;  //!< <значение 
        public UInt16 quality;   //!< <качество 
        [MarshalAs(UnmanagedType.Struct)]
        public t_pathInSub valuePath;//!< <путь до оправляемого сигнала 
        [MarshalAs(UnmanagedType.Struct)]
        public t_pathInSub qualityPath;//!< <путь до назначения куда послыается сигнал 
    };


    //! Таблица подписок
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct t_subsTable
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public t_userSub[] subscriptions; // subscriptions
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public t_subCommands[] commands;  // commands
        public UInt16 crc;  //!< <двухбайтная контрольная сумма   
    }



    /// <summary>
    /// char arrays without CharSet marshal as ANSI single bytes by default, so goCBref takes 256
    /// bytes and goID 129.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct t_userSub    // 0x34 USER SUBSCRIBTIONS
    {
        public UInt32 cnfgRev;// номер ревизии управляющей таблицы SG
        public byte state; //TS -  state subscriptions 
        public UInt16 appID;// идентификатор объектами GOOSE для данной подписки
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public byte[] dst_mac;// MAC-адрес рассылки
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public char[] goCBref; //goose control Bloc, ведует проверкой двумя идентификатрами, которые указаны ниже
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 129)]
        public char[] goID;// идентификатор
    };
}
