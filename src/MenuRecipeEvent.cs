/*
 * Models one cooking event of a recipe: a percent of the cook time plus one MenuRecipeCookMode per
 * oven cook mode, kept in a dictionary keyed by the mode and created on first request. Tracked
 * setters notify dependents and mark the shared SavedObject dirty. IsEqual compares two events
 * across the cook modes of a given oven model and reads entries without creating them.
 */
using System;
using System.Collections.Generic;
using ChefCommPlus.Memento;
using UpdateControls;
namespace ChefCommPlus.BusinessObjects
{
    public class MenuRecipeEvent
    {
        private SavedObject _savedObject;
        /// <summary>
        /// Filled on demand by GetRecipeCookMode. A mode that was never requested has no entry,
        /// which IsEqual reads as 0 power or an empty range.
        /// </summary>
        private Dictionary<OvenCookMode, MenuRecipeCookMode> _recipeCookModes = new Dictionary<OvenCookMode, MenuRecipeCookMode>();
        private Independent _dynRecipeCookModes = new Independent();
        //percent time
        private Independent _dynPercentTime = new Independent();
        private int _percentTime = 0;
        private Independent _dynRangeValue = new Independent();
        private string _rangeValue;

        //for multimode
        private string _instruction; 
        private string _instructionPrimary; 
        private string _instructionSecondary; 
        private string _instructionTerciary; 
        private Independent _dynPercentTimePrimary = new Independent();
        private int _percentTimePrimary = 0;
        private Independent _dynPercentTimeSecondary = new Independent();
        private int _percentTimeSecondary = 0;
        private Independent _dynPercentTimeTerciary = new Independent();
        private int _percentTimeTerciary = 0;

        /// <summary>
        /// Every cook mode this event creates shares this saved object.
        /// </summary>
        public MenuRecipeEvent(SavedObject savedObject)
        {
            _savedObject = savedObject;
        }
        /// <summary>
        /// Percent time starts at 0. Each setter notifies dependents, stores the value, then marks
        /// the saved object dirty.
        /// </summary>
        public int PercentTime
        {
            get
            {
                _dynPercentTime.OnGet();
                return _percentTime;
            }
            set
            {
                _dynPercentTime.OnSet();
                _percentTime = value;
                _savedObject.SetDirty();
            }
        }
        public int PercentTimePrimary
        {
            get
            {
                _dynPercentTimePrimary.OnGet();
                return _percentTimePrimary;
            }
            set
            {
                _dynPercentTimePrimary.OnSet();
                _percentTimePrimary = value;
                _savedObject.SetDirty();
            }
        }
        public int PercentTimeSecondary
        {
            get
            {
                _dynPercentTimeSecondary.OnGet();
                return _percentTimeSecondary;
            }
            set
            {
                _dynPercentTimeSecondary.OnSet();
                _percentTimeSecondary = value;
                _savedObject.SetDirty();
            }
        }
        public int PercentTimeTerciary
        {
            get
            {
                _dynPercentTimeTerciary.OnGet();
                return _percentTimeTerciary;
            }
            set
            {
                _dynPercentTimeTerciary.OnSet();
                _percentTimeTerciary = value;
                _savedObject.SetDirty();
            }
        }
        public string RangeValue
        {
            get
            {
                _dynRangeValue.OnGet();
                return _rangeValue;
            }
            set
            {
                _dynRangeValue.OnSet();
                _rangeValue = value;
                _savedObject.SetDirty();
            }
        }
        /// <summary>
        /// The instruction strings have no Independent and don't mark the saved object dirty when
        /// set.
        /// </summary>
        public string Instruction
        {
            get
            {
                return _instruction;
            }
            set
            {
                _instruction = value;
            }
        }
        public string InstructionPrimary
        {
            get
            {
                return _instructionPrimary;
            }
            set
            {
                _instructionPrimary = value;
            }
        }
        public string InstructionSecondary
        {
            get
            {
                return _instructionSecondary;
            }
            set
            {
                _instructionSecondary = value;
            }
        }
        public string InstructionTerciary
        {
            get
            {
                return _instructionTerciary;
            }
            set
            {
                _instructionTerciary = value;
            }
        }
        /// <summary>
        /// Returns the dictionary's live Values view, so entries added later show up in it.
        /// </summary>
        public IEnumerable<MenuRecipeCookMode> CookModes
        {
            get
            {
                _dynRecipeCookModes.OnGet();
                return _recipeCookModes.Values;
            }
        }
        /// <summary>
        /// Returns the existing entry for the mode or creates one that shares this event's saved
        /// object. OnGet runs first so the caller depends on the collection, and OnSet runs only
        /// when an entry is added, so a plain lookup never notifies.
        /// </summary>
        public MenuRecipeCookMode GetRecipeCookMode(OvenCookMode ovenCookMode)
        {
            MenuRecipeCookMode result;
            _dynRecipeCookModes.OnGet();
            if (!_recipeCookModes.TryGetValue(ovenCookMode, out result))
            {
                _dynRecipeCookModes.OnSet();
                result = new MenuRecipeCookMode(ovenCookMode, _savedObject);
                _recipeCookModes.Add(ovenCookMode, result);
            }
            return result;
        }
        /// <summary>
        /// Two events are equal when percent time matches and, for every Normal or Range mode of
        /// the model, the power or range value matches. Modes of other types and modes outside the
        /// model are ignored. For example, an event with no entry for a Normal mode equals one
        /// whose entry has power 0.
        /// </summary>
        public bool IsEqual(MenuRecipeEvent that, OvenModel model)
        {
            if (PercentTime != that.PercentTime)
                return false;
            else
            {
                foreach (OvenCookMode ovenCookMode in model.OvenCookModes)
                    if (ovenCookMode.Type == OvenCookMode.ModeType.Normal)
                    {
                        if (InternalGetPercentPower(ovenCookMode) != that.InternalGetPercentPower(ovenCookMode))
                            return false;
                    }
                    else if (ovenCookMode.Type == OvenCookMode.ModeType.Range)
                    {
                        if (InternalGetRangeValue(ovenCookMode) != that.InternalGetRangeValue(ovenCookMode))
                            return false;
                    }
                return true;
            }
        }
        /// <summary>
        /// Reads without adding an entry, so comparing events doesn't grow either dictionary. A
        /// missing entry reads as 0.
        /// </summary>
        private int InternalGetPercentPower(OvenCookMode ovenCookMode)
        {
            MenuRecipeCookMode result = null;
            _dynRecipeCookModes.OnGet();
            if (_recipeCookModes.TryGetValue(ovenCookMode, out result))
                return result.PercentPower;
            else
                return 0;
        }
        /// <summary>
        /// Uses the same lookup for Range modes, and a missing entry reads as the empty string.
        /// </summary>
        private string InternalGetRangeValue(OvenCookMode ovenCookMode)
        {
            MenuRecipeCookMode result = null;
            _dynRecipeCookModes.OnGet();
            if (_recipeCookModes.TryGetValue(ovenCookMode, out result))
                return result.RangeValue;
            else
                return "";
        }
    }
}
