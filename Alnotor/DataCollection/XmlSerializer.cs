using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Xml;
using Alnotor.DataCollection.Serialization;

namespace Alnotor.DataCollection.Serialization
{
    /// <summary>
    /// Where the serializer looks for the type an element names.
    /// </summary>
    public static class SerializationContext
    {
        public static readonly List<Assembly> RegisteredAssemblies = new List<Assembly>();
        public static readonly List<string> TryOutNamespaces = new List<string>();
        public static Xml.XmlSerializationReader DefaultReader { get; set; }
    }
}

namespace Alnotor.DataCollection.Xml
{
    public class XmlSerializationReader
    {
        public XmlSerializationReader(string tempPath)
        {
            TempPath = tempPath;
        }

        public string TempPath { get; private set; }

        public XmlDocument Load(string fileName)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(fileName);
            return doc;
        }
    }

    public class TypeProvider
    {
        public readonly List<Assembly> Assemblies = new List<Assembly>();

        public void AddAssembly(Assembly assembly)
        {
            if (!Assemblies.Contains(assembly))
                Assemblies.Add(assembly);
        }
    }

    /// <summary>
    /// Reads an element as an object of the type the element names, looked up in the
    /// SerializationContext namespaces of the registered assemblies and the type provider's;
    /// attributes and child elements fill the properties of the same names.
    /// </summary>
    public class XmlSerializer
    {
        public TypeProvider TypeProvider { get; } = new TypeProvider();

        public object Deserialize(string fileName)
        {
            XmlSerializationReader reader = SerializationContext.DefaultReader ?? new XmlSerializationReader(System.IO.Path.GetTempPath());
            return Read(reader.Load(fileName).DocumentElement);
        }

        public Type FindType(string name)
        {
            foreach (Assembly assembly in SerializationContext.RegisteredAssemblies.Concat(TypeProvider.Assemblies))
                foreach (string ns in SerializationContext.TryOutNamespaces)
                {
                    Type type = assembly.GetType(ns + "." + name, false);
                    if (type != null)
                        return type;
                }
            throw new XmlException("Unknown type: " + name);
        }

        public object Read(XmlElement element)
        {
            Type type = FindType(element.LocalName);
            object value = Activator.CreateInstance(type);
            foreach (XmlAttribute attribute in element.Attributes)
                SetProperty(value, attribute.LocalName, attribute.Value, null);
            foreach (XmlElement child in element.ChildNodes.OfType<XmlElement>())
                SetProperty(value, child.LocalName, child.InnerText, child.ChildNodes.OfType<XmlElement>().FirstOrDefault());
            return value;
        }

        private void SetProperty(object target, string name, string text, XmlElement content)
        {
            PropertyInfo property = target.GetType().GetProperty(name);
            if (property == null || !property.CanWrite)
                throw new XmlException("Unknown property " + name + " of " + target.GetType().Name);
            object value = content != null ? Read(content) : TypeDescriptor.GetConverter(property.PropertyType).ConvertFromInvariantString(text);
            property.SetValue(target, value, null);
        }
    }
}
