/*
 * Process-wide store of oven configurations, reached through Instance because the constructor is
 * private. It keeps every configuration read from the bundled resource file, plus separately the
 * active subset that the user's data file persists. LoadConfigurations fills both lists, and
 * SaveConfigurations writes only the active subset back. Lookups search the active list first and
 * fall back to the full one. Changes to either list are reported through one shared UpdateControls
 * Independent.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UpdateControls;
using System.IO;
using System.Windows.Forms;

namespace ChefCommPlus.BusinessObjects
{
    public class OvenConfigurationProvider
    {
        #region Data Beans
        /// <summary>
        /// The first list is the full set from the resource file. The second is the active set,
        /// which after a load from the data file holds separate objects rather than members of the
        /// full list.
        /// </summary>
        private List<OvenConfiguration> _ovenConfigurations = new List<OvenConfiguration>();
        private List<OvenConfiguration> _activeOvenConfigurations = new List<OvenConfiguration>();
        private static OvenConfigurationProvider _instance = new OvenConfigurationProvider();
        #endregion

        #region Update Controls Members / Methods
        private Independent _dynOvenConfigurations = new Independent();

        private OvenConfigurationProvider()
        {
        }

        public static OvenConfigurationProvider Instance
        {
            get
            {
                return _instance;
            }
        }

        /// <summary>
        /// A new configuration goes into both lists, so it is active and also found by full-list
        /// lookups; duplicate IDs are not checked.
        /// </summary>
        public OvenConfiguration NewOvenConfiguration(string ovenConfigurationID)
        {
            _dynOvenConfigurations.OnSet();
            OvenConfiguration ovenConfig = new OvenConfiguration();
            ovenConfig.OvenConfigurationID = ovenConfigurationID;

            _ovenConfigurations.Add(ovenConfig);
            _activeOvenConfigurations.Add(ovenConfig);
            return ovenConfig;
        }

        public void DeleteOvenConfiguration(OvenConfiguration ovenConfiguration)
        {
            _dynOvenConfigurations.OnSet();
            _ovenConfigurations.Remove(ovenConfiguration);
            _activeOvenConfigurations.Remove(ovenConfiguration);
        }

        public IList<OvenConfiguration> OvenConfigurations
        {
            get
            {
                _dynOvenConfigurations.OnGet();
                return _ovenConfigurations;
            }
        }

        public IList<OvenConfiguration> ActiveOvenConfigurations
        {
            get
            {
                _dynOvenConfigurations.OnGet();
                return _activeOvenConfigurations;
            }
        }

        /// <summary>
        /// Both lists are cleared first so that a reload replaces rather than appends. Any failure
        /// reading the resource file is reported and swallowed, keeping whatever configurations
        /// were added before it. Reading the data file lies outside the try, so its errors reach
        /// the caller.
        /// </summary>
        public void LoadConfigurations()
        {
            _dynOvenConfigurations.OnSet();
            _ovenConfigurations.Clear();
            _activeOvenConfigurations.Clear();
            try
            {
                using (Stream configurationFileStream = FileUtil.OpenResourceFileStream("ovenconfiguration.xml"))
                {
                    OvenConfigurationSerializer.ReadFile(configurationFileStream, _ovenConfigurations);
                }
            }
            catch (Exception)
            {
                MessageBox.Show("Failed to reach ixnerel.com API, will confinue in offline mode. \nThis will not affect Chefcomm performance in any way.");
            }
                // Without a data file, the active set defaults to the loaded configurations whose
                // revision type counts as default. With a data file, the active set is parsed from
                // it into new OvenConfiguration objects.
                if (!File.Exists(FileUtil.DataFilePath("ovenconfiguration.xml")))
                {
                    foreach (OvenConfiguration ovenConfiguration in _ovenConfigurations)
                    {
                        OvenRevision.RevisionType revType = OvenRevision.GetRevisionType(ovenConfiguration.OvenRevision.RevisionID);
                        if (OvenRevision.IsDefaultConfiguration(revType))
                        {
                            _activeOvenConfigurations.Add(ovenConfiguration);
                        }
                    }
                }
                else
                {
                    using (Stream configurationFileStream = FileUtil.OpenDataFileStream("ovenconfiguration.xml"))
                    {
                        OvenConfigurationSerializer.ReadFile(configurationFileStream, _activeOvenConfigurations);
                    }
                }
      }

        public void SaveConfigurations()
        {
            // Writes only the active list, to the same data file LoadConfigurations checks for, so
            // after a save the next load takes its data-file branch.
            OvenConfigurationSerializer.WriteFile(FileUtil.DataFilePath("ovenconfiguration.xml"), _activeOvenConfigurations);
        }

        #endregion

        /// <summary>
        /// The first match by ID wins, searching the active list first: if both lists hold a
        /// configuration with that ID, the active object is returned. Returns null when nothing
        /// matches.
        /// </summary>
        public OvenConfiguration GetOvenConfiguration(string ovenConfigurationID)
        {
            foreach (OvenConfiguration ovenConfig in _activeOvenConfigurations)
            {
                if (ovenConfig.OvenConfigurationID == ovenConfigurationID)
                    return ovenConfig;
            }
            foreach (OvenConfiguration ovenConfig in _ovenConfigurations)
            {
                if (ovenConfig.OvenConfigurationID == ovenConfigurationID)
                    return ovenConfig;
            }
            return null;
        }

        /// <summary>
        /// Same active-then-full search, matched by revision equality; every configuration visited
        /// must have a non-null OvenRevision.
        /// </summary>
        public OvenConfiguration GetOvenConfigurationByOvenRevision(OvenRevision revision)
        {
            foreach (OvenConfiguration ovenConfig in _activeOvenConfigurations)
            {
                if (ovenConfig.OvenRevision.Equals(revision))
                    return ovenConfig;
            }           
            foreach (OvenConfiguration ovenConfig in _ovenConfigurations)
            {
                if (ovenConfig.OvenRevision.Equals(revision))
                    return ovenConfig;
            }
            return null;
        }

        /// <summary>
        /// Same active-then-full search, matched by the revision ID string.
        /// </summary>
        public OvenConfiguration GetOvenConfigurationByOvenRevisionID(string revisionID)
        {
            foreach (OvenConfiguration ovenConfig in _activeOvenConfigurations)
            {
                if (ovenConfig.OvenRevision.RevisionID == revisionID)
                    return ovenConfig;
            }
            foreach (OvenConfiguration ovenConfig in _ovenConfigurations)
            {
                if (ovenConfig.OvenRevision.RevisionID == revisionID)
                    return ovenConfig;
            }
            return null;
        }
    }
}
