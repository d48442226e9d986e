/*
 * Wraps one or more keypad templates for an oven model behind the same preview interface. The
 * constructor fills _templates by model type. Most models get one OvenTemplate at index 0, while
 * HHD, HHS and Tornado Touch get several templates, index lists that class each one as top, bottom
 * or split, and a sorted panel map (key 0 top, 1 bottom). SetActiveTemplate updates both that map
 * and _activeTemplate; SwapActiveTemplate and ClearActiveTemplates touch only the map. The
 * forwarding overrides follow _activeTemplate, not the map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Design;

namespace ChefCommPlus.BusinessObjects
{
    public class OvenTemplateManager : OvenPreviewInterface
    {
        /// <summary>
        /// Indexed by the ids the other methods take. It is empty when the model type matches no
        /// branch, and then any member that indexes it throws ArgumentOutOfRangeException.
        /// </summary>
        private List<OvenPreviewInterface> _templates = new List<OvenPreviewInterface>();
        private Menu _menu;
        /// <summary>
        /// SortedDictionary keeps the keys ascending, so enumeration yields top (0) before bottom
        /// (1); the map is empty for single-template models.
        /// </summary>
        private SortedDictionary<int, OvenPreviewInterface> _activeTemplateList = new SortedDictionary<int, OvenPreviewInterface>();
        private int _activeTemplate;
        /// <summary>
        /// Template indices of split panels per side; they count toward IsSplitPanel and toward
        /// IsTopPanel or IsBottomPanel.
        /// </summary>
        private List<int> _splitPanelsTop = new List<int>();
        private List<int> _splitPanelsBottom = new List<int>();
        /// <summary>
        /// Template indices of non-split panels per side; for HHS and Tornado Touch every template
        /// is listed as top.
        /// </summary>
        private List<int> _topPanels = new List<int>();
        private List<int> _bottomPanels = new List<int>();

        public OvenTemplateManager(string ovenModelID, Menu menu)
        {
            _menu = menu;
            // Assigned through the type name, so the value is shared by every preview object, and
            // each new manager replaces it.
            OvenPreviewInterface.Menu = menu;
            _modelType = OvenModel.GetModelType(ovenModelID);
            _activeTemplate = 0;

            // Each single-template branch adds one OvenTemplate built from the same model ID, and
            // OvenTemplate picks the geometry itself.
            if (_modelType == OvenModel.ModelType.mtI3 ||
                _modelType == OvenModel.ModelType.mtI3_PBLX)
            {
                _templates.Add(new OvenTemplate(ovenModelID));
            }
            else if (_modelType == OvenModel.ModelType.mtNGO)
            {
                _templates.Add(new OvenTemplate(ovenModelID));
            }
            else if (_modelType == OvenModel.ModelType.mtEncore ||
                     _modelType == OvenModel.ModelType.mtG2)
            {
                _templates.Add(new OvenTemplate(ovenModelID));
            }
            else if(_modelType == OvenModel.ModelType.mtG5)
            {
                _templates.Add(new OvenTemplate(ovenModelID));
            }
            else if (_modelType == OvenModel.ModelType.mtNGC ||
                     _modelType == OvenModel.ModelType.mtC3 ||
                     _modelType == OvenModel.ModelType.mtDNK)
            {
                _templates.Add(new OvenTemplate(ovenModelID));
            }
            else if (_modelType == OvenModel.ModelType.mtHHB)
            {
                _templates.Add(new OvenTemplate(ovenModelID));
            }
            else if(_modelType == OvenModel.ModelType.mtHHC)
            {
                _templates.Add(new OvenTemplate(ovenModelID));
            }
            else if (_modelType == OvenModel.ModelType.mtHHD ||
                     _modelType == OvenModel.ModelType.mtHHD_PAN)
            {
                // Added first so they take indices 0 to 5: 0 to 2 top and 3 to 5 bottom, which the
                // split lists rely on.
                _templates.Add(new OvenTemplate_HHD(OvenTemplate_HHD.TemplateID.HHD_1Top));
                _templates.Add(new OvenTemplate_HHD(OvenTemplate_HHD.TemplateID.HHD_2Top));
                _templates.Add(new OvenTemplate_HHD(OvenTemplate_HHD.TemplateID.HHD_3Top));
                _templates.Add(new OvenTemplate_HHD(OvenTemplate_HHD.TemplateID.HHD_1Bottom));
                _templates.Add(new OvenTemplate_HHD(OvenTemplate_HHD.TemplateID.HHD_2Bottom));
                _templates.Add(new OvenTemplate_HHD(OvenTemplate_HHD.TemplateID.HHD_3Bottom));

                _splitPanelsTop.Add(0); // Initially set to HHD_1Top template
                _splitPanelsTop.Add(1); // Initially set to HHD_2Top template
                _splitPanelsTop.Add(2); // Initially set to HHD_3Top template
                _splitPanelsBottom.Add(3); // Initially set to HHD_1Bottom template
                _splitPanelsBottom.Add(4); // Initially set to HHD_2Bottom template
                _splitPanelsBottom.Add(5); // Initially set to HHD_3Bottom template

                // These land at indices 6 to 9: 7 and 9 count as top panels, and 6 and 8 as
                // bottom.
                _templates.Add(new OvenTemplate_HHD(OvenTemplate_HHD.TemplateID.HHD_4));
                _templates.Add(new OvenTemplate_HHD(OvenTemplate_HHD.TemplateID.HHD_5));
                _templates.Add(new OvenTemplate_HHD(OvenTemplate_HHD.TemplateID.HHD_6));
                _templates.Add(new OvenTemplate_HHD(OvenTemplate_HHD.TemplateID.HHD_7));

                _topPanels.Add(7);
                _topPanels.Add(9);
                _bottomPanels.Add(6);
                _bottomPanels.Add(8);

                _activeTemplateList.Add(0, _templates[0]); // Set to HHD_1Top by default
                _activeTemplateList.Add(1, _templates[3]); // Set to HHD_1Bottom by default
            }
            else if (_modelType == OvenModel.ModelType.mtHHS ||
                     _modelType == OvenModel.ModelType.mtHHS_PAN)
            {
                _templates.Add(new OvenTemplate_HHS(OvenTemplate_HHS.TemplateID.HHS_1));
                _templates.Add(new OvenTemplate_HHS(OvenTemplate_HHS.TemplateID.HHS_2));
                _templates.Add(new OvenTemplate_HHS(OvenTemplate_HHS.TemplateID.HHS_3));

                _topPanels.Add(0);
                _topPanels.Add(1);
                _topPanels.Add(2);

                // Only key 0 exists, so GetActiveTemplate(1) throws KeyNotFoundException for these
                // models.
                _activeTemplateList.Add(0, _templates[0]);
            }
            else if (_modelType == OvenModel.ModelType.mtTORNADO_TOUCH)
            {
                _templates.Add(new OvenTemplate_TornadoTouch(OvenTemplate_TornadoTouch.TemplateID.TornadoTouch_1));
                _templates.Add(new OvenTemplate_TornadoTouch(OvenTemplate_TornadoTouch.TemplateID.TornadoTouch_2));

                _topPanels.Add(0);
                _topPanels.Add(1);

                _activeTemplateList.Add(0, _templates[0]);
            }
        }

        public bool IsSplitPanel(int id)
        {
            if (_splitPanelsTop.Contains(id))
            {
                return true;
            }
            return _splitPanelsBottom.Contains(id);
        }

        /// <summary>
        /// Example for HHD: 1 (split top) and 7 (full top) give true, 4 and 6 give false, and an id
        /// in no list gives false.
        /// </summary>
        public bool IsTopPanel(int id)
        {
            if (_splitPanelsTop.Contains(id))
            {
                return true;
            }
            return _topPanels.Contains(id);
        }

        public bool IsBottomPanel(int id)
        {
            if (_splitPanelsBottom.Contains(id))
            {
                return true;
            }
            return _bottomPanels.Contains(id);
        }

        public void ClearActiveTemplates()
        {
            // _templates and _activeTemplate are untouched, so the forwarding overrides still
            // work. Until SetActiveTemplate adds entries, GetActiveTemplates returns an empty list
            // for multi-panel models and GetActiveTemplate(panelId) throws.
            _activeTemplateList.Clear();
        }

        /// <summary>
        /// The panel oldId (0 top, 1 bottom) gets the template at index newId.
        /// </summary>
        public bool SwapActiveTemplate(int oldId, int newId)
        {
            // Only a panel already in the map is replaced; a missing key returns false and adds
            // nothing. _activeTemplate is left as is, and _templates[newId] is read after the
            // Remove, so an out-of-range newId throws with that panel already gone.
            ICollection<int> keys = _activeTemplateList.Keys;
            if (keys.Contains(oldId))
            {
                _activeTemplateList.Remove(oldId);
                _activeTemplateList.Add(oldId, _templates[newId]);
                return true;
            }
            return false;
        }

        public List<int> GetActiveTemplateIds()
        {
            List<int> ids = new List<int>();

            // Keys come out ascending, so the top panel comes first. Each entry is the template's
            // own TemplateId, not its index in _templates, and the list is empty when the map is.
            using (IEnumerator<int> enumerator =
                _activeTemplateList.Keys.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    OvenPreviewInterface template = _activeTemplateList[enumerator.Current];
                    ids.Add(template.TemplateId);
                }
            }
            return ids;
        }

        /// <summary>
        /// The HHD and HHS families and the Tornado Touch read the per-panel map. Every other model
        /// returns just the single template at _activeTemplate.
        /// </summary>
        public List<OvenPreviewInterface> GetActiveTemplates()
        {
            List<OvenPreviewInterface> templates = new List<OvenPreviewInterface>();

            // For these models the order follows the panel keys, top first.
            if (_modelType == OvenModel.ModelType.mtHHD ||
                _modelType == OvenModel.ModelType.mtHHD_PAN ||
                _modelType == OvenModel.ModelType.mtHHS ||
                _modelType == OvenModel.ModelType.mtHHS_PAN ||
                _modelType == OvenModel.ModelType.mtTORNADO_TOUCH)
            {
                using (IEnumerator<int> enumerator =
                       _activeTemplateList.Keys.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        templates.Add(_activeTemplateList[enumerator.Current]);
                    }
                }
                return templates;
            }
            else
            {
                templates.Add(_templates[_activeTemplate]);
                return templates;
            }
        }

        public OvenPreviewInterface GetActiveTemplate()
        {
            // Reads _activeTemplate, not the panel map.
            return _templates[_activeTemplate];
        }

        public OvenPreviewInterface GetActiveTemplate(int panelId)
        {
            // Throws KeyNotFoundException when the panel has no entry.
            return _activeTemplateList[panelId];
        }

        public void SetActiveTemplate(int id)
        {
            // Any id that is not a top panel goes to key 1, even one in no list. HHD example: id 4
            // sets key 1 to _templates[4] and _activeTemplate to 4, and id 7 sets key 0.
            int key = IsTopPanel(id) ? 0 : 1; // Top = 0; Bottom = 1
            if (key > 1)
            {
                throw new Exception("Invalid panel index");
            }
            // Other model types and negative ids throw here with nothing changed. An id past the
            // end throws when _templates[id] is read, before either field is written.
            if ((_modelType == OvenModel.ModelType.mtHHD ||
                 _modelType == OvenModel.ModelType.mtHHD_PAN ||
                 _modelType == OvenModel.ModelType.mtHHS ||
                 _modelType == OvenModel.ModelType.mtHHS_PAN ||
                 _modelType == OvenModel.ModelType.mtTORNADO_TOUCH) &&
                id > -1)
            {
                // The indexer adds a missing key, so this also refills a panel after
                // ClearActiveTemplates.
                _activeTemplateList[key] = _templates[id];
                _activeTemplate = id;
            }
            else
            {
                throw new Exception("Invalid template index");
            }
        }

        public OvenPreviewInterface GetTemplate(int id)
        {
            // A direct lookup that changes neither the map nor _activeTemplate.
            return _templates[id];
        }

        #region OvenPreviewInterface Overrides

        /// <summary>
        /// Every override below forwards to _templates[_activeTemplate], the template last made
        /// active by SetActiveTemplate (index 0 until then).
        /// </summary>
        public override Image Faceplate
        {
            // Only one faceplate is returned even when the map holds two panels.
            get
            {
                return _templates[_activeTemplate].Faceplate;
            }
        }

        public override Font Font
        {
            get
            {
                return _templates[_activeTemplate].Font;
            }
            // Setters write to the active template alone; the others keep their own values.
            set
            {
                _templates[_activeTemplate].Font = value;
            }
        }

        public override Color TextColor
        {
            get
            {
                return _templates[_activeTemplate].TextColor;
            }
            set
            {
                _templates[_activeTemplate].TextColor = value;
            }
        }

        public override StringFormat StringFormat
        {
            // Not forwarded; each read builds a new StringFormat.
            get { return new StringFormat(); } // Currently unused
        }

        public override IList<Rectangle> GroupButtons
        {
            get
            {
                return _templates[_activeTemplate].GroupButtons;
            }
        }

        public override IList<Rectangle> GroupLabels
        {
            get
            {
                return _templates[_activeTemplate].GroupLabels;
            }
        }

        public override Rectangle TopButton
        {
            get
            {
                return _templates[_activeTemplate].TopButton;
            }
            set
            {
                _templates[_activeTemplate].TopButton = value;
            }
        }

        public override Rectangle UpButton
        {
            get
            {
                return _templates[_activeTemplate].UpButton;
            }
            set
            {
                _templates[_activeTemplate].UpButton = value;
            }
        }

        public override Rectangle DownButton
        {
            get
            {
                return _templates[_activeTemplate].DownButton;
            }
            set
            {
                _templates[_activeTemplate].DownButton = value;
            }
        }

        public override Rectangle BackButton
        {
            get
            {
                return _templates[_activeTemplate].BackButton;
            }
            set
            {
                _templates[_activeTemplate].BackButton = value;
            }
        }

        public override Rectangle TopHeader
        {
            get
            {
                return _templates[_activeTemplate].TopHeader;
            }
            set
            {
                _templates[_activeTemplate].TopHeader = value;
            }
        }

        public override Rectangle MidHeader
        {
            get
            {
                return _templates[_activeTemplate].MidHeader;
            }
            set
            {
                _templates[_activeTemplate].MidHeader = value;
            }
        }

        /// <summary>
        /// Points are tested only against _templates[_activeTemplate], not against other templates
        /// in the panel map.
        /// </summary>
        public override bool UpButtonClicked(Point mouse)
        {
            return _templates[_activeTemplate].UpButtonClicked(mouse);
        }

        public override bool DownButtonClicked(Point mouse)
        {
            return _templates[_activeTemplate].DownButtonClicked(mouse);
        }

        public override bool BackButtonClicked(Point mouse)
        {
            return _templates[_activeTemplate].BackButtonClicked(mouse);
        }

        public override bool TopHeaderClicked(Point mouse)
        {
            return _templates[_activeTemplate].TopHeaderClicked(mouse);
        }

        public override bool MidHeaderClicked(Point mouse)
        {
            return _templates[_activeTemplate].MidHeaderClicked(mouse);
        }
        #endregion
    }
}
