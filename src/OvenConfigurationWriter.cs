/*
 * Writes a collection of configurations as the XML that OvenConfigurationParser reads back: a
 * prefixed root in the configuration namespace, one ovenConfiguration element per entry with its
 * name and revision ID, and one configurationItemRef per included item.
 */
using System.Collections.Generic;
using System.Xml;

namespace ChefCommPlus.BusinessObjects
{
    public static class OvenConfigurationWriter
    {
        public static void WriteOvenConfigurations(XmlWriter writer, ICollection<OvenConfiguration> ovenConfigurations)
        {
            string OvenConfigurationNS = "http://www.ixnerel.com/ovenConfig";
            writer.WriteStartDocument();
            writer.WriteWhitespace("\n");
            writer.WriteStartElement("x", "ovenConfigurations", OvenConfigurationNS);
            writer.WriteAttributeString("xsi", "schemaLocation", "http://www.w3.org/2001/XMLSchema-instance", "http://www.ixnerel.com/ovenConfig http://www.ixnerel.com/ovenConfig.xsd");
            // Child elements are written without a namespace, matching the unqualified names the
            // parser's grammar expects below the root. Entries are written in collection order,
            // and each one's OvenRevision must be non-null.
            foreach (OvenConfiguration ovenConfiguration in ovenConfigurations)
            {
                writer.WriteWhitespace("\n  ");
                writer.WriteStartElement("ovenConfiguration");
                writer.WriteAttributeString("name", ovenConfiguration.OvenConfigurationID);
                writer.WriteAttributeString("ovenRevisionId", ovenConfiguration.OvenRevision.RevisionID);
                // Item refs follow ConfigurationItems order; a configuration with no items is
                // written as an empty element.
                foreach (ConfigurationItem configurationItem in ovenConfiguration.ConfigurationItems)
                {
                    writer.WriteWhitespace("\n    ");
                    writer.WriteStartElement("configurationItemRef");
                    writer.WriteAttributeString("configurationItemId", configurationItem.ID);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
       
            writer.WriteEndDocument();
        }
    }
}
