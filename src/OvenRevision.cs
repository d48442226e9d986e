/*
 * Holds the settings of one oven revision, and provides static helpers that map revision ID
 * strings to a RevisionType and a RevisionType to display text. The settings cover default
 * temperatures, TemperatureTableEntry lookup tables, recipe timing limits, per-menu-level arrays
 * and lists of accessory choices. Most data enters through New... methods that append to private
 * lists, and is read back through properties that return those same list objects, so callers see
 * later changes. Several lookups depend on how the tables were filled: index getters take a
 * 1-based index, and Lowest/Highest return the first and last entries, so they match their names
 * only when entries were appended in ascending order. Default-temperature properties treat element
 * 0 of their list as the current value.
 */
using System;
using System.Collections.Generic;

using ChefCommPlus.Memento;
using ChefCommPlus.Measures;
using Mallardsoft.XML;

namespace ChefCommPlus.BusinessObjects
{
	/// <summary>
	/// Each instance starts with empty tables and lists; loaders must fill them before any
	/// index-based or element-0 lookup is made.
	/// </summary>
	public class OvenRevision
	{
		/// <summary>
		/// Element 0 is the value read and written by OvenSet_DefaultTemperature; values added with
		/// NewOvenSet_DefaultTemperature follow it in call order.
		/// </summary>
		private IList<int> _ovenSet_DefaultTemperature =  new List<int>(); 
		public int OvenSet_DefaultTemperature
		{
			get
			{
				// Throws ArgumentOutOfRangeException if neither the setter nor
				// NewOvenSet_DefaultTemperature has run yet, because the list starts empty.
				return _ovenSet_DefaultTemperature[0];
			} 
			set
			{
                // Overwrites element 0 when there is one, otherwise appends so the getter works
                // afterwards; later elements are never touched.
                if (_ovenSet_DefaultTemperature.Count > 0)
					_ovenSet_DefaultTemperature[0] = value;
                else
					_ovenSet_DefaultTemperature.Add(value);
			}
		}
		
		/// <summary>
		/// Always appends rather than replacing, so on an empty list the first call supplies the
		/// value the property getter returns.
		/// </summary>
		public void NewOvenSet_DefaultTemperature(int temp)
		{
			_ovenSet_DefaultTemperature.Add(temp);
		}
		
		/// <summary>
		/// Returns the live list, so additions or edits made by a caller change this revision
		/// directly.
		/// </summary>
		public IList<int> OvenSet_DefaultTemperatures { get { return _ovenSet_DefaultTemperature; } }
		
		/// <summary>
		/// Cook temperature table searched by the index lookups, NearestCookTemperatureEntry and
		/// the Lowest/Highest cook entry methods.
		/// </summary>
		private List<TemperatureTableEntry> _ovenSet_TemperatureRange = new List<TemperatureTableEntry>();
		
		public IList<TemperatureTableEntry> OvenSet_TemperatureRange {
			get {
				return _ovenSet_TemperatureRange;
			}
		}
		
		/// <summary>
		/// Follows the same element-0 rule as the oven default temperature list: the property reads
		/// and writes element 0 and the New method appends.
		/// </summary>
		private IList<int> _idleIRTemp_DefaultIdleIRTemperature =  new List<int>(); 
		public int IdleIRTemp_DefaultIdleIRTemperature
		{
			get
			{
				return _idleIRTemp_DefaultIdleIRTemperature[0];
			} 
			set
			{
                if (_idleIRTemp_DefaultIdleIRTemperature.Count > 0)
					_idleIRTemp_DefaultIdleIRTemperature[0] = value;
                else
					_idleIRTemp_DefaultIdleIRTemperature.Add(value);
			}
		}
		
		public void NewIdleIRTemp_DefaultIdleIRTemperature(int temp)
		{
			_idleIRTemp_DefaultIdleIRTemperature.Add(temp);
		}
        
        /// <summary>
        /// Appends to the offset defaults list declared further down; field initializers run before
        /// the constructor, so the list already exists when this is called.
        /// </summary>
        public void NewTemperatureOffset_DefaultTemperature(int temp)
        {
            _temperatureOffset_Defaults.Add(temp);
        }
		
		public IList<int> IdleIRTemp_DefaultIdleIRTemperatures { get { return _idleIRTemp_DefaultIdleIRTemperature; } }
		private List<TemperatureTableEntry> _idleIRTemp_IdleIRRange = new List<TemperatureTableEntry>();
		
		public IList<TemperatureTableEntry> IdleIRTemp_IdleIRRange {
			get {
				return _idleIRTemp_IdleIRRange;
			}
		}

        /// <summary>
        /// Scratch list rebuilt on every read of IdleIRTemp_IdleIRRangeF, which returns this same
        /// object each time.
        /// </summary>
        private List<TemperatureTableEntry> _idleIRTemp_IdleIRRangeF = new List<TemperatureTableEntry>();

        public IList<TemperatureTableEntry> IdleIRTemp_IdleIRRangeF
        {
            get
            {
                // Cleared first so DuplicateFahrenheitEntry only compares against entries kept in
                // this pass; for idle IR entries at 200, 200 and 210 Fahrenheit the result is the
                // first 200 entry followed by 210.
                _idleIRTemp_IdleIRRangeF.Clear();
                foreach (TemperatureTableEntry entry in _idleIRTemp_IdleIRRange)
                {
                    if (!DuplicateFahrenheitEntry(entry))
                    {
                        _idleIRTemp_IdleIRRangeF.Add(entry);
                    }
                }

                // Because the same list object is returned on every read, a reference kept from an
                // earlier read shows the contents of the most recent read.
                return _idleIRTemp_IdleIRRangeF;
            }
        }

        /// <summary>
        /// Linear scan of the entries kept so far, so building the filtered list costs time
        /// quadratic in the table size.
        /// </summary>
        private bool DuplicateFahrenheitEntry(TemperatureTableEntry curTemp)
        {
            foreach (TemperatureTableEntry entry in _idleIRTemp_IdleIRRangeF)
            {
                if (entry.Fahrenheit == curTemp.Fahrenheit)
                    return true;
            }

            return false;
        }

		/// <summary>
		/// Filled through NewTemperatureOffset_DefaultTemperature; unlike the two
		/// default-temperature lists above, it has no single-value property.
		/// </summary>
		private IList<int> _temperatureOffset_Defaults = new List<int>();
		
		public IList<int> TemperatureOffset_Defaults {
			get {
				return _temperatureOffset_Defaults;
			}
		}

		/// <summary>
		/// Table searched by NearestTemperatureOffsetTemperatureEntry and filled through
		/// NewTemperatureOffsetRange.
		/// </summary>
		private List<TemperatureTableEntry> _temperatureOffset_Range = new List<TemperatureTableEntry>();

		public IList<TemperatureTableEntry> TemperatureOffset_Range {
			get {
				return _temperatureOffset_Range;
			}
		}
		
		private bool _stoneSetting = false;
		
		public bool StoneSetting {
			get {
				return _stoneSetting;
			}
			set {
				_stoneSetting = value;
			}
		}
		
		private List<TimeSpan> _reverseFanTime = new List<TimeSpan>();
		
		private List<TemperatureTableEntry> _ovenSet_GasConveyorProfileTempRange = new List<TemperatureTableEntry>();
		
		public IList<TemperatureTableEntry> GasConveyorProfileTempRange {
			get {
				return _ovenSet_GasConveyorProfileTempRange;
			}
		}
		
        private List<TemperatureTableEntry> _ovenSet_CountertopProfileTempRange = new List<TemperatureTableEntry>();

		public IList<TemperatureTableEntry> CountertopProfileTempRange {
			get {
				return _ovenSet_CountertopProfileTempRange;
			}
		}
				
		/// <summary>
		/// Filled either by the parameterless NewRecipeSettings_IRRange, which creates a blank
		/// entry, or by the overload that appends a caller-built entry.
		/// </summary>
		private List<TemperatureTableEntry> _recipeSettings_IRRange = new List<TemperatureTableEntry>();
		private TimeSpan _recipeSettings_DefaultFanReverseTime;
		private TimeSpan _recipeSettings_CookTimeIncrements;
		private TimeSpan _recipeSettings_MaximumCookTime;
		private TimeSpan _recipeSettings_MaximumFanReverseTime;
		private List<TimeSpan> _recipeSettings_CookTimeRange = new List<TimeSpan>();
		/// <summary>
		/// Only this timing limit has a non-zero initial value; the other TimeSpan fields start at
		/// TimeSpan.Zero, and the int and bool fields start at 0 and false, until they are set.
		/// </summary>
		private TimeSpan _recipeSettings_MaximumCheckFoodTime = new TimeSpan(0,60,0); // 60 minutes
		private int _recipeSettings_DefaultBeltSpeed;
		/// <summary>
		/// Only stored and returned here; the code shown never sets it itself.
		/// </summary>
		private bool _newRevision = false;
		
		public TimeSpan RecipeSettings_CookTimeIncrements
		{
			get
			{
				return _recipeSettings_CookTimeIncrements;
			} 
			set
			{
				_recipeSettings_CookTimeIncrements = value;	
			}
		}
		
		public TimeSpan RecipeSettings_MaximumCookTime
		{
			get
			{
				return _recipeSettings_MaximumCookTime;
			} 
			set
			{
				_recipeSettings_MaximumCookTime = value;	
			}
		}
		
		public TimeSpan RecipeSettings_MaximumCheckFoodTime
		{
			get
			{
				return _recipeSettings_MaximumCheckFoodTime;
			} 
			set
			{
				_recipeSettings_MaximumCheckFoodTime = value;	
			}
		}
		
		public TimeSpan RecipeSettings_MaximumFanReverseTime
		{
			get
			{
				return _recipeSettings_MaximumFanReverseTime;
			} 
			set
			{
				_recipeSettings_MaximumFanReverseTime = value;	
			}
		}
		
		public TimeSpan RecipeSettings_DefaultFanReverseTime
		{
			get
			{
				return _recipeSettings_DefaultFanReverseTime;
			} 
			set
			{
				_recipeSettings_DefaultFanReverseTime = value;	
			}
		}
		
		public bool NewRevision {
			get {
				return _newRevision;
			}
			set {
				_newRevision = value;
			}
		}
		
		/// <summary>
		/// Filled only by NewRecipeSettings_BeltSpeedRangeR, in call order.
		/// </summary>
		private List<TimeSpan> _recipeSettings_BeltSpeedRangeR = new List<TimeSpan>();
		
		private List<TimeSpan> _recipeSettings_BeltSpeedRangeF = new List<TimeSpan>();
		
		private TimeSpan _recipeSettings_BeltSpeedIncrements;
		private bool _recipeSettings_IRTemperature;
		private TempConversionType _recipeSettings_TempConversionType;
		private bool _recipeSettings_OscRack;
		private bool _recipeSettings_OscRackSelections;		
		private int _recipeEvents_EventsPerRecipe;
		private int _recipeEvents_PercentTimeIncrements;
		
		public int RecipeSettings_DefaultBeltSpeed
		{
			get
			{
				return _recipeSettings_DefaultBeltSpeed;
			} 
			set
			{
				_recipeSettings_DefaultBeltSpeed = value;	
			}
		}
		
		/// <summary>
		/// Exposed as IEnumerable so callers read the values in insertion order; additions go
		/// through NewRecipeSettings_BeltSpeedRangeR.
		/// </summary>
		public IEnumerable<TimeSpan> RecipeSettings_BeltSpeedRangeR { get { return _recipeSettings_BeltSpeedRangeR; } }
		
		public IEnumerable<TimeSpan> RecipeSettings_BeltSpeedRangeF { get { return _recipeSettings_BeltSpeedRangeF; } }
		
		public TimeSpan RecipeSettings_BeltSpeedIncrements
		{
			get
			{
				return _recipeSettings_BeltSpeedIncrements;
			} 
			set
			{
				_recipeSettings_BeltSpeedIncrements = value;	
			}
		}
		
		public bool RecipeSettings_IRTemperature
		{
			get
			{
				return _recipeSettings_IRTemperature;
			} 
			set
			{
				_recipeSettings_IRTemperature = value;	
			}
		}
		
		
		/// <summary>
		/// Creates a blank entry, appends it and returns it, so the caller fills in its values
		/// afterwards; the list holds that same object, so those edits are visible through
		/// RecipeSettings_IRRange.
		/// </summary>
		public TemperatureTableEntry NewRecipeSettings_IRRange()
		{
			TemperatureTableEntry temp = new TemperatureTableEntry();
			_recipeSettings_IRRange.Add(temp);
			
			return temp;
		}
		
		/// <summary>
		/// Removes the first entry that List.Remove treats as equal to the argument, and does
		/// nothing when no entry matches.
		/// </summary>
		public void DeleteRecipeSettings_IRRange(TemperatureTableEntry recipeSettings_IRRange)
		{
			_recipeSettings_IRRange.Remove(recipeSettings_IRRange);
		}
		public IList<TemperatureTableEntry> RecipeSettings_IRRange { get { return _recipeSettings_IRRange; } }
		
		public TempConversionType RecipeSettings_TempConversionType
		{
			get
			{
				return _recipeSettings_TempConversionType;
			} 
			set
			{
				_recipeSettings_TempConversionType = value;	
			}
		}
		
		public bool RecipeSettings_OscRack
		{
			get
			{
				return _recipeSettings_OscRack;
			} 
			set
			{
				_recipeSettings_OscRack = value;	
			}
		}
		
		public bool RecipeSettings_OscRackSelections
		{
			get
			{
				return _recipeSettings_OscRackSelections;
			} 
			set
			{
				_recipeSettings_OscRackSelections = value;	
			}
		}
		
		public int RecipeEvents_EventsPerRecipe
		{
			get
			{
				return _recipeEvents_EventsPerRecipe;
			} 
			set
			{
				_recipeEvents_EventsPerRecipe = value;	
			}
		}
		
		public int RecipeEvents_PercentTimeIncrements
		{
			get
			{
				return _recipeEvents_PercentTimeIncrements;
			} 
			set
			{
				_recipeEvents_PercentTimeIncrements = value;	
			}
		}
		
		/// <summary>
		/// Reports 0 until the setter has run, because both arrays start as null.
		/// </summary>
		public int NumMenuLevels
		{
			get
			{
				return _numItemsByMenuLevel == null ? 0 : _numItemsByMenuLevel.Length;
			} 
			set
			{
				// Allocates both arrays fresh, which discards any earlier counts and labels; new
				// slots hold 0 and null. A negative value makes the array allocation throw
				// OverflowException.
				_numItemsByMenuLevel = new int[value];
				_labelByMenuLevel = new string[value];
			}
		}
		
		/// <summary>
		/// Stays null until NumMenuLevels is set, so NumItemsByMenuLevel and LabelByMenuLevel
		/// return null before then.
		/// </summary>
		private int[] _numItemsByMenuLevel = null;
		
		/// <summary>
		/// Returns the array itself, so callers fill the per-level counts in place after setting
		/// NumMenuLevels.
		/// </summary>
		public int[] NumItemsByMenuLevel {
			get {
				return _numItemsByMenuLevel;
			}
		}
		private string[] _labelByMenuLevel = null;
		
		public string[] LabelByMenuLevel {
			get {
				return _labelByMenuLevel;
			}
		}
		
		private string _variables_ProvidedCookRack;
		
		public string Variables_ProvidedCookRack
		{
			get
			{
				return _variables_ProvidedCookRack;
			} 
			set
			{
				_variables_ProvidedCookRack = value;	
			}
		}
		
		/// <summary>
		/// Choices are kept in call order and duplicates are allowed; the Delete method removes
		/// only the first equal string.
		/// </summary>
		private List<string> _variables_RackChoices = new List<string>();
		
		public void NewVariables_RackChoice(string value)
		{
			_variables_RackChoices.Add(value);
		}
		
		public void DeleteVariables_RackChoice(string variables_RackChoice)
		{
			_variables_RackChoices.Remove(variables_RackChoice);
		}
		public IEnumerable<string> Variables_RackChoices { get { return _variables_RackChoices; } }
		
		private string _variables_ProvidedBakingSurface;
		
		public string Variables_ProvidedBakingSurface
		{
			get
			{
				return _variables_ProvidedBakingSurface;
			} 
			set
			{
				_variables_ProvidedBakingSurface = value;	
			}
		}
		
		private List<string> _variables_OtherBakingSurfaceChoices = new List<string>();
		
		public void NewVariables_OtherBakingSurfaceChoice(string value)
		{
			_variables_OtherBakingSurfaceChoices.Add(value);
		}
		
		public void DeleteVariables_OtherBakingSurfaceChoice(string variables_OtherBakingSurfaceChoice)
		{
			_variables_OtherBakingSurfaceChoices.Remove(variables_OtherBakingSurfaceChoice);
		}
		public IEnumerable<string> Variables_OtherBakingSurfaceChoices { get { return _variables_OtherBakingSurfaceChoices; } }
		
		private string _variables_ProvidedJetPlateTop;
		
		public string Variables_ProvidedJetPlateTop
		{
			get
			{
				return _variables_ProvidedJetPlateTop;
			} 
			set
			{
				_variables_ProvidedJetPlateTop = value;	
			}
		}
		
		private List<string> _variables_OtherJetPlateChoicesTop = new List<string>();
		
		public void NewVariables_OtherJetPlateChoicesTop(string value)
		{
			_variables_OtherJetPlateChoicesTop.Add(value);
		}
		
		public void DeleteVariables_OtherJetPlateChoicesTop(string variables_OtherJetPlateChoicesTop)
		{
			_variables_OtherJetPlateChoicesTop.Remove(variables_OtherJetPlateChoicesTop);
		}
		public IEnumerable<string> Variables_OtherJetPlateChoicesTop { get { return _variables_OtherJetPlateChoicesTop; } }
		
		private string _variables_ProvidedJetPlateBottom;
		
		public string Variables_ProvidedJetPlateBottom
		{
			get
			{
				return _variables_ProvidedJetPlateBottom;
			} 
			set
			{
				_variables_ProvidedJetPlateBottom = value;	
			}
		}
		
		private List<string> _variables_OtherJetPlateChoicesBottom = new List<string>();
		
		public void NewVariables_OtherJetPlateChoicesBottom(string value)
		{
			_variables_OtherJetPlateChoicesBottom.Add(value);
		}
		
		public void DeleteVariables_OtherJetPlateChoicesBottom(string variables_OtherJetPlateChoicesBottom)
		{
			_variables_OtherJetPlateChoicesBottom.Remove(variables_OtherJetPlateChoicesBottom);
		}
		public IEnumerable<string> Variables_OtherJetPlateChoicesBottom { get { return _variables_OtherJetPlateChoicesBottom; } }
		
		/// <summary>
		/// A list, whereas the other Provided settings in this class are single strings.
		/// </summary>
		private List<string> _variables_ProvidedCookAccessories = new List<string>();
		
		public void NewVariables_ProvidedCookAccessories(string value)
		{
			_variables_ProvidedCookAccessories.Add(value);
		}
		
		public void DeleteVariables_ProvidedCookAccessorie(string variables_ProvidedCookAccessorie)
		{
			_variables_ProvidedCookAccessories.Remove(variables_ProvidedCookAccessorie);
		}
		public IEnumerable<string> Variables_ProvidedCookAccessories { get { return _variables_ProvidedCookAccessories; } }

		private List<string> _variables_OtherCookAccessoryChoices = new List<string>();
		
		public void NewVariables_OtherCookAccessoryChoices(string value)
		{
			_variables_OtherCookAccessoryChoices.Add(value);
		}
		
		public void DeleteVariables_OtherProvidedCookAccessoryChoice(string variables_OtherCookAccessoryChoice)
		{
			_variables_OtherCookAccessoryChoices.Remove(variables_OtherCookAccessoryChoice);
		}
		public IEnumerable<string> Variables_OtherProvidedCookAccessoryChoices { get { return _variables_OtherCookAccessoryChoices; } }
		
		private string _variables_StartingState;
		
		public string Variables_StartingState
		{
			get
			{
				return _variables_StartingState;
			} 
			set
			{
				_variables_StartingState = value;	
			}
		}
		
		
				
		private OvenModel _ovenModel;
		private string _revisionID;
		
		private string _label;
		
		/// <summary>
		/// Stores only the owning model and the ID; every table begins empty, so element-0 getters
		/// and index lookups throw until the tables are populated.
		/// </summary>
		public OvenRevision(OvenModel ovenModel, string revisionID)
		{
			_ovenModel = ovenModel;
			_revisionID = revisionID;
		}
		
		public OvenModel OvenModel {
			get {
				return _ovenModel;
			}
		}
		
		public string RevisionID {
			get {
				return _revisionID;
			}
		}
		
		public string Label {
			get {
				return _label;
			}
			set {
				_label = value;
			}
		}

		/// <summary>
		/// Takes a 1-based index, so index 1 returns element 0; index 0 or a value above the table
		/// size throws ArgumentOutOfRangeException.
		/// </summary>
		public TemperatureTableEntry GetDefaultMenuTemperatureFromIndex (int index)
		{
			return OvenSet_TemperatureRange[index - 1];
		}

        /// <summary>
        /// Returns the stored TableIndex of the first entry whose Fahrenheit equals t exactly, or 0
        /// when none does. The result round-trips through GetDefaultMenuTemperatureFromIndex only
        /// when each TableIndex equals its list position plus one.
        /// </summary>
        public int GetDefaultMenuIndexFromTemperature(int t)
        {
            foreach (TemperatureTableEntry tte in OvenSet_TemperatureRange)
            {
                if (tte.Fahrenheit == t) return tte.TableIndex;
            }
            return 0;
        }

		/// <summary>
		/// Also 1-based, but indexes the idle IR table instead of the cook table.
		/// </summary>
		public TemperatureTableEntry GetDefaultMenuIdleIRTemperatureFromIndex (int index)
		{
			return _idleIRTemp_IdleIRRange[index - 1];
		}

		/// <summary>
		/// Appends the caller's entry and returns the same object; the order of calls sets the
		/// order that index lookups and Lowest/Highest rely on.
		/// </summary>
		public TemperatureTableEntry NewOvenSet_TemperatureRange (TemperatureTableEntry temp)
		{
			_ovenSet_TemperatureRange.Add (temp);
			return temp;
		}

		public TemperatureTableEntry NewIdleIRTemp_IdleIRRange (TemperatureTableEntry temp)
		{
			_idleIRTemp_IdleIRRange.Add (temp);
			return temp;
		}

		/// <summary>
		/// Appends to a cook-time list that has no public accessor in this class.
		/// </summary>
		public TimeSpan NewRecipeSettings_CookTimeRange (TimeSpan time)
		{
			_recipeSettings_CookTimeRange.Add (time);
			return time;
		}

		public TimeSpan NewRecipeSettings_BeltSpeedRangeR (TimeSpan time)
		{
			_recipeSettings_BeltSpeedRangeR.Add (time);
			return time;
		}

		public TimeSpan NewRecipeSettings_BeltSpeedRangeF (TimeSpan time)
		{
			_recipeSettings_BeltSpeedRangeF.Add (time);
			return time;
		}

		/// <summary>
		/// Overload of the parameterless NewRecipeSettings_IRRange that appends a caller-built
		/// entry rather than creating a blank one.
		/// </summary>
		public TemperatureTableEntry NewRecipeSettings_IRRange (TemperatureTableEntry temp)
		{
			_recipeSettings_IRRange.Add (temp);
			return temp;
		}

		public TemperatureTableEntry NewGasConveyorProfileTempRange (TemperatureTableEntry temp)
		{
			_ovenSet_GasConveyorProfileTempRange.Add (temp);
			return temp;
			}

		public TemperatureTableEntry NewCountertopConveyorProfileTempRange (TemperatureTableEntry temp)
		{
			_ovenSet_CountertopProfileTempRange.Add (temp);
			return temp;
		}
		
		public TemperatureTableEntry NewTemperatureOffsetRange(TemperatureTableEntry temp)
        {
			_temperatureOffset_Range.Add(temp);
			return temp;
        }

		/// <summary>
		/// Searches the cook temperature table; returns null when that table is empty.
		/// </summary>
		public TemperatureTableEntry NearestCookTemperatureEntry (Temperature temperature)
		{
			return NearestTemperatureEntry(_ovenSet_TemperatureRange, temperature);
		}

		/// <summary>
		/// Returns element 0, so it throws on an empty table and is the lowest value only if
		/// entries were appended in ascending order.
		/// </summary>
		public TemperatureTableEntry LowestCookTemperatureEntry ()
		{
			return _ovenSet_TemperatureRange [0];
		}

		/// <summary>
		/// Walks to the final entry, returning null for an empty table, whereas
		/// LowestCookTemperatureEntry throws in that case.
		/// </summary>
		public TemperatureTableEntry HighestCookTemperatureEntry ()
		{
			TemperatureTableEntry result = null;
			foreach (TemperatureTableEntry tte in _ovenSet_TemperatureRange)
				result = tte;
			return result;
		}

		public TemperatureTableEntry LowestIdleIRTemperatureEntry ()
		{
			// Same first-entry rule as LowestCookTemperatureEntry, applied to the idle IR table.
			return _idleIRTemp_IdleIRRange [0];
		}

		public TemperatureTableEntry HighestIdleIRTemperatureEntry ()
		{
			TemperatureTableEntry result = null;
			foreach (TemperatureTableEntry tte in _idleIRTemp_IdleIRRange)
				result = tte;
			return result;
		}

		/// <summary>
		/// Searches the idle IR table, not the recipe IR range.
		/// </summary>
		public TemperatureTableEntry NearestIRCookTemperatureEntry (Temperature temperature)
		{
			return NearestTemperatureEntry(_idleIRTemp_IdleIRRange, temperature);
		}
		
		public TemperatureTableEntry NearestTemperatureOffsetTemperatureEntry(Temperature temperature)
        {
			return NearestTemperatureEntry(_temperatureOffset_Range, temperature);
        }

		public TemperatureTableEntry NearestGasProfileTemperatureEntry (Temperature temperature)
		{
			return NearestTemperatureEntry(_ovenSet_GasConveyorProfileTempRange, temperature);
		}

		public TemperatureTableEntry NearestCounterTopProfileTemperatureEntry (Temperature temperature)
		{
			return NearestTemperatureEntry(_ovenSet_CountertopProfileTempRange, temperature);
		}

		/// <summary>
		/// Picks the entry with the smallest absolute Fahrenheit difference from
		/// target.DegreesFahrenheit. Ties keep the earlier entry because the comparison is strict:
		/// for entries 300, 350 and 400 with a target of 325, both 300 and 350 differ by 25, and
		/// 300 is returned. An empty list gives null.
		/// </summary>
		private TemperatureTableEntry NearestTemperatureEntry (IList<TemperatureTableEntry>temperatures, Temperature target)
		{
			TemperatureTableEntry result = null;
			// The starting value of 0 is never compared against, because the null check forces the
			// first entry to be taken.
			int resultDiff = 0;
			foreach (TemperatureTableEntry temperature in temperatures) {
				int curDiff = Math.Abs (temperature.Fahrenheit - target.DegreesFahrenheit);
				if (result == null || curDiff < resultDiff) {
					result = temperature;
					resultDiff = curDiff;
				}
			}
			return result;
		}

		/// <summary>
		/// rtNone is the only member that GetRevisionType never returns.
		/// </summary>
		public enum RevisionType
		{
			rti5,
			rti5Multi,
			rti3,
			rti3_PBLX,
			rtNGO,
			rtECO_ST_SBK,
			rtSOTA,
			rtECO,
			rtEncore,
			rtBullet,
			rtBullet200F,
            rtPlexor,
			rtSotaItemsOnly,
			rtG2,
			rtDNK,
            rtG5,
			rtNGC_GMUSA,
			rtNGC_GMUSA_X2,
			rtNGC_TORNADO_TOUCH,
			rtNGC_GMINT_SP,
			rtNGC_GMINT_MP,
			rtNGC_SWYUSA,
			rtNGC_SWYINT_SP,
			rtNGC_SWYINT_MP,
			rtNGC_SBK,
			rtNGC_LEGACY,
			rtNGC_DualTemp,
			rtC3_64,
			rtC3_128,
			rtHHB,
			rtHHB_DualTemp,
			rtHHC2020,
			rtHHC3240,
            rtHHD,
            rtHHD_PAN,
            rtHHS_PAN,
            rtHHS,
			rtNone
		}

		/// <summary>
		/// Matches IDs exactly and case-sensitively; for example "I5" maps to rti5 but "i5" does
		/// not. Any unknown ID, including null, falls to rtHHB rather than rtNone.
		/// </summary>
		public static RevisionType
		GetRevisionType (string ovenRevisionID)
		{
			switch (ovenRevisionID) {
				case "I5":
					return OvenRevision.RevisionType.rti5;
				
				case "i5Multi":
					return OvenRevision.RevisionType.rti5Multi;
				
				case "I3":
					return OvenRevision.RevisionType.rti3;
				
				case "I3_PBLX":
					return OvenRevision.RevisionType.rti3_PBLX;
				
				case "NGO":
					return OvenRevision.RevisionType.rtNGO;
				
				case "ECO_ST_SBK":
					return OvenRevision.RevisionType.rtECO_ST_SBK;
				
				case "ECO":
					return OvenRevision.RevisionType.rtECO;
				
				case "DNK":
					return OvenRevision.RevisionType.rtDNK;
				
				case "SOTA":
					return OvenRevision.RevisionType.rtSOTA;
				
				case "ENCORE":
					return OvenRevision.RevisionType.rtEncore;
				
				case "BULLET":
					return OvenRevision.RevisionType.rtBullet;
				
				case "PLEXOR":
					return OvenRevision.RevisionType.rtPlexor;
				
				case "BULLET200F":
					return OvenRevision.RevisionType.rtBullet200F;
				
				case "SOTAITEMSONLY":
					return OvenRevision.RevisionType.rtSotaItemsOnly;
				
				case "G2":
					return OvenRevision.RevisionType.rtG2;
				
				case "G5":
					return OvenRevision.RevisionType.rtG5;
				
				case "HHD":
					return OvenRevision.RevisionType.rtHHD;
				
				case "HHD_PAN":
					return OvenRevision.RevisionType.rtHHD_PAN;
				
				case "HHS_PAN":
					return OvenRevision.RevisionType.rtHHS_PAN;
				
				case "HHS":
					return OvenRevision.RevisionType.rtHHS;

				case "GMUSA":
					return OvenRevision.RevisionType.rtNGC_GMUSA;
				
				case "GMUSA_X2":
					return OvenRevision.RevisionType.rtNGC_GMUSA_X2;
				
				case "TORNADO_TOUCH":
					return OvenRevision.RevisionType.rtNGC_TORNADO_TOUCH;
				
				case "GMINT_SP":
					return OvenRevision.RevisionType.rtNGC_GMINT_SP;
				
				case "GMINT_MP":
					return OvenRevision.RevisionType.rtNGC_GMINT_MP;
				
				case "SWYUSA":
					return OvenRevision.RevisionType.rtNGC_SWYUSA;
				
				case "SWYINT_SP":
					return OvenRevision.RevisionType.rtNGC_SWYINT_SP;
				
				case "SWYINT_MP":
					return OvenRevision.RevisionType.rtNGC_SWYINT_MP;
				
				case "SBK":
					return OvenRevision.RevisionType.rtNGC_SBK;
				
				case "LEGACY":
					return OvenRevision.RevisionType.rtNGC_LEGACY;
				
				case "C3-64":
					return OvenRevision.RevisionType.rtC3_64;
				
				case "C3-128":
					return OvenRevision.RevisionType.rtC3_128;
				
				case "HHB":
					return OvenRevision.RevisionType.rtHHB;
				
				case "DUALHHB":
					return OvenRevision.RevisionType.rtHHB_DualTemp;
				
				case "HHC2020":
					return OvenRevision.RevisionType.rtHHC2020;
				
				case "HHC3240":
					return OvenRevision.RevisionType.rtHHC3240;
				
				case "DUALNGC":
					return OvenRevision.RevisionType.rtNGC_DualTemp;
				
				default:
					return OvenRevision.RevisionType.rtHHB;
			}
		}

		/// <summary>
		/// Some descriptions differ from the IDs GetRevisionType accepts; for example "GM USA"
		/// differs from "GMUSA", so passing a description back through GetRevisionType yields
		/// rtHHB. rtG2 and rtNone have no case here and return the default "HHB".
		/// </summary>
		public static string GetRevisionTypeDescription (RevisionType revisionType)
		{
			switch (revisionType) {
				case RevisionType.rti5:
					return "I5";

				case RevisionType.rti5Multi:
					return "i5 Multi";

				case RevisionType.rti3:
					return "I3";

				case RevisionType.rti3_PBLX:
					return "I3_PBLX";

                case RevisionType.rtNGO:
                    return "NGO";

				case RevisionType.rtECO_ST_SBK:
					return "ECO_ST_SBK";

				case RevisionType.rtECO:
					return "ECO";

				case RevisionType.rtDNK:
					return "DNK";

				case RevisionType.rtSOTA:
					return "SOTA";

				case RevisionType.rtSotaItemsOnly:
					return "SOTAITEMSONLY";

				case RevisionType.rtEncore:
					return "ENCORE";

				case RevisionType.rtBullet:
					return "BULLET";

				case RevisionType.rtBullet200F:
					return "BULLET200F";

                case RevisionType.rtPlexor:
                    return "PLEXOR";

                case RevisionType.rtG5:
                    return "G5";

                case RevisionType.rtHHD:
                    return "HHD";

                case RevisionType.rtHHD_PAN:
                    return "HHD_PAN";
                
                case RevisionType.rtHHS_PAN:
                    return "HHS_PAN";
                
                case RevisionType.rtHHS:
                    return "HHS";
            
				case RevisionType.rtNGC_GMUSA:
					return "GM USA";

				case RevisionType.rtNGC_GMUSA_X2:
					return "GM USA X2";

				case RevisionType.rtNGC_TORNADO_TOUCH:
					return "TORNADO TOUCH";

				case RevisionType.rtNGC_GMINT_SP:
					return "GM INT SP";

				case RevisionType.rtNGC_GMINT_MP:
					return "GM INT MP";

				case RevisionType.rtNGC_SWYUSA:
					return "SWY USA";

				case RevisionType.rtNGC_SWYINT_SP:
					return "SWY INT SP";

				case RevisionType.rtNGC_SWYINT_MP:
					return "SWY INT MP";

				case RevisionType.rtNGC_SBK:
					return "SBK";

				case RevisionType.rtNGC_LEGACY:
					return "LEGACY";

				case RevisionType.rtC3_64:
					return "C3-64";

				case RevisionType.rtC3_128:
					return "C3-128";

				case RevisionType.rtHHB:
					return "HHB";

				case RevisionType.rtHHB_DualTemp:
					return "DUAL HHB";

				case RevisionType.rtHHC2020:
					return "HHC 2020";

				case RevisionType.rtHHC3240:
					return "HHC 3240";

				case RevisionType.rtNGC_DualTemp:
					return "DUAL NGC";

                default:
                    return "HHB";
			}
		}

		/// <summary>
		/// Returns true for exactly the eleven stacked case labels below, which share one body, and
		/// false for every other type.
		/// </summary>
		public static bool IsDefaultConfiguration(RevisionType type)
		{
			bool result = false;
			switch (type) {
			    case RevisionType.rti5:
			        case RevisionType.rti5Multi:
					case RevisionType.rti3:
						case RevisionType.rtSOTA:
								case RevisionType.rtEncore:
								case RevisionType.rtBullet:
                                    case RevisionType.rtNGC_GMUSA:
                                        case RevisionType.rtHHB:
                                            case RevisionType.rtHHC2020:
                                                case RevisionType.rtHHD:
                                                    case RevisionType.rtHHS:
										result = true;
				break;
			default:
				result = false;
				break;
			}
			
		   return result;
		}

	}
}
