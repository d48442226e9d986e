/*
 * Holds one setting for one oven cook mode: a percent power for Normal modes or a range string for
 * Range modes. Setters notify dependents through their Independent and mark the shared SavedObject
 * dirty. WriteMemento, ReadMemento and Equals look only at the value that matches the mode's type.
 */
using System;
using UpdateControls;
using ChefCommPlus.Memento;
namespace ChefCommPlus.BusinessObjects
{
    public class MenuRecipeCookMode
    {
        /// <summary>
        /// Not readonly, because ReadMemento replaces it with the mode passed in.
        /// </summary>
        private OvenCookMode _ovenCookMode;
        private SavedObject _savedObject;
        private Independent _dynPercentPower = new Independent();
        /// <summary>
        /// Power starts at 0 and the range value at null until it is set or read from a memento.
        /// </summary>
        private int _percentPower = 0;
        private Independent _dynRangeValue = new Independent();
        private string _rangeValue;

        //for multimode
        private Independent _dynPercentPowerPrimary = new Independent();
        private int _percentPowerPrimary = 0;
        private Independent _dynPercentPowerSecondary = new Independent();
        private int _percentPowerSecondary = 0;
        private Independent _dynPercentPowerTerciary = new Independent();
        private int _percentPowerTerciary = 0;

        /// <summary>
        /// The saved object is shared with whoever created this instance, and every tracked setter
        /// marks it dirty.
        /// </summary>
        public MenuRecipeCookMode(OvenCookMode ovenCookMode, SavedObject savedObject)
        {
            _ovenCookMode = ovenCookMode;
            _savedObject = savedObject;
        }
        public OvenCookMode OvenCookMode
        {
            get
            {
                return _ovenCookMode; 
            }
        }
        public int PercentPower
        {
            get
            {
                _dynPercentPower.OnGet();
                return _percentPower;
            }
            set
            {
                _dynPercentPower.OnSet();
                _percentPower = value;
                _savedObject.SetDirty();
            }
        }
        public int PercentPowerPrimary
        {
            get
            {
                _dynPercentPowerPrimary.OnGet();
                return _percentPowerPrimary;
            }
            set
            {
                _dynPercentPowerPrimary.OnSet();
                _percentPowerPrimary = value;
                _savedObject.SetDirty();
            }
        }
        public int PercentPowerSecondary
        {
            get
            {
                _dynPercentPowerSecondary.OnGet();
                return _percentPowerSecondary;
            }
            set
            {
                _dynPercentPowerSecondary.OnSet();
                _percentPowerSecondary = value;
                _savedObject.SetDirty();
            }
        }
        public int PercentPowerTerciary
        {
            get
            {
                _dynPercentPowerTerciary.OnGet();
                return _percentPowerTerciary;
            }
            set
            {
                _dynPercentPowerTerciary.OnSet();
                _percentPowerTerciary = value;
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
        /// Always writes the mode ID, then only the field for the mode's type, so for any other
        /// type the memento carries just the ID.
        /// </summary>
        public void WriteMemento(CookModeMemento cookModeMemento)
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
        /// Replaces the mode with ovenCookMode and reads only the matching field. Values go
        /// straight into the fields, so loading neither marks the saved object dirty nor calls
        /// OnSet.
        /// </summary>
        public void ReadMemento(CookModeMemento cookModeMemento, OvenCookMode ovenCookMode)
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
        /// <summary>
        /// Compares by this instance's mode type only: Normal compares percent power, Range
        /// compares the range value, and any other type returns false, even against itself. This
        /// overloads Equals and doesn't override Object.Equals.
        /// </summary>
        public bool Equals(MenuRecipeCookMode that)
        {
            if (_ovenCookMode.Type == OvenCookMode.ModeType.Normal)
            {
                return PercentPower == that.PercentPower;                
            }
            else if (_ovenCookMode.Type == OvenCookMode.ModeType.Range)
            {
                return RangeValue == that.RangeValue;             
            }
            else
                return false;
        }
    }
}
