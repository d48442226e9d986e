/*
 * Holds the editable body of one recipe: descriptive text, cook settings, a picture and an ordered
 * list of RecipeEvent steps whose PercentTime values ValidateEvents requires to total 100. Each
 * setter and each of the three event-list methods follows the same pattern: notify the matching
 * UpdateControls Independent, change the value, then call SetDirty on the SavedObject shared with
 * the owning header and with every event this detail creates. RemoveZeroPercentTimeEvents is the
 * one piece of logic. It either resets a zero-time step in place or drops it and appends a fresh
 * step at the end, applying SetCookModeDefaults and then ResetOtherCookModes to that step.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using ChefCommPlus.Measures;
using ChefCommPlus.Memento;
using Mallardsoft.XML;
using DesignerData.Coll;
using Mallardsoft.XML.Coll;
using UpdateControls;

namespace ChefCommPlus.BusinessObjects
{
	public class RecipeDetail
	{
		/// <summary>
		/// Shared with the header and passed to each new RecipeEvent, so an edit anywhere in the
		/// recipe marks the same object dirty.
		/// </summary>
		SavedObject _savedObject;

		string _description;
		string _quantity;
		string _source;
		string _vessel;
		Temperature _cookTemperature;
		Temperature _irCookTemperature;
		TimeSpan _cookTime;
		bool _oscRackOn;
		bool _oscRackSelectionOn;
		Bitmap _picture;
		string _base64Image;
		List<RecipeEvent> _recipeEvents = new List<RecipeEvent>();

		string _recipeFoodSource;
		string _foodManufacturer;
		string _foodProductCode;
		string _weight;
		string _recipePrep;
		string _recipeProcess;
		string _comments;
		string _startingState;

		/// <summary>
		/// There is one Independent per field: OnGet records a read for UpdateControls dependency
		/// tracking and OnSet tells dependents the value changed, so reads and writes must go
		/// through the properties to keep dependents in step.
		/// </summary>
		Independent _dynDescription = new Independent();
		Independent _dynQuantity = new Independent();
		Independent _dynComments = new Independent();
		Independent _dynSource = new Independent();
		Independent _dynVessel = new Independent();
		Independent _dynCookTemperature = new Independent();
		Independent _dynIrCookTemperature = new Independent();
		Independent _dynCookTime = new Independent();
		Independent _dynOscRackOn = new Independent();
		Independent _dynOscRackSelectionOn = new Independent();
		Independent _dynPicture = new Independent();
		Independent _dynBase64Image = new Independent();
		Independent _dynRecipeEvents = new Independent();
		Independent _dynRecipeFoodSource = new Independent();
		Independent _dynFoodManufacturer = new Independent();
		Independent _dynFoodProductCode = new Independent();
		Independent _dynWeight = new Independent();
		Independent _dynRecipePrep = new Independent();
		Independent _dynRecipeProcess = new Independent();
		Independent _dynStartingState = new Independent();

		/// <summary>
		/// Each property below works the same way: the getter calls OnGet before returning, and the
		/// setter calls OnSet, stores the value, then calls SetDirty, so assigning an equal value
		/// still counts as a change.
		/// </summary>
		public string Description
		{
			get
			{
				_dynDescription.OnGet();
				return _description;
			}
			set
			{
				_dynDescription.OnSet();
				_description = value;
				_savedObject.SetDirty();
			}
		}
		public string Quantity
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
		public string Comments
		{
			get
			{
				_dynComments.OnGet();
				return _comments;
			}
			set
			{
				_dynComments.OnSet();
				_comments = value;
				_savedObject.SetDirty();
			}
		}
		public string Source
		{
			get
			{
				_dynSource.OnGet();
				return _source;
			}
			set
			{
				_dynSource.OnSet();
				_source = value;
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
		public Temperature CookTemperature
		{
			get
			{
				_dynCookTemperature.OnGet();
				return _cookTemperature;
			}
			set
			{
				_dynCookTemperature.OnSet();
				_cookTemperature = value;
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
		public Temperature IRCookTemperature
		{
			get
			{
				_dynIrCookTemperature.OnGet();
				return _irCookTemperature;
			}
			set
			{
				_dynIrCookTemperature.OnSet();
				_irCookTemperature = value;
				_savedObject.SetDirty();
			}
		}


		public bool OscRackOn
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
		public bool OscRackSelectionOn
		{
			get
			{
				_dynOscRackSelectionOn.OnGet();
				return _oscRackSelectionOn;
			}
			set
			{
				_dynOscRackSelectionOn.OnSet();
				_oscRackSelectionOn = value;
				_savedObject.SetDirty();
			}
		}
			
		/// <summary>
		/// Picture and Base64Image are stored separately and nothing here keeps them in step;
		/// RecipeHeader.ReadMemento sets both, while RecipeHeader.WriteMemento saves only
		/// Base64Image.
		/// </summary>
		public Bitmap Picture
		{
			get
			{
				_dynPicture.OnGet();
				return _picture;
			}
			set
			{
				_dynPicture.OnSet();
				_picture = value;
				_savedObject.SetDirty();
			}
		}
		public string Base64Image
		{
			get
			{
				_dynBase64Image.OnGet();
				return _base64Image;
			}
			set
			{
				_dynBase64Image.OnSet();
				_base64Image = value;
				_savedObject.SetDirty();
			}
		}

		/// <summary>
		/// The new event is appended at the end of the list and shares this detail's SavedObject.
		/// </summary>
		public RecipeEvent NewRecipeEvent()
		{
			_dynRecipeEvents.OnSet();
			RecipeEvent recipeEvent = new RecipeEvent(_savedObject);
			_recipeEvents.Add(recipeEvent);
			_savedObject.SetDirty();
			return recipeEvent;
		}
		public void DeleteRecipeEvent(RecipeEvent recipeEvent)
		{
			_dynRecipeEvents.OnSet();
			_recipeEvents.Remove(recipeEvent);
			_savedObject.SetDirty();
		}
		/// <summary>
		/// The event is removed first and the index is clamped against the shortened list, so it is
		/// a final position. With three events, moving the first to 5 leaves Count 2, clamps to 2
		/// and puts it last; a negative index puts it first. An event not already in the list is
		/// simply inserted.
		/// </summary>
		public void MoveRecipeEvent(RecipeEvent recipeEvent, int sequenceNumber)
		{
			_dynRecipeEvents.OnSet();
			_recipeEvents.Remove(recipeEvent);
			if (sequenceNumber > _recipeEvents.Count) sequenceNumber = _recipeEvents.Count;
			if (sequenceNumber < 0) sequenceNumber = 0;
			_recipeEvents.Insert(sequenceNumber, recipeEvent);
			_savedObject.SetDirty();
		}
		/// <summary>
		/// Returns the internal list itself; changes made through it skip the OnSet and SetDirty
		/// calls that the methods above make.
		/// </summary>
		public IList<RecipeEvent> RecipeEvents
		{
			get
			{
				_dynRecipeEvents.OnGet();
				return _recipeEvents;
			}
		}

		public string RecipeFoodSource
		{
			get
			{
				_dynRecipeFoodSource.OnGet();
				return _recipeFoodSource;
			}
			set
			{
				_dynRecipeFoodSource.OnSet();
				_recipeFoodSource = value;
				_savedObject.SetDirty();
			}
		}

		public string FoodManufacturer
		{
			get
			{
				_dynFoodManufacturer.OnGet();
				return _foodManufacturer;
			}
			set
			{
				_dynFoodManufacturer.OnSet();
				_foodManufacturer = value;
				_savedObject.SetDirty();
			}
		}

		public string FoodProductCode
		{
			get
			{
				_dynFoodProductCode.OnGet();
				return _foodProductCode;
			}
			set
			{
				_dynFoodProductCode.OnSet();
				_foodProductCode = value;
				_savedObject.SetDirty();
			}
		}

		public string Weight
		{
			get
			{
				_dynWeight.OnGet();
				return _weight;
			}
			set
			{
				_dynWeight.OnSet();
				_weight = value;
				_savedObject.SetDirty();
			}
		}

		public string RecipePrep
		{
			get
			{
				_dynRecipePrep.OnGet();
				return _recipePrep;
			}
			set
			{
				_dynRecipePrep.OnSet();
				_recipePrep = value;
				_savedObject.SetDirty();
			}
		}

		public string RecipeProcess
		{
			get
			{
				_dynRecipeProcess.OnGet();
				return _recipeProcess;
			}
			set
			{
				_dynRecipeProcess.OnSet();
				_recipeProcess = value;
				_savedObject.SetDirty();
			}
		}

		public string StartingState
		{
			get
			{
				_dynStartingState.OnGet();
				return _startingState;
			}
			set
			{
				_dynStartingState.OnSet();
				_startingState = value;
				_savedObject.SetDirty();
			}
		}


		public RecipeDetail(SavedObject savedObject)
		{
			_savedObject = savedObject;
		}


		/// <summary>
		/// For each oven mode whose ID is WAVE in any letter case, sets PercentPower to 0 on a
		/// Normal mode, or sets a Range mode to the first entry of its Range and leaves it alone if
		/// the Range is empty. GetRecipeCookMode adds the mode to the event if it was missing.
		/// </summary>
		private void ResetOtherCookModes(OvenConfiguration ovenConfiguration, RecipeEvent recipeEvent)
		{
			var modes = ovenConfiguration.OvenRevision.OvenModel.OvenCookModes;

			for (int i = 0; i < modes.Count; i++)
			{
				OvenCookMode ovenCookMode = modes[i];

				if (ovenCookMode.ID.ToUpper() == "WAVE")
				{
					if (ovenCookMode.Type == OvenCookMode.ModeType.Normal)
					{
						recipeEvent.GetRecipeCookMode(ovenCookMode).PercentPower = 0;
					}
					else if (ovenCookMode.Type == OvenCookMode.ModeType.Range)
					{
						IEnumerator<string> e = ovenCookMode.Range.GetEnumerator();
						if (e.MoveNext())
						{
							recipeEvent.GetRecipeCookMode(ovenCookMode).RangeValue = e.Current;
						}
					}
				}
			}
		}

		public void RemoveZeroPercentTimeEvents(OvenConfiguration ovenConfiguration, int sequence)
		{

			// This only returns when sequence is at or past Count: with Count 3, sequence 2 makes
			// the first part true and the second false, so it continues, while sequence 3 makes
			// both true and returns.
			if ((sequence > (RecipeEvents.Count - 1) || (sequence + 1) > (RecipeEvents.Count - 1)) & !(sequence == RecipeEvents.Count - 1))
				return;

			if (RecipeEvents[sequence].PercentTime == 0)
			{
				OvenModel.ModelType modelType = OvenModel.GetModelType(ovenConfiguration.OvenRevision.OvenModel.OvenModelID);
				// The event is reset in place if it is a zero-time last event, sits in the last
				// slot the oven revision allows, or is followed by another zero-time event.
				if (sequence == RecipeEvents.Count - 1)
				{
					SetCookModeDefaults(ovenConfiguration, RecipeEvents[sequence], modelType);
					// ResetOtherCookModes runs after SetCookModeDefaults, so for a model in the
					// AIR branch whose WAVE mode is a Range, the "Off" set by the defaults is
					// replaced by the first Range entry.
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
					// Otherwise the zero-time step sits before a timed one, so it is removed and a
					// default step is appended instead. For PercentTime values 50, 0, 50 and
					// sequence 1, the list becomes 50, 50, 0. Remove here goes straight to the
					// list, and the OnSet and SetDirty calls come from NewRecipeEvent.
					RecipeEvents.Remove(RecipeEvents[sequence]);
					RecipeEvent recipeEventNew = NewRecipeEvent();
					SetCookModeDefaults(ovenConfiguration, recipeEventNew, modelType);
					ResetOtherCookModes(ovenConfiguration, recipeEventNew);
				}
			}
		}

		/// <summary>
		/// Gives a zero-time event a minimal air setting of 10 percent power. The mti5, mtI3,
		/// mtI3_PBLX and mtNGO models use separate TOPAIR and BOTTOMAIR modes; every other model
		/// uses AIR and also sets WAVE to "Off". Only WAVE is treated as optional here.
		/// </summary>
		private void SetCookModeDefaults(OvenConfiguration ovenConfiguration, RecipeEvent recipeEvent, OvenModel.ModelType modelType)
		{
			//Defaults when percent is 0.
			if (modelType == OvenModel.ModelType.mti5 || modelType == OvenModel.ModelType.mtI3 || modelType == OvenModel.ModelType.mtI3_PBLX || modelType == OvenModel.ModelType.mtNGO)
			{
				OvenCookMode ovenCookModeTopAir = ovenConfiguration.OvenRevision.OvenModel.LookupOvenCookMode("TOPAIR");
				OvenCookMode ovenCookModeBottomAir = ovenConfiguration.OvenRevision.OvenModel.LookupOvenCookMode("BOTTOMAIR");
				recipeEvent.GetRecipeCookMode(ovenCookModeTopAir).PercentPower = 10;
				recipeEvent.GetRecipeCookMode(ovenCookModeBottomAir).PercentPower = 10;
			}
			else
			{
				OvenCookMode ovenCookModeAir = ovenConfiguration.OvenRevision.OvenModel.LookupOvenCookMode("AIR");
				recipeEvent.GetRecipeCookMode(ovenCookModeAir).PercentPower = 10;
				OvenCookMode ovenCookModeWave = ovenConfiguration.OvenRevision.OvenModel.LookupOvenCookMode("WAVE");
				if (ovenCookModeWave != null)
				{
					recipeEvent.GetRecipeCookMode(ovenCookModeWave).RangeValue = "Off";
				}
			}
		}


		/// <summary>
		/// Sums PercentTime over all events and returns an error message unless the sum is exactly
		/// 100, or null when it is. Events of 60 and 40 pass, 60 and 30 fail, and an empty list
		/// sums to 0 and fails.
		/// </summary>
		public string ValidateEvents()
		{
			int totalPercentTime = 0;
			foreach (RecipeEvent recipeEvent in RecipeEvents)
				totalPercentTime += recipeEvent.PercentTime;

			if (totalPercentTime != 100)
				return "Total time must be 100%";

			return null;
		}
	}
}
