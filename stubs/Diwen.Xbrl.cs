#region File header

// ABSTRACT
// Stand-in for the outside Diwen.Xbrl library, which no package registry serves here.
// Only what Convert_EMPDUPE calls: an XBRL instance of contexts (entity identifier and period)
// and non-numeric facts, and its writer to XBRL XML.

#endregion File header

#region namespaces

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

#endregion namespaces

namespace Diwen.Xbrl
{
    /// <summary>
    /// An XBRL instance: its schema reference, contexts and facts.
    /// </summary>
    public class Instance
    {
        /// <summary>
        /// Creates an empty instance whose facts are in the given namespace and prefix.
        /// </summary>
        public Instance(string schemaReference, string factNamespace, string factPrefix)
        {
            SchemaReference = schemaReference;
            FactNamespace = factNamespace;
            FactPrefix = factPrefix;
            Contexts = new List<Context>();
            Facts = new List<Fact>();
        }

        /// <summary>
        /// The href of the instance's link:schemaRef.
        /// </summary>
        public string SchemaReference { get; private set; }

        /// <summary>
        /// The namespace of the facts' element names.
        /// </summary>
        public string FactNamespace { get; private set; }

        /// <summary>
        /// The prefix of the facts' element names.
        /// </summary>
        public string FactPrefix { get; private set; }

        /// <summary>
        /// The contexts, in the order they are written.
        /// </summary>
        public List<Context> Contexts { get; private set; }

        /// <summary>
        /// The facts, in the order they are written.
        /// </summary>
        public List<Fact> Facts { get; private set; }
    }

    /// <summary>
    /// An XBRL context: an entity identifier over a period.
    /// </summary>
    public class Context
    {
        public Context(string id, string scheme, string identifier, DateTime startDate, DateTime endDate)
        {
            Id = id;
            Scheme = scheme;
            Identifier = identifier;
            StartDate = startDate;
            EndDate = endDate;
        }

        public string Id { get; private set; }
        public string Scheme { get; private set; }
        public string Identifier { get; private set; }
        public DateTime StartDate { get; private set; }
        public DateTime EndDate { get; private set; }
    }

    /// <summary>
    /// A non-numeric fact reported in a context.
    /// </summary>
    public class Fact
    {
        public Fact(Context context, string name, string value)
        {
            Context = context;
            Name = name;
            Value = value;
        }

        public Context Context { get; private set; }
        public string Name { get; private set; }
        public string Value { get; private set; }
    }
}

namespace Diwen.Xbrl.Serialization
{
    /// <summary>
    /// Writes an instance as XBRL XML.
    /// </summary>
    public static class InstanceWriter
    {
        public const string XbrliNamespace = "http://www.xbrl.org/2003/instance";
        public const string LinkNamespace = "http://www.xbrl.org/2003/linkbase";
        public const string XlinkNamespace = "http://www.w3.org/1999/xlink";

        /// <summary>
        /// Builds the instance's XML document: the xbrli:xbrl root, its link:schemaRef, the
        /// xbrli:context elements, then the facts with their contextRef.
        /// </summary>
        public static XmlDocument ToXmlDocument(Instance instance)
        {
            var doc = new XmlDocument();
            XmlElement root = doc.CreateElement("xbrli", "xbrl", XbrliNamespace);
            root.SetAttribute("xmlns:link", LinkNamespace);
            root.SetAttribute("xmlns:xlink", XlinkNamespace);
            root.SetAttribute("xmlns:" + instance.FactPrefix, instance.FactNamespace);
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "UTF-8", null));
            doc.AppendChild(root);

            XmlElement schemaRef = doc.CreateElement("link", "schemaRef", LinkNamespace);
            schemaRef.SetAttribute("type", XlinkNamespace, "simple");
            schemaRef.SetAttribute("href", XlinkNamespace, instance.SchemaReference);
            root.AppendChild(schemaRef);

            foreach (Context context in instance.Contexts)
            {
                XmlElement c = append(root, "context", null);
                c.SetAttribute("id", context.Id);
                append(append(c, "entity", null), "identifier", context.Identifier)
                    .SetAttribute("scheme", context.Scheme);
                XmlElement period = append(c, "period", null);
                append(period, "startDate", context.StartDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
                append(period, "endDate", context.EndDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
            }

            foreach (Fact fact in instance.Facts)
            {
                XmlElement f = doc.CreateElement(instance.FactPrefix, fact.Name, instance.FactNamespace);
                f.SetAttribute("contextRef", fact.Context.Id);
                f.InnerText = fact.Value ?? string.Empty;
                root.AppendChild(f);
            }

            return doc;
        }

        private static XmlElement append(XmlElement parent, string name, string text)
        {
            XmlElement e = parent.OwnerDocument.CreateElement("xbrli", name, XbrliNamespace);
            if (text != null)
                e.InnerText = text;
            parent.AppendChild(e);
            return e;
        }
    }
}
