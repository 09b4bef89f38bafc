/*
 * Field attribute that stores a text description at construction and returns it from
 * GetDescription; one field may carry several.
 */
using System;

namespace CommClassLib.Reflection
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class attrFieldDescription : Attribute
    {
        private string desc = null;
        public attrFieldDescription(string _desc)
        {
            desc = _desc;
        }

        public string GetDescription()
        {
            return desc;
        }
    }

}
