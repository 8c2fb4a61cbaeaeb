// Stand-in for the host's common library: a structured parameter storage kept in an XML document.
// A node is an element (its name XML-encoded), a value an attribute holding text; a list of
// values is stored separated by ';'.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using Lornevia.CommonAndInterfaces.Interop.StructuredParameterStorage;

namespace Lornevia.CommonAndInterfaces.Utility
{
    /// <summary>
    /// Keeps a cursor, current, over one XML element tree. NavigateDown moves it to the first child
    /// element of the encoded name, adding one when there is none. NavigateUp stops at top.
    /// GetSubStoragesByName wraps child elements of the same document, so edits made through them
    /// show here. SetValue joins the items of a list with ';', but a string is stored whole.
    /// </summary>
    public class XmlStructuredStorage : IHierarchicalParameterStg3
    {
        /// <summary>
        /// The storage's own top node, which NavigateUp does not leave.
        /// </summary>
        private XmlElement top;
        private XmlElement current;

        /// <summary>
        /// An empty storage kept in memory.
        /// </summary>
        public XmlStructuredStorage()
        {
            XmlDocument document = new XmlDocument();
            this.top = this.current = (XmlElement)document.AppendChild(document.CreateElement("Storage"));
        }

        private XmlStructuredStorage(XmlElement top)
        {
            this.top = this.current = top;
        }

        /// <summary>
        /// A storage over the document element of an XML file.
        /// </summary>
        public static XmlStructuredStorage CreateFromFile(string fileName)
        {
            XmlDocument document = new XmlDocument();
            document.Load(fileName);
            return new XmlStructuredStorage(document.DocumentElement);
        }

        /// <summary>
        /// The name of the current node.
        /// </summary>
        public string Name
        {
            get { return XmlConvert.DecodeName(this.current.Name); }
        }

        public bool NavigateDown(string name)
        {
            string encoded = XmlConvert.EncodeLocalName(name);
            XmlElement child = this.current[encoded];

            if (child == null)
            {
                child = (XmlElement)this.current.AppendChild(this.current.OwnerDocument.CreateElement(encoded));
            }

            this.current = child;
            return true;
        }

        public bool NavigateUp()
        {
            if (this.current == this.top)
            {
                return false;
            }

            this.current = (XmlElement)this.current.ParentNode;
            return true;
        }

        public IEnumerable GetSubStoragesByName(string name)
        {
            List<XmlStructuredStorage> storages = new List<XmlStructuredStorage>();

            foreach (XmlElement child in this.Children(name))
            {
                storages.Add(new XmlStructuredStorage(child));
            }

            return storages;
        }

        public string GetValue(string name)
        {
            XmlAttribute attribute = this.current.Attributes[XmlConvert.EncodeLocalName(name)];
            return attribute == null ? null : attribute.Value;
        }

        public void DeleteSubStorage(string name)
        {
            foreach (XmlElement child in this.Children(name))
            {
                this.current.RemoveChild(child);
            }
        }

        public void SetValue(string name, object value)
        {
            string text = Convert.ToString(value, CultureInfo.InvariantCulture);
            IEnumerable list = value as IEnumerable;

            if (list != null && !(value is string))
            {
                List<string> items = new List<string>();

                foreach (object item in list)
                {
                    items.Add(Convert.ToString(item, CultureInfo.InvariantCulture));
                }

                text = string.Join(";", items);
            }

            this.current.SetAttribute(XmlConvert.EncodeLocalName(name), text);
        }

        private List<XmlElement> Children(string name)
        {
            List<XmlElement> children = new List<XmlElement>();

            foreach (XmlNode node in this.current.ChildNodes)
            {
                if (node is XmlElement && (name == "*" || node.Name == XmlConvert.EncodeLocalName(name)))
                {
                    children.Add((XmlElement)node);
                }
            }

            return children;
        }
    }
}
