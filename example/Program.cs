/*
 * A console run that reads a menu file, prints it and writes it to a second path. It checks for
 * exactly two arguments, then loads the oven models and configurations into their singleton
 * providers. Next it parses the menu named first and prints its name, configuration, cook
 * temperature, groups, recipes and each recipe's events. Last, MenuWriter writes the menu to the
 * second path. It returns 2 on a wrong argument count and 0 once the copy is written.
 */
using System;
using System.IO;
using System.Linq;
using ChefCommPlus.BusinessObjects;

namespace ChefCommPlus.Example
{
	/// <summary>
	/// Plays the library's caller: loads the oven data and configurations, reads the menu file
	/// named first, prints its groups and recipes, and writes the menu to the second path.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			// With any other count nothing is loaded or read, and exit code 2 marks a usage error.
			if (args.Length != 2)
			{
				Console.Error.WriteLine("usage: ChefCommPlus.Example <menu.xml> <copy.xml>");
				return 2;
			}
			OvenModelProvider.Instance.LoadModels();
			OvenConfigurationProvider.Instance.LoadConfigurations();

			Menu menu;
			using (Stream stream = File.OpenRead(args[0]))
				menu = new MenuReader().Parse(stream);

			Console.WriteLine("Menu {0} for {1}, cooking at {2}F", menu.Name, menu.OvenConfiguration.OvenConfigurationID, menu.CookTemp.Fahrenheit);
			for (int g = 0; g < menu.GroupRoot.GroupItems.Count; g++)
			{
				GroupItem group = menu.GroupRoot.GroupItems[g];
				// Null group slots are skipped but still counted, so printed numbers follow list
				// positions: a null at index 1 makes the next group print as Group 3.
				if (group == null)
					continue;
				Console.WriteLine("Group {0}: {1}", g + 1, DisplayNameUtil.ToString(group.DisplayName));
				for (int r = 0; r < group.SubItems.Count; r++)
				{
					// Sub-items that are not RecipeItem, or whose MenuRecipe is null, are skipped
					// but likewise keep their place in the numbering.
					MenuRecipe recipe = (group.SubItems[r] as RecipeItem)?.MenuRecipe;
					if (recipe == null)
						continue;
					Console.WriteLine("  Recipe {0}: {1}, {2}", r + 1, DisplayNameUtil.ToString(recipe.DisplayName), Util.FormatCookTime(recipe.CookTime));
					// Event numbers restart at 1 for each recipe.
					int sequence = 1;
					foreach (MenuRecipeEvent recipeEvent in recipe.RecipeEvents)
					{
						// Gives text such as "AIR 100%, WAVE 40%", in the order the event holds
						// its modes.
						string modes = string.Join(", ", recipeEvent.CookModes.Select(m => m.OvenCookMode.ID + " " + m.PercentPower + "%"));
						Console.WriteLine("    Event {0}: {1}% of the time, {2}{3}", sequence++, recipeEvent.PercentTime, modes,
							string.IsNullOrEmpty(recipeEvent.Instruction) ? "" : ", \"" + recipeEvent.Instruction + "\"");
					}
				}
			}

			MenuWriter.WriteMenu(menu, args[1]);
			Console.WriteLine("Written to {0}", args[1]);
			return 0;
		}
	}
}
