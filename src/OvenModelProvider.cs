/*
 * Holds one shared list of oven models read from the consolidated XML data file, and looks up a
 * model or a revision by its ID. LoadModels must run before any lookup: until then the list is
 * empty, Version is null, and both Get methods throw.
 */
using System.Collections.Generic;

namespace ChefCommPlus.BusinessObjects
{
    public class OvenModelProvider
    {
        private static OvenModelProvider _instance = new OvenModelProvider();
        private string _version;

        public static OvenModelProvider Instance { get { return _instance; } }
        
        private List<OvenModel> _ovenModels = new List<OvenModel>();

        private OvenModelProvider()
        {
        }

        public void LoadModels()
        {
            // Clearing first makes a reload replace the models rather than append to them; if
            // reading throws, the list is left empty.
            _ovenModels.Clear();
            using (var stream = FileUtil.OpenDataFileStream("ovens_consolidated.xml"))
            {
                _ovenModels.AddRange(OvenModelSerializier.ReadFile(stream, out _version));
            }
        }

        public OvenModel GetOvenModel(string ovenModelID)
        {
            // Linear search that returns the first model whose ID matches exactly, with case
            // counting; any later model with the same ID is never reached.
            foreach (var ovenModel in _ovenModels)
            {
                if (ovenModel.OvenModelID == ovenModelID)
                    return ovenModel;
            }

            throw new System.Exception(string.Format("The Model {0} was not defined", ovenModelID));
        }

        public string Version => _version;

        /// <summary>
        /// Returns the live list itself, so callers see later reloads, and any change they make
        /// alters the provider's data.
        /// </summary>
        public IList<OvenModel> OvenModels => _ovenModels;

        //for the given revision identifier, finds the OvenRevision among
        //the Revisions of all oven models
        public OvenRevision GetOvenRevision(string ovenRevisionID)
        {
            foreach (var model in _ovenModels)
            {
                foreach (var revision in model.Revisions)
                {
                    if (revision.RevisionID == ovenRevisionID)
                        return revision;
                }
            }

            throw new System.Exception(string.Format("The Revision {0} was not defined", ovenRevisionID));
        }
    }
}
