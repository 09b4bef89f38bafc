/*
 * Method attribute that ties a method to one t_req_worker_handler_type value, exposed read-only
 * through ActionType. The Match override lets callers test attributes by that value instead of by
 * instance identity.
 */
using CommClassLib.Utils;
using System;

namespace CommClassLib.Reflection
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class attrMethodReqManagerActionType : Attribute
    {
        private t_req_worker_handler_type _type;
        
        public attrMethodReqManagerActionType(t_req_worker_handler_type type)
        {
            _type = type;
        }

        /// <summary>
        /// True for the same instance, or for any other attrMethodReqManagerActionType whose
        /// ActionType equals this one's. Null and attributes of any other type give false. So two
        /// separate attributes built with the same value match.
        /// </summary>
        public override bool Match(object obj)
        {
            if (obj == this)
            {
                return true;
            }

            if (obj == null)
            {
                return false;
            }

            if (obj is attrMethodReqManagerActionType action_type)
            {
                if (action_type.ActionType == _type)
                {
                    return true;
                }
                return false;
            }
            return false;
        }

        public t_req_worker_handler_type ActionType
        {
            get
            {
                return _type;
            }
        }
    }
}
