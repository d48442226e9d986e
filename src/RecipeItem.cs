/*
 * Represents a menu item that wraps one MenuRecipe. The icon, legacy icon and display name are
 * read from and written to that recipe, and the memento hooks delegate to its WriteMemento and
 * ReadMemento. Only MenuRecipe is dependency-tracked and marks the item dirty; Level and Index are
 * plain fields.
 */
using System.Collections.Generic;
using ChefCommPlus.Memento;
using Mallardsoft.XML;
using UpdateControls;

namespace ChefCommPlus.BusinessObjects
{
	public class RecipeItem : Item
	{
		MenuRecipe _menuRecipe;
		string _iconFile;
		int _level;
		int _index;

		Independent _dynMenuRecipe = new Independent();

		public RecipeItem(RecipePath owner, SavedObject savedObject)
			: base(owner, savedObject)
		{
		}

		public MenuRecipe MenuRecipe
		{
			get
			{
				_dynMenuRecipe.OnGet();
				return _menuRecipe;
			}
			set
			{
				_dynMenuRecipe.OnSet();
				_menuRecipe = value;
				this.SavedObject.SetDirty();
			}
		}

		/// <summary>
		/// Reads and writes go straight to the wrapped recipe, so MenuRecipe must be set first.
		/// </summary>
		public override string IconFile
		{
			get
			{
				return _menuRecipe.IconFile;
			}
			set
			{
				_menuRecipe.IconFile = value;
			}
		}

		public override string LegacyIconFile
		{
			get
			{
				return _menuRecipe.LegacyIconFile;
			}
			set
			{
				_menuRecipe.LegacyIconFile = value;
			}
		}

		public int Level
		{
			get
			{
				return _level;
			}
			set
			{
				_level = value;
			}
		}

		public int Index
		{
			get
			{
				return _index;
			}
			set
			{
				_index = value;
			}
		}
		/// <summary>
		/// Creates a recipe from the menu when none is attached, resets it to defaults for slot
		/// rIndex, then names it with the "RECIPE " prefix for the menu's oven model.
		/// </summary>
		public override void Clear(Menu menu, int rIndex, int glevel)
		{
			if (this.MenuRecipe == null)
			{
				this.MenuRecipe = menu.NewRecipe();
			}
			this.MenuRecipe.SetDefaults(menu.OvenConfiguration, rIndex);
			SetName("RECIPE ", menu.OvenConfiguration.OvenRevision.OvenModel);
		}

		public override List<string> DisplayName
		{
			get
			{
				return this.MenuRecipe != null ? this.MenuRecipe.DisplayName : new List<string>();
			}
			set
			{
				if (this.MenuRecipe != null) this.MenuRecipe.DisplayName = value; this.SavedObject.SetDirty();
			}
		}

		protected override void WriteMementoDetail(ItemMemento itemMemento, OvenConfiguration ovenConfiguration)
		{
			RecipeMemento recipeMemento = itemMemento.NewRecipe();
			_menuRecipe.WriteMemento(recipeMemento, ovenConfiguration);
		}

		protected override void ReadMementoDetail(ItemMemento itemMemento, OvenConfiguration ovenConfiguration)
		{
			_menuRecipe.ReadMemento(itemMemento.Recipe, ovenConfiguration);
		}

		/// <summary>
		/// True only when the given recipe is the one this item wraps, compared with ==.
		/// </summary>
		public override bool Contains(MenuRecipe recipe)
		{
			return _menuRecipe == recipe;
		}
	}
}
