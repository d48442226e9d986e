/*
 * Holds a cookbook's recipe headers and keyword set for one CookbookProvider, with a version and
 * release date fixed at construction. Changes go through NewRecipe, DeleteRecipe, AddKeyword and
 * DeleteKeyword. Each of these signals its UpdateControls Independent so observers refresh, and
 * each sets Dirty so the cookbook is known to need saving; AddKeyword sets Dirty only when the
 * keyword is new. As the root of a RecipePath, it has no Parent.
 */
using System;
using System.Collections.Generic;
using UpdateControls;
using ChefCommPlus.Measures;
using UpdateControls.Fields;
using ChefCommPlus.Memento;

namespace ChefCommPlus.BusinessObjects
{
	public class Cookbook : RecipePath, SavedObject
	{
		private CookbookProvider _cookbookProvider;
		private string _version;
		private DateTime _releaseDate;

		private List<RecipeHeader> _recipes = new List<RecipeHeader>();
		private SortedList<Keyword, Keyword> _keywords = new SortedList<Keyword, Keyword>();
		private Boolean _dirty = false;

		private Independent _dynRecipes = new Independent();
		private Independent _dynKeywords = new Independent();
		private Independent _dynDirty = new Independent();

		public Cookbook(CookbookProvider cookbookProvider, string version, DateTime releaseDate)
		{
			_cookbookProvider = cookbookProvider;
			_version = version;
			_releaseDate = releaseDate;
		}

		public string Version
		{
			get { return _version; }
		}

		public DateTime ReleaseDate
		{
			get { return _releaseDate; }
		}

		public string Name
		{
			get
			{
				// The display name comes from the provider's source type, and any type other than
				// master or local gives an empty string.
				if (_cookbookProvider.RecipeSourceType == RecipeSourceType.rstMasterCookbook)
					return "Master Cookbook";
				else if (_cookbookProvider.RecipeSourceType == RecipeSourceType.rstLocalCookbook)
					return "Local Cookbook";
				else
					return "";
			}
		}

		public CookbookProvider CookBookProvider
		{
			get { return _cookbookProvider; }
		}

		#region RecipePath implementation

		public RecipePath Parent
		{
			get { return null; }
		}

		public IList<Item> SubItems
		{
			get
			{
				throw new Exception("The method or operation is not implemented.");
			}
		}

		public void DeleteSubItem(Item subItem)
		{
		}

		public void DeleteSubItemAndShift(Item subItem)
		{
		}

		public int IndexOfSubItem(Item subItem)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public GroupItem NewGroupItem()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public GroupItem NewGroupItem(int index)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public RecipeItem NewRecipeItem()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public RecipeItem NewRecipeItem(int index)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		#endregion

		public IEnumerable<RecipeHeader> Recipes
		{
			get { _dynRecipes.OnGet(); return _recipes; }
		}

		public RecipeHeader NewRecipe()
		{
			_dynRecipes.OnSet();
			// The new header takes the provider's source type and is appended, so Recipes lists it
			// last.
			RecipeHeader ret = new RecipeHeader(_cookbookProvider, this, this);
            ret.RecipeSourceType = _cookbookProvider.RecipeSourceType;
			_recipes.Add(ret);
			SetDirty();
			return ret;
		}

		public void DeleteRecipe(RecipeHeader recipe)
		{
			_dynRecipes.OnSet();
			_recipes.Remove(recipe);
			SetDirty();
		}

		public IEnumerable<RecipeHeader> GetRecipes(CourseType courseType, DishType dishType, string keyword, OvenModel ovenModel)
		{
			// Recording the read before filtering lets observers refresh when recipes are added or
			// removed. Course type and oven model must be equal, while a null dishType or an empty
			// keyword matches any recipe. For example, a null dishType with keyword "soup" returns
			// every recipe of that course and oven whose keywords match "soup".
			_dynRecipes.OnGet();
			foreach (RecipeHeader recipe in _recipes)
				if (recipe.CourseType == courseType &&
					(dishType == null || recipe.DishType == dishType) &&
					(String.IsNullOrEmpty(keyword) || recipe.MatchesKeyword(keyword)) &&
					recipe.OvenModel == ovenModel)
					yield return recipe;
		}

		public Keyword AddKeyword(string text)
		{
			_dynKeywords.OnSet();
			Keyword keyword = new Keyword(text);
			Keyword existing = null;
			// Keywords are compared by the SortedList's key comparer, so text equal to an existing
			// keyword returns that existing instance and leaves Dirty unchanged.
			if (_keywords.TryGetValue(keyword, out existing))
				return existing;
			else
			{
				_keywords.Add(keyword, keyword);
				SetDirty();
				return keyword;
			}
		}

		public void DeleteKeyword(Keyword keyword)
		{
			_dynKeywords.OnSet();
			_keywords.Remove(keyword);
			SetDirty();
		}

		public IEnumerable<Keyword> Keywords
		{
			// Keys come back in the sorted order kept by the SortedList.
			get { _dynKeywords.OnGet(); return _keywords.Keys; }
		}

		public Boolean Dirty
		{
			get { _dynDirty.OnGet(); return _dirty; }
			set { _dynDirty.OnSet(); _dirty = value; }
		}

		public void SetDirty()
		{
			Dirty = true;
		}
	}
}
