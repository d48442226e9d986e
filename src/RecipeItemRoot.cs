/*
 * Keeps the ordered list of recipe items for a menu. Each new item shares this root's RecipePath
 * and SavedObject, and adding or deleting an item notifies the list's Independent and calls
 * SetDirty.
 */
using System;
using System.Collections.Generic;
using DesignerData.Coll;
using Mallardsoft.XML;
using Mallardsoft.XML.Coll;
using UpdateControls;

namespace ChefCommPlus.BusinessObjects
{
	public class RecipeItemRoot
	{
		RecipePath _recipePath;
		SavedObject _savedObject;
		Menu _menu;
		List<RecipeItem> _recipeItems = new List<RecipeItem>();

		Independent _dynRecipeItems = new Independent();

		public RecipeItemRoot(RecipePath recipePath, SavedObject savedObject, Menu menu)
		{
			_recipePath = recipePath;
			_savedObject = savedObject;
			_menu = menu;
		}

		public RecipeItem NewRecipeItem()
		{
			_dynRecipeItems.OnSet();
			RecipeItem item = new RecipeItem(_recipePath, _savedObject);

			// Either branch appends the new item at the end of the list.
			if (_recipeItems.Count == 0)
			{
				_recipeItems.Add(item);
			}
			else
			{
				_recipeItems.Insert(_recipeItems.Count, item);
			}

			_savedObject.SetDirty();
			return item;
		}
		public void DeleteRecipeItem(RecipeItem recipeItem)
		{
			_dynRecipeItems.OnSet();
			_recipeItems.Remove(recipeItem);
			_savedObject.SetDirty();
		}
		public IList<RecipeItem> RecipeItems
		{
			get
			{
				_dynRecipeItems.OnGet();
				return _recipeItems;
			}
		}
		/// <summary>
		/// Reads the count without OnGet, so unlike RecipeItems it is not dependency-tracked.
		/// </summary>
		public int Count
		{
			get
			{
				return _recipeItems.Count;
			}
		}

		/// <summary>
		/// Null entries are skipped, and the first item that wraps the recipe ends the search.
		/// </summary>
		public bool Contains(MenuRecipe recipe)
		{
			foreach (RecipeItem recipeItem in RecipeItems)
			{
				if (recipeItem != null && recipeItem.Contains(recipe))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns -1 when the item is not in the list.
		/// </summary>
		public int IndexOfRecipeItem(RecipeItem recipeItem)
		{
			return RecipeItems.IndexOf(recipeItem);
		}
	}
}
