/*
 * Implements the configuration parser hooks against a caller-supplied collection, which itself
 * stands in as the database. Each parsed configuration is created, given its revision from
 * OvenModelProvider, and added to the collection at once. Item references are resolved through
 * that revision's model and switched on in the configuration. The end hooks have nothing to do.
 */
using System.Collections.Generic;
using Mallardsoft.XML;
using System.Xml;

namespace ChefCommPlus.BusinessObjects
{
    public class OvenConfigurationReader : OvenConfigurationParser<ICollection<OvenConfiguration>, OvenConfiguration>
    {
        private ICollection<OvenConfiguration> _ovenConfigurations;

        /// <summary>
        /// The collection must be stored before Parse because BeginOvenConfigurationDatabase
        /// returns it. Parsed configurations are appended, and existing entries stay.
        /// </summary>
        public void ReadOvenConfigurations(XmlReader reader, ICollection<OvenConfiguration> ovenConfigurations)
        {
            _ovenConfigurations = ovenConfigurations;
            Parse(reader);
        }

        protected override ICollection<OvenConfiguration> BeginOvenConfigurationDatabase()
        {
            return _ovenConfigurations;
        }

        protected override void EndOvenConfigurationDatabase(ICollection<OvenConfiguration> ovenConfigurationDatabase)
        {
        }

        protected override OvenConfiguration BeginOvenConfiguration(ICollection<OvenConfiguration> ovenConfigurationDatabase, string name, string ovenRevisionID)
        {
            OvenConfiguration ovenConfiguration = new OvenConfiguration();
            ovenConfiguration.OvenConfigurationID = name;
            ovenConfiguration.OvenRevision = OvenModelProvider.Instance.GetOvenRevision(ovenRevisionID);
            // Added when the element begins, so a parse that fails part way leaves the earlier
            // configurations in the collection.
            ovenConfigurationDatabase.Add(ovenConfiguration);
            return ovenConfiguration;
        }

        protected override void EndOvenConfiguration(ICollection<OvenConfiguration> ovenConfigurationDatabase, OvenConfiguration ovenConfiguration)
        {
        }

        protected override void AddOvenConfigurationItemRef(ICollection<OvenConfiguration> ovenConfigurationDatabase, OvenConfiguration ovenConfiguration, string configurationItemID)
        {
            // The revision ID must have resolved to a revision that has a model.
            ConfigurationItem configurationItem = ovenConfiguration.OvenRevision.OvenModel.GetConfigurationItem(configurationItemID);
            ovenConfiguration.SetConfigurationItemIncluded(configurationItem, true);
        }

    }
}
