using System;
using System.Collections.Generic;
using Mallardsoft.XML;
using UpdateControls.Fields;

namespace ChefCommPlus.BusinessObjects
{
    /// <summary>
    /// Holds one oven model's display limits, feature flags, revisions, cook modes, vessels and
    /// configuration items. Lookups by ID throw when nothing matches. The list properties hand out
    /// the internal lists themselves, so changes made through them change this model.
    /// </summary>
    public class OvenModel
    {
        /// <summary>
        /// GetModelType returns every member of this enum for at least one ID string.
        /// </summary>
        public enum ModelType { mti5, mtNGC, mtDNK, mtC3, mtHHB, mtHHC, mtI3, mtI3_PBLX, mtECO, mtNGO, mtECO_ST_SBK, mtEncore, mtBullet, mtBullet200F, mtG2, mtG5, mtHHD, mtHHD_PAN, mtHHS_PAN, mtHHS, mtTORNADO_TOUCH, mtPlexor }

        /// <summary>
        /// Set only by the constructor and has no setter, so it stays fixed for the object's life;
        /// the error messages of the lookups below include it.
        /// </summary>
        private string _ovenModelID;
        /// <summary>
        /// Left null until assigned, whereas _label starts as an empty string.
        /// </summary>
        private string _ovenConveyorType;
        private string _label = string.Empty;
        /// <summary>
        /// The counts and icon sizes start at zero and take any value; no range is checked here.
        /// </summary>
        private int _numVisibleItems = 0;
        private int _numItemLabelRows = 0;
        private int _numItemLabelCharactersPerRow = 0;
        private int _numGroupLabelCharactersPerRow = 0;
        private bool _oscillatingRackSupported = false;
        private bool _eventMsgIconSupport = false;
        private int _iconWidth = 0; 
        private int _iconHeight = 0;

        /// <summary>
        /// Created with the object, so these lists are never null even before anything is added.
        /// </summary>
        private List<OvenRevision> _revisions = new List<OvenRevision>();
        private List<OvenCookMode> _ovenCookModes = new List<OvenCookMode>();
        private List<string> _vessels = new List<string>();
        private List<ConfigurationItem> _configurationItems = new List<ConfigurationItem>();

        public OvenModel(
            string ovenModelID
        )
        {
            _ovenModelID = ovenModelID;
        }

        public string OvenModelID
        {
            get { return _ovenModelID; }
        }

        public string OvenConveyorType
        {
            get { return _ovenConveyorType; }
            set { _ovenConveyorType = value; }
        }

        public string Label
        {
            get { return _label; }
            set { _label = value; }
        }

        public int NumVisibleItems
        {
            get { return _numVisibleItems; }
            set { _numVisibleItems = value; }
        }

        public int NumItemLabelRows
        {
            get { return _numItemLabelRows; }
            set { _numItemLabelRows = value; }
        }

        public int NumItemLabelCharactersPerRow
        {
            get { return _numItemLabelCharactersPerRow; }
            set { _numItemLabelCharactersPerRow = value; }
        }

        public int NumGroupLabelCharactersPerRow
        {
            get { return _numGroupLabelCharactersPerRow; }
            set { _numGroupLabelCharactersPerRow = value; }
        }

        public bool EventMsgIconSupported
        {
            get { return _eventMsgIconSupport;}
            set { _eventMsgIconSupport = value;}
        }

        public int IconWidth
        {
            get { return _iconWidth; }
            set { _iconWidth = value; }
        }

        public int IconHeight
        {
            get { return _iconHeight; }
            set { _iconHeight = value; }
        }

        public bool OscillatingRackSupported {
            get { return _oscillatingRackSupported; }
            set { _oscillatingRackSupported = value; }
        }

        /// <summary>
        /// Passes this model to the revision so it can refer back to its owner. Duplicate IDs are
        /// not refused, and GetOvenRevision returns the first revision with a matching ID.
        /// </summary>
        public OvenRevision NewRevision(string revisionID)
        {
            OvenRevision ovenRevision = new OvenRevision(this, revisionID);
            _revisions.Add(ovenRevision);
            return ovenRevision;
        }
        public IList<OvenRevision> Revisions
        {
            get { return _revisions; }
        }

        /// <summary>
        /// Builds a normal cook mode (min, max, increment) and appends it. minValue, maxValue and
        /// increment are passed through without checks here, and a repeated id is not refused.
        /// </summary>
        public OvenCookMode NewCookMode(string id, string name, int minValue, int maxValue, int increment)
        {
            OvenCookMode ovenCookMode = new OvenCookMode(id, name, minValue, maxValue, increment);
            _ovenCookModes.Add(ovenCookMode);
            return ovenCookMode;
        }

        /// <summary>
        /// Uses the level-count constructor of OvenCookMode instead of min/max/increment, and
        /// appends to the same list as NewCookMode.
        /// </summary>
        public OvenCookMode NewCookModeLevel(string id, string name, int levels)
        {
            OvenCookMode ovenCookMode = new OvenCookMode(id, name, levels);
            _ovenCookModes.Add(ovenCookMode);
            return ovenCookMode;
        }

        /// <summary>
        /// Finds the mode by exact, case-sensitive ID and stops at the first match. If no mode has
        /// that ID, the call does nothing and raises no error, unlike LookupOvenCookMode. So a
        /// range for "bake" is dropped when the mode was created as "BAKE".
        /// </summary>
        public void AddCookModeRange(string id, string name, int value)
        {
            foreach (OvenCookMode ovenCookMode in _ovenCookModes)
            {
                if (ovenCookMode.ID == id)
                {
                    ovenCookMode.AddRangeValue(name, value);
                    break;
                }
            }
        }

        public IList<OvenCookMode> OvenCookModes
        {
            get { return _ovenCookModes; }
        }

        public void NewVessel(string vessel)
        {
            _vessels.Add(vessel);
        }
        public IList<string> Vessels
        {
            get { return _vessels; }
        }

        /// <summary>
        /// Compares both IDs after ToUpper, so "bake" finds a mode stored as "Bake". Among same-ID
        /// modes, the earliest added wins.
        /// </summary>
        public OvenCookMode LookupOvenCookMode(string cookModeID)
        {
            foreach (OvenCookMode ovenCookMode in OvenCookModes)
                if (ovenCookMode.ID.ToUpper() == cookModeID.ToUpper())
                    return ovenCookMode;

            // Reached only after every cook mode has been checked without a match.
            throw new Exception(string.Format("The cook mode {0} is not defined for this oven model.", cookModeID));
        }

        /// <summary>
        /// The match is exact and case-sensitive, unlike the cook-mode lookup.
        /// </summary>
        public OvenRevision GetOvenRevision(string ovenRevisionID)
        {
            foreach (OvenRevision ovenRevision in _revisions)
            {
                if (ovenRevision.RevisionID == ovenRevisionID)
                    return ovenRevision;
            }
            throw new Exception(string.Format("The revision {0} is not defined for oven model {1}.", ovenRevisionID, _ovenModelID));
        }

        public void AddConfigurationItem(ConfigurationItem configurationItem)
        {
            _configurationItems.Add(configurationItem);
        }

        public IList<ConfigurationItem> ConfigurationItems
        {
            get { return _configurationItems; }
        }

        /// <summary>
        /// Same first-match, case-sensitive scan as GetOvenRevision, throwing with the model ID
        /// when nothing matches.
        /// </summary>
        public ConfigurationItem GetConfigurationItem(string configurationItemID)
        {
            foreach (ConfigurationItem configurationItem in ConfigurationItems)
                if (configurationItem.ID == configurationItemID)
                return configurationItem;
            throw new Exception(string.Format("The configuration item {0} is not defined for oven model {1}.", configurationItemID, _ovenModelID));
        }

        /// <summary>
        /// Maps a model ID string to ModelType by exact match. Only the i5 model accepts two
        /// spellings ("I5" and "i5"). Any other case change, such as "eco", falls to the default
        /// branch and throws.
        /// </summary>
        public static ModelType GetModelType(string ovenModelID)
        {
            switch (ovenModelID)
            {
                case "I5":
                    return ModelType.mti5;
                case "i5":
                    return ModelType.mti5;
                case "I3":
                    return ModelType.mtI3;
                case "I3_PBLX":
                    return ModelType.mtI3_PBLX;
                case "ECO":
                    return ModelType.mtECO;
                case "NGO":
                    return ModelType.mtNGO;
                case "ECO_ST_SBK":
                    return ModelType.mtECO_ST_SBK;
                case "NGC":
                    return ModelType.mtNGC;
                case "DNK":
                    return ModelType.mtDNK;
                case "C3":
                    return ModelType.mtC3;
                case "HHC":
                    return ModelType.mtHHC;
                case "HHB":
                    return ModelType.mtHHB;
                case "HHD":
                    return ModelType.mtHHD;
                case "HHD_PAN":
                    return ModelType.mtHHD_PAN;
                case "HHS":
                    return ModelType.mtHHS;
                case "HHS_PAN":
                    return ModelType.mtHHS_PAN;
                case "ENCORE":
                    return ModelType.mtEncore;
                case "BULLET":
                    return ModelType.mtBullet;
                case "BULLET200F":
                    return ModelType.mtBullet200F;
                 case "PLEXOR":
                    return ModelType.mtPlexor;
                case "G2":
                    return ModelType.mtG2;
                case "G5":
                    return ModelType.mtG5;
                case "TORNADO_TOUCH":
                    return ModelType.mtTORNADO_TOUCH;
                // Null also lands here, since a switch on a null string matches no case label.
                default:
                    throw new Exception(string.Format("Unrecognized model ID: {0}", ovenModelID));
            }
        }
    }
    
    /// <summary>
    /// Wraps an object with a one-time "defined" flag so that a second definition of the same
    /// object can be caught. The flag starts false and can only be set through SetDefined, never
    /// cleared.
    /// </summary>
    internal class Marked<T>
    {

        public Marked(T obj)
        {
            _obj = obj;
            _defined = false;
        }

        /// <summary>
        /// Replacing the wrapped object leaves the flag as it was.
        /// </summary>
        public T Obj
        {
            get { return _obj; }
            set { _obj = value; }
        }
        public bool Defined
        {
            get { return _defined; }
        }
        /// <summary>
        /// The first call sets the flag and returns the wrapped object. Any later call on the same
        /// wrapper throws "Duplicate object discovered." For example, the first call returns the
        /// object and the second call throws.
        /// </summary>
        public T SetDefined()
        {
            if (_defined)
                throw new Exception("Duplicate object discovered.");
            _defined = true;
            return _obj;
        }
        private T _obj;
        private bool _defined;
    }

}
