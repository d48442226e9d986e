/*
 * Holds one recipe of a menu and moves it to and from a RecipeMemento, snapping stored Fahrenheit
 * values to the nearest entry of the oven revision's temperature tables on the way in. Most
 * properties read and write through their own UpdateControls Independent so dependents see reads
 * and changes, and most setters also mark the shared SavedObject dirty. Cook events live in four
 * lists that NewRecipeEvent fills with the same event object, and each event carries separate
 * main, primary, secondary and tertiary percent time, power and instruction fields. ReadMemento
 * and WriteMemento use the three stage lists only for Plexor and the HHD/HHS models, pan variants
 * included. SetDefaults builds a starting recipe per oven model, ValidateEvents and EmptyRecipe
 * judge it, and IsEqual compares two recipes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using ChefCommPlus.Measures;
using ChefCommPlus.Memento;
using UpdateControls;

namespace ChefCommPlus.BusinessObjects
{
	/// <summary>
	/// Construction only stores the SavedObject, so a fresh recipe has the field initialisers below
	/// (quantity 1, cavity All, no events, zero times) until SetDefaults or one of the ReadMemento
	/// methods fills it.
	/// </summary>
	public class MenuRecipe
	{
		/// <summary>
		/// Shelf bit flags, one bit per shelf from 1 to 5; MaxShelvesValue adds them into the mask
		/// with all five bits set, 0x1F or 31.
		/// </summary>
		private const int _shelf1 = 0x1;
		private const int _shelf2 = 0x2;
		private const int _shelf3 = 0x4;
		private const int _shelf4 = 0x8;
		private const int _shelf5 = 0x10;

		/// <summary>
		/// Owner passed to the constructor; setters call SetDirty on it, every event built by
		/// NewRecipeEvent receives it too, and the icon setters and owner treat it as a Menu.
		/// </summary>
		private SavedObject _savedObject;
		/// <summary>
		/// Copied from the memento by both readers; WriteMemento writes the passed configuration's
		/// ID instead of this field.
		/// </summary>
		private string _ovenConfigurationID;
		private TemperatureTableEntry _irCookTemp;
		private TemperatureTableEntry _profileTemp;
		private TimeSpan _beltSpeedR;
		private TimeSpan _beltSpeedF;
		private TimeSpan _fanTimeR;
		private TimeSpan _checkFoodTime;
		private TemperatureTableEntry _CookTemp;
		private TemperatureTableEntry _TempOffset;
		private string _FilePath;
		private string _primary;
		private string _secondary;
		private string _terciary;
		private TemperatureTableEntry _PrimaryCookTemp;
		private TemperatureTableEntry _SecondaryCookTemp;
		private TemperatureTableEntry _TerciaryCookTemp;
		private TimeSpan _primaryexpiryTime;
		private TimeSpan _secondaryexpiryTime;
		private TimeSpan _terciaryexpiryTime;
		private bool _mwPulse;
		private string _id = string.Empty;
		/// <summary>
		/// The getter returns this list itself, so edits made through it in place skip the
		/// Independent notification and SetDirty that assigning a new list triggers.
		/// </summary>
		private List<string> _displayName = new List<string>();
		private string _notes = string.Empty;
		private int _quantity = 1;
		private string _vessel = string.Empty;
		private TimeSpan _cookTime;
		private bool _oscRackOn = false;
		/// <summary>
		/// Main event list; with the three stage lists below it holds the same event objects
		/// appended by NewRecipeEvent, but only this list is reordered by MoveRecipeEvent.
		/// </summary>
		private List<MenuRecipeEvent> _recipeEvents = new List<MenuRecipeEvent>();
		private List<MenuRecipeEvent> _recipeEventsPrimary = new List<MenuRecipeEvent>();
		private List<MenuRecipeEvent> _recipeEventsSecondary = new List<MenuRecipeEvent>();
		private List<MenuRecipeEvent> _recipeEventsTerciary = new List<MenuRecipeEvent>();
		private IList<TemperatureTableEntry> _gasConveyorProfileTemp = new List<TemperatureTableEntry>();
		private IList<TemperatureTableEntry> _countertopProfileTemp = new List<TemperatureTableEntry>();
		private bool _enhancedCookTime = false;
		/// <summary>
		/// Shelf mask built from the bits above; SetDefaults picks it from
		/// OvenRecipeWithShelvesSelected by shelf number.
		/// </summary>
		private int _shelvesSelection = 0;
		private int _shelfNumber = 0;
		/// <summary>
		/// Changes only inside WriteMemento, which may raise it for an icon file or an instruction
		/// and copies it to the memento's Feature; FeatureMask exposes it.
		/// </summary>
		private int _featureMask = 0;
		private Bitmap _icon = null;
		/// <summary>
		/// After the IconFile setter runs, a name under a bare icons or images folder is held here
		/// as the full path beside the menu file.
		/// </summary>
		private string _iconFile = "";
		private TimeSpan _primarycookTime;
		private TimeSpan _secondarycookTime;
		private TimeSpan _terciarycookTime;
		private Bitmap _legacyIcon = null;
		private string _legacyIconFile = "";
		private string _cavity = "All";

		/// <summary>
		/// One Independent per property: OnGet in a getter records the read for any dependent being
		/// computed, and OnSet in a setter or list change marks those dependents out of date.
		/// </summary>
		private Independent _dynId = new Independent();
		private Independent _dynName = new Independent();
		private Independent _dynDisplayName = new Independent();
		private Independent _dynNotes = new Independent();
		private Independent _dynQuantity = new Independent();
		private Independent _dynVessel = new Independent();
		private Independent _dynCookTime = new Independent();
		private Independent _dynOscRackOn = new Independent();
		private Independent _dynIrCookTemp = new Independent();
		private Independent _dynConveyorType = new Independent();
		private Independent _dynProfileTemp = new Independent();
		private Independent _dynGasConveyorProfileTemp = new Independent();
		private Independent _dynCountertopConveyorProfileTemp = new Independent();
		private Independent _dynBeltSpeedR = new Independent();
		private Independent _dynBeltSpeedF = new Independent();
		private Independent _dynRecipeEvents = new Independent();
		private Independent _dynFanTimeR = new Independent();
		private Independent _dynEnhancedCookTime = new Independent();
		private Independent _dynShelvesSelection = new Independent();
		private Independent _dynShelfNumber = new Independent();
		private Independent _dynCheckFoodTime = new Independent();
		private Independent _dynIcon = new Independent();
		private Independent _dynIconFile = new Independent();
		private Independent _dynCookTemp = new Independent();
		private Independent _dynTempOffset = new Independent();
		private Independent _dynFilePath = new Independent();
		private Independent _dynPrimary = new Independent();
		private Independent _dynSecondary = new Independent();
		private Independent _dynTerciary = new Independent();
		private Independent _dynPrimaryCookTime = new Independent();
		private Independent _dynSecondaryCookTime = new Independent();
		private Independent _dynTerciaryCookTime = new Independent();
		private Independent _dynPrimaryCookTemp = new Independent();
		private Independent _dynSecondaryCookTemp = new Independent();
		private Independent _dynTerciaryCookTemp = new Independent();
		private Independent _dynRecipeEventsPrimary = new Independent();
		private Independent _dynRecipeEventsSecondary = new Independent();
		private Independent _dynRecipeEventsTerciary = new Independent();
		private Independent _dynmwPulse = new Independent();
		private Independent _dynPrimaryExpiryTime = new Independent();
		private Independent _dynSecondaryExpiryTime = new Independent();
		private Independent _dynTerciaryExpiryTime = new Independent();
		private Independent _dynCavitySelect = new Independent();
		private Independent _dynLegacyIcon = new Independent();
		private Independent _dynLegacyIconFile = new Independent();

		public MenuRecipe(SavedObject savedObject)
		{
			_savedObject = savedObject;
		}

		/// <summary>
		/// Lighter reader that takes the oven model directly: it copies the G5 fields whatever the
		/// model, assigns the memento's IR entry as is rather than the nearest table entry, and
		/// fills only the main event fields, leaving notes, vessel, icons, other temperatures and
		/// stage data as they were.
		/// </summary>
		public void ReadCookBookMemento(RecipeMemento recipeMemento, OvenModel ovenModel)
		{
			// A null name leaves DisplayName unchanged.
			if (recipeMemento.Name != null)
				DisplayName = DisplayNameUtil.ToDisplayName(recipeMemento.Name, ovenModel, -1);
			_ovenConfigurationID = recipeMemento.OvenConfigurationID;
			// The memento holds whole seconds; multiplying by TicksPerSecond (10,000,000) turns
			// for example 45 into a 45-second span.
			CookTime = new TimeSpan(recipeMemento.CookTime * TimeSpan.TicksPerSecond);
			EnhancedCookTime = recipeMemento.EnhancedCookTime;
			// Truncates to whole seconds: 90.7 s becomes 90 s.
			FanTimeR = new TimeSpan(0, 0, (int)recipeMemento.FanTimeR.TotalSeconds);
			ShelvesSelection = recipeMemento.ShelvesSelection;
			ShelfNumber = recipeMemento.ShelfNumber;
			OSCRackOn = recipeMemento.OscRackOn;
			IRCookTemp = recipeMemento.IRCookTemperatureEntry;

			// Clearing first makes the event list mirror the memento; each NewRecipeEvent appends
			// to all four lists, so the stage lists end up holding the same events.
			ClearRecipeEvents();
			foreach (EventMemento eventMemento in recipeMemento.Events)
			{
				MenuRecipeEvent recipeEvent = NewRecipeEvent();
				recipeEvent.PercentTime = eventMemento.PercentTime;
				foreach (CookModeMemento cookMode in eventMemento.CookModes)
				{
					// LookupOvenCookMode maps the memento's type string to the model's cook mode,
					// and GetRecipeCookMode gives this event's entry for that mode, whose power is
					// then set.
					recipeEvent.GetRecipeCookMode(ovenModel.LookupOvenCookMode(cookMode.Type)).PercentPower = cookMode.PercentPower;
				}
				recipeEvent.Instruction = eventMemento.Instruction;
			}
		}

		public void ReadMemento(RecipeMemento recipeMemento, OvenConfiguration ovenConfiguration)
		{
			// Fuller reader: header fields first, then model-specific fields, then main events,
			// then, for the staged models, the primary, secondary and tertiary stages.
			OvenModel ovenModel = ovenConfiguration.OvenRevision.OvenModel;

			if (recipeMemento.Name != null)
				DisplayName = DisplayNameUtil.ToDisplayName(recipeMemento.Name, ovenModel, -1);
			_ovenConfigurationID = recipeMemento.OvenConfigurationID;
			Notes = recipeMemento.RecipeProcess;
			Vessel = recipeMemento.VesselID;
			CookTime = new TimeSpan(recipeMemento.CookTime * TimeSpan.TicksPerSecond);
			OSCRackOn = recipeMemento.OscRackOn;
			Icon = recipeMemento.IconImage;

			// A null entry in the memento clears the temperature instead of keeping the old one.
			if (recipeMemento.CookTemperatureEntry == null)
			{
				CookTemp = null;
			}
			else
			{
				// Snaps the stored Fahrenheit value to the nearest entry of this revision's cook
				// temperature table, so a non-null CookTemp is an entry taken from the current
				// oven's table.
				CookTemp = ovenConfiguration.OvenRevision.NearestCookTemperatureEntry(Temperature.InFahrenheit(recipeMemento.CookTemperatureEntry.Fahrenheit));
			}

			if (recipeMemento.OffsetTemperatureEntry == null)
			{
				TempOffset = null;
			}
			else
			{
				TempOffset = ovenConfiguration.OvenRevision.NearestTemperatureOffsetTemperatureEntry(Temperature.InFahrenheit(recipeMemento.OffsetTemperatureEntry.Fahrenheit));
			}

			FilePath = recipeMemento.FilePathMemento;
			if (recipeMemento.IRCookTemperatureEntry == null)
			{
				IRCookTemp = null;
			}
			else
			{
				IRCookTemp = ovenConfiguration.OvenRevision.NearestIRCookTemperatureEntry(Temperature.InFahrenheit(recipeMemento.IRCookTemperatureEntry.Fahrenheit));
			}
			// Icon was just set from the memento's image, but the IconFile setter below drops that
			// bitmap again whenever the new file name differs from the current one, and then tries
			// to load the file from disk.
			LegacyIconFile = recipeMemento.Icon;
			IconFile = recipeMemento.Image;

			// Which extra fields are read depends on the model; fields for the other models keep
			// their current values.
			OvenModel.ModelType modelType = OvenModel.GetModelType(ovenModel.OvenModelID);
			if (modelType == OvenModel.ModelType.mtHHC)
			{
				OvenRevision.RevisionType revisionType = OvenRevision.GetRevisionType(ovenConfiguration.OvenRevision.RevisionID);
				// Only these two revisions set ProfileTemp, other HHC revisions keep the current
				// value; the memento's profile entry is read here without a null check, so it has
				// to be present.
				if (revisionType == OvenRevision.RevisionType.rtHHC3240)
					ProfileTemp = ovenConfiguration.OvenRevision.NearestGasProfileTemperatureEntry(Temperature.InFahrenheit(recipeMemento.ProfileTemperatureEntry.Fahrenheit));
				else if (revisionType == OvenRevision.RevisionType.rtHHC2020)
					ProfileTemp = ovenConfiguration.OvenRevision.NearestCounterTopProfileTemperatureEntry(Temperature.InFahrenheit(recipeMemento.ProfileTemperatureEntry.Fahrenheit));

				// Belt speeds are truncated to whole seconds, like FanTimeR.
				BeltSpeedF = new TimeSpan(0, 0, (int)recipeMemento.BeltSpeedF.TotalSeconds);
				BeltSpeedR = new TimeSpan(0, 0, (int)recipeMemento.BeltSpeedR.TotalSeconds);
			}
			else if (modelType == OvenModel.ModelType.mtG5)
			{
				FanTimeR = new TimeSpan(0, 0, (int)recipeMemento.FanTimeR.TotalSeconds);
				ShelfNumber = recipeMemento.ShelfNumber;
				ShelvesSelection = recipeMemento.ShelvesSelection;
				EnhancedCookTime = recipeMemento.EnhancedCookTime;
			}
			else if (modelType == OvenModel.ModelType.mtHHD_PAN || modelType == OvenModel.ModelType.mtHHS_PAN)
			{
				// CheckFoodTime is copied as stored, without rounding.
				CheckFoodTime = recipeMemento.CheckFoodTime;
			}

			// Each NewRecipeEvent call adds to all four event lists, so the stage loops below fill
			// the events created here, at the same position.
			ClearRecipeEvents();
			foreach (EventMemento eventMemento in recipeMemento.Events)
			{
				MenuRecipeEvent recipeEvent = NewRecipeEvent();
				recipeEvent.PercentTime = eventMemento.PercentTime;
				foreach (CookModeMemento cookMode in eventMemento.CookModes)
				{
					// On G5 ovens the WAVE mode stores a RangeValue setting rather than a power
					// percentage; every other mode, and WAVE on other models, takes PercentPower.
					if ("WAVE" == cookMode.Type && modelType == OvenModel.ModelType.mtG5)
					{
						recipeEvent.GetRecipeCookMode(ovenModel.LookupOvenCookMode(cookMode.Type)).RangeValue = cookMode.RangeValue;
					}
					else
					{
						recipeEvent.GetRecipeCookMode(ovenModel.LookupOvenCookMode(cookMode.Type)).PercentPower = cookMode.PercentPower;
					}

				}
				recipeEvent.Instruction = eventMemento.Instruction;
			}

			// Only Plexor and the HHD/HHS models, pan variants included, carry the three cook
			// stages; other models skip this block.
			switch (modelType)
			{
				case OvenModel.ModelType.mtPlexor:
				case OvenModel.ModelType.mtHHD:
				case OvenModel.ModelType.mtHHD_PAN:
				case OvenModel.ModelType.mtHHS:
				case OvenModel.ModelType.mtHHS_PAN:
				{
					// No primary temperature in the memento means a single-stage recipe: the
					// primary stage is built from the main cook time, cook temperature and events,
					// with oven type Impingement and cavity All.
					if (recipeMemento.PrimaryCookTemperatureEntry == null)
					{
						MWPulse = recipeMemento.MWPulse;
						PrimaryCookTime = new TimeSpan(recipeMemento.CookTime * TimeSpan.TicksPerSecond);
						PrimaryOvenType = "Impingement";
						PrimaryExpiryTime = new TimeSpan(recipeMemento.PrimaryExpiryTime * TimeSpan.TicksPerSecond);

						if (recipeMemento.CookTemperatureEntry == null)
						{
							PrimaryCookTemp = null;
						}
						else
						{
							PrimaryCookTemp = ovenConfiguration.OvenRevision.NearestCookTemperatureEntry(Temperature.InFahrenheit(recipeMemento.CookTemperatureEntry.Fahrenheit));
						}


						int primaryPosition = 0;
						foreach (EventMemento eventMemento in recipeMemento.Events)
						{
							// EventAt reuses the event created above at the same position, so
							// PercentTimePrimary and the primary power land on the same object as
							// the main values.
							MenuRecipeEvent recipeEvent = EventAt(_recipeEventsPrimary, primaryPosition++);
							recipeEvent.PercentTimePrimary = eventMemento.PercentTime;
							foreach (CookModeMemento cookMode in eventMemento.CookModes)
							{
								if ("WAVE" == cookMode.Type && modelType == OvenModel.ModelType.mtG5)
								{
									recipeEvent.GetRecipeCookMode(ovenModel.LookupOvenCookMode(cookMode.Type)).RangeValue = cookMode.RangeValue;
								}
								else
								{
									recipeEvent.GetRecipeCookMode(ovenModel.LookupOvenCookMode(cookMode.Type)).PercentPowerPrimary = cookMode.PercentPower;
								}

							}
							recipeEvent.InstructionPrimary = eventMemento.Instruction;
						}
						CavitySelection = "All";
					}
					else
					{
						// Dual cook.
						MWPulse = recipeMemento.MWPulse;
						// Dual cook: every primary value comes from the memento's own primary
						// fields and its EventsPrimary list.
						PrimaryCookTime = new TimeSpan(recipeMemento.PrimaryCookTime * TimeSpan.TicksPerSecond);
						PrimaryOvenType = recipeMemento.PrimaryOvenType;
						PrimaryExpiryTime = new TimeSpan(recipeMemento.PrimaryExpiryTime * TimeSpan.TicksPerSecond);


						if (recipeMemento.PrimaryCookTemperatureEntry == null)
						{
							PrimaryCookTemp = null;
						}
						else
						{
							PrimaryCookTemp = ovenConfiguration.OvenRevision.NearestCookTemperatureEntry(Temperature.InFahrenheit(recipeMemento.PrimaryCookTemperatureEntry.Fahrenheit));
						}
						int primaryPosition = 0;
						foreach (EventMemento eventMemento in recipeMemento.EventsPrimary)
						{
							MenuRecipeEvent recipeEvent = EventAt(_recipeEventsPrimary, primaryPosition++);
							recipeEvent.PercentTimePrimary = eventMemento.PercentTimePrimary;
							foreach (CookModeMemento cookMode in eventMemento.CookModes)
							{
								if ("WAVE" == cookMode.Type && modelType == OvenModel.ModelType.mtG5)
								{
									recipeEvent.GetRecipeCookMode(ovenModel.LookupOvenCookMode(cookMode.Type)).RangeValue = cookMode.RangeValue;
								}
								else
								{
									recipeEvent.GetRecipeCookMode(ovenModel.LookupOvenCookMode(cookMode.Type)).PercentPowerPrimary = cookMode.PercentPowerPrimary;
								}

							}
							recipeEvent.InstructionPrimary = eventMemento.InstructionPrimary;
						}
						// Dual-cook recipes keep the cavity stored in the memento, while
						// single-stage ones are reset to All.
						CavitySelection = recipeMemento.CavitySelection;
					}


					// Secondary and tertiary stages are read the same way for single and dual
					// cook; a null temperature entry clears the stage temperature.
					SecondaryCookTime = new TimeSpan(recipeMemento.SecondaryCookTime * TimeSpan.TicksPerSecond);
					SecondaryOvenType = recipeMemento.SecondaryOvenType;
					SecondaryExpiryTime = new TimeSpan(recipeMemento.SecondaryExpiryTime * TimeSpan.TicksPerSecond);
					if (recipeMemento.SecondaryCookTemperatureEntry == null)
					{
						SecondaryCookTemp = null;
					}
					else
					{
						SecondaryCookTemp = ovenConfiguration.OvenRevision.NearestCookTemperatureEntry(Temperature.InFahrenheit(recipeMemento.SecondaryCookTemperatureEntry.Fahrenheit));
					}
					int secondaryPosition = 0;
					foreach (EventMemento eventMemento in recipeMemento.EventsSecondary)
					{
						// Worked example: with three main events and four secondary ones,
						// positions 0 to 2 reuse existing events and position 3 calls
						// NewRecipeEvent, which grows the main list and the other stage lists to
						// four as well.
						MenuRecipeEvent recipeEvent = EventAt(_recipeEventsSecondary, secondaryPosition++);
						recipeEvent.PercentTimeSecondary = eventMemento.PercentTimeSecondary;
						foreach (CookModeMemento cookMode in eventMemento.CookModes)
						{
							if ("WAVE" == cookMode.Type && modelType == OvenModel.ModelType.mtG5)
							{
								recipeEvent.GetRecipeCookMode(ovenModel.LookupOvenCookMode(cookMode.Type)).RangeValue = cookMode.RangeValue;
							}
							else
							{
								recipeEvent.GetRecipeCookMode(ovenModel.LookupOvenCookMode(cookMode.Type)).PercentPowerSecondary = cookMode.PercentPowerSecondary;
							}

						}
						recipeEvent.InstructionSecondary = eventMemento.InstructionSecondary;
					}
					TerciaryCookTime = new TimeSpan(recipeMemento.TerciaryCookTime * TimeSpan.TicksPerSecond);
					TerciaryOvenType = recipeMemento.TerciaryOvenType;
					TerciaryExpiryTime = new TimeSpan(recipeMemento.TerciaryExpiryTime * TimeSpan.TicksPerSecond);
					if (recipeMemento.TerciaryCookTemperatureEntry == null)
					{
						TerciaryCookTemp = null;
					}
					else
					{
						TerciaryCookTemp = ovenConfiguration.OvenRevision.NearestCookTemperatureEntry(Temperature.InFahrenheit(recipeMemento.TerciaryCookTemperatureEntry.Fahrenheit));
					}
					int terciaryPosition = 0;
					foreach (EventMemento eventMemento in recipeMemento.EventsTerciary)
					{
						MenuRecipeEvent recipeEvent = EventAt(_recipeEventsTerciary, terciaryPosition++);
						recipeEvent.PercentTimeTerciary = eventMemento.PercentTimeTerciary;
						foreach (CookModeMemento cookMode in eventMemento.CookModes)
						{
							if ("WAVE" == cookMode.Type && modelType == OvenModel.ModelType.mtG5)
							{
								recipeEvent.GetRecipeCookMode(ovenModel.LookupOvenCookMode(cookMode.Type)).RangeValue = cookMode.RangeValue;
							}
							else
							{
								recipeEvent.GetRecipeCookMode(ovenModel.LookupOvenCookMode(cookMode.Type)).PercentPowerTerciary = cookMode.PercentPowerTerciary;
							}

						}
						recipeEvent.InstructionTerciary = eventMemento.InstructionTerciary;
					}
					break;
				}
			}
		}

		// Required ovenConfigurationID to do an OvenModel lookup
		public void WriteMemento(RecipeMemento recipeMemento, OvenConfiguration ovenConfiguration)
		{
			// The ID comes from the configuration passed in, not from the ID last read into this
			// recipe.
			recipeMemento.OvenConfigurationID = ovenConfiguration.OvenConfigurationID;
			recipeMemento.Name = DisplayNameUtil.ToString(DisplayName);
			recipeMemento.RecipeProcess = Notes;
			recipeMemento.VesselID = Vessel;
			// Truncates to whole seconds: 90.9 s is written as 90.
			recipeMemento.CookTime = (int)CookTime.TotalSeconds;
			recipeMemento.OscRackOn = OSCRackOn;
			recipeMemento.IRCookTemperatureEntry = IRCookTemp;
			recipeMemento.CookTemperatureEntry = CookTemp;
			// A cookbook reads the temperatures, not the entries.
			recipeMemento.IRCookTemperature = IRCookTemp == null ? null : Temperature.InFahrenheit(IRCookTemp.Fahrenheit);
			recipeMemento.CookTemperature = CookTemp == null ? null : Temperature.InFahrenheit(CookTemp.Fahrenheit);
			recipeMemento.OffsetTemperatureEntry = TempOffset;
			recipeMemento.FilePathMemento = FilePath;
			recipeMemento.IconImage = Icon;
			recipeMemento.Icon = LegacyIconFile;
			recipeMemento.Image = IconFile;
			// Feature starts as the current mask; the checks below may raise it and write the
			// raised value back into _featureMask, so FeatureMask reflects the last write.
			recipeMemento.Feature = _featureMask;

			// A non-empty icon file raises the feature to PortredIcon only when the current mask
			// is numerically lower, so a higher mask is kept.
			if (!string.IsNullOrEmpty(IconFile) && (int)OvenRecipeFeature.PortredIcon > _featureMask)
			{
				_featureMask = (int)OvenRecipeFeature.PortredIcon;
				recipeMemento.Feature = (int)OvenRecipeFeature.PortredIcon;
			}

			// The model-specific fields written here mirror the ones ReadMemento reads for the
			// same models.
			OvenModel.ModelType modelType = OvenModel.GetModelType(ovenConfiguration.OvenRevision.OvenModel.OvenModelID);
			if (modelType == OvenModel.ModelType.mtHHC)
			{
				recipeMemento.ProfileTemperatureEntry = ProfileTemp;
				recipeMemento.BeltSpeedF = BeltSpeedF;
				recipeMemento.BeltSpeedR = BeltSpeedR;
			}
			else if (modelType == OvenModel.ModelType.mtG5)
			{
				recipeMemento.EnhancedCookTime = EnhancedCookTime;
				recipeMemento.FanTimeR = FanTimeR;
				recipeMemento.ShelvesSelection = ShelvesSelection;
				recipeMemento.ShelfNumber = ShelfNumber;
			}
			else if (modelType == OvenModel.ModelType.mtHHD_PAN || modelType == OvenModel.ModelType.mtHHS_PAN)
			{
				recipeMemento.CheckFoodTime = CheckFoodTime;
			}


			// monoFeature is true only while the feature is 0 or PortredIcon; it is cleared at the
			// first event with an instruction, so the upgrade below happens at most once per call.
			bool monoFeature = false;
			if (recipeMemento.Feature == 0 || recipeMemento.Feature == (int)OvenRecipeFeature.PortredIcon)
			{
				monoFeature = true;
			}

			// Main events are written in list order, including any reordering made by
			// MoveRecipeEvent.
			foreach (MenuRecipeEvent recipeEvent in RecipeEvents)
			{
				EventMemento eventMemento = recipeMemento.NewEvent();
				eventMemento.PercentTime = recipeEvent.PercentTime;
				foreach (MenuRecipeCookMode recipeMode in recipeEvent.CookModes)
				{
					CookModeMemento cookModeMemento = eventMemento.NewCookMode();
					cookModeMemento.Type = recipeMode.OvenCookMode.ID;
					if ("WAVE" == cookModeMemento.Type && modelType == OvenModel.ModelType.mtG5)
					{
						cookModeMemento.RangeValue = recipeMode.RangeValue;
					}
					else
					{
						cookModeMemento.PercentPower = recipeMode.PercentPower;
					}

				}
				eventMemento.Instruction = recipeEvent.Instruction;
				if (monoFeature && !string.IsNullOrEmpty(recipeEvent.Instruction))
				{
					monoFeature = false;
					// The upgrade also needs the memento's Instructions flag still off; it then
					// sets the flag and moves 0 to Instructions or PortredIcon to
					// PortredIconWithInstructions, in the memento and in _featureMask. Worked
					// example: mask 0 and a non-empty IconFile give PortredIcon above, and a first
					// instruction here gives PortredIconWithInstructions.
					if (!recipeMemento.Instructions)
					{
						recipeMemento.Instructions = true;
						if (recipeMemento.Feature == 0)
						{
							recipeMemento.Feature = (int)OvenRecipeFeature.Instructions;
							_featureMask = (int)OvenRecipeFeature.Instructions;
						}
						else if (recipeMemento.Feature == (int)OvenRecipeFeature.PortredIcon)
						{
							recipeMemento.Feature = (int)OvenRecipeFeature.PortredIconWithInstructions;
							_featureMask = (int)OvenRecipeFeature.PortredIconWithInstructions;
						}
					}
				}
			}

			// Stage data is written only for the models ReadMemento reads it for; each stage list
			// produces its own event list in the memento, with times truncated to whole seconds.
			switch (modelType)
			{
				case OvenModel.ModelType.mtPlexor:
				case OvenModel.ModelType.mtHHD:
				case OvenModel.ModelType.mtHHD_PAN:
				case OvenModel.ModelType.mtHHS:
				case OvenModel.ModelType.mtHHS_PAN:
				{
					recipeMemento.PrimaryCookTime = (int)PrimaryCookTime.TotalSeconds;
					recipeMemento.SecondaryCookTime = (int)SecondaryCookTime.TotalSeconds;
					recipeMemento.TerciaryCookTime = (int)TerciaryCookTime.TotalSeconds;
					recipeMemento.PrimaryOvenType = PrimaryOvenType;
					recipeMemento.SecondaryOvenType = SecondaryOvenType;
					recipeMemento.TerciaryOvenType = TerciaryOvenType;
					recipeMemento.PrimaryCookTemperatureEntry = PrimaryCookTemp;
					recipeMemento.SecondaryCookTemperatureEntry = SecondaryCookTemp;
					recipeMemento.TerciaryCookTemperatureEntry = TerciaryCookTemp;
					recipeMemento.MWPulse = MWPulse;
					recipeMemento.PrimaryExpiryTime = (int)PrimaryExpiryTime.TotalSeconds;
					recipeMemento.SecondaryExpiryTime = (int)SecondaryExpiryTime.TotalSeconds;
					recipeMemento.TerciaryExpiryTime = (int)TerciaryExpiryTime.TotalSeconds;
					recipeMemento.CavitySelection = CavitySelection;
					// The stage lists hold the same event objects as the main list, so each stage
					// writes the same events but reads its own percent time, power and instruction
					// fields.
					foreach (MenuRecipeEvent recipeEvent in RecipeEventsPrimary)
					{
						EventMemento eventMemento = recipeMemento.NewEventPrimary();
						eventMemento.PercentTimePrimary = recipeEvent.PercentTimePrimary;
						foreach (MenuRecipeCookMode recipeMode in recipeEvent.CookModes)
						{
							CookModeMemento cookModeMemento = eventMemento.NewCookMode();
							cookModeMemento.Type = recipeMode.OvenCookMode.ID;
							if ("WAVE" == cookModeMemento.Type && modelType == OvenModel.ModelType.mtG5)
							{
								cookModeMemento.RangeValue = recipeMode.RangeValue;
							}
							else
							{
								cookModeMemento.PercentPowerPrimary = recipeMode.PercentPowerPrimary;
							}
						}
						eventMemento.InstructionPrimary = recipeEvent.InstructionPrimary;
					}
					foreach (MenuRecipeEvent recipeEvent in RecipeEventsSecondary)
					{
						EventMemento eventMemento = recipeMemento.NewEventSecondary();
						eventMemento.PercentTimeSecondary = recipeEvent.PercentTimeSecondary;
						foreach (MenuRecipeCookMode recipeMode in recipeEvent.CookModes)
						{
							CookModeMemento cookModeMemento = eventMemento.NewCookMode();
							cookModeMemento.Type = recipeMode.OvenCookMode.ID;
							if ("WAVE" == cookModeMemento.Type && modelType == OvenModel.ModelType.mtG5)
							{
								cookModeMemento.RangeValue = recipeMode.RangeValue;
							}
							else
							{
								cookModeMemento.PercentPowerSecondary = recipeMode.PercentPowerSecondary;
							}

						}
						eventMemento.InstructionSecondary = recipeEvent.InstructionSecondary;
					}
					foreach (MenuRecipeEvent recipeEvent in RecipeEventsTerciary)
					{
						EventMemento eventMemento = recipeMemento.NewEventTerciary();
						eventMemento.PercentTimeTerciary = recipeEvent.PercentTimeTerciary;
						foreach (MenuRecipeCookMode recipeMode in recipeEvent.CookModes)
						{
							CookModeMemento cookModeMemento = eventMemento.NewCookMode();
							cookModeMemento.Type = recipeMode.OvenCookMode.ID;
							if ("WAVE" == cookModeMemento.Type && modelType == OvenModel.ModelType.mtG5)
							{
								cookModeMemento.RangeValue = recipeMode.RangeValue;
							}
							else
							{
								cookModeMemento.PercentPowerTerciary = recipeMode.PercentPowerTerciary;
							}
						}
						eventMemento.InstructionTerciary = recipeEvent.InstructionTerciary;
					}


					break;
				}
			}
		}

		/// <summary>
		/// Sets PercentPower to 0 for the model's cook mode whose ID is WAVE in any letter case and
		/// leaves every other mode alone; run after SetCookModeDefaults, it turns the WAVE power of
		/// 10 that i5, I3 and NGO models get there into 0.
		/// </summary>
		private void ResetOtherCookModes(OvenConfiguration ovenConfiguration, MenuRecipeEvent recipeEvent)
		{
			IList<OvenCookMode> cookModeList = ovenConfiguration.OvenRevision.OvenModel.OvenCookModes;

			for (int i = 0; i < cookModeList.Count; ++i)
			{
				OvenCookMode cookMode = cookModeList[i];

				if (cookMode.ID.ToUpper() == "WAVE")
					recipeEvent.GetRecipeCookMode(cookMode).PercentPower = 0;
			}
		}

		/// <summary>
		/// Tidies the event at sequence when its main percent time is 0: the last event, the last
		/// slot the revision allows, or one followed by another zero event is reset in place;
		/// otherwise it is removed and a defaulted event is appended, so later events move up one
		/// place and the main list keeps its count.
		/// </summary>
		public void RemoveZeroPercentTimeEvents(OvenConfiguration ovenConfiguration, int sequence)
		{
			// Returns when sequence is past the last event. Worked example with 4 events: sequence
			// 4 returns; sequence 3 passes the first test but is the last event, so it continues;
			// sequence 2 continues since 3 is not past the end.
			if ((sequence > (RecipeEvents.Count - 1) || (sequence + 1 > (RecipeEvents.Count - 1))) & (!(sequence == RecipeEvents.Count - 1)))
				return;

			if (RecipeEvents[sequence].PercentTime == 0)
			{
				OvenModel.ModelType modelType = OvenModel.GetModelType(ovenConfiguration.OvenRevision.OvenModel.OvenModelID);

				if (sequence == RecipeEvents.Count - 1)
				{
					// Resetting in place keeps the slot: cook mode defaults first, then WAVE power
					// forced to 0.
					SetCookModeDefaults(ovenConfiguration, RecipeEvents[sequence], modelType);
					ResetOtherCookModes(ovenConfiguration, RecipeEvents[sequence]);
				}
				else if (sequence == ovenConfiguration.OvenRevision.RecipeEvents_EventsPerRecipe - 1 ||
					RecipeEvents[sequence + 1].PercentTime == 0)
				{
					SetCookModeDefaults(ovenConfiguration, RecipeEvents[sequence], modelType);
					ResetOtherCookModes(ovenConfiguration, RecipeEvents[sequence]);
				}
				else
				{
					// RecipeEvents is the main list, so Remove takes the event out of that list
					// only; NewRecipeEvent then appends the replacement to all four lists.
					RecipeEvents.Remove(RecipeEvents[sequence]);
					MenuRecipeEvent recipeEvent = NewRecipeEvent();
					SetCookModeDefaults(ovenConfiguration, recipeEvent, modelType);
					ResetOtherCookModes(ovenConfiguration, recipeEvent);
				}
			}
		}
		/// <summary>
		/// Returns null when the recipe is valid or empty, or an error text. An exception gives its
		/// message, so a failure counts as invalid.
		/// </summary>
		public string ValidateEvents(OvenConfiguration ovenConfiguration)
		{
			try
			{
				// An empty recipe counts as valid, so recipe slots never filled in pass.
				if (EmptyRecipe) return null;

				OvenModel.ModelType modelType = OvenModel.GetModelType(ovenConfiguration.OvenRevision.OvenModel.OvenModelID);
				int totalTime = 0;
				int totalTimePrimary = 0;

				// HHC and G5 recipes may have zero cook time; every other model needs CookTime or
				// PrimaryCookTime above zero.
				if (CookTime <= TimeSpan.Zero && PrimaryCookTime <= TimeSpan.Zero && modelType != OvenModel.ModelType.mtHHC && modelType != OvenModel.ModelType.mtG5)
				{
					TimeSpan maximumCookTime = ovenConfiguration.OvenRevision.RecipeSettings_MaximumCookTime;
					// Formats the maximum as total minutes and seconds: 1 h 5 min 30 s gives
					// 65:30. The increment shows only its seconds part.
					string maximumCookTimeStr = string.Format("{0}:{1}", maximumCookTime.Hours * 60 + maximumCookTime.Minutes, maximumCookTime.Seconds);
					TimeSpan cookTimeIncrements = ovenConfiguration.OvenRevision.RecipeSettings_CookTimeIncrements;
					return string.Format("Cook time must be greater than zero but less than {0} with increments of {1} secs", maximumCookTimeStr, cookTimeIncrements.Seconds);
				}

				if (modelType == OvenModel.ModelType.mtNGC ||
				    modelType == OvenModel.ModelType.mtDNK)
				{
					// The IR range bounds are read before the null check, so an empty range throws
					// here and the caught message becomes the result.
					int minimum = ovenConfiguration.OvenRevision.IdleIRTemp_IdleIRRange[0].Fahrenheit;
					int count = ovenConfiguration.OvenRevision.IdleIRTemp_IdleIRRange.Count;
					int maximum = ovenConfiguration.OvenRevision.IdleIRTemp_IdleIRRange[count - 1].Fahrenheit;
					if (IRCookTemp == null)
						return string.Format("IR Cook Temperature must be entered in the range from {0}F to {1}F", minimum, maximum);
				}

				totalTime = 0;
				totalTimePrimary = 0;
				foreach (MenuRecipeEvent recipeEvent in RecipeEvents)
					totalTime += recipeEvent.PercentTime;
				foreach (MenuRecipeEvent recipeEvent in RecipeEventsPrimary)
					totalTimePrimary += recipeEvent.PercentTimePrimary;
				// Passes when either the main or the primary percentages add up to 100; for
				// example main 60 + 40 passes even if the primary fields sum to 0.
				if (totalTime != 100 && totalTimePrimary != 100)
					return "Total time must be 100%";

				totalTime = 0;
				switch (modelType)
				{
					case OvenModel.ModelType.mtPlexor:
					case OvenModel.ModelType.mtHHD:
					case OvenModel.ModelType.mtHHD_PAN:
					case OvenModel.ModelType.mtHHS:
					case OvenModel.ModelType.mtHHS_PAN:
						// no validation done here for these ovens 
						break;

					default:
					{
						// Each cook mode's power must be one of minimum, minimum + increment, and
						// so on up to maximum. Worked example: min 0, max 100, increment 10
						// accepts 30 and rejects 35 and 110; a value below min is rejected without
						// entering the loop.
						string invalidValuesMessage = string.Empty;
						foreach (MenuRecipeEvent recipeEvent in RecipeEvents)
						{
							foreach (MenuRecipeCookMode cookMode in recipeEvent.CookModes)
							{
								int minimum = ovenConfiguration.OvenRevision.OvenModel.LookupOvenCookMode(cookMode.OvenCookMode.ID).Min;
								int maximum = ovenConfiguration.OvenRevision.OvenModel.LookupOvenCookMode(cookMode.OvenCookMode.ID).Max;
								int increment = ovenConfiguration.OvenRevision.OvenModel.LookupOvenCookMode(cookMode.OvenCookMode.ID).Increment;

								int validValue = minimum;
								bool cookModeIsValid = false;
								if (cookMode.PercentPower >= minimum)
								{
									// calculate valid valid values
									for (int curValue = validValue; curValue <= maximum && validValue <= maximum; curValue++)
									{
										if (cookMode.PercentPower == validValue)
										{
											cookModeIsValid = true;
											break;
										}
										validValue += increment;
									}
								}

								if (!cookModeIsValid)
								{
									// Messages for every failing mode of every event are joined
									// with a spaced dash and returned together.
									if (invalidValuesMessage != string.Empty)
										invalidValuesMessage += " - ";
									invalidValuesMessage += "Oven Cook Mode " + cookMode.OvenCookMode.ID
										+ " does not meet the min/max/increment "
										+ minimum.ToString() + "/"
										+ maximum.ToString() + "/"
										+ increment.ToString() + " values defined for the oven";
								}
							}
						}
						if (invalidValuesMessage != string.Empty)
							return invalidValuesMessage;

						break;
					}
				}
			}
			catch (Exception e)
			{
				return e.Message;
			}
			return null; // means true
		}
		public bool EmptyRecipe
		{
			get
			{
				// Empty means both cook times are exactly zero and both the main and the primary
				// percentages sum to 0; any one non-zero value makes the recipe non-empty.
				bool cookTimeEmpty = false, primaryCookTimeEmpty = false;
				if (CookTime == TimeSpan.Zero) cookTimeEmpty = true;
				if (PrimaryCookTime == TimeSpan.Zero) primaryCookTimeEmpty = true;
				int totalTime = 0;
				int totalTimePrimary = 0;
				foreach (MenuRecipeEvent recipeEvent in RecipeEvents)
				{
					totalTime += recipeEvent.PercentTime;
				}
				foreach (MenuRecipeEvent recipeEvent in RecipeEventsPrimary)
				{
					totalTimePrimary += recipeEvent.PercentTimePrimary;
				}
				if (cookTimeEmpty && totalTime == 0 && primaryCookTimeEmpty && totalTimePrimary == 0)
					return true;
				else
					return false;
			}
		}
		public bool InvalidRecipe(OvenConfiguration ovenConfiguration)
		{
			// An empty recipe is never reported invalid, whatever ValidateEvents returns.
			string validationResult = ValidateEvents(ovenConfiguration);
			if (!EmptyRecipe && validationResult != null) return true;
			else return false;
		}

		public void SetDefaults(OvenConfiguration ovenConfiguration, int recipeIndex)
		{
			// Starts a fresh recipe: cook time 0, offset 0 F, model and revision specific values,
			// then EventsPerRecipe defaulted events; values not set here keep what they had.
			CookTime = new TimeSpan(0, 0, 0);
			OvenModel.ModelType modelType = OvenModel.GetModelType(ovenConfiguration.OvenRevision.OvenModel.OvenModelID);

			// A new entry holding 0 F, not an entry taken from the revision's offset table.
			TempOffset = new TemperatureTableEntry();
			TempOffset.Fahrenheit = 0;

			if (modelType == OvenModel.ModelType.mtNGC ||
				modelType == OvenModel.ModelType.mtDNK)
			{
				if (ovenConfiguration.OvenRevision.IdleIRTemp_IdleIRRange.Count != 0)
					IRCookTemp = ovenConfiguration.OvenRevision.IdleIRTemp_IdleIRRange[ovenConfiguration.OvenRevision.IdleIRTemp_DefaultIdleIRTemperature - 1];
			}

			if (modelType == OvenModel.ModelType.mtHHB)
				OSCRackOn = true;
			else
				OSCRackOn = false;

			// These branches go by revision rather than model; only the two HHC revisions and G5
			// get extra defaults.
			OvenRevision.RevisionType revisionType = OvenRevision.GetRevisionType(ovenConfiguration.OvenRevision.RevisionID);

			if (revisionType == OvenRevision.RevisionType.rtHHC3240)
			{
				BeltSpeedR = new TimeSpan(0, 0, 30);
				if (ovenConfiguration.OvenRevision.GasConveyorProfileTempRange.Count == 0)
					throw new Exception("The profile temperature index range is not set for HCC3240");

				ProfileTemp = ovenConfiguration.OvenRevision.GasConveyorProfileTempRange[0];
			}
			else if (revisionType == OvenRevision.RevisionType.rtHHC2020)
			{
				BeltSpeedR = new TimeSpan(0, 0, 30);
				if (ovenConfiguration.OvenRevision.CountertopProfileTempRange.Count == 0)
					throw new Exception("The profile temperature index range is not set for HCC2020");

				ProfileTemp = ovenConfiguration.OvenRevision.CountertopProfileTempRange[0];
			}
			else if (revisionType == OvenRevision.RevisionType.rtG5)
			{
				FanTimeR = new TimeSpan(0, 10, 0);
				EnhancedCookTime = false;
				// The recipe index doubles as the shelf number, and it chooses the default
				// shelves: 1 gives Shelf3, 3 gives Shelf1_3_5, and any index outside 1 to 5 falls
				// back to Shelf3.
				ShelfNumber = recipeIndex;
				switch (ShelfNumber)
				{
					case 1:
						ShelvesSelection = (int)OvenRecipeWithShelvesSelected.Shelf3;
						break;
					case 2:
						ShelvesSelection = (int)OvenRecipeWithShelvesSelected.Shelf2_4;
						break;
					case 3:
						ShelvesSelection = (int)OvenRecipeWithShelvesSelected.Shelf1_3_5;
						break;
					case 4:
						ShelvesSelection = (int)OvenRecipeWithShelvesSelected.Shelf1_2_3_4;
						break;
					case 5:
						ShelvesSelection = (int)OvenRecipeWithShelvesSelected.Shelf1_2_3_4_5;
						break;
					default:
						ShelvesSelection = (int)OvenRecipeWithShelvesSelected.Shelf3;
						break;
				}
			}

			// Old events are cleared so the recipe ends with exactly EventsPerRecipe events, each
			// holding per-model defaults; a count of 0 or less leaves no events.
			ClearRecipeEvents();
			int eventCount = ovenConfiguration.OvenRevision.RecipeEvents_EventsPerRecipe;
			// add set of recipe events
			for (int i = 0; i < eventCount; ++i)
			{
				MenuRecipeEvent recipeEvent = NewRecipeEvent();
				SetCookModeDefaults(ovenConfiguration, recipeEvent, modelType);
			}
		}
		/// <summary>
		/// Sets starting powers on one event by model; each branch sets only the modes it names and
		/// leaves the others as the event holds them, and only HHC also sets the percent time, to
		/// the full 100.
		/// </summary>
		private void SetCookModeDefaults(OvenConfiguration ovenConfiguration, MenuRecipeEvent recipeEvent, OvenModel.ModelType modelType)
		{
			switch (modelType)
			{
				case OvenModel.ModelType.mti5:
				case OvenModel.ModelType.mtI3:
				case OvenModel.ModelType.mtI3_PBLX:
				case OvenModel.ModelType.mtNGO:
				{
					OvenCookMode cookModeAirTop = ovenConfiguration.OvenRevision.OvenModel.LookupOvenCookMode("TOPAIR");
					OvenCookMode cookModeAirBottom = ovenConfiguration.OvenRevision.OvenModel.LookupOvenCookMode("BOTTOMAIR");
					recipeEvent.GetRecipeCookMode(cookModeAirTop).PercentPower = 10;
					recipeEvent.GetRecipeCookMode(cookModeAirBottom).PercentPower = 10;

					OvenCookMode cookMode = ovenConfiguration.OvenRevision.OvenModel.LookupOvenCookMode("WAVE");
					recipeEvent.GetRecipeCookMode(cookMode).PercentPower = 10;
					break;
				}

				case OvenModel.ModelType.mtHHC:
				{
					OvenCookMode cookModeAirTop = ovenConfiguration.OvenRevision.OvenModel.LookupOvenCookMode("TOPAIR");
					OvenCookMode cookModeAirBottom = ovenConfiguration.OvenRevision.OvenModel.LookupOvenCookMode("BOTTOMAIR");

					// HHC air modes start at the minimum the model defines for each.
					recipeEvent.GetRecipeCookMode(cookModeAirTop).PercentPower = ovenConfiguration.OvenRevision.OvenModel.LookupOvenCookMode(cookModeAirTop.ID).Min;
					recipeEvent.GetRecipeCookMode(cookModeAirBottom).PercentPower = ovenConfiguration.OvenRevision.OvenModel.LookupOvenCookMode(cookModeAirBottom.ID).Min;
					recipeEvent.PercentTime = 100;
					break;
				}

				case OvenModel.ModelType.mtG5:
				case OvenModel.ModelType.mtECO:
				case OvenModel.ModelType.mtBullet:
				case OvenModel.ModelType.mtPlexor:
				{
					OvenCookMode cookModeAir = ovenConfiguration.OvenRevision.OvenModel.LookupOvenCookMode("AIR");
					recipeEvent.GetRecipeCookMode(cookModeAir).PercentPower = 10;

					OvenCookMode cookMode = ovenConfiguration.OvenRevision.OvenModel.LookupOvenCookMode("WAVE");
					// These models store WAVE as a range setting, here Off, instead of a power
					// percentage.
					recipeEvent.GetRecipeCookMode(cookMode).RangeValue = "Off";
					break;
				}
				case OvenModel.ModelType.mtHHD_PAN:
				case OvenModel.ModelType.mtHHS_PAN:
				{
					OvenCookMode cookModeAirTop = ovenConfiguration.OvenRevision.OvenModel.LookupOvenCookMode("TOPAIR");
					recipeEvent.GetRecipeCookMode(cookModeAirTop).PercentPower = 10;
					break;
				}
				case OvenModel.ModelType.mtHHD:
				case OvenModel.ModelType.mtHHS:
				{
					OvenCookMode cookModeAirTop = ovenConfiguration.OvenRevision.OvenModel.LookupOvenCookMode("TOPAIR");
					recipeEvent.GetRecipeCookMode(cookModeAirTop).PercentPower = 0;
					break;
				}
				default:
				{
					OvenCookMode cookModeAir = ovenConfiguration.OvenRevision.OvenModel.LookupOvenCookMode("AIR");
					recipeEvent.GetRecipeCookMode(cookModeAir).PercentPower = 10;
					break;
				}
			}
		}

		/// <summary>
		/// Two empty recipes are equal whatever else they hold; otherwise notes, vessel, cook time,
		/// rack flag, IR entry, display name and main events are compared, and stage values, other
		/// temperatures and icons are not.
		/// </summary>
		public bool IsEqual(MenuRecipe that, OvenModel model)
		{
			if (EmptyRecipe && that.EmptyRecipe)
				return true;

			bool result =
				Notes == that.Notes &&
				Vessel == that.Vessel &&
				CookTime == that.CookTime &&
				OSCRackOn == that.OSCRackOn &&
				IRCookTemp == that.IRCookTemp;
			if (!result) return false;

			// An empty name list and a list holding one empty string count as the same, so []
			// matches [""].
			bool thisNameEmpty = DisplayName.Count == 0 || (DisplayName.Count == 1 && DisplayName[0].Equals(""));
			bool thatNameEmpty = that.DisplayName.Count == 0 || (that.DisplayName.Count == 1 && that.DisplayName[0].Equals(""));
			if (thisNameEmpty && thatNameEmpty)
			{
				// do nothing here
			}
			else
			{
				if (DisplayName.Count != that.DisplayName.Count)
				{
					return false;
				}

				// Names are compared line by line with ordinal string equality.
				for (int i = 0; i < DisplayName.Count; i++)
					if (DisplayName[i] != that.DisplayName[i])
						return false;
			}

			if (RecipeEvents.Count != that.RecipeEvents.Count)
				return false;

			// Events are compared pairwise in order, so the same events in a different order are
			// unequal.
			for (int i = 0; i < RecipeEvents.Count; i++)
				if (!RecipeEvents[i].IsEqual(that.RecipeEvents[i], model))
					return false;

			return true;
		}

		public string ID
		{
			get
			{
				_dynId.OnGet();
				return _id;
			}
			set
			{
				_dynId.OnSet();
				_id = value;
				_savedObject.SetDirty();
			}
		}

		public List<string> DisplayName
		{
			get
			{
				_dynDisplayName.OnGet();
				return _displayName;
			}
			set
			{
				_dynDisplayName.OnSet();
				_displayName = value;
				_savedObject.SetDirty();
			}
		}

		public string Notes
		{
			get
			{
				_dynNotes.OnGet();
				return _notes;
			}
			set
			{
				_dynNotes.OnSet();
				_notes = value;
				_savedObject.SetDirty();
			}
		}

		public int Quantity
		{
			get
			{
				_dynQuantity.OnGet();
				return _quantity;
			}
			set
			{
				_dynQuantity.OnSet();
				_quantity = value;
				_savedObject.SetDirty();
			}
		}

		public string Vessel
		{
			get
			{
				_dynVessel.OnGet();
				return _vessel;
			}
			set
			{
				_dynVessel.OnSet();
				_vessel = value;
				_savedObject.SetDirty();
			}
		}

		public TimeSpan CookTime
		{
			get
			{
				_dynCookTime.OnGet();
				return _cookTime;
			}
			set
			{
				_dynCookTime.OnSet();
				_cookTime = value;
				_savedObject.SetDirty();
			}
		}

		public bool OSCRackOn
		{
			get
			{
				_dynOscRackOn.OnGet();
				return _oscRackOn;
			}
			set
			{
				_dynOscRackOn.OnSet();
				_oscRackOn = value;
				_savedObject.SetDirty();
			}
		}

		public TemperatureTableEntry IRCookTemp
		{
			get
			{
				_dynIrCookTemp.OnGet();
				return _irCookTemp;
			}
			set
			{
				_dynIrCookTemp.OnSet();
				_irCookTemp = value;
				_savedObject.SetDirty();
			}
		}

		public TemperatureTableEntry CookTemp
		{
			get
			{
				_dynCookTemp.OnGet();
				return _CookTemp;
			}
			set
			{
				_dynCookTemp.OnSet();
				_CookTemp = value;
				_savedObject.SetDirty();
			}
		}

		public TemperatureTableEntry TempOffset
		{
			get
			{
				_dynTempOffset.OnGet();
				return _TempOffset;
			}
			set
			{
				_dynTempOffset.OnSet();
				_TempOffset = value;
				_savedObject.SetDirty();
			}
		}
		public string FilePath
		{
			get
			{
				_dynFilePath.OnGet();
				return _FilePath;
			}
			set
			{
				_dynFilePath.OnSet();
				_FilePath = value;
				_savedObject.SetDirty();
			}
		}

		public string PrimaryOvenType
		{
			get
			{
				_dynPrimary.OnGet();
				return _primary;
			}
			set
			{
				_dynPrimary.OnSet();
				_primary = value;
				_savedObject.SetDirty();
			}
		}

		public string SecondaryOvenType
		{
			get
			{
				_dynSecondary.OnGet();
				return _secondary;
			}
			set
			{
				_dynSecondary.OnSet();
				_secondary = value;
				_savedObject.SetDirty();
			}
		}

		public string TerciaryOvenType
		{
			get
			{
				_dynTerciary.OnGet();
				return _terciary;
			}
			set
			{
				_dynTerciary.OnSet();
				_terciary = value;
				_savedObject.SetDirty();
			}
		}

		public TimeSpan PrimaryCookTime
		{
			get
			{
				_dynPrimaryCookTime.OnGet();
				return _primarycookTime;
			}
			set
			{
				_dynPrimaryCookTime.OnSet();
				_primarycookTime = value;
				_savedObject.SetDirty();
			}
		}

		public TimeSpan SecondaryCookTime
		{
			get
			{
				_dynSecondaryCookTime.OnGet();
				return _secondarycookTime;
			}
			set
			{
				_dynSecondaryCookTime.OnSet();
				_secondarycookTime = value;
				_savedObject.SetDirty();
			}
		}

		public TimeSpan TerciaryCookTime
		{
			get
			{
				_dynTerciaryCookTime.OnGet();
				return _terciarycookTime;
			}
			set
			{
				_dynTerciaryCookTime.OnSet();
				_terciarycookTime = value;
				_savedObject.SetDirty();
			}
		}

		public TemperatureTableEntry PrimaryCookTemp
		{
			get
			{
				_dynPrimaryCookTemp.OnGet();
				return _PrimaryCookTemp;
			}
			set
			{
				_dynPrimaryCookTemp.OnSet();
				_PrimaryCookTemp = value;
				_savedObject.SetDirty();
			}
		}

		public TemperatureTableEntry SecondaryCookTemp
		{
			get
			{
				_dynSecondaryCookTemp.OnGet();
				return _SecondaryCookTemp;
			}
			set
			{
				_dynSecondaryCookTemp.OnSet();
				_SecondaryCookTemp = value;
				_savedObject.SetDirty();
			}
		}

		public TemperatureTableEntry TerciaryCookTemp
		{
			get
			{
				_dynTerciaryCookTemp.OnGet();
				return _TerciaryCookTemp;
			}
			set
			{
				_dynTerciaryCookTemp.OnSet();
				_TerciaryCookTemp = value;
				_savedObject.SetDirty();
			}
		}

		public bool MWPulse
		{
			get
			{
				_dynmwPulse.OnGet();
				return _mwPulse;
			}
			set
			{
				_dynmwPulse.OnSet();
				_mwPulse = value;
			}
		}

		public TimeSpan PrimaryExpiryTime
		{
			get
			{
				_dynPrimaryExpiryTime.OnGet();
				return _primaryexpiryTime;
			}
			set
			{
				_dynPrimaryExpiryTime.OnSet();
				_primaryexpiryTime = value;
				_savedObject.SetDirty();
			}
		}

		public TimeSpan SecondaryExpiryTime
		{
			get
			{
				_dynSecondaryExpiryTime.OnGet();
				return _secondaryexpiryTime;
			}
			set
			{
				_dynSecondaryExpiryTime.OnSet();
				_secondaryexpiryTime = value;
				_savedObject.SetDirty();
			}
		}

		public TimeSpan TerciaryExpiryTime
		{
			get
			{
				_dynTerciaryExpiryTime.OnGet();
				return _terciaryexpiryTime;
			}
			set
			{
				_dynTerciaryExpiryTime.OnSet();
				_terciaryexpiryTime = value;
				_savedObject.SetDirty();
			}
		}

		public string CavitySelection
		{
			get
			{
				_dynCavitySelect.OnGet();
				return _cavity;
			}
			set
			{
				_dynCavitySelect.OnSet();
				_cavity = value;
				_savedObject.SetDirty();
			}
		}

		public TemperatureTableEntry ProfileTemp
		{
			get
			{
				_dynProfileTemp.OnGet();
				return _profileTemp;
			}
			set
			{
				_dynProfileTemp.OnSet();
				_profileTemp = value;
				_savedObject.SetDirty();
			}
		}

		public void NewGasConveyorProfileTemp(TemperatureTableEntry cookTemp)
		{
			_dynGasConveyorProfileTemp.OnSet();
			_gasConveyorProfileTemp.Add(cookTemp);
		}

		public void NewCountertopConveyorProfileTemp(TemperatureTableEntry cookTemp)
		{
			_dynCountertopConveyorProfileTemp.OnSet();
			_countertopProfileTemp.Add(cookTemp);
		}

		public TimeSpan BeltSpeedR
		{
			get
			{
				_dynBeltSpeedR.OnGet();
				return _beltSpeedR;
			}
			set
			{
				_dynBeltSpeedR.OnSet();
				_beltSpeedR = value;
				_savedObject.SetDirty();
			}
		}

		public TimeSpan BeltSpeedF
		{
			get
			{
				_dynBeltSpeedF.OnGet();
				return _beltSpeedF;
			}
			set
			{
				_dynBeltSpeedF.OnSet();
				_beltSpeedF = value;
				_savedObject.SetDirty();
			}
		}

		/// <summary>
		/// NewRecipeEvent appends each event to all four lists, so all four are emptied together.
		/// </summary>
		private void ClearRecipeEvents()
		{
			_recipeEvents.Clear();
			_recipeEventsPrimary.Clear();
			_recipeEventsSecondary.Clear();
			_recipeEventsTerciary.Clear();
		}
		/// <summary>
		/// The event already at the given position of a stage list, or a new one past its end.
		/// </summary>
		private MenuRecipeEvent EventAt(List<MenuRecipeEvent> stageEvents, int position)
		{
			return position < stageEvents.Count ? stageEvents[position] : NewRecipeEvent();
		}
		public MenuRecipeEvent NewRecipeEvent()
		{
			// All four Independents are signalled because all four lists change; the new event
			// shares this recipe's SavedObject and goes at the end of each list.
			_dynRecipeEvents.OnSet();
			_dynRecipeEventsPrimary.OnSet();
			_dynRecipeEventsSecondary.OnSet();
			_dynRecipeEventsTerciary.OnSet();
			MenuRecipeEvent recipeEvent = new MenuRecipeEvent(_savedObject);
			_recipeEvents.Add(recipeEvent);
			_recipeEventsPrimary.Add(recipeEvent);
			_recipeEventsSecondary.Add(recipeEvent);
			_recipeEventsTerciary.Add(recipeEvent);
			_savedObject.SetDirty();
			return recipeEvent;
		}
		/// <summary>
		/// Removes the event from the main list and from the three stage lists that NewRecipeEvent
		/// also added it to.
		/// </summary>
		public void DeleteRecipeEvent(MenuRecipeEvent recipeEvent)
		{
			_dynRecipeEvents.OnSet();
			_dynRecipeEventsPrimary.OnSet();
			_dynRecipeEventsSecondary.OnSet();
			_dynRecipeEventsTerciary.OnSet();
			_recipeEvents.Remove(recipeEvent);
			_recipeEventsPrimary.Remove(recipeEvent);
			_recipeEventsSecondary.Remove(recipeEvent);
			_recipeEventsTerciary.Remove(recipeEvent);
			_savedObject.SetDirty();
		}
		public void MoveRecipeEvent(MenuRecipeEvent recipeEvent, int sequenceNumber)
		{
			// Only the main list is reordered; the stage lists keep their order. The target index
			// is clamped after removal: with three events, moving to 10 puts the event last at
			// index 2, and -1 puts it first.
			_dynRecipeEvents.OnSet();
			_recipeEvents.Remove(recipeEvent);
			if (sequenceNumber > _recipeEvents.Count) sequenceNumber = _recipeEvents.Count;
			if (sequenceNumber < 0) sequenceNumber = 0;
			_recipeEvents.Insert(sequenceNumber, recipeEvent);
		}
		/// <summary>
		/// Returns the live list; changing it directly bypasses the notifications and SetDirty done
		/// by NewRecipeEvent and DeleteRecipeEvent.
		/// </summary>
		public IList<MenuRecipeEvent> RecipeEvents
		{
			get
			{
				_dynRecipeEvents.OnGet();
				return _recipeEvents;
			}
		}
		public IList<MenuRecipeEvent> RecipeEventsPrimary
		{
			get
			{
				_dynRecipeEventsPrimary.OnGet();
				return _recipeEventsPrimary;
			}
		}
		public IList<MenuRecipeEvent> RecipeEventsSecondary
		{
			get
			{
				_dynRecipeEventsSecondary.OnGet();
				return _recipeEventsSecondary;
			}
		}
		public IList<MenuRecipeEvent> RecipeEventsTerciary
		{
			get
			{
				_dynRecipeEventsTerciary.OnGet();
				return _recipeEventsTerciary;
			}
		}
		public bool EnhancedCookTime
		{
			get
			{
				_dynEnhancedCookTime.OnGet();
				return _enhancedCookTime;
			}
			set
			{
				_dynEnhancedCookTime.OnSet();
				_enhancedCookTime = value;
				_savedObject.SetDirty();
			}
		}
		public TimeSpan FanTimeR
		{
			get
			{
				_dynFanTimeR.OnGet();
				return _fanTimeR;
			}
			set
			{
				_dynFanTimeR.OnSet();
				_fanTimeR = value;
				_savedObject.SetDirty();
			}
		}
		public int ShelvesSelection
		{
			get
			{
				_dynShelvesSelection.OnGet();
				return _shelvesSelection;
			}
			set
			{
				_dynShelvesSelection.OnSet();
				_shelvesSelection = value;
				_savedObject.SetDirty();
			}
		}
		public int ShelfNumber
		{
			get
			{
				_dynShelfNumber.OnGet();
				return _shelfNumber;
			}
			set
			{
				_dynShelfNumber.OnSet();
				_shelfNumber = value;
				_savedObject.SetDirty();
			}
		}

		public int MaxShelvesValue
		{
			get { return _shelf1 + _shelf2 + _shelf3 + _shelf4 + _shelf5; }
		}

		public TimeSpan CheckFoodTime
		{
			get
			{
				_dynCheckFoodTime.OnGet();
				return _checkFoodTime;
			}
			set
			{
				_dynCheckFoodTime.OnSet();
				_checkFoodTime = value;
				_savedObject.SetDirty();
			}
		}

		public int FeatureMask
		{
			get { return _featureMask; }
		}
		public Bitmap Icon
		{
			get
			{
				_dynIcon.OnGet();
				return _icon;
			}
			set
			{
				_dynIcon.OnSet();
				_icon = value;
				_savedObject.SetDirty();
			}
		}
		public Bitmap LegacyIcon
		{
			get
			{
				_dynLegacyIcon.OnGet();
				return _legacyIcon;
			}
			set
			{
				_dynLegacyIcon.OnSet();
				_legacyIcon = value;
				_savedObject.SetDirty();
			}
		}

		public string IconFile
		{
			get
			{
				_dynIconFile.OnGet();
				return _iconFile;
			}
			set
			{
				_dynIconFile.OnSet();
				// A new file name drops the cached bitmap so it is reloaded; setting the same name
				// keeps the bitmap, and if that bitmap is null loading is tried again.
				if (!String.Equals(value, _iconFile))
				{
					_icon = null;
				}
				_iconFile = value;
				if (!string.IsNullOrEmpty(_iconFile) && _icon == null)
				{
					// The saved object is cast to Menu, whose file folder becomes the base for
					// relative icons and images paths. Worked example: icons\pizza.png with a menu
					// at C:\menus\lunch.menu becomes C:\menus\icons\pizza.png, and that full path
					// is what is stored.
					Menu owner = (Menu)_savedObject;
					string directory = Path.GetDirectoryName(_iconFile);
					// Only a bare icons or images folder, in any letter case, is rebased; deeper
					// or absolute paths are read as given.
					if (directory.Equals("icons", StringComparison.CurrentCultureIgnoreCase))
					{
						_iconFile = Path.GetDirectoryName(owner.FullName) + Path.DirectorySeparatorChar + "icons" + Path.DirectorySeparatorChar + Path.GetFileName(_iconFile);
					}
					else if (directory.Equals("images", StringComparison.CurrentCultureIgnoreCase))
					{
						_iconFile = Path.GetDirectoryName(owner.FullName) + Path.DirectorySeparatorChar + "images" + Path.DirectorySeparatorChar + Path.GetFileName(_iconFile);
					}
					try
					{
						// The bitmap reads from its stream for as long as it lives, so it gets the
						// file's bytes in memory and the file is closed at once.
						_icon = new Bitmap(new MemoryStream(File.ReadAllBytes(_iconFile)));
						_savedObject.SetDirty();
					}
					catch (Exception)
					{
						_savedObject.SetDirty();
					}
				}
				else
				{
					_savedObject.SetDirty();
				}
			}
		}

		public string LegacyIconFile
		{
			get
			{
				_dynLegacyIconFile.OnGet();
				return _legacyIconFile;
			}
			set
			{
				_dynLegacyIconFile.OnSet();
				// Same reloading and rebasing rules as IconFile, applied to the legacy icon and
				// its file name.
				if (!String.Equals(value, _legacyIconFile))
				{
					_legacyIcon = null;
				}
				_legacyIconFile = value;
				if (!string.IsNullOrEmpty(_legacyIconFile) && _legacyIcon == null)
				{
					Menu owner = (Menu)_savedObject;
					string directory = Path.GetDirectoryName(_legacyIconFile);
					if (directory.Equals("icons", StringComparison.CurrentCultureIgnoreCase))
					{
						_legacyIconFile = Path.GetDirectoryName(owner.FullName) + Path.DirectorySeparatorChar + "icons" + Path.DirectorySeparatorChar + Path.GetFileName(_legacyIconFile);
					}
					else if (directory.Equals("images", StringComparison.CurrentCultureIgnoreCase))
					{
						_legacyIconFile = Path.GetDirectoryName(owner.FullName) + Path.DirectorySeparatorChar + "images" + Path.DirectorySeparatorChar + Path.GetFileName(_legacyIconFile);
					}
					try
					{
						// The bitmap reads from its stream for as long as it lives, so it gets the
						// file's bytes in memory and the file is closed at once.
						_legacyIcon = new Bitmap(new MemoryStream(File.ReadAllBytes(_legacyIconFile)));
						_savedObject.SetDirty();
					}
					catch (Exception)
					{
						_savedObject.SetDirty();
					}
				}
				else
				{
					_savedObject.SetDirty();
				}
			}
		}

		public Menu owner
		{
			get
			{
				// Null when the saved object is not a Menu.
				return _savedObject as Menu;
			}
		}

		public enum OvenRevisionConveyorType
		{
			ctHHC2020 = 0,
			ctHHC3240 = 1,
		}
	}
}
