/*
 * Field attribute that keeps any object passed at construction and returns it from GetObj; one
 * field may carry several.
 */
using System;

namespace CommClassLib.Reflection
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class attrFieldObj : Attribute
    {
        private object obj = null;
        public attrFieldObj(object _obj)
        {
            obj = _obj;
        }

        public object GetObj()
        {
            return obj;
        }
    }

}
