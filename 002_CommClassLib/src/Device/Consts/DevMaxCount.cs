/*
 * Compile-time per-kind upper limits on device units, as bytes; being const, they are copied into
 * calling assemblies at build time, so changing one needs those rebuilt.
 */
namespace CommClassLib.Device.Consts
{
    public static class DevMaxCount
    {
        public const byte ERM              = 12;
        public const byte MM               = 12;
        public const byte Common           = 12;
        public const byte CCM              = 2;
        public const byte Input            = 4;
        public const byte Output           = 4;
        public const byte LPA              = 1;
        public const byte FPA              = 1;
        public const byte PowerSupply      = 1;
        public const byte Other            = 1;
        public const byte HFChannel        = 2;
        public const byte DigitalChannel   = 2;
    }
}
