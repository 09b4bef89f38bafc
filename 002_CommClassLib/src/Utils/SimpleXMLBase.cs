/*
 * Keeps the name of an XML file in the working directory and offers a lookup of that file, plus
 * reading and replacing the text of a node selected by XPath; every read or write loads the file
 * from disk again. Two static helpers save the device's event list into an XML DeviceContainer
 * together with an MD5 hash of its contents, and open such a file again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Windows;

using CommClassLib.Containers;
using CommClassLib.Device;

namespace CommClassLib.Utils
{
    public class SimpleXMLBase
    {
        private string name;
        private bool base_finded;

        public SimpleXMLBase(string _name)
        {
            // The stored name always carries the .xml extension, both for the directory search and
            // for GetPathToXML.
            name =  _name + ".xml";
        }

        public bool  BaseFinded
        {
            get
            {
                return base_finded;
            }
        }

        public bool FindBase()
        {
            bool finded = false;

            DirectoryInfo di = new DirectoryInfo(Environment.CurrentDirectory);
            FileInfo[] files = di.GetFiles();

            // The name is used as a regular expression and matched anywhere in a file name, so its
            // dot matches any character and longer names that contain it also count as found.
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(name);

            foreach (FileInfo file in files)
            {
                if (regex.IsMatch(file.Name))
                {
                    finded = true;
                }
            }

            // BaseFinded reports only the result of the latest FindBase call and stays false until
            // it has run.
            base_finded = finded;

            return finded;
        }

        public List<string> GetRecords()
        {
            List<string> records = new List<string>();

            return records;

        }



        

        private string GetNodeText( string _node)
        {
            string ret_string = "";

            string path_res = GetPathToXML();

            XmlDocument xDoc = new XmlDocument();
            xDoc.Load(path_res);

            XmlNode xRoot = xDoc.DocumentElement;
            // The XPath is evaluated relative to the root element; a node that is not found gives
            // an empty string.
            XmlNode node_res = xRoot.SelectSingleNode(_node);
            if (node_res != null)
            {
                ret_string = node_res.InnerText;
            }


            return ret_string;
        }

        private void ReplaceNodeText(String _text, string _node)
        {
            

            string path_res = GetPathToXML();
            XmlDocument xDoc = new XmlDocument();
            xDoc.Load(path_res);
            
            xDoc.Load(path_res);


            XmlNode xRoot = xDoc.DocumentElement;
            XmlNode node_res = xRoot.SelectSingleNode(_node);
            if (node_res != null)
            {
                node_res.InnerText = _text;
            }
            // The file is saved even when the node was not found, in which case its content is
            // written back as loaded.
            xDoc.Save(path_res);


        }

        private string GetPathToXML()
        {
            string path_res = Environment.CurrentDirectory + "\\" + name;

            return path_res;
        }


        public static void CreateEventsList(string _filename)
        {
            Device_t device = Device_t.Instance;

            string filename = _filename;

            DeviceContainer cont = new DeviceContainer();
            cont.User = new string(device.session_info.cbnt_worker_surname);
            cont.Info = new object[1];
            cont.Info[0] = device.Events;

            // The hash is taken over the Info array through binary serialization before writing,
            // so it can be stored next to the data it covers.
            cont.Hash = MD5HashGenerator.GenerateKey(cont.Info);


            List<Type> list = new List<Type>();
            list.Add(typeof(List<Device_t.t_Event>));

            // Info is an object array, so the concrete List<Device_t.t_Event> type must be passed
            // as an extra type or the serializer cannot write it.
            XmlSerializer ser = new XmlSerializer(typeof(DeviceContainer), list.ToArray());

            FileStream  file = File.Create(filename);

            ser.Serialize(file, cont);

            file.Close();


        }

        public static void LoadEventList(string _filename)
        {
            Device_t device = Device_t.Instance;

            // This serializer is built with the List<Device_t.t_Event> extra type that
            // CreateEventsList registers.
            XmlSerializer ser = new XmlSerializer(typeof(DeviceContainer), new Type[] { typeof(List<Device_t.t_Event>) });
            // FileMode.Open throws if the file does not exist.
            FileStream file = File.Open(_filename, FileMode.Open);


            DeviceContainer cont = (DeviceContainer)ser.Deserialize(file);
            if (cont.Info != null)
            {
                if (cont.Hash == MD5HashGenerator.GenerateKey(cont.Info))
                {

                }
            }

            file.Close();
        }

        
    }

    
}
