/*
 * Small value types that pass device addresses, request-holder kinds and test masks around.
 * DevAddListAndReqHolderStruct holds a List reference, so copies of that struct share one list.
 */
using System.Collections.Generic;

namespace CommClassLib.Utils
{
    public struct DevAddAndReqHolderStruct
    {
        public byte add;
        public t_request_manager_req_holder_type holder;
    }

    public struct DevAddListAndReqHolderStruct
    {
        public List<byte> add;
        public t_request_manager_req_holder_type holder;
    }

    public struct ControltTagStruct
    {
        public bool NeedUpdate;
    }

    public struct InitTestStruct
    {
        public uint Com_1_32;
        public uint Com_33_64;
        public uint Control;
        public uint Rsrv;
    }
}
