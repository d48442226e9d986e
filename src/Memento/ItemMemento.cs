using System.Collections.Generic;

namespace ChefCommPlus.Memento
{
	/// <summary>
	/// The persistent form of a menu item: a group holds sub-items, a recipe item its recipe.
	/// </summary>
	public class ItemMemento
	{
		public string Name { get; set; }
		public List<string> DisplayNames { get; set; } = new List<string>();
		public string Icon { get; set; }
		public string Image { get; set; }
		public List<ItemMemento> Items { get; } = new List<ItemMemento>();
		public RecipeMemento Recipe { get; set; }

		public ItemMemento NewItem()
		{
			ItemMemento item = new ItemMemento();
			Items.Add(item);
			return item;
		}

		public void NewNullItem()
		{
			Items.Add(null);
		}

		public RecipeMemento NewRecipe()
		{
			Recipe = new RecipeMemento();
			return Recipe;
		}
	}
}
