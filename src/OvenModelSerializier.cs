using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;

namespace ChefCommPlus.BusinessObjects
{
    /// <summary>
    /// This class reads the XML file that describes the oven models,
    /// validating it against the embedded schema
    /// </summary>
    public class OvenModelSerializier
    {
        public static IList<OvenModel> ReadFile(Stream stream, out string version)
        {
            var settings = new XmlReaderSettings();

            settings.ValidationType = ValidationType.Schema;
            // The schema is an embedded resource named relative to this type's namespace;
            // validation errors during reading throw instead of producing a partial catalogue.
            using (XmlReader schema = new XmlTextReader(Assembly.GetExecutingAssembly().GetManifestResourceStream(typeof(OvenModelSerializier), "Schema.oven.xsd")))
                settings.Schemas.Add(null, schema);

            // Validation happens while the reader parses, so an invalid file throws out of
            // ReadOvenModels and the reader is still disposed.
            using (XmlReader reader = XmlReader.Create(stream, settings))
                return new OvenModelReader().ReadOvenModels(reader, out version);
        }
    }
}
