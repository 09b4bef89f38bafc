/*
 * Orders CmdDescrStruct items by NumCmd ascending, then by NumMod ascending when NumCmd is equal.
 */
using System.Collections.Generic;
using CommClassLib.SchEditor;

namespace CommClassLib.ValbelorComponents
{
    public class CmdStrct_SortByOrder : IComparer<CmdDescrStruct>
    {
        public int Compare(CmdDescrStruct x, CmdDescrStruct y)
        {
            var res = 0;
            if (x.NumCmd > y.NumCmd)
            {
                res = 1;
            }
            else if (x.NumCmd == y.NumCmd)
            {
                // For example, NumCmd 2 with NumMod 5 against NumCmd 2 with NumMod 3 returns 1, so
                // the second item sorts first. Equality in both fields returns 0.
                if (x.NumMod > y.NumMod)
                {
                    res = 1;
                }
                else if (x.NumMod < y.NumMod)
                {
                    res = -1;
                }
                else
                {
                    res = 0;
                }
            }
            else
            {
                res = -1;
            }
            return res;
        }
    }
}
