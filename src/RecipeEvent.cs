/*
 * Represents one step of a recipe: the share of total cook time it runs for, plus a settings
 * object for each oven cook mode used in that step. Cook modes are created on demand by
 * GetRecipeCookMode, and each memento write emits one entry per mode created so far, including
 * modes only touched to reset or default them.
 */
using System.Collections.Generic;
using ChefCommPlus.Memento;
using DesignerData.Coll;
using Mallardsoft.XML;
using Mallardsoft.XML.Coll;
using UpdateControls;

namespace ChefCommPlus.BusinessObjects
{
	public class RecipeEvent
	{
		SavedObject _savedObject;

		int _percentTime; //Time to cook for with current mode
		Dictionary<OvenCookMode, RecipeCookMode> _recipeCookModes = new Dictionary<OvenCookMode, RecipeCookMode>();

		Independent _dynPercentTime = new Independent();

		public RecipeEvent(SavedObject savedObject)
		{
			_savedObject = savedObject;
		}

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
		public IEnumerable<RecipeCookMode> CookModes
		{
			get
			{
				return _recipeCookModes.Values;
			}
		}

		/// <summary>
		/// Looks up the settings for a mode, creating and storing them on first use, so repeated
		/// calls return the same object.
		/// </summary>
		public RecipeCookMode GetRecipeCookMode(OvenCookMode ovenCookMode)
		{
			RecipeCookMode recipeCookMode;
			if (!_recipeCookModes.TryGetValue(ovenCookMode, out recipeCookMode))
			{
				recipeCookMode = new RecipeCookMode(ovenCookMode, _savedObject);
				_recipeCookModes.Add(ovenCookMode, recipeCookMode);
			}
			return recipeCookMode;
		}


		public void WriteMemento(EventMemento eventMemento)
		{
			eventMemento.PercentTime = _percentTime;
			foreach (RecipeCookMode recipeCookMode in _recipeCookModes.Values)
			{
				CookModeMemento cookModeMemento = eventMemento.NewCookMode();
				recipeCookMode.WriteMemento(cookModeMemento);
			}
		}
		/// <summary>
		/// Reads into the existing dictionary without clearing it, and sets _percentTime directly,
		/// skipping OnSet and SetDirty.
		/// </summary>
		public void ReadMemento(EventMemento eventMemento, OvenModel ovenModel)
		{
			_percentTime = eventMemento.PercentTime;
			foreach (CookModeMemento cookModeMemento in eventMemento.CookModes)
			{
				OvenCookMode ovenCookMode = ovenModel.LookupOvenCookMode(cookModeMemento.Type);
				RecipeCookMode recipeCookMode = GetRecipeCookMode(ovenCookMode);
				recipeCookMode.ReadMemento(cookModeMemento, ovenCookMode);
			}
		}
	}
}
