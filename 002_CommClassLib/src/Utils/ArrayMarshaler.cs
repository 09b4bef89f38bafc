using System;
using System.Runtime.InteropServices;


namespace CommClassLib.Utils
{
    /// <summary>
    /// ArrayMarshaler is a generic class for marshaling an array of structures
    /// Example:
    ///
    /// [StructLayout(LayoutKind.Sequential)]
    ///		struct A
    ///		{
    ///			public int nAge;
    ///			public int nHeight;
    ///		}
    ///
    /// [DllImport("Test1.dll")]
    ///		public static extern void FunctionInput
    ///		(
    ///				int	nSize,
    ///				[MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef=typeof(ArrayMarshaler<test.A>))]
    ///				A[]		aArray
    ///		);
    ///
    /// </summary>
    /// <typeparam name="T">The structure</typeparam>
    public class ArrayMarshaler<T> : ICustomMarshaler
    {        
        /// <summary>
        /// Creates an instance of ArrayMarshaler. 'cookie' is ignored.
        /// </summary>
        /// <param name="cookie">Ignored</param>
        /// <returns>an instance of ArrayMarshaler</returns>
        public static ICustomMarshaler GetInstance(string cookie)
        {
            return (new ArrayMarshaler<T>());
        }
        
        /// <summary>
        /// Marshal the native data into the managed data only if 'pNativeData' is an array which contains value of structures of type T and a integer specifying the length in the first 4 position (little endian)
        /// </summary>
        /// <param name="pNativeData">pointer to the native data</param>
        /// <returns>array of structures of type T</returns>
        public object MarshalNativeToManaged(IntPtr pNativeData)
        {
            // Native layout: a 4-byte element count, then the structures packed with no padding
            // between them.
            if (IntPtr.Zero == pNativeData) return (null);

            int length = Marshal.ReadInt32(pNativeData);
         
            T[] outputArray = new T[length];

            // The stride is the marshalled size of T, so T must have a sequential or explicit
            // layout.
            int sz = Marshal.SizeOf(typeof(T));
            for (int i=0; i<length;i++)
            {
                outputArray[i] = (T)Marshal.PtrToStructure(new IntPtr(pNativeData.ToInt64() + 4 + sz * i), typeof(T));
            }

            return (outputArray);
        }

        /// <summary>
        /// Marshal the managed data into the native data only if 'ManagedObject' is an array structures of type T
        /// </summary>
        /// <param name="ManagedObject">The structure</param>
        /// <returns>pointer to the native data</returns>
        public IntPtr MarshalManagedToNative(object ManagedObject)
        {
            if (null == ManagedObject) return (IntPtr.Zero);

            T[] managedArray = (T[])ManagedObject;

            int sz = Marshal.SizeOf(typeof(T));

            // For example, 3 structures of 8 bytes need 4 + 24 = 28 bytes.
            int length = 4 + sz * managedArray.Length ;
            // This buffer is owned by the marshaller and is freed with FreeHGlobal in
            // CleanUpNativeData.
            IntPtr intPtr = Marshal.AllocHGlobal(length);

            Marshal.WriteInt32(intPtr, managedArray.Length);

            for (int i=0;i<managedArray.Length;i++)
            {
                // false is passed because the memory is new and has no old contents to free first.
                Marshal.StructureToPtr(managedArray[i], new IntPtr(intPtr.ToInt64() + 4 + sz * i), false);
            }

            return (intPtr);
        }

        /// <summary>
        /// Free the unmanaged memory
        /// </summary>
        /// <param name="pNativeData">pointer to the native data</param>
        public void CleanUpNativeData(IntPtr pNativeData)
        {
            Marshal.FreeHGlobal(pNativeData);
        }

        /// <summary>
        /// Release all resources -- currently do nothing
        /// </summary>
        /// <param name="ManagedObj">Release all resources</param>
        public void CleanUpManagedData(object ManagedObj)
        {
        }

        /// <summary>
        /// the size of the unmanaged data
        /// </summary>
        /// <returns>size of the unmanaged data, -1 if there are varying data size</returns>
        public int GetNativeDataSize()
        {
            // -1 tells the interop layer that the size varies with the element count.
            return (-1);
        }
    }
}
