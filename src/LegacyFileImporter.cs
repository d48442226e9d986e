/*
 * Builds a Menu and its oven revision from a legacy comma-separated menu file. InternalImport
 * flattens every line into one list of trimmed values, and Begin places a cursor on the first
 * value. ReadValues then consumes the values through NextValue in a fixed order set by the
 * revision: oven type, cook temperature, an optional infrared idle temperature, then each group
 * name followed by its recipes. Any value left over after that order raises an exception. The
 * list, the cursor and the menu live in fields that nothing here clears.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ChefCommPlus.Measures;

namespace ChefCommPlus.BusinessObjects
{
	public class LegacyFileImporter
	{
		private OvenModelProvider _ovenModelProvider;
		private OvenRevision _currentRevision;

		// State
		private OvenModel.ModelType _modelType;
		private OvenRevision _ovenRevision;
		/// <summary>
		/// Menu filled in by ReadValues and exposed through the Menu property after an import.
		/// </summary>
		private Menu _menu = new Menu();

		private List<String> _values = new List<String>();

		private IEnumerator<string> _current = null;
		private bool _hasNextValue = false;

		public LegacyFileImporter(OvenModelProvider ovenModelProvider, OvenRevision currentRevision)
		{
			_ovenModelProvider = ovenModelProvider;
			_currentRevision = currentRevision;
		}

		public OvenRevision OvenRevision
		{
			get { return _ovenRevision; }
		}

		public Menu Menu
		{
			get { return _menu; }
		}

		public void ImportFromFile(string fileName)
		{
			try
			{
				using (TextReader reader = new StreamReader(fileName))
				{
					InternalImport(reader);
				}
			}
			catch (Exception exc)
			{
				// Any failure while reading or parsing is rethrown with the file name and the
				// original message, and the original exception is kept as the inner exception.
				throw new Exception(String.Format("Unable to import file {0}: {1}.", fileName, exc.Message), exc);
			}
		}

		/// <summary>
		/// Unlike ImportFromFile, failures here propagate unwrapped.
		/// </summary>
		public void ImportFromText(string text)
		{
			using (TextReader reader = new StringReader(text))
			{
				InternalImport(reader);
			}
		}
		
		// NGC values: "GMUSA,950,4,,XXX,YYY,ZZZ,STA,VERSION". Otherwise, there are no STA or VERSION fields.
		private void InternalImport(TextReader reader)
		{
			for (string line = reader.ReadLine(); line != null; line = reader.ReadLine())
			{
				// Values from all lines form one sequence, so line breaks carry no meaning, and a
				// blank line adds one empty value.
				string[] words = line.Split(new char[] { ',' });
				foreach (string value in words)
					_values.Add(value.Trim());
			}
			Begin();

			ReadValues();

			// More values than the revision's layout consumes counts as an error.
			if (HasNextValue())
				throw new Exception("The legacy file has some unrecognized values.");
		}

		private void ReadValues()
		{
			string ovenType = NextValue();
			_modelType = TranslateOvenType(ovenType);
			_ovenRevision = TranslateOvenRevision(_modelType);
			_menu.OvenConfiguration = OvenConfigurationProvider.Instance.GetOvenConfigurationByOvenRevision(_ovenRevision);

			OvenRevision.RevisionType revisionType = OvenRevision.GetRevisionType(_menu.OvenConfiguration.OvenRevision.RevisionID);
			// NGC dual-temperature revisions are rejected before any group is built.
			if (revisionType == OvenRevision.RevisionType.rtNGC_DualTemp)
			{
				throw new Exception(String.Format("Unable to import Oven Revision of Type: {0}.", OvenRevision.GetRevisionTypeDescription(revisionType)));
			}
			OvenCookMode wave = _ovenRevision.OvenModel.LookupOvenCookMode("WAVE");
			OvenCookMode air = _ovenRevision.OvenModel.LookupOvenCookMode("AIR");

			string value = NextValue();
			// The temperature from the file is snapped to the nearest entry the revision offers.
			_menu.CookTemp = _ovenRevision.NearestCookTemperatureEntry(Temperature.InFahrenheit(int.Parse(value)));
			// A non-empty IR idle range means the file carries one extra IR value here and one
			// more per recipe.
			if (_ovenRevision.IdleIRTemp_IdleIRRange.Count > 0)
			{
				string irIdleTempValue = NextValue();
				_menu.IRIdleTemp = _ovenRevision.NearestIRCookTemperatureEntry(Temperature.InFahrenheit(int.Parse(irIdleTempValue)));
			}

			// The value count follows from the revision. With 4 groups of 10 recipes, 3 events
			// each and no IR, the file holds 2 + 4 × (1 + 10 × (2 + 3)) = 206 values.
			for (int level1 = 0; level1 < _ovenRevision.NumItemsByMenuLevel[0]; level1++)
			{
				GroupItem level1GroupItem = _menu.NewGroupItem();

				string level1Name = NextValue();
				level1GroupItem.SetName(level1Name, _ovenRevision.OvenModel);
				
				for (int level2 = 0; level2 < _ovenRevision.NumItemsByMenuLevel[1]; level2++)
				{
					string level2Name = NextValue();
					string level2Temp = null;
					if(_ovenRevision.IdleIRTemp_IdleIRRange.Count > 0)
					{
						level2Temp = NextValue();
					}

					// For each recipe the order is name, then IR temperature when present, then
					// time.
					string level2Time = NextValue();
					RecipeItem recipeItem = level1GroupItem.NewRecipeItem();
					recipeItem.MenuRecipe = _menu.NewRecipe();
					recipeItem.SetName(level2Name, _ovenRevision.OvenModel);
					if(_ovenRevision.IdleIRTemp_IdleIRRange.Count > 0)
					{
							recipeItem.MenuRecipe.IRCookTemp = _ovenRevision.NearestIRCookTemperatureEntry(Temperature.InFahrenheit(int.Parse(level2Temp)));
					}
					recipeItem.MenuRecipe.CookTime = Util.ParseCookTime(level2Time);

					for (int eventIndex = 0; eventIndex < _ovenRevision.RecipeEvents_EventsPerRecipe; eventIndex++)
					{
						string eventString = NextValue(); // single value encodes three event components
						string[] eventValues = eventString.Split(new char[] { ' ' });
						// Splitting on single spaces means a doubled space yields an empty part
						// and fails this count. "50 100 0" sets percent time 50, AIR power 100 and
						// WAVE power 0.
						if (eventValues.Length != 3)
						{
							throw new Exception("Expected three recipe events separated by spaces.");
						}
						string eventPercentTime = eventValues[0];
						string eventPercentAir = eventValues[1];
						string eventPercentWave = eventValues[2];

						if (recipeItem != null)
						{
							MenuRecipeEvent menuRecipeEvent = recipeItem.MenuRecipe.NewRecipeEvent();
							menuRecipeEvent.PercentTime = int.Parse(eventPercentTime);
							menuRecipeEvent.GetRecipeCookMode(air).PercentPower = int.Parse(eventPercentAir);
							menuRecipeEvent.GetRecipeCookMode(wave).PercentPower = int.Parse(eventPercentWave);
						}
					}
				}
			}
		}

		/// <summary>
		/// Matches case-insensitively under the current culture. Two spellings map to C3, and an
		/// unknown type throws.
		/// </summary>
		private OvenModel.ModelType TranslateOvenType(string type)
		{
			// recall [ovenType,cookTemp,levelsOfMenusDetermines#groupItems_LevelHierarchy,recipesPerLevel(numLevels)...recipeEvents(recipesPerLevel(level)...Rows=numLevels{(namePerGroup)+[numRecipesInLevel[@level]{(name,time,[numEventsPerRecipe{(percentTime),(percentProg1),(percentProg2)...percentProgN}]xN)}]})

			if (type.Equals("C3OMenu", StringComparison.CurrentCultureIgnoreCase)
				|| type.Equals("C3V2Mnu", StringComparison.CurrentCultureIgnoreCase))
				return OvenModel.ModelType.mtC3;

			if (type.Equals("Tornado", StringComparison.CurrentCultureIgnoreCase))
				return OvenModel.ModelType.mtNGC;
			
			if (type.Equals("DNK", StringComparison.CurrentCultureIgnoreCase))
				return OvenModel.ModelType.mtDNK;


			throw new Exception(String.Format("Unknown oven type {0}.", type));
		}

		/// <summary>
		/// A current revision of the same model type is reused; otherwise the provider's default
		/// revision for that type is fetched by ID.
		/// </summary>
		private OvenRevision TranslateOvenRevision(OvenModel.ModelType modelType)
		{
			if (modelType == OvenModel.ModelType.mtC3)
			{ 
				if ((_currentRevision != null) && (OvenModel.GetModelType(_currentRevision.OvenModel.OvenModelID) == OvenModel.ModelType.mtC3))
					return _currentRevision;
				else
					return _ovenModelProvider.GetOvenRevision("C3-64");
			}
			if (modelType == OvenModel.ModelType.mtNGC)
			{
				if ((_currentRevision != null) && (OvenModel.GetModelType(_currentRevision.OvenModel.OvenModelID) == OvenModel.ModelType.mtNGC))
					return _currentRevision;
				else
					return _ovenModelProvider.GetOvenRevision("GMUSA");
			}
			if (modelType == OvenModel.ModelType.mtDNK)
			{
				if ((_currentRevision != null) && (OvenModel.GetModelType(_currentRevision.OvenModel.OvenModelID) == OvenModel.ModelType.mtDNK))
					return _currentRevision;
				else
					return _ovenModelProvider.GetOvenRevision("DNK");
			}
			throw new Exception(String.Format("Unknown oven model type {0}.", modelType));
		}

		private void Begin()
		{
			_current = _values.GetEnumerator();
			_hasNextValue = _current.MoveNext();
		}

		/// <summary>
		/// Returns the value under the cursor, then advances. Once the list is exhausted, the
		/// enumerator's Current is null, so a later int.Parse on it throws.
		/// </summary>
		private string NextValue()
		{
			string value = _current.Current;
			_hasNextValue = _current.MoveNext();
			return value;
		}

		private bool HasNextValue()
		{
			return _hasNextValue;
		}
	}
}
