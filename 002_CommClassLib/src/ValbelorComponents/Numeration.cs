namespace CommClassLib.ValbelorComponents
{
    /// <summary>
    /// Display numbers of the scheme elements: relays and keys are stored 0-based and shown 1-based
    /// ("KL5", "RSX3"). Relays sit three to a row with six terminals per row, as ExRelay.Name shows.
    /// </summary>
    public static class Numeration
    {
        public static int GetNameRelay(int num_relay)
        {
            return num_relay + 1;
        }

        public static int GetNameKey(int num_key)
        {
            return num_key + 1;
        }

        /// <summary>
        /// The two terminal numbers of a relay: relay 4 gives 8 and 11.
        /// </summary>
        public static void GetClemNumFromRelNum(int num_relay, ref int clemm1, ref int clemm2)
        {
            clemm1 = (num_relay / 3) * 6 + (num_relay % 3) + 1;
            clemm2 = clemm1 + 3;
        }
    }
}
