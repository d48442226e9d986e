/*
 * Reads menus from XML through MenuReader and writes them with MenuWriter, taking a sample
 * lunch.xml that sits next to the test binaries. It checks the groups, recipes and events read
 * from that sample, and the refusal of temperature indexes that fall outside a revision's tables.
 * A round trip is tested for each revision whose writer branch differs. The copies are compared
 * through Describe, which flattens everything written into text, so values are compared by table
 * index, not by object identity.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using ChefCommPlus.BusinessObjects;
using Xunit;

namespace ChefCommPlus.BusinessObjects.Tests
{
	public class MenuFileTests : OvenData
	{
		/// <summary>
		/// The sample is found in the application's base directory, so it has to be copied to the
		/// test output.
		/// </summary>
		private static readonly string Sample = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "lunch.xml");

		private static Menu Read(string text)
		{
			return new MenuReader().Parse(new MemoryStream(Encoding.UTF8.GetBytes(text)));
		}

		[Fact]
		public void SampleMenuReadsIntoGroupsRecipesAndEvents()
		{
			Menu menu = Read(File.ReadAllText(Sample));
			Assert.Equal("Lunch", menu.Name);
			Assert.Same(Configuration("GMUSA"), menu.OvenConfiguration);
			Assert.Equal(400, menu.CookTemp.Fahrenheit);
			Assert.Equal(2, menu.IRIdleTemp.TableIndex);
			// Empty group slots are kept: slots 1 and 2 read back as null between two groups.
			Assert.Equal(new[] { true, false, false, true }, menu.GroupRoot.GroupItems.Select(g => g != null));
			GroupItem sandwiches = menu.GroupRoot.GroupItems[0];
			Assert.Equal(new[] { "SANDWICHES" }, sandwiches.DisplayName);
			MenuRecipe club = ((RecipeItem)sandwiches.SubItems[0]).MenuRecipe;
			Assert.Null(sandwiches.SubItems[1]);
			Assert.Equal(new[] { "CLUB", "SANDWICH" }, club.DisplayName);
			Assert.Equal(TimeSpan.FromSeconds(75), club.CookTime);
			Assert.Equal("Toasted", club.Notes);
			Assert.Equal(400, club.IRCookTemp.Fahrenheit);
			Assert.Equal(new[] { 40, 60 }, club.RecipeEvents.Select(e => e.PercentTime));
			Assert.Equal(new[] { "AIR 80", "WAVE 0" }, club.RecipeEvents[1].CookModes.Select(m => m.OvenCookMode.ID + " " + m.PercentPower));
			Assert.Equal("Turn over", club.RecipeEvents[1].Instruction);
			Assert.Equal("Screen", ((RecipeItem)menu.GroupRoot.GroupItems[3].SubItems[1]).MenuRecipe.Vessel);
			Assert.Equal(3, menu.Recipes.Count);

			MenuReader reader = new MenuReader();
			Menu first = reader.Parse(new MemoryStream(Encoding.UTF8.GetBytes(File.ReadAllText(Sample))));
			Menu second = reader.Parse(new MemoryStream(Encoding.UTF8.GetBytes(File.ReadAllText(Sample))));
			// A reused reader gives identical menus on each parse, but each parse creates recipes
			// of its own, so no recipe is shared.
			Assert.Empty(first.Recipes.Intersect(second.Recipes));
			Assert.Equal(Describe(menu), Describe(first));
			Assert.Equal(Describe(menu), Describe(second));
		}

		[Fact]
		public void IndexesOutOfTheRevisionsRangeAreRefused()
		{
			string sample = File.ReadAllText(Sample);
			// Index 12 lies beyond the sample revision's cook temperature table.
			Exception cook = Assert.Throws<Exception>(() => Read(sample.Replace("<cookTemperatureIndex>5<", "<cookTemperatureIndex>12<")));
			Assert.Equal("The cook temperature index is out of range", cook.Message);
			// Table indexes start at 1, so 0 is out of range for the IR table.
			Exception ir = Assert.Throws<Exception>(() => Read(sample.Replace("<IRCookTemperatureIndex>5<", "<IRCookTemperatureIndex>0<")));
			Assert.Equal("The IR cook temperature index is out of range", ir.Message);
			// An offset element with index 1 is inserted, and the sample's revision refuses it.
			Exception offset = Assert.Throws<Exception>(() => Read(sample.Replace("<IRSettings", "<temperatureOffsets><temperatureOffsetIndex>1</temperatureOffsetIndex></temperatureOffsets><IRSettings")));
			Assert.Equal("The temperature offset index is out of range", offset.Message);
		}

		/// <summary>
		/// A menu of one group with two recipes for the revision, cook temperatures at the given
		/// table indexes; edit then sets what the revision's own branch writes.
		/// </summary>
		private static Menu Build(string revisionID, Action<Menu, MenuRecipe> edit)
		{
			// Builds one group in slot 1, with recipes in slots 2 and 4, so empty group and recipe
			// slots are also written. The cook temperature is the fourth table entry. Each recipe
			// gets its number in its name, time, notes, quantity and instruction, then the
			// revision's edit runs once for that recipe.
			OvenConfiguration configuration = Configuration(revisionID);
			OvenRevision revision = configuration.OvenRevision;
			Menu menu = new Menu();
			menu.Name = "Trip " + revisionID;
			menu.OvenConfiguration = configuration;
			menu.CookTemp = revision.OvenSet_TemperatureRange[3];
			GroupItem group = menu.GroupRoot.NewGroupItem(1);
			group.SetName("HOT FOOD", revision.OvenModel);
			for (int i = 1; i <= 2; i++)
			{
				RecipeItem item = group.NewRecipeItem(2 * i);
				item.MenuRecipe = menu.NewRecipe();
				MenuRecipe recipe = item.MenuRecipe;
				recipe.SetDefaults(configuration, i);
				recipe.DisplayName = new List<string> { "DISH " + i };
				recipe.CookTime = TimeSpan.FromSeconds(30 * i);
				recipe.Notes = "note " + i;
				recipe.Quantity = i;
				recipe.RecipeEvents[0].PercentTime = 100;
				recipe.RecipeEvents[0].Instruction = "Serve " + i;
				edit(menu, recipe);
			}
			return menu;
		}

		/// <summary>
		/// Everything the writer writes, as text.
		/// </summary>
		private static string Describe(Menu menu)
		{
			// Empty groups print as "-" and empty recipe slots as an index followed by "-".
			// Optional temperatures print blank when null. Range modes show "=value" and the
			// others show a percent power.
			StringBuilder text = new StringBuilder();
			text.AppendFormat("{0} {1} cook {2} ir {3} offsets {4} stone {5} mode {6}\n", menu.Name, menu.OvenConfiguration.OvenConfigurationID,
				string.Join(",", menu.CookTemps.Select(t => t.TableIndex)), menu.IRIdleTemp?.TableIndex,
				string.Join(",", menu.TemperatureOffsets.Select(t => t.TableIndex)), menu.Stone, menu.TemperatureMode);
			for (int g = 0; g < menu.GroupRoot.GroupItems.Count; g++)
			{
				GroupItem group = menu.GroupRoot.GroupItems[g];
				text.AppendFormat("group {0} {1} {2}\n", g, group == null ? "-" : string.Join("|", group.DisplayName), group?.IconFile);
				for (int r = 0; group != null && r < group.SubItems.Count; r++)
				{
					MenuRecipe recipe = (group.SubItems[r] as RecipeItem)?.MenuRecipe;
					if (recipe == null)
					{
						text.AppendFormat("  {0} -\n", r);
						continue;
					}
					text.AppendFormat("  {0} {1} {2}s {3} qty {4} ir {5} shelves {6}/{7}/{8} fan {9} check {10} belt {11}/{12} profile {13}\n", r,
						string.Join("|", recipe.DisplayName), recipe.CookTime.TotalSeconds, recipe.Notes, recipe.Quantity, recipe.IRCookTemp?.TableIndex,
						recipe.ShelvesSelection, recipe.ShelfNumber, recipe.EnhancedCookTime, recipe.FanTimeR.TotalSeconds, recipe.CheckFoodTime.TotalSeconds,
						recipe.BeltSpeedR.TotalSeconds, recipe.BeltSpeedF.TotalSeconds, recipe.ProfileTemp?.TableIndex);
					foreach (MenuRecipeEvent recipeEvent in recipe.RecipeEvents)
						text.AppendFormat("    {0}% {1} {2}\n", recipeEvent.PercentTime, recipeEvent.Instruction,
							string.Join(",", recipeEvent.CookModes.Select(m => m.OvenCookMode.ID + (m.OvenCookMode.Type == OvenCookMode.ModeType.Range ? "=" + m.RangeValue : " " + m.PercentPower))));
				}
			}
			return text.ToString();
		}

		[Fact]
		public void WrittenMenusReadBackTheSameForEachRevisionBranch()
		{
			// Each edit sets only the fields that its revision's writer branch writes. C3-64 keeps
			// the defaults from Build.
			Dictionary<string, Action<Menu, MenuRecipe>> branches = new Dictionary<string, Action<Menu, MenuRecipe>>
			{
				["C3-64"] = (menu, recipe) => { },
				["GMUSA"] = (menu, recipe) => { menu.GroupRoot.GroupItems[1].IconFile = "starters.png"; menu.IRIdleTemp = menu.OvenRevision.IdleIRTemp_IdleIRRange[1]; recipe.IRCookTemp = menu.OvenRevision.IdleIRTemp_IdleIRRange[4]; },
				["G5"] = (menu, recipe) => { recipe.EnhancedCookTime = true; recipe.FanTimeR = TimeSpan.FromMinutes(5); },
				["HHD_PAN"] = (menu, recipe) => recipe.CheckFoodTime = TimeSpan.FromSeconds(90),
				["BULLET"] = (menu, recipe) =>
				{
					// Edits run once per recipe, so menu-level additions are guarded to happen
					// only once. Otherwise a second offset pair would be added.
					if (menu.TemperatureOffsets.Count == 0)
					{
						menu.NewTempOffset(menu.OvenRevision.TemperatureOffset_Range[2]);
						menu.NewTempOffset(menu.OvenRevision.TemperatureOffset_Range[3]);
						menu.Stone = true;
					}
					// BULLET's WAVE is a range mode, so the second event gets the text value
					// "High".
					recipe.RecipeEvents[1].GetRecipeCookMode(menu.OvenRevision.OvenModel.LookupOvenCookMode("WAVE")).RangeValue = "High";
				},
				["ENCORE"] = (menu, recipe) =>
				{
					if (menu.TemperatureOffsets.Count == 0)
						menu.NewTempOffset(menu.OvenRevision.TemperatureOffset_Range[2]);
				},
				["I3"] = (menu, recipe) =>
				{
					// The menu starts with the one cook temperature set in Build, so a second
					// entry is added only on the first call.
					if (menu.CookTemps.Count == 1)
						menu.NewCookTemp(menu.OvenRevision.OvenSet_TemperatureRange[7]);
					menu.TemperatureMode = 2;
				},
				["HHC3240"] = (menu, recipe) => { recipe.BeltSpeedF = TimeSpan.FromSeconds(60); recipe.ProfileTemp = menu.OvenRevision.GasConveyorProfileTempRange[2]; },
			};
			foreach (KeyValuePair<string, Action<Menu, MenuRecipe>> branch in branches)
			{
				Menu menu = Build(branch.Key, branch.Value);
				string file = Path.GetTempFileName();
				try
				{
					// Writing to a real file, reading it back, and comparing the descriptions
					// checks that every field survives the writer and the reader.
					MenuWriter.WriteMenu(menu, file);
					Menu copy;
					using (Stream stream = File.OpenRead(file))
						copy = new MenuReader().Parse(stream);
					Assert.Equal(Describe(menu), Describe(copy));
				}
				finally
				{
					File.Delete(file);
				}
			}
		}
	}
}
