/*
 * Wraps a device event structure with its number and source. Wrappers compare by that structure
 * alone, and DevEvents turns its items back into a plain structure array.
 */
using System;
using CommClassLib.Utils;

namespace CommClassLib.Device
{
    public class DevEvent
    {
        public int Num;
        public string Source;
        public Device_t.t_Event Struct;

        public DevEvent(int num, string src, Device_t.t_Event e)
        {
            Num = num;
            Source = src;
            Struct = e;
        }

        /// <summary>
        /// Num and Source are ignored. A DevEvent or a bare t_Event matches when its structure
        /// equals this one's, and any other argument, null included, throws.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool ret = false;
            if (obj is DevEvent)
            {
                DevEvent t = (DevEvent)obj;
                ret = Struct.Equals(t.Struct);
            }
            else if (obj is Device_t.t_Event)
            {
                Device_t.t_Event e = (Device_t.t_Event)obj;
                ret = Struct.Equals(e);
            }
            else
            {
                throw new Exception();
            }
            return ret;
        }
    }


    public class DevEvents : SynchList<DevEvent>
    {
        public Device_t.t_Event[] ToStructArray()
        {
            Device_t.t_Event[] arr = new Device_t.t_Event[Count];
            for (int i = 0; i < Count; i++)
            {
                arr[i] = this[i].Struct;
            }
            return arr;
        }
    }
}
