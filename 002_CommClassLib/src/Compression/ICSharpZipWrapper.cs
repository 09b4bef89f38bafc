/*
 * Stores a memory stream as one password-protected entry in a zip file, and reads the first entry
 * of such a file back into memory. Both methods set the same fixed password constant, so
 * Decompress reads archives written by Compress or archives made with that password.
 */
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Zip.Compression;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;
using System;
using System.IO;

namespace CommClassLib.Compression
{
    public class ICSharpZipWrapper
    {
        private const string DEFZIPPASS = "ZIP_PASSWORD_PLACEHOLDER";

        /// <summary>
        /// Copies from the input's current position to its end in 4096-byte pieces, so the caller
        /// must rewind a freshly written stream first or the entry comes out empty.
        /// </summary>
        public static void Compress(MemoryStream memStreamIn, string _filename, string _zipEntryName)
        {
            using (ZipOutputStream zipOutStream = new ZipOutputStream(File.Create(_filename)))
            {
                zipOutStream.Password = DEFZIPPASS;
                byte[] buffer = new byte[4096];
                ZipEntry zipEntry = new ZipEntry(_zipEntryName);
                zipOutStream.PutNextEntry(zipEntry);
                int sz;
                do
                {
                    sz = memStreamIn.Read(buffer, 0, buffer.Length);
                    zipOutStream.Write(buffer, 0, sz);
                } while (sz > 0);
                zipOutStream.Finish();
                zipOutStream.Close();
            }
        }

        /// <summary>
        /// Only the first entry is read. Errors while reading return null, but a missing file
        /// throws from File.OpenRead before the try. The returned stream is left at its end, so
        /// callers rewind it before reading.
        /// </summary>
        public static MemoryStream Decompress(string _filename)
        {
            MemoryStream memstreamOut = new MemoryStream();
            using (ZipInputStream zipInStream = new ZipInputStream(File.OpenRead(_filename)))
            {
                try
                {
                    zipInStream.Password = DEFZIPPASS;
                    byte[] buffer = new byte[4096];
                    ZipEntry zipEntry = zipInStream.GetNextEntry();
                    int sz;
                    do
                    {
                        sz = zipInStream.Read(buffer, 0, buffer.Length);
                        memstreamOut.Write(buffer, 0, sz);
                    } while (sz > 0);
                    zipInStream.Close();
                }
                catch (Exception)
                {
                    return null;
                }
            }
            return memstreamOut;
        }
    }
}
