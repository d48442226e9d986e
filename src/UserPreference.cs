/*
 * Holds the user's settings, each behind an UpdateControls Independent sentinel so that reads and
 * writes are tracked for dependent views. The Celsius flag drives every temperature helper: each
 * one picks the Celsius or Fahrenheit side of a TemperatureTableEntry or Temperature, formats or
 * strips the unit suffix, or finds a table entry by value. WriteMemento and ReadMemento copy all
 * settings to and from a UserPreferenceMemento, storing the selected oven configuration by its ID
 * and looking it up again through OvenConfigurationProvider on read.
 */
using UpdateControls.Collections;
using System.Xml.Serialization;
using UpdateControls;
using Mallardsoft.XMLUtils;
using System.Collections.Generic;
using UpdateControls.Fields;
using ChefCommPlus.Memento;
using ChefCommPlus.Measures;

namespace ChefCommPlus.BusinessObjects
{
  public class UserPreference
  {
    /// <summary>
    /// Defaults apply until ReadMemento replaces them; Celsius starts true, so a fresh instance
    /// shows temperatures in Celsius.
    /// </summary>
    private bool _celsius = true;
    private bool _autoSave = false;
    private bool _autoUpdate = false;
    private string _lastOpenCookbook = "";
    private bool _hideSplashScreen = false;
    private string _lastOpenDirectory = "";
    private string _lastImportDirectory = "";
    private string _lastExportDirectory = "";
    private bool _unicode = false;
    private bool _useCJKIconSize = false;
    private OvenConfiguration _selectedOvenConfiguration;
    /// <summary>
    /// Each Independent pairs with one field; the getter calls OnGet so UpdateControls records the
    /// read as a dependency, and the setter calls OnSet before assigning so dependents learn the
    /// value changed.
    /// </summary>
    private Independent _dynSelectedOvenConfiguration = new Independent();

    public OvenConfiguration SelectedOvenConfiguration {
      get {
        _dynSelectedOvenConfiguration.OnGet();
        return _selectedOvenConfiguration;
      }
      set {
        _dynSelectedOvenConfiguration.OnSet();
        _selectedOvenConfiguration = value;
      }
    }

    private Independent _dynCelsius = new Independent();

    public bool Celsius {
      get {
        _dynCelsius.OnGet();
        return _celsius;
      }
      set {
        _dynCelsius.OnSet();
        _celsius = value;
      }
    }

    private Independent _dynAutoSave = new Independent();
    public bool AutoSave {
      get {
        _dynAutoSave.OnGet();
        return _autoSave;
      }
      set {
        _dynAutoSave.OnSet();
        _autoSave = value;
      }
    }

    private Independent _dynAutoUpdate = new Independent();
    public bool AutoUpdate {
      get {
        _dynAutoUpdate.OnGet();
        return _autoUpdate;
      }
      set {
        _dynAutoUpdate.OnSet();
        _autoUpdate = value;
      }
    }

    private Independent _dynLastOpenCookbook = new Independent();
    public string LastOpenCookbook {
      get {
        _dynLastOpenCookbook.OnGet();
        return _lastOpenCookbook;
      }
      set {
        _dynLastOpenCookbook.OnSet();
        _lastOpenCookbook = value;
      }
    }

    private Independent _dynHideSplashScreen = new Independent();
    public bool HideSplashScreen {
      get {
        _dynHideSplashScreen.OnGet();
        return _hideSplashScreen;
      }
      set {
        _dynHideSplashScreen.OnSet();
        _hideSplashScreen = value;
      }
    }

    private Independent _dynLastOpenDirectory = new Independent();
    public string LastOpenDirectory {
      get {
        _dynLastOpenDirectory.OnGet();
        return _lastOpenDirectory;
      }
      set {
        _dynLastOpenDirectory.OnSet();
        _lastOpenDirectory = value;
      }
    }

    private Independent _dynLastImportDirectory = new Independent();
    public string LastImportDirectory {
      get {
        _dynLastImportDirectory.OnGet();
        return _lastImportDirectory;
      }
      set {
        _dynLastImportDirectory.OnSet();
        _lastImportDirectory = value;
      }
    }

    private Independent _dynLastExportDirectory = new Independent();
    public string LastExportDirectory {
      get {
        _dynLastExportDirectory.OnGet();
        return _lastExportDirectory;
      }
      set {
        _dynLastExportDirectory.OnSet();
        _lastExportDirectory = value;
      }
    }

    private Independent _dynUnicode = new Independent();
    public bool Unicode {
      get {
        _dynUnicode.OnGet();
        return _unicode;
      }
      set {
        _dynUnicode.OnSet();
        _unicode = value;
      }
    }

    private Independent _dynCJKIconSize = new Independent();
    public bool UseCJKIconSize {
      get {
        _dynCJKIconSize.OnGet();
        return _useCJKIconSize;
      }
      set {
        _dynCJKIconSize.OnSet();
        _useCJKIconSize = value;
      }
    }


    /// <summary>
    /// Returns just the number for the active unit, such as "180", with no degree sign or unit
    /// name.
    /// </summary>
    public string ReturnTemperatureOnly(TemperatureTableEntry temperature)
    
    {
        if (Celsius)
            return temperature.Celsius.ToString();
        else
            return temperature.Fahrenheit.ToString();

    }

    /// <summary>
    /// Same choice as above, using the Temperature's own DegreesCelsius or DegreesFahrenheit.
    /// </summary>
    public string ReturnTemperatureOnly(Temperature temperature)

    {
        if (Celsius)
            return temperature.DegreesCelsius.ToString();
        else
            return temperature.DegreesFahrenheit.ToString();

    }


    public string ReturnTemperatureUnitsOnly()

    {
        // Gives the bare unit name, matching the words FormatTemperature appends.
        if (Celsius)
            return "Celsius";
        else
            return "Fahrenheit";
    }

    /// <summary>
    /// Produces text such as "180° Celsius" or "356° Fahrenheit"; ReformatToString relies on these
    /// exact suffixes.
    /// </summary>
    public string FormatTemperature(TemperatureTableEntry temperature) {
      if (Celsius)
        return string.Format("{0}° Celsius",temperature.Celsius);
      else
        return string.Format("{0}° Fahrenheit", temperature.Fahrenheit);
    }

    public string FormatTemperature(Temperature temperature) {
      if (Celsius)
        return string.Format("{0}° Celsius", temperature.DegreesCelsius);
      else
        return string.Format("{0}° Fahrenheit", temperature.DegreesFahrenheit);
    }

    /// <summary>
    /// Builds a Temperature from only the column that matches the current unit, ignoring the other
    /// column.
    /// </summary>
    public Temperature TranslateTemperature(TemperatureTableEntry temperatureEntry)
    {
        if (Celsius)
            return Temperature.InCelsius(temperatureEntry.Celsius);
        else
            return Temperature.InFahrenheit(temperatureEntry.Fahrenheit);
        

    }

    /// <summary>
    /// Controller calls this function with a temperature string, 
    /// and this strips the degree C or F extension, passing a formatted
    /// string back to the repository for storage
    /// </summary>
    /// <param name="temp"></param>
    /// <returns></returns>
    public string ReformatToString(string temp)
    {
        // The counts match the FormatTemperature suffixes: "° Celsius" is 9 characters and "°
        // Fahrenheit" is 12, so "180° Celsius" becomes "180". The flag must not change between
        // formatting and stripping, or the wrong count is cut, and a string shorter than the
        // suffix makes Remove throw.
        if (Celsius)
        {
            return temp.Remove(temp.Length - 9, 9);
        }
        else
        {
        return temp.Remove(temp.Length - 12, 12);
        }
    
    }

    //called by the controller to translate an int temperature into a
    //TemperatureTableEntry for the name population
    //if one is not found, returns an empty table entry
    public TemperatureTableEntry RepopulateTemperature(int temp, IList<TemperatureTableEntry> temperatures)
    {
        // i counts positions from 1, so a match in the third entry returns an entry whose first
        // argument is 3; only the first match counts.
        int i = 1;

        if (Celsius)
        {
            foreach (TemperatureTableEntry entry in temperatures)

            {
                if (entry.Celsius == temp)

                    return new TemperatureTableEntry(i, entry.Celsius, entry.Fahrenheit);

                else
                    i++;
            }
            // No entry had the value in the Celsius column, which is also the result for an empty
            // list.
            return new TemperatureTableEntry();
        }
            else
        {
            // Same scan as the Celsius branch, comparing the Fahrenheit column instead.
            foreach (TemperatureTableEntry entry in temperatures)

            {
                if (entry.Fahrenheit == temp)

                    return new TemperatureTableEntry(i, entry.Celsius, entry.Fahrenheit);
                else
                    i++;
            }
            return new TemperatureTableEntry();
        }
        
        }

        public void WriteMemento(UserPreferenceMemento userPreferenceMemento)
    {
        // A null selection is saved as an empty ID, and ReadMemento hands that ID back to the
        // provider lookup.
        userPreferenceMemento.SelectedOvenConfigurationID = SelectedOvenConfiguration == null ? string.Empty : SelectedOvenConfiguration.OvenConfigurationID;
        userPreferenceMemento.Celsius = Celsius;
        userPreferenceMemento.AutoSave = AutoSave;
        userPreferenceMemento.AutoUpdate = AutoUpdate;
        userPreferenceMemento.LastOpenLocalCookBook = LastOpenCookbook;
        userPreferenceMemento.HideSplashScreen = HideSplashScreen;
        userPreferenceMemento.LastOpenDirectory = LastOpenDirectory;
        userPreferenceMemento.LastImportDirectory = LastImportDirectory;
        userPreferenceMemento.LastExportDirectory = LastExportDirectory;
        userPreferenceMemento.Unicode = Unicode;
        userPreferenceMemento.CJKIconSize = UseCJKIconSize;
    }

    public void ReadMemento(UserPreferenceMemento userPreferenceMemento)
    {
        // Each assignment goes through the property setter, so every Independent fires OnSet and
        // dependent views refresh.
        SelectedOvenConfiguration = OvenConfigurationProvider.Instance.GetOvenConfiguration(userPreferenceMemento.SelectedOvenConfigurationID);
        Celsius = userPreferenceMemento.Celsius;
        AutoSave = userPreferenceMemento.AutoSave;
        AutoUpdate = userPreferenceMemento.AutoUpdate;
        LastOpenCookbook = userPreferenceMemento.LastOpenLocalCookBook;
        HideSplashScreen = userPreferenceMemento.HideSplashScreen;
        LastOpenDirectory = userPreferenceMemento.LastOpenDirectory;
        LastImportDirectory = userPreferenceMemento.LastImportDirectory;
        LastExportDirectory = userPreferenceMemento.LastExportDirectory;
        Unicode = userPreferenceMemento.Unicode;
        UseCJKIconSize = userPreferenceMemento.CJKIconSize;
    }
    /// <summary>
    /// Returns the raw setpoint in the current unit, reading only one column of the entry.
    /// </summary>
    public int ReturnIRSetupPoint(TemperatureTableEntry temperature)
    {
        if (Celsius)
        {
            return temperature.Celsius;
        }
        else
        {
            return temperature.Fahrenheit;
        }

    }

    public TemperatureTableEntry ReturnTemperatureFromIRSetPoint(int temp)

    {
        // The other unit and the first argument stay 0, so with Celsius on, 200 yields an entry of
        // (0, 200, 0) with no Fahrenheit value.
        if (Celsius)
            return new TemperatureTableEntry(0, temp, 0);
        else
            return new TemperatureTableEntry(0, 0, temp);
    }

  }
}
