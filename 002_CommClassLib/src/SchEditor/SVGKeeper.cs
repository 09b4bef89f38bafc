/*
 * Writes five SVG images held in SchRes into a Res folder under the application's base directory
 * and records in SVGFilePathList the paths that were written. Delete removes that whole folder
 * recursively, including anything else stored in it. Delete runs from Dispose, or from the
 * finalizer if Dispose was not called. Errors in creating, writing or deleting are swallowed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;


namespace CommClassLib.SchEditor
{
    public class SVGKeeper : IDisposable
    {
        /// <summary>
        /// The path ends with a backslash, so file names are appended to it directly.
        /// </summary>
        private String root_path = AppDomain.CurrentDomain.BaseDirectory + "Res\\";
        public List<String> SVGFilePathList;

        public SVGKeeper()
        {
            SVGFilePathList = new List<string>();
        }

        public void Save()
        {
            Boolean status = false;
            String path;

            DirectoryInfo dir;
            try
            {
                // A failed CreateDirectory is ignored; whether any file is written depends only on
                // the folder existing afterwards.
                dir = Directory.CreateDirectory(root_path);
            }
            catch (Exception)
            {
            }

            if (Directory.Exists(root_path))
            {
                status = true;
            }


            if (status)
            {
                // One result flag serves all five writes and is never reset, so after the first
                // failed write the later paths are not added to the list even if their files were
                // written.
                Boolean result = true;
                path = root_path + "key.svg";

                try
                {
                    File.WriteAllBytes(path, SchRes.key);
                }
                catch (Exception)
                {
                    result = false;
                }
               
                if (result)
                {
                    // Calling Save again adds the same paths to the list a second time.
                    SVGFilePathList.Add(path);
                }

                path = root_path + "cmdport.svg";
                try
                {
                    File.WriteAllBytes(path, SchRes.cmdport);
                }
                catch (Exception)
                {
                    result = false;
                }
                if (result)
                {
                    SVGFilePathList.Add(path);
                }


                path = root_path + "clemma.svg";
                try
                {
                    File.WriteAllBytes(path, SchRes.clemma);
                }
                catch (Exception)
                {
                    result = false;
                }
                if (result)
                {
                    SVGFilePathList.Add(path);
                }


                path = root_path + "relaycoil.svg";
                try
                {
                    File.WriteAllBytes(path, SchRes.RelayCoil);
                }
                catch (Exception)
                {
                    result = false;
                }
                if (result)
                {
                    SVGFilePathList.Add(path);
                }

                path = root_path + "relaycontact.svg";
                try
                {
                    File.WriteAllBytes(path, SchRes.relaycontact);
                }
                catch (Exception)
                {
                    result = false;
                }
                if (result)
                {
                    SVGFilePathList.Add(path);
                }

                
            }
          
        }

        public void Delete()
        {
            try
            {
                Directory.Delete(root_path, true);
            }
            catch (System.Exception)
            {
            }
        }


        public void Dispose()
        {
            Delete();
            // SuppressFinalize keeps the finalizer from deleting the folder a second time.
            GC.SuppressFinalize(this);
        }

        ~SVGKeeper()
        {
            Delete();
        }
    }
}
