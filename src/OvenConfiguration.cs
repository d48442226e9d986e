/*
 * Holds one oven configuration: an ID, the oven revision it targets, and the set of configuration
 * items switched on for it. Each property reports reads and writes to its own UpdateControls
 * Independent, so dependents of a value are refreshed when it changes. The item list uses a single
 * Independent for membership tests, enumeration and edits. CopyFrom rebuilds this object's whole
 * state from another configuration.
 */
using System;
using System.Collections.Generic;
using UpdateControls;

namespace ChefCommPlus.BusinessObjects
{
    public class OvenConfiguration
    {
        private string _ovenConfigurationID;
        private OvenRevision _ovenRevision;
        private List<ConfigurationItem> _configurationItems = new List<ConfigurationItem>();

        #region Update Controls
        private Independent _dynOvenConfigurationID = new Independent();
        private Independent _dynOvenRevision = new Independent();
        private Independent _dynConfigurationItems = new Independent();

        public string OvenConfigurationID
        {
            get
            {
                _dynOvenConfigurationID.OnGet();
                return _ovenConfigurationID;
            }
            set
            {
                _dynOvenConfigurationID.OnSet();
                _ovenConfigurationID = value;
            }
        }

        public OvenRevision OvenRevision
        {
            get
            {
                _dynOvenRevision.OnGet();
                return _ovenRevision;
            }
            set
            {
                _dynOvenRevision.OnSet();
                _ovenRevision = value;
            }
        }

        /// <summary>
        /// Adds an item without creating duplicates, or removes its first occurrence. OnSet fires
        /// first on every call, even when the list ends up unchanged, as when including an item
        /// that is already present.
        /// </summary>
        public void SetConfigurationItemIncluded(ConfigurationItem configurationItem, bool included)
        {
            _dynConfigurationItems.OnSet();
            if (included)
            {
                if (_configurationItems.IndexOf(configurationItem) == -1)
                    _configurationItems.Add(configurationItem);
            }
            else
            {
                _configurationItems.Remove(configurationItem);
            }
        }

        public bool GetConfigurationItemIncluded(ConfigurationItem configurationItem)
        {
            _dynConfigurationItems.OnGet();
            return (_configurationItems.IndexOf(configurationItem) != -1);
        }

        /// <summary>
        /// Returns the live list, not a copy, so changes made through it skip the duplicate check
        /// in SetConfigurationItemIncluded and call no OnSet.
        /// </summary>
        public IList<ConfigurationItem> ConfigurationItems
        {
            get
            {
                _dynConfigurationItems.OnGet();
                return _configurationItems;
            }
        }
        #endregion

        /// <summary>
        /// Reads the field directly, so ToString records no dependency.
        /// </summary>
        public override string ToString()
        {
            return _ovenConfigurationID;
        }

        /// <summary>
        /// OvenRevision must be assigned before the loop, which walks the newly assigned revision's
        /// model items. The result keeps only items that belong to that model and are included in
        /// that, in model order, so any item of that outside the model is dropped.
        /// that.OvenRevision and its OvenModel must be non-null.
        /// </summary>
        public void CopyFrom(OvenConfiguration that)
        {
            OvenConfigurationID = that.OvenConfigurationID;
            this.OvenRevision = that.OvenRevision;            
            _dynConfigurationItems.OnSet();
            _configurationItems.Clear();
            foreach (ConfigurationItem item in this.OvenRevision.OvenModel.ConfigurationItems)
                if (that.GetConfigurationItemIncluded(item))
                    _configurationItems.Add(item);
        }
    }
}
