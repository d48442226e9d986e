/*
 * Represents a recipe's identity and search data (name, type codes, oven model and keywords) and
 * owns its RecipeDetail. The detail is loaded lazily: the first read of Detail creates it and asks
 * the CookbookProvider to fill it, while InitializeDetail and the two Read methods create it
 * without loading. WriteMemento and ReadMemento copy the header, detail and events to and from a
 * RecipeMemento, and ReadItemMemento builds the same state from a menu item. Every setter notifies
 * its UpdateControls Independent and calls SetDirty on the SavedObject shared with the detail.
 */
using System;
using System.Collections.Generic;
using ChefCommPlus.Memento;
using DesignerData.Coll;
using Mallardsoft.XML;
using Mallardsoft.XML.Coll;
using UpdateControls;

namespace ChefCommPlus.BusinessObjects
{
	public class RecipeHeader
	{
		/// <summary>
		/// Separators MatchesKeyword uses to split the name into words.
		/// </summary>
		private readonly char[] delimiters = new char[] { ' ', ',' };

		CookbookProvider _cookbookProvider;
		RecipePath _path;

		SavedObject _savedObject;
		/// <summary>
		/// Keyed and valued by the same Keyword and used as a sorted set: Keywords yields them in
		/// Keyword sort order, and duplicates are dropped.
		/// </summary>
		SortedList<Keyword, Keyword> _keywords = new SortedList<Keyword, Keyword>();
		RecipeDetail _detail = null;

		string _id;
		string _name;
		DishType _dishType;
		CourseType _courseType;
		OvenModel _ovenModel;
		RecipeSourceType _recipeSourceType;

		Independent _dynID = new Independent();
		Independent _dynName = new Independent();
		Independent _dynDishType = new Independent();
		Independent _dynCourseType = new Independent();
		Independent _dynOvenModel = new Independent();
		Independent _dynRecipeSourceType = new Independent();
		Independent _dynKeywords = new Independent();

		/// <summary>
		/// _savedObject has to be set before RecipeSourceType is assigned, because that setter
		/// calls SetDirty; a null provider means a menu recipe.
		/// </summary>
		public RecipeHeader(CookbookProvider cookbookProvider, RecipePath path, SavedObject savedObject)
		{
			_cookbookProvider = cookbookProvider;
			_savedObject = savedObject;

			if (cookbookProvider == null)
				this.RecipeSourceType = ChefCommPlus.BusinessObjects.RecipeSourceType.rstMenu;
			else
				this.RecipeSourceType = cookbookProvider.RecipeSourceType;
			_path = path;
		}

		public string ID
		{
			get
			{
				_dynID.OnGet();
				return _id;
			}
			set
			{
				_dynID.OnSet();
				_id = value;
				_savedObject.SetDirty();
			}
		}
		public string Name
		{
			get
			{
				_dynName.OnGet();
				return _name;
			}
			set
			{
				_dynName.OnSet();
				_name = value;
				_savedObject.SetDirty();
			}
		}
		public DishType DishType
		{
			get
			{
				_dynDishType.OnGet();
				return _dishType;
			}
			set
			{
				_dynDishType.OnSet();
				_dishType = value;
				_savedObject.SetDirty();
			}
		}
		public CourseType CourseType
		{
			get
			{
				_dynCourseType.OnGet();
				return _courseType;
			}
			set
			{
				_dynCourseType.OnSet();
				_courseType = value;
				_savedObject.SetDirty();
			}
		}
		public OvenModel OvenModel
		{
			get
			{
				_dynOvenModel.OnGet();
				return _ovenModel;
			}
			set
			{
				_dynOvenModel.OnSet();
				_ovenModel = value;
				_savedObject.SetDirty();
			}
		}

		public RecipeSourceType RecipeSourceType
		{
			get
			{
				_dynRecipeSourceType.OnGet();
				return _recipeSourceType;
			}
			set
			{
				_dynRecipeSourceType.OnSet();
				_recipeSourceType = value;
				_savedObject.SetDirty();
			}
		}

		/// <summary>
		/// Creates an empty detail without calling LoadDetails; once this has run, Detail returns
		/// this object and never loads from the provider.
		/// </summary>
		public RecipeDetail InitializeDetail()
		{
			if (_detail == null)
				_detail = new RecipeDetail(_savedObject);
			return _detail;
		}

		public RecipePath Path
		{
			get
			{
				return _path;
			}
		}

		/// <summary>
		/// On the first read with a provider, LoadDetails fills the new detail; without a provider
		/// the detail stays empty.
		/// </summary>
		public RecipeDetail Detail
		{
			get
			{
				if (_detail == null)
				{
					_detail = new RecipeDetail(_savedObject);
					if (_cookbookProvider != null)
						_cookbookProvider.LoadDetails(this, _detail);
				}
				return _detail;
			}
		}

		/// <summary>
		/// Duplicates are ignored, and only an actual addition calls SetDirty, though OnSet runs
		/// either way.
		/// </summary>
		public void AddKeyword(Keyword keyword)
		{
			_dynKeywords.OnSet();
			if (!_keywords.ContainsKey(keyword))
			{
				_savedObject.SetDirty();
				_keywords.Add(keyword, keyword);
			}
		}
		/// <summary>
		/// Removing an absent keyword changes nothing but still calls SetDirty.
		/// </summary>
		public void DeleteKeyword(Keyword keyword)
		{
			_dynKeywords.OnSet();
			_keywords.Remove(keyword);
			_savedObject.SetDirty();
		}
		public IList<Keyword> Keywords
		{
			get
			{
				_dynKeywords.OnGet();
				return _keywords.Keys;
			}
		}


		/// <summary>
		/// Values are read through Detail, so writing a header whose detail was never touched first
		/// loads it from the provider.
		/// </summary>
		public void WriteMemento(RecipeMemento recipeMemento, OvenConfiguration ovenConfiguration)
		{
			recipeMemento.Name = _name;
			if (_courseType != null)
				recipeMemento.CourseType = _courseType.ID;
			if (_dishType != null)
				recipeMemento.DishType = _dishType.ID;
			recipeMemento.OvenConfigurationID = ovenConfiguration.OvenConfigurationID;

			recipeMemento.Description = Detail.Description;
			recipeMemento.OscRackOn = Detail.OscRackOn;
			recipeMemento.OscRackSelectionOn = Detail.OscRackSelectionOn;
			recipeMemento.Source = Detail.Source;
			// Stored as whole seconds, truncated: a cook time of 90.7 seconds is written as 90.
			recipeMemento.CookTime = (int)Detail.CookTime.TotalSeconds;
			// The nearest temperature table entries are written only when a revision is present;
			// the raw temperatures below are written in every case.
			if (ovenConfiguration != null && ovenConfiguration.OvenRevision != null)
			{
				recipeMemento.CookTemperatureEntry = ovenConfiguration.OvenRevision.NearestCookTemperatureEntry(Detail.CookTemperature);
				recipeMemento.IRCookTemperatureEntry = ovenConfiguration.OvenRevision.NearestIRCookTemperatureEntry(Detail.IRCookTemperature);
			}
			recipeMemento.CookTemperature = Detail.CookTemperature;
			recipeMemento.IRCookTemperature = Detail.IRCookTemperature;

			recipeMemento.VesselID = Detail.Vessel;
			recipeMemento.Quantity = Detail.Quantity;

			recipeMemento.RecipeFoodSource = Detail.RecipeFoodSource;
			recipeMemento.FoodManufacturer = Detail.FoodManufacturer;
			recipeMemento.Weight = Detail.Weight;
			recipeMemento.RecipePrep = Detail.RecipePrep;
			recipeMemento.RecipeProcess = Detail.RecipeProcess;
			recipeMemento.StartingState = Detail.StartingState;
			recipeMemento.Comments = Detail.Comments;

			// Keyword text is written in sorted order.
			foreach (Keyword keyword in Keywords)
				recipeMemento.AddKeyword(keyword.Text);

			// Only the Base64 text is saved; the Bitmap in Picture is not re-encoded.
			recipeMemento.Picture = Detail.Base64Image;

			foreach (RecipeEvent recipeEvent in Detail.RecipeEvents)
			{
				EventMemento eventMemento = recipeMemento.NewEvent();
				recipeEvent.WriteMemento(eventMemento);
			}
		}
		/// <summary>
		/// Replaces any existing detail with a new one filled through its setters. Name, course and
		/// dish type are assigned to fields directly, so their Independents are not notified. An
		/// empty or null course or dish code leaves the previous value. The method ends with
		/// SetDirty.
		/// </summary>
		public void ReadMemento(RecipeMemento recipeMemento, OvenModel ovenModel)
		{
			_name = recipeMemento.Name;
			if (recipeMemento.CourseType != "" && recipeMemento.CourseType != null)
				_courseType = CCDictionary.Instance.LookupCourseType(recipeMemento.CourseType);
			if (recipeMemento.DishType != "" && recipeMemento.DishType != null)
				_dishType = CCDictionary.Instance.LookupDishType(recipeMemento.DishType);

			_detail = new RecipeDetail(_savedObject);

			_detail.Description = recipeMemento.Description;
			_detail.OscRackOn = recipeMemento.OscRackOn;
			_detail.OscRackSelectionOn = recipeMemento.OscRackSelectionOn;
			_detail.Source = recipeMemento.Source;
			_detail.CookTime = TimeSpan.FromSeconds(recipeMemento.CookTime);
			_detail.CookTemperature = recipeMemento.CookTemperature;
			_detail.IRCookTemperature = recipeMemento.IRCookTemperature;
			_detail.Vessel = recipeMemento.VesselID;
			_detail.Quantity = recipeMemento.Quantity;
			_detail.RecipeFoodSource = recipeMemento.RecipeFoodSource;
			_detail.FoodManufacturer = recipeMemento.FoodManufacturer;
			_detail.Weight = recipeMemento.Weight;
			_detail.RecipePrep = recipeMemento.RecipePrep;
			_detail.RecipeProcess = recipeMemento.RecipeProcess;
			_detail.RecipePrep = recipeMemento.RecipePrep;
			_detail.StartingState = recipeMemento.StartingState;
			_detail.Comments = recipeMemento.Comments;

			foreach (string keywordText in recipeMemento.Keywords)
			{
				// Each keyword is registered with the provider's cookbook and the Keyword it
				// returns is added, so this needs a non-null provider.
				AddKeyword(_cookbookProvider.Cookbook.AddKeyword(keywordText));
			}

			// The picture is kept both decoded and as the original Base64 string, which
			// WriteMemento saves unchanged.
			_detail.Picture = CookbookParserUtils.LoadBase64Image(recipeMemento.Picture);
			_detail.Base64Image = recipeMemento.Picture;

			// Events are appended in memento order, and each reads its cook modes against the
			// given oven model.
			foreach (EventMemento eventMemento in recipeMemento.Events)
			{
				RecipeEvent recipeEvent = _detail.NewRecipeEvent();
				recipeEvent.ReadMemento(eventMemento, ovenModel);
			}
			_savedObject.SetDirty();
		}

		/// <summary>
		/// Builds a recipe from a menu item. The dish type is always "None Specified", and
		/// keywords and the picture are not read from the item.
		/// </summary>
		public void ReadItemMemento(ItemMemento itemMemento, OvenConfiguration ovenConfiguration, string courseType)
		{
			OvenModel ovenModel = ovenConfiguration.OvenRevision.OvenModel;

			// Unlike ReadMemento, the course type is looked up without an empty check, and the
			// oven model comes from the configuration's revision.
			_name = itemMemento.Recipe.Name;
			_courseType = CCDictionary.Instance.LookupCourseType(courseType);
			_dishType = CCDictionary.Instance.LookupDishTypeByName("None Specified");

			_detail = new RecipeDetail(_savedObject);

			_detail.Description = itemMemento.Recipe.Description;
			_detail.OscRackOn = itemMemento.Recipe.OscRackOn;
			_detail.OscRackSelectionOn = itemMemento.Recipe.OscRackSelectionOn;
			_detail.Source = itemMemento.Recipe.Source;
			_detail.CookTime = TimeSpan.FromSeconds(itemMemento.Recipe.CookTime);
			_detail.CookTemperature = itemMemento.Recipe.CookTemperature;
			_detail.IRCookTemperature = itemMemento.Recipe.IRCookTemperature;
			_detail.Vessel = itemMemento.Recipe.VesselID;
			_detail.Quantity = itemMemento.Recipe.Quantity;

			_detail.RecipeFoodSource = itemMemento.Recipe.RecipeFoodSource;
			_detail.FoodManufacturer = itemMemento.Recipe.FoodManufacturer;
			_detail.Weight = itemMemento.Recipe.Weight;
			_detail.RecipePrep = itemMemento.Recipe.RecipePrep;
			_detail.RecipeProcess = itemMemento.Recipe.RecipeProcess;
			_detail.RecipePrep = itemMemento.Recipe.RecipePrep;
			_detail.StartingState = itemMemento.Recipe.StartingState;
			_detail.Comments = itemMemento.Recipe.Comments;

			foreach (EventMemento eventMemento in itemMemento.Recipe.Events)
			{
				RecipeEvent recipeEvent = _detail.NewRecipeEvent();
				recipeEvent.ReadMemento(eventMemento, ovenModel);
			}
		}

		public bool MatchesKeyword(string search) //True if any word in the name or any keyword starts with search
		{
			// With Name "Chicken, Wings", splitting on space and comma gives "Chicken", "" and
			// "Wings", so a search of "wi" matches "Wings" regardless of case; an empty search
			// matches any name.
			string[] words = Name.Split(delimiters);
			foreach (string word in words)
				if (word.StartsWith(search, StringComparison.CurrentCultureIgnoreCase)) return true;

			foreach (Keyword keyword in Keywords)
			{
				if (keyword.Text.StartsWith(search, StringComparison.CurrentCultureIgnoreCase)) return true;
			}

			return false;
		}
	}
}
