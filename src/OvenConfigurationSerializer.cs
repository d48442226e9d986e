/*
 * Static file helpers around the configuration reader and writer. WriteFile creates or overwrites
 * a file and hands the writer to OvenConfigurationWriter. ReadFile wraps a stream with schema
 * validation and feeds it to a new OvenConfigurationReader, which appends into the given
 * collection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Reflection;

namespace ChefCommPlus.BusinessObjects
{
    public class OvenConfigurationSerializer
    {
        public OvenConfigurationSerializer()
        {
        }

        public static void WriteFile(string file, ICollection<OvenConfiguration> ovenConfigurations)
        {
           using (XmlWriter writer = XmlWriter.Create(file))
            {
                OvenConfigurationWriter.WriteOvenConfigurations(writer, ovenConfigurations);
            }
    
        }

        public static void ReadFile(Stream stream, ICollection<OvenConfiguration> ovenConfigurations)
        {
            // Disposing the StreamReader also closes the stream passed in.
            using (TextReader textReader = new StreamReader(stream))
            {
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.ValidationType = ValidationType.Schema;
                try
                {
                    // This overload looks up the resource name relative to the serializer type's
                    // namespace. If the schema cannot be loaded, reading continues with schema
                    // validation requested but no schema added.
                    using (XmlReader schema = new XmlTextReader(Assembly.GetExecutingAssembly().GetManifestResourceStream(typeof(OvenConfigurationSerializer), "Schema.ovenConfiguration.xsd")))
                        settings.Schemas.Add(null, schema);
                }
                catch (Exception)
                {
                    // Ignore if the schema resource cannot be loaded
                }
                using (XmlReader reader = XmlReader.Create(textReader, settings))
                {
                    new OvenConfigurationReader().ReadOvenConfigurations(reader, ovenConfigurations);
                }
            }
        }
    }
}
