using System;
using System.Collections.Generic;
using System.Runtime.InteropServices.ComTypes;
using System.Runtime.InteropServices;

namespace CommClassLib.Utils
{
    /// <summary>
    /// Wraps a value behind getter, setter and validator delegates
    /// and remembers the value of the first successful get as the original value.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class ValueFacade<T> : IValueFacade
    {
        /// <summary>
        /// Delegate to receive a value
        /// </summary>
        /// <param name="args">Arguments</param>
        /// <param name="result">Indicates whether a getter has been successfully executed</param>
        /// <param name="output">Additional information</param>
        /// <returns>T</returns>
        public delegate T GetDelegate(object[] args, ref bool result, ref Object[] output);

        /// <summary>
        /// Delegate to change a value
        /// </summary>
        /// <param name="v">Value</param>
        /// <param name="args">Arguments</param>
        /// <param name="output">Additional information</param>
        public delegate void SetDelegate(T v, object[] args, ref Object[] output);

        /// <summary>
        /// Delegate to validate a value
        /// </summary>
        /// <param name="v">Value</param>
        /// <param name="args">Arguments</param>
        /// <returns>If true, the value is valid</returns>
        public delegate bool ValidationDelegate(T v, object[] args);

        /// <summary>
        /// Original value
        /// </summary>
        public T OriginalValue { protected get; set; }

        /// <summary>
        /// Accept all changes (the next successful get sets the original value)
        /// </summary>
        public void AcceptChanges()
        {
            // The original value is not reset here; the next successful Get replaces it.
            FirstGet = true;
        }

        /// <summary>
        /// Indicates that the next successful get stores the original value
        /// </summary>
        private bool FirstGet=true;

        /// <summary>
        /// Arguments
        /// </summary>
        public List<object> Args;

        /// <summary>
        /// Constructor
        /// </summary>
        public ValueFacade()
        {
            Args = new List<object>();
        }

        /// <summary>
        /// Gets a value
        /// </summary>
        /// <returns>Returns a value</returns>
        public Object Get()
        {
            bool res;
            return Get(out res);
        }

        /// <summary>
        /// Gets a value
        /// </summary>
        /// <param name="success">Indicates whether a getter has been successfully executed</param>
        /// <returns>T</returns>
        public T Get(out bool success)
        {
            Object[] output;
            return Get(out success, out output);
        }

        /// <summary>
        /// Gets a value
        /// </summary>
        /// <param name="success">Indicates whether a getter has been successfully executed</param>
        /// <returns>T</returns>
        Object IValueFacade.Get(out bool success)
        {
            return Get(out success);
        }

        /// <summary>
        /// Gets a value
        /// </summary>
        /// <param name="success">Indicates whether a getter has been successfully executed</param>
        /// <param name="output">Additional information</param>
        /// <returns>T</returns>
        public T Get(out bool success, out Object[] output)
        {
            T Ret = default(T);
            output = null;
            success = true;

            // Diagnostic output when the first two arguments convert to bytes 66 and 1.
            // Arguments that do not convert to a byte do not match.
            if ((Args.Count >= 2) && 
                (Args.ToArray()[0] is IConvertible &&  Args.ToArray()[1] is IConvertible &&
                IsByteValue(Args.ToArray()[0], 66)) && IsByteValue(Args.ToArray()[1], 1))
                Console.WriteLine("Get DISA_PERIOD");


            // Without a getter the result is default(T) and it still counts as success, so that
            // default can become the original value.
            if (GetFunc != null)
                Ret = GetFunc(Args.ToArray(), ref success, ref output);

            // Only the first successful read after construction or AcceptChanges captures the
            // baseline.
            if (success && FirstGet)
            {
                OriginalValue = Ret;
                FirstGet = false;
            }

            return Ret;
        }

        /// <summary>
        /// Getter
        /// </summary>
        public GetDelegate GetFunc { get; set; }

        private static bool IsByteValue(object o, byte b)
        {
            try
            {
                return Convert.ToByte(o) == b;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Changes a value
        /// </summary>
        /// <param name="v">Value</param>
        public void Set(T v)
        {
            Object[] output;
            Set(v, out output);
        }

        /// <summary>
        /// Changes a value
        /// </summary>
        /// <param name="v">Value</param>
        public void Set(Object v)
        {
            // A cast to T; a value of the wrong type throws InvalidCastException.
            Set((T)v);
        }

        /// <summary>
        /// Changes a value
        /// </summary>
        /// <param name="v">Value</param>
        /// <param name="output">Additional information</param>
        public void Set(T v, out Object[] output)
        {
            // Without a setter the value is silently not changed.
            output = new Object[] { };
            if (SetFunc != null)
                SetFunc(v, Args.ToArray(), ref output);
        }

        /// <summary>
        /// Setter
        /// </summary>
        public SetDelegate SetFunc { get; set; }

        /// <summary>
        /// Indicates whether original value has been changed
        /// </summary>
        /// <returns>True if the original value has been changed</returns>
        public bool IsChanged()
        {
            // Calls Get, which can capture the baseline itself. A first read therefore reports no
            // change.
            var ret = false;
            var val = Get(out _);
            if (!FirstGet)
            {
                ret = !CommonUtils.Compare(OriginalValue, val);
            }
            return ret;
        }

        /// <summary>
        /// Checks whether the value is valid
        /// </summary>
        /// <returns>True if the value is valid</returns>
        public bool IsValid()
        {
            var ret = true;
            if (ValidationFunc != null)
            {
                var val = Get(out _);
                ret = ValidationFunc(val, Args.ToArray());
            }
            return ret;
        }

        /// <summary>
        /// Validator
        /// </summary>
        public ValidationDelegate ValidationFunc { get; set; }
    }
}
