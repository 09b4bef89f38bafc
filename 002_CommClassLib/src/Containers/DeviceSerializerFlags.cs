/*
 * Selects which parts of a device are serialized as combinable bit flags. All is 0x3FF, covering
 * Settings through Blank but not Events (0x400).
 */
using System;


namespace CommClassLib.Containers
{
    [Flags]
    public enum DeviceSerializerFlags
    {
        Settings      = 0x00000001,
        HWRP          = 0x00000002,
        Spec          = 0x00000004,
        FWVersions    = 0x00000008,
        Properties    = 0x00000010,
        States        = 0x00000020,
        ExtStates     = 0x00000040,
        FpaScreen     = 0x00000080,
        Hardware      = 0x00000100,
        Blank         = 0x00000200,
        Events        = 0x00000400,

        All           = 0x000003FF
    }


}
