/*
 * Holds the data model for a bootloader with two flash areas. Firmware images are kept as address
 * blocks of uint strings, and a packed flash header describes up to 16 sectors. A Firmware object
 * tracks which of the two areas is executing. CrrntExeArea (1 or 2) drives everything: ExeHeader
 * and GetExeArea refer to the running area, while WriteHeader and GetAreaToWrite pick the other
 * one. SetFlashStartAddr records where each area's header and application start. FirmwareBlock and
 * FirmwareStr are XML-serializable, but the raw Data bytes are left out of the XML.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using CommClassLib.Utils;
using System.Security.Policy;


namespace CommClassLib.Bootload
{
    public class FirmwareBlock
    {
        public uint StartAddr;
        public List<FirmwareStr> FW_StringList;
        /// <summary>
        /// XmlIgnore keeps the raw byte image out of serialized XML, so after deserialization Data
        /// is null and only StartAddr and the string list come back.
        /// </summary>
        [XmlIgnore]
        public byte[] Data;
        /// <summary>
        /// XmlSerializer requires a public parameterless constructor.
        /// </summary>
        public FirmwareBlock()
        {

        }
    }
    public class FirmwareStr
    {
        public uint FW_StringOffSet;
        public uint[] FWString;
        public FirmwareStr()
        {

        }
    }


    /// <summary>
    /// Sequential layout with Pack = 1 puts the fields back to back with no padding, so the
    /// marshalled bytes follow the declaration order exactly.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct t_header_struct
    {
        public byte AppType;
        public byte DevType;
        public byte DevSubType;
        public UInt16 Version;
        [MarshalAs(UnmanagedType.Struct)]
        public sCP56 Date;//Кадровая отметка времени (стр. 47)
        public byte SectorCount;//Общее кол-во секторов для записав программы (стр. 46)
        /// <summary>
        /// Each ByValArray is marshalled inline as 16 UInt32 values, so the header can describe at
        /// most 16 sectors.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public UInt32[] SectorOffSet;//Оффсет начала сектора
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public UInt32[] SectorSize;//Размер сектора
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public UInt32[] SectorCRC;//Контрольная сумма сектора
        public byte AppArea2Start;
        public UInt16 crc16;
    }

    public class Firmware
    {
        public uint CrrntReadedFlashAddr;
        public byte CrrntExeArea;
        public bool VerifyResult;
        public bool FWInfoReaded;
        /// <summary>
        /// Returns the header of the running area. For any CrrntExeArea other than 1 or 2 it
        /// returns a default struct whose array fields are null.
        /// </summary>
        public t_header_struct ExeHeader
        {
            get
            {
                if (CrrntExeArea == 1)
                {
                    return Header1;
                }else if (CrrntExeArea==2)
                {
                    return Header2;
                }
                else 
                    return new t_header_struct();
            }
        }
        /// <summary>
        /// Mirror of ExeHeader: when area 1 runs it yields Header2, and when area 2 runs it yields
        /// Header1.
        /// </summary>
        public t_header_struct WriteHeader
        {
            get
            {
                if (CrrntExeArea == 1)
                {
                    return Header2;
                }
                else if (CrrntExeArea == 2)
                {
                    return  Header1;
                }
                else
                    return new t_header_struct();
            }
        }
        public uint Header1FlashAddrStart;
        public uint Header2FlashAddrStart;
        public uint App1FlashAddrStart;
        public uint App2FlashAddrStart;
        public t_header_struct Header1;
        public t_header_struct Header2;
        public uint BytesReaded;
        public Firmware()
        {

        }
        /// <summary>
        /// Copies every field except BytesReaded, which stays 0. Header1 and Header2 are structs
        /// and are copied by value, but their array fields still reference the same arrays as
        /// other.
        /// </summary>
        public Firmware(Firmware other)
        {
            CrrntReadedFlashAddr = other.CrrntReadedFlashAddr;
            CrrntExeArea = other.CrrntExeArea;
            VerifyResult = other.VerifyResult;
            FWInfoReaded = other.FWInfoReaded;
            Header1FlashAddrStart = other.Header1FlashAddrStart;
            Header2FlashAddrStart = other.Header2FlashAddrStart;
            App1FlashAddrStart = other.App1FlashAddrStart;
            App2FlashAddrStart = other.App2FlashAddrStart;
            Header1 = other.Header1;
            Header2 = other.Header2;
        }
        /// <summary>
        /// Returns 2 when area 1 runs, 1 when area 2 runs, and 0 for any other CrrntExeArea.
        /// </summary>
        public byte GetAreaToWrite()
        {
            byte output_byte = 0;
            if (this.CrrntExeArea == 1)
            {
                output_byte = 2;
            }
            if (this.CrrntExeArea == 2)
            {
                output_byte = 1;
            }
            return output_byte;
        }
        public byte GetExeArea()
        {
            return (CrrntExeArea);
        }
        /// <summary>
        /// _type 0 selects a header address and _type 1 an application address; _area picks area 1
        /// or 2. Any other _type or _area leaves all four addresses unchanged. Example: (1, 2,
        /// addr) sets App2FlashAddrStart.
        /// </summary>
        public void SetFlashStartAddr(byte _type, byte _area, uint _addr)
        {
            // 0-header,1-application
            switch (_type)
            {
                case 0:
                    {
                        switch (_area)
                        {
                            case 1://area 1
                                {
                                    Header1FlashAddrStart = _addr;
                                    break;
                                }
                            case 2://area 2
                                {
                                    Header2FlashAddrStart = _addr;
                                    break;
                                }
                        }
                        break;
                    }

                case 1:
                    {
                        switch (_area)
                        {
                            case 1://area 1
                                {
                                    App1FlashAddrStart = _addr;
                                    break;
                                }
                            case 2://area 2
                                {
                                    App2FlashAddrStart = _addr;
                                    break;
                                }
                        }
                        break;
                    }
            }
        }
    }
}
