/*
 * Field attribute that stores one boolean at construction and returns it from
 * isNotCountWhenCompare; one field may carry several.
 */
using System;

namespace CommClassLib.Reflection
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class attrFieldIgnoreWhenCompare : Attribute
    {
        private bool _not_count;
        public attrFieldIgnoreWhenCompare(bool _noneedcompare)
        {
            _not_count = _noneedcompare;
        }

        public bool isNotCountWhenCompare()
        {
            return _not_count;
        }
    }

}
