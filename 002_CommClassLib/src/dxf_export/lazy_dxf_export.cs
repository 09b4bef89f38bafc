/*
 * Writes a DXF file by copying a template's lines and splicing each entity's group codes in after
 * the ENTITIES marker line. The template comes either from an embedded resource or from a file
 * named in the constructor. SetEntitiesLst supplies the entities, and lazy_dxf_save merges and
 * writes them. Read and write errors appear in a message box and are not thrown.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;

namespace CommClassLib.dxf_export
{
    public class lazy_dxf_export
    {
        List<string> DocForImport;

        List<string> Blocks;
        List<string> Entities;

        List<string> OutDoc;

        List<string> TableBlockRecord;

        string template_filename;
        string block_lst_filename = "blocks_lst.txt";
        string block_record_lst_filename = "block_record_lst.txt";
        string entities_lst_filename = "entities_lst.txt";

        List<DXF_entity> export_entities_lst;



        public lazy_dxf_export()
        {
            // The resource bytes are read as text lines through ReadStream.
            MemoryStream ss = new MemoryStream(dxf_export.Пустой_template);
            OutDoc = this.ReadStream(ss);
            export_entities_lst = new List<DXF_entity>();
        }

        public lazy_dxf_export(string filename)
        {

            OutDoc = this.ReadDoc(filename);
            template_filename = filename;
            export_entities_lst = new List<DXF_entity>();
        }

        public void SetEntitiesLst(List<DXF_entity> lst)
        {
            export_entities_lst = lst;
        }

        /// <summary>
        /// Works on a copy, so OutDoc keeps the template and saving can be repeated; an empty
        /// OutDoc is reread from the file given to the filename constructor.
        /// </summary>
        public void lazy_dxf_save(string filename)
        {
            if (OutDoc == null || OutDoc.Count == 0)
            {
                OutDoc = this.ReadDoc(template_filename);
            }
            List<string> lOut = new List<string>(OutDoc);

            // находим индекс начала вставки объектов 'ENTITIES'
            int entt_index = lOut.FindIndex(x => x == "ENTITIES") + 1;


            foreach (var dxf_e in export_entities_lst)
            {

                List<string> lstt = dxf_e.GetGrpCodes();

                lOut.InsertRange(entt_index, lstt);
                entt_index += lstt.Count;
            }

            this.WriteDoc(filename, lOut);

        }

        //-------------------------------
        public List<string> ReadStream(Stream stream)
        {
            List<string> lstRes = new List<string>();

            using (StreamReader sr = new StreamReader(stream))
            {
                lstRes = this.ReadStream(sr);
            }

            return lstRes;
        }

        //------------------------------
        public List<string> ReadStream(StreamReader sr)
        {
            string line = null;

            List<string> lstRes = new List<string>();

            // The loop also adds the final null from ReadLine, so the list ends with a null entry,
            // which WriteLine later writes as an empty line.
            do
            {
                line = null;
                line = sr.ReadLine();

                lstRes.Add(line);
            } while (line != null);

            return lstRes;
        }
        //--------------------
        public List<string> ReadDoc(string filename)
        {
            string line = null;

            List<string> lstRes = new List<string>();


            // On any exception this shows the message and returns an empty list.
            try
            {

                using (StreamReader sr = new StreamReader(filename))
                {

                    lstRes = this.ReadStream(sr);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(
                    "The file could not be read:"
                + e.Message);
            }
            return lstRes;
        }

        public void WriteDoc(string filename, List<string> doc)
        {

            try
            {

                using (StreamWriter sw = new StreamWriter(filename))
                {
                    for (Int32 ii = 0; ii < doc.Count; ii++)
                    {
                        sw.WriteLine(doc[ii]);
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(
                    "The file could not be write:"
                + e.Message);
            }
        }
    }
}
