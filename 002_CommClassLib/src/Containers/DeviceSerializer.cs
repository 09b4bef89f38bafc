/*
 * Writes a DeviceContainer with the standard XmlSerializer and reads it back with a hand-written
 * reflection walker. Reading matches each XML element name to a public field of the target object
 * and resolves the field's type, or an xsi:type override on the element. It then builds the value
 * by TypeConverter parsing, by creating an instance and recursing into child elements, or by array
 * handling, with Base64 for byte arrays. Deserialize(Stream) is the entry point, and the other
 * methods call one another recursively down the element tree.
 */
using System;
using System.Xml.Serialization;
using System.Xml;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using CommClassLib.Device;
using CommClassLib.Utils;

namespace CommClassLib.Containers
{
    public class DeviceSerializer
    {
        /// <summary>
        /// This is the instance that Serialize writes and that Deserialize fills in place.
        /// </summary>
        private DeviceContainer Container;

        public DeviceSerializer(DeviceContainer container)
        {
            Container = container;
        }

        public MemoryStream Serialize(Type[] serializerTypes)
        {
            MemoryStream ms = new MemoryStream();
            XmlSerializer serializer = new XmlSerializer(typeof(DeviceContainer), serializerTypes);
            serializer.Serialize(ms, Container);
            // The stream is returned positioned at its end, so callers must rewind it before
            // reading.
            return ms;
        }

        public void Deserialize(Stream stream)
        {
            var sr = new StreamReader(stream);
            var name = sr.CurrentEncoding.EncodingName;

            XmlDocument doc = new XmlDocument();
            // With no resolver, the document cannot pull in external DTDs or entities.
            doc.XmlResolver = null;
            // Loading starts from the stream's current position, which LoadXml has already reset
            // to 0.
            doc.Load(stream);
            XmlElement xRoot = doc.DocumentElement;
            Deserialize_Fields(Container, xRoot.ChildNodes);
        }

        protected object Deserialize(XmlNode node, Type type)
        {
            object obj = null;
            if (!type.IsArray)
                obj = Deserialize_Parse(node, type);
            else
            {
                Array objs;
                Type elem_type = type.GetElementType();
                // Byte arrays come from the Base64 text that XmlSerializer writes for them. Any
                // other array takes one child element per item, parsed as the element type.
                if (elem_type != typeof(byte))
                {
                    objs = Array.CreateInstance(elem_type, node.ChildNodes.Count);
                    for (int i = 0; i < objs.Length; i++)
                    {
                        XmlNode elem = node.ChildNodes[i];
                        object elem_obj = Deserialize_Parse(elem, elem_type);
                        objs.SetValue(elem_obj, i);
                    }
                }
                else
                    objs = Convert.FromBase64String(node.InnerText);
                obj = objs;
            }

            // Child elements are matched onto the result's fields as well, after the value itself
            // has been built.
            Deserialize_Fields(obj, node.ChildNodes);
            return obj;
        }

        public void Deserialize_Fields(object obj, XmlNodeList nodes)
        {
            foreach (XmlNode node in nodes)
            {
                // Only public instance fields whose name equals the element name are filled.
                // Properties and unknown elements are ignored.
                FieldInfo info = obj.GetType().GetField(node.Name);
                if (info != null)
                {
                    object value = Deserialize(node, info.FieldType);
                    if (value != null)
                        info.SetValue(obj, value);
                }
            }
        }

        public object Deserialize_Parse(XmlNode node, Type type)
        {
            object obj;
            if ((node.Attributes != null) && (node.Attributes.Count > 0))
            {
                // Only the first attribute is checked. An xsi:type replaces the declared type, so
                // "xsd:string" is looked up as "string".
                if (node.Attributes[0].Name == "xsi:type")
                {
                    string type_name = node.Attributes[0].InnerText;
                    type_name = type_name.Replace("xsd:", "");

                    type = Deserialize_Parse_Type(type_name);
                }
            }

            obj = null;
            try
            {
                var Converter = TypeDescriptor.GetConverter(type);
                // Types whose converter can parse the element text, such as numbers, strings and
                // enums, are built here.
                obj = Converter.ConvertFromInvariantString(node.InnerText);
            }
            catch
            {
                try
                {
                    // If parsing throws, the type is created with its parameterless constructor
                    // and filled from its child elements.
                    obj = Activator.CreateInstance(type);
                    Deserialize_Fields(obj, node.ChildNodes);
                }
                catch
                {
                    // A type that fails both attempts is handled by the array path only if it is
                    // an array. Otherwise obj stays null and the field is left unchanged.
                    if (type.IsArray)
                        obj = this.Deserialize(node, type);
                }
            }

            return obj;
        }

        public Type Deserialize_Parse_Type(string type_name)
        {
            Type type = typeof(object);
            Type[] t = CommonUtils.TypesByName(type_name);
            if (t.Length > 0)
                type = t[0];
            else if (type_name == "AnyType")
                type = typeof(object);
            else if (type_name.StartsWith("ArrayOf"))
            {
                // For example, "ArrayOfInt" becomes "Int". If that name resolves to nothing, "int"
                // is tried, which gives int and then int[].
                int idx = type_name.IndexOf("ArrayOf");
                type_name = type_name.Substring(idx + "ArrayOf".Length);
                type = Deserialize_Parse_Type(type_name);
                if (type == typeof(object))
                {
                    type_name = type_name.Substring(0, 1).ToLower() + type_name.Substring(1);
                    type = Deserialize_Parse_Type(type_name);
                }
                type = type.MakeArrayType();
            }
            else if (type_name == "unsignedByte")
                type = typeof(byte);
            else if (type_name == "base64Binary")
                type = typeof(byte[]);
            else if (type_name == "int")
                type = typeof(int);

            // A name that matches nothing falls back to object.
            return type;
        }
    }
}
