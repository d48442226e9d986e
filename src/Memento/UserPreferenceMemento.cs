/*
 * Holds the user's saved preferences as public get/set properties with a public parameterless
 * constructor, the shape XmlSerializer needs to write and read them. Booleans default to false and
 * strings to null until set.
 */
namespace ChefCommPlus.Memento
{
	/// <summary>
	/// The user's preferences as XmlSerializer saves them.
	/// </summary>
	public class UserPreferenceMemento
	{
		public string SelectedOvenConfigurationID { get; set; }
		public bool Celsius { get; set; }
		public bool AutoSave { get; set; }
		public bool AutoUpdate { get; set; }
		public string LastOpenLocalCookBook { get; set; }
		public bool HideSplashScreen { get; set; }
		public string LastOpenDirectory { get; set; }
		public string LastImportDirectory { get; set; }
		public string LastExportDirectory { get; set; }
		public bool Unicode { get; set; }
		public bool CJKIconSize { get; set; }
	}
}
