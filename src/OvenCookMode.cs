/*
 * Describes one cook mode, in one of two shapes chosen by the constructor used. A Normal mode has
 * a minimum, a maximum and a step. A Range mode holds named levels mapped to integer values,
 * capped at the level count given to its constructor, and offers lookups both from name to value
 * and from value to name.
 */
using System;
using System.Collections.Generic;

namespace ChefCommPlus.BusinessObjects
{
    public class OvenCookMode
    {
        public enum ModeType { Normal, Range };
        
        private ModeType _type;
        private string _id;
        private string _name;
        private int _increment;
        private int _min;
        private int _max;
        private int _maxRangeLevels;
        /// <summary>
        /// Set only by the range constructor; Normal modes leave the dictionary null, so the range
        /// members apply to Range modes only.
        /// </summary>
        private Dictionary<string, int> _rangeValues;

        public OvenCookMode(string id, string name, int min, int max, int increment)
        {
            _type = ModeType.Normal;
            _id = id;
            _name = name;
            _min = min;
            _max = max;
            _increment = increment;
        }

        public OvenCookMode(string id, string name, int levels)
        {
            _type = ModeType.Range;
            _id = id;
            _name = name;
            _maxRangeLevels = levels;
            // The level count serves both as the dictionary's initial capacity and as the cap that
            // AddRangeValue enforces.
            _rangeValues = new Dictionary<string, int>(_maxRangeLevels);
        }

        public ModeType Type
        {
            get
            {
                return _type;
            }
        }

        public string ID
        {
            get
            {
                return _id;
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }
        }

        public int Increment
        {
            get
            {
                return _increment;
            }
        }

        public int Min
        {
            get
            {
                return _min;
            }
        }

        public int Max
        {
            get
            {
                return _max;
            }
        }

        /// <summary>
        /// Levels beyond the cap are silently ignored: with levels 3, a fourth call adds nothing. A
        /// name that is already present throws, as Dictionary.Add does.
        /// </summary>
        public void AddRangeValue(string range, int value)
        {
            if (_rangeValues.Count < _maxRangeLevels)
            {
                _rangeValues.Add(range, value);
            }
        }
        
        /// <summary>
        /// Returns the dictionary's live key view, so it reflects levels added later.
        /// </summary>
        public IEnumerable<string> Range
        {
            get
            {
                return _rangeValues.Keys;
            }
        }

        /// <summary>
        /// Returns -1 when the name is not a level; otherwise returns that level's stored value.
        /// </summary>
        public int Value(string rangeName)
        {
            int val = -1;
            if (_rangeValues.ContainsKey(rangeName))
            {
                _rangeValues.TryGetValue(rangeName, out val);
            }
            return val;
        }

        /// <summary>
        /// Reverse lookup that scans the keys for the first one whose value matches, returning an
        /// empty string when none does. If two levels share a value, which name comes back depends
        /// on the dictionary's enumeration order.
        /// </summary>
        public string RangeValue(int value)
        {
            string val = "";
            if (_rangeValues.ContainsValue(value))
            {
                IEnumerator<string> enumerator = _rangeValues.Keys.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    int levelValue;
                    _rangeValues.TryGetValue(enumerator.Current, out levelValue);
                    if (levelValue == value)
                    {
                        val = enumerator.Current;
                        break;
                    }
                }
            }
            return val;
        }
    }
}
