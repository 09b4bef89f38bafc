using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Security.Cryptography;

using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace CommClassLib.Utils
{
    public class MD5HashGenerator
    {
        /// <summary>
        /// Shared lock that serializes all BinaryFormatter calls across threads.
        /// </summary>
        private static readonly object locker = new object();
        /// <summary>
        /// Serializes the given object and returns the MD5 hash of the
        /// resulting bytes as an uppercase hexadecimal string.
        /// </summary>
        /// <param name="sourceObject">
        /// Object to be hashed. Null is not allowed.
        /// </param>
        /// <returns>
        /// Hash value formatted as a hexadecimal string.
        /// </returns>
        public static String GenerateKey(Object sourceObject)
        {
            String hashValue = "";
            if (sourceObject == null)
            {
                // The message text is passed as the parameter name of the exception.
                throw new ArgumentNullException("Null as parameter is not allowed");
            }

            try
            {
                // If serialization fails, ObjectToByteArray returns null. ComputeHash then catches
                // the resulting ArgumentNullException and returns null, so callers can receive
                // null instead of an exception.
                hashValue = ComputeHash(ObjectToByteArray(sourceObject));
           
                return hashValue;
            }
            catch (System.Reflection.AmbiguousMatchException e)
            {
                throw new ApplicationException
                        ("Could not definitly decide if object is serializable. Message:"
                         + e.Message);
            }

        }



        /// <summary>
        /// Converts and serializes an object into a binary array. It uses the
        /// default serializer.
        /// </summary>
        /// <param name="objectToSerialize">The object which should be serialized</param>
        /// <returns>binary array (byte[]) that represents an object</returns>
        public static byte[] ObjectToByteArray(Object objectToSerialize)
        {
            // Only SerializationException is turned into a null result. Other exceptions, and
            // SerializationException thrown for a non-serializable type, still propagate.
            MemoryStream fs = new MemoryStream();
            BinaryFormatter formatter = new BinaryFormatter();
            try
            {
                lock (locker)
                {
                    formatter.Serialize(fs, objectToSerialize);
                }
                return fs.ToArray();
            }
            catch (SerializationException e)
            {
                Console.WriteLine("Error occured during serialization. Message: " + e.Message);
                return null;
            }
            finally
            {
                fs.Close();
            }
        }


        /// <summary>
        /// Calculates the MD5 hash of the serialized object bytes.
        /// </summary>
        /// <param name="objectAsBytes">The array that should be hashed</param>
        /// <returns>the MD5 hash of the array as a hexadecimal string</returns>
        private static String ComputeHash(byte[] objectAsBytes)
        {
            MD5 md5 = new MD5CryptoServiceProvider();
            try
            {
                byte[] result = md5.ComputeHash(objectAsBytes);

                // Build the final string by converting each byte
                // into hex and appending it to a StringBuilder
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < result.Length; i++)
                {
                    // "X2" gives two uppercase hex digits per byte, so a 16-byte MD5 becomes 32
                    // characters.
                    sb.Append(result[i].ToString("X2"));
                }

                // And return it
                return sb.ToString();
            }
            catch (ArgumentNullException)
            {

                //If something occured during serialization, this method is called with an null argument.
                Console.WriteLine("Hash has not been generated.");
                return null;
            }

        }






    }
}
