/*
 * Holds a recipe's cook mode together with a percent power or a range value, depending on the
 * mode's type. Property setters notify UpdateControls dependents and mark the owning saved object
 * dirty. The memento methods copy only the value that matches the mode type.
 */
using System;

using UpdateControls;

namespace ChefCommPlus.BusinessObjects
{
    public class RecipeCookMode
    {
        SavedObject _savedObject;
        OvenCookMode _ovenCookMode;
        int _percentPower;
        string _rangeValue;
        public RecipeCookMode(OvenCookMode ovenCookMode, SavedObject savedObject)
        {
            _ovenCookMode = ovenCookMode;
            _savedObject = savedObject;
        }

        /// <summary>
        /// OnGet records the read so dependents can track it, and OnSet tells them the value
        /// changed.
        /// </summary>
        Independent _dynPercentPower = new Independent();

        public OvenCookMode OvenCookMode
        {
            get { return _ovenCookMode; }
        }

        public int PercentPower
        {
            get { _dynPercentPower.OnGet(); return _percentPower; }
            set { _dynPercentPower.OnSet(); _percentPower = value; _savedObject.SetDirty(); }
        }

        Independent _dynRangeValue = new Independent();
        public string RangeValue
        {
            get { _dynRangeValue.OnGet(); return _rangeValue; }
            set { _dynRangeValue.OnSet(); _rangeValue = value; _savedObject.SetDirty(); }
        }

        public void WriteMemento(ChefCommPlus.Memento.CookModeMemento cookModeMemento)
        {
            cookModeMemento.Type = _ovenCookMode.ID;
            if (_ovenCookMode.Type == OvenCookMode.ModeType.Normal)
            {
                cookModeMemento.PercentPower = _percentPower;
            }
            else if (_ovenCookMode.Type == OvenCookMode.ModeType.Range)
            {
                cookModeMemento.RangeValue = _rangeValue;
            }
        }

        /// <summary>
        /// Replaces the cook mode and writes the fields directly, so loading neither marks the
        /// object dirty nor calls OnSet. A mode of any other type leaves both values unchanged.
        /// </summary>
        public void ReadMemento(ChefCommPlus.Memento.CookModeMemento cookModeMemento, OvenCookMode ovenCookMode)
        {
            _ovenCookMode = ovenCookMode;
            if (_ovenCookMode.Type == OvenCookMode.ModeType.Normal)
            {
                _percentPower = cookModeMemento.PercentPower;
            }
            else if (_ovenCookMode.Type == OvenCookMode.ModeType.Range)
            {
                _rangeValue = cookModeMemento.RangeValue;
            }
        }
    }
}
