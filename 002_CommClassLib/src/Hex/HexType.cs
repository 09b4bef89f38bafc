/*
 * Record type codes of the Intel HEX format, the byte that follows the address field in each
 * record.
 */
using System;

namespace CommClassLib.Hex
{
    [Flags]
    public enum HexType
    {
        Data = 0x00,
        FileEnd = 0x01,
        ExtendedSegmentAddress = 0x02, // 16b
        StartSegmentAddress = 0x03,    // CS & IP
        ExtendedLinearAddress = 0x04,  // 32b
        StartLinearAddressRecord = 0x05 // eip
    }
}
