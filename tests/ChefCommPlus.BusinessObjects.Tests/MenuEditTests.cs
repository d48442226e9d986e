/*
 * Edits menus built in memory for catalogue revisions and checks the results. It covers slot
 * placement and deletion of groups and recipe items, default layouts from Clear and SetDefaults,
 * splitting names into label rows, validation messages and exceptions, and cook time text. It also
 * checks memento round trips and MenuDifference. Each test relies on the OvenData base to reload
 * the catalogue and configurations, so revisions and table entries are the shared objects that
 * Configuration returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ChefCommPlus.BusinessObjects;
using ChefCommPlus.Memento;
using Xunit;

namespace ChefCommPlus.BusinessObjects.Tests
{
	public class MenuEditTests : OvenData
	{
		/// <summary>
		/// Picks the configuration for the revision and sets the fifth entry of its cook
		/// temperature table. Menus need that configuration before their revision and model can be
		/// read.
		/// </summary>
		private static Menu NewMenu(string revisionID)
		{
			Menu menu = new Menu();
			menu.OvenConfiguration = Configuration(revisionID);
			menu.CookTemp = menu.OvenRevision.OvenSet_TemperatureRange[4];
			return menu;
		}

		/// <summary>
		/// Empty slots are kept in item lists as nulls, so they appear as "-" to make gaps and
		/// their positions visible in comparisons.
		/// </summary>
		private static List<string> Names(IEnumerable<Item> items)
		{
			return items.Select(i => i == null ? "-" : i.Name).ToList();
		}

		[Fact]
		public void GroupsAndRecipesAreAddedPlacedAndDeleted()
		{
			Menu menu = NewMenu("C3-64");
			OvenModel model = menu.OvenRevision.OvenModel;
			// Trace: NewGroupItem() puts A in slot 0 and NewGroupItem(2) puts C in slot 2, leaving
			// slot 1 empty. The next parameterless call fills that empty slot with B, giving A, B,
			// C.
			menu.NewGroupItem().SetName("A", model);
			menu.NewGroupItem(2).SetName("C", model);
			menu.NewGroupItem().SetName("B", model);
			Assert.Equal(new[] { "A", "B", "C" }, Names(menu.GroupRoot.GroupItems));

			GroupItem a = menu.GroupRoot.GroupItems[0];
			RecipeItem first = a.NewRecipeItem();
			// A recipe item holds no recipe until one is attached. NewRecipe registers each recipe
			// with the menu, which is why Recipes counts two below.
			first.MenuRecipe = menu.NewRecipe();
			first.SetName("ONE", model);
			// Placing at index 3 pads slots 1 and 2 with empty entries.
			RecipeItem fourth = a.NewRecipeItem(3);
			fourth.MenuRecipe = menu.NewRecipe();
			fourth.SetName("FOUR", model);
			Assert.Equal(new[] { "ONE", "-", "-", "FOUR" }, Names(a.SubItems));
			Assert.Equal(2, menu.Recipes.Count);

			// DeleteSubItem only empties the slot, so FOUR stays at index 3.
			a.DeleteSubItem(first);
			Assert.Equal(new[] { "-", "-", "-", "FOUR" }, Names(a.SubItems));
			// DeleteSubItemAndShift with null removes one empty slot and moves later items down,
			// so the list shrinks from four entries to three.
			a.DeleteSubItemAndShift(null);
			Assert.Equal(new[] { "-", "-", "FOUR" }, Names(a.SubItems));

			// Removing B shifts C down to slot 1.
			menu.DeleteSubItemAndShift(menu.GroupRoot.GroupItems[1]);
			Assert.Equal(new[] { "A", "C" }, Names(menu.GroupRoot.GroupItems));
			// Clear renames the group to GROUP 1 and fills it. The test then expects DeleteSubItem
			// on the menu to leave the group in slot 0 under that name while all eight of its
			// sub-item slots become empty.
			a.Clear(menu, 1, 1);
			menu.DeleteSubItem(a);
			Assert.Equal(new[] { "GROUP 1", "C" }, Names(menu.GroupRoot.GroupItems));
			Assert.Equal(Enumerable.Repeat("-", 8), Names(a.SubItems));
		}

		[Fact]
		public void ClearBuildsTheRevisionsDefaultLayout()
		{
			Menu menu = NewMenu("C3-64");
			GroupItem group = menu.NewGroupItem();
			// For C3-64, Clear builds eight recipes named RECIPE 1 to RECIPE 8, each with the
			// revision's three events.
			group.Clear(menu, 1, 1);
			Assert.Equal("GROUP 1", group.Name);
			Assert.Equal(8, group.SubItems.Count);
			MenuRecipe recipe = ((RecipeItem)group.SubItems[7]).MenuRecipe;
			Assert.Equal("RECIPE 8", group.SubItems[7].Name);
			Assert.Equal(3, recipe.RecipeEvents.Count);
			GroupItem empty = menu.NewGroupItem(1);
			empty.SetDefaults(menu.OvenConfiguration, 1);
			empty.NewGroupItem(0).SetDefaults(menu.OvenConfiguration, 0);
			// After the SetDefaults calls on other groups, the third default event of the first
			// group's recipe still holds AIR at 10 and nothing else.
			Assert.Equal(new[] { "AIR 10" }, recipe.RecipeEvents[2].CookModes.Select(m => m.OvenCookMode.ID + " " + m.PercentPower));

			Menu g5 = NewMenu("G5");
			GroupItem top = g5.NewGroupItem();
			// G5 lays out three levels: a top group named Menu, three Category groups, and five
			// shelf recipes in each.
			top.Clear(g5, 1, 1);
			Assert.Equal("Menu", top.Name);
			Assert.Equal(new[] { "Category", "Category", "Category" }, Names(top.SubItems));
			GroupItem shelves = (GroupItem)top.SubItems[0];
			Assert.Equal(new[] { "1 Shelf", "2 Shelves", "3 Shelves", "4 Shelves", "5 Shelves" }, Names(shelves.SubItems));
			MenuRecipe three = ((RecipeItem)shelves.SubItems[2]).MenuRecipe;
			// ShelvesSelection is kept as an int, so the enum value is cast before comparing. The
			// third shelf recipe selects shelves 1, 3 and 5.
			Assert.Equal((int)OvenRecipeWithShelvesSelected.Shelf1_3_5, three.ShelvesSelection);
			// WAVE on G5 is a range mode, so its setting is a text value, here "Off", not a
			// percentage.
			Assert.Equal("Off", three.RecipeEvents[0].GetRecipeCookMode(g5.OvenRevision.OvenModel.LookupOvenCookMode("WAVE")).RangeValue);
		}

		[Fact]
		public void NamesAreSplitIntoTheModelsLabelRows()
		{
			OvenModelProvider provider = OvenModelProvider.Instance;
			// C3 rows are 12 characters and are cut without regard to words. "CHICKEN SAND" fills
			// the first row and the rest, "WICH DELUXE", fills the second.
			Assert.Equal(new[] { "CHICKEN SAND", "WICH DELUXE" }, DisplayNameUtil.ToDisplayName("CHICKEN SANDWICH DELUXE", provider.GetOvenModel("C3"), -1));
			// Leading spaces are dropped. HHD gives one 16-character row, so the text after
			// "GRILLED CHEESE S" is lost.
			Assert.Equal(new[] { "GRILLED CHEESE S" }, DisplayNameUtil.ToDisplayName("  GRILLED CHEESE SANDWICH", provider.GetOvenModel("HHD"), -1));
			// With a last argument of 0, G5 gives three rows of 12 characters, so the name ends as
			// a short third row, "FINS".
			Assert.Equal(new[] { "BREAKFAST BA", "GELS AND MUF", "FINS" }, DisplayNameUtil.ToDisplayName("BREAKFAST BAGELS AND MUFFINS", provider.GetOvenModel("G5"), 0));

			Menu menu = NewMenu("GMUSA");
			GroupItem group = menu.NewGroupItem();
			// Each line of the text becomes one row, cut to 12 characters. The braces are removed,
			// and the third line is dropped because only two rows are kept.
			group.SetMultiline("ABCDEFGHIJKLMNOP\r\nSECOND{}\r\nTHIRD", menu.OvenRevision.OvenModel);
			Assert.Equal(new[] { "ABCDEFGHIJKL", "SECOND" }, group.DisplayName);
			Assert.Equal("ABCDEFGHIJKL\r\nSECOND", group.Multiline);
			// Empty rows are skipped, and a row ending in a hyphen joins the next without a space.
			// That gives "HOT-DOG BUN".
			Assert.Equal("HOT-DOG BUN", DisplayNameUtil.ToString(new List<string> { "HOT-", "", "DOG", "BUN" }));
		}

		[Fact]
		public void ValidationReportsRecipesThatBreakTheRevisionsRules()
		{
			Menu menu = NewMenu("C3-64");
			GroupItem group = menu.NewGroupItem();
			group.Clear(menu, 1, 1);
			MenuRecipe recipe = ((RecipeItem)group.SubItems[0]).MenuRecipe;
			OvenCookMode air = menu.OvenRevision.OvenModel.LookupOvenCookMode("AIR");
			// The default layout from Clear passes validation.
			Assert.Null(recipe.ValidateEvents(menu.OvenConfiguration));

			// The first event now takes 60 percent, but the cook time is reported first. That
			// shows cook time is checked before the 100 percent total; the message gives the
			// 15-minute limit as "15:0".
			recipe.RecipeEvents[0].PercentTime = 60;
			Assert.Equal("Cook time must be greater than zero but less than 15:0 with increments of 1 secs", recipe.ValidateEvents(menu.OvenConfiguration));
			recipe.CookTime = TimeSpan.FromSeconds(90);
			// With a valid 90-second time, the events sum to 60 percent and fail the total rule.
			Assert.Equal("Total time must be 100%", recipe.ValidateEvents(menu.OvenConfiguration));
			// 60 plus 40 now totals 100. AIR at 55 breaks the step of 10 between 0 and 100, so the
			// mode rule is what fails.
			recipe.RecipeEvents[1].PercentTime = 40;
			recipe.RecipeEvents[1].GetRecipeCookMode(air).PercentPower = 55;
			Assert.Equal("Oven Cook Mode AIR does not meet the min/max/increment 0/100/10 values defined for the oven", recipe.ValidateEvents(menu.OvenConfiguration));
			Assert.True(recipe.InvalidRecipe(menu.OvenConfiguration));
			// ValidateMenu wraps the recipe's message: it adds the recipe's name in front and a
			// final period, and carries the failing recipe on the exception.
			MenuRecipeValidationException error = Assert.Throws<MenuRecipeValidationException>(() => menu.ValidateMenu());
			Assert.Same(recipe, error.MenuRecipe);
			Assert.Equal("Error in recipe RECIPE 1: Oven Cook Mode AIR does not meet the min/max/increment 0/100/10 values defined for the oven.", error.Message);
			// 50 is a multiple of 10, so the menu validates again.
			recipe.RecipeEvents[1].GetRecipeCookMode(air).PercentPower = 50;
			menu.ValidateMenu();
			// Slot 8 is a ninth item in a group whose revision allows eight.
			group.NewRecipeItem(8);
			Assert.Equal("The oven only supports 8 items in a group.", Assert.Throws<GroupItemValidationException>(() => menu.ValidateMenu()).Message);
			group.DeleteSubItemAndShift(null);
			// A ninth group breaks the limit of eight groups, and the exception carries that
			// group.
			GroupItem ninth = menu.NewGroupItem(8);
			GroupItemValidationException tooMany = Assert.Throws<GroupItemValidationException>(() => menu.ValidateMenu());
			Assert.Same(ninth, tooMany.GroupItem);
			Assert.Equal("The oven only supports 8 groups in a menu.", tooMany.Message);

			Menu ngc = NewMenu("GMUSA");
			MenuRecipe noIR = ngc.NewRecipe();
			noIR.CookTime = TimeSpan.FromSeconds(30);
			noIR.NewRecipeEvent().PercentTime = 100;
			// A GMUSA recipe needs an IR cook temperature. Without one, validation reports the IR
			// table's range of 300F to 500F.
			Assert.Equal("IR Cook Temperature must be entered in the range from 300F to 500F", noIR.ValidateEvents(ngc.OvenConfiguration));
		}

		[Fact]
		public void CookTimeTextIsFormattedAndParsed()
		{
			// Hours are folded into minutes: 1 hour, 15 minutes and 5 seconds gives 75:05. The
			// long format reads as hours and minutes instead.
			Assert.Equal("75:05", Util.FormatCookTime(new TimeSpan(1, 15, 5)));
			Assert.Equal("26:30", Util.FormatCookTimeLong(new TimeSpan(26, 30, 0)));
			// The short form is minutes and seconds. "2:" is two minutes, and a bare number counts
			// as seconds.
			Assert.Equal(TimeSpan.FromSeconds(150), Util.ParseCookTime("2:30"));
			Assert.Equal(TimeSpan.FromSeconds(120), Util.ParseCookTime("2:"));
			Assert.Equal(TimeSpan.FromSeconds(90), Util.ParseCookTime("90"));
			// Text that is not a number gives zero, yet a non-numeric minutes part before a colon
			// throws FormatException.
			Assert.Equal(TimeSpan.Zero, Util.ParseCookTime("soon"));
			Assert.Throws<FormatException>(() => Util.ParseCookTime("a:10"));
			// The long form reads hours and minutes, and a bare number counts as minutes.
			Assert.Equal(TimeSpan.FromMinutes(150), Util.ParseCookTimeLong("2:30"));
			Assert.Equal(TimeSpan.FromMinutes(45), Util.ParseCookTimeLong("45"));
		}

		[Fact]
		public void MenuMementoGivesBackGroupsRecipesAndTemperatures()
		{
			Menu menu = NewMenu("GMUSA");
			menu.Name = "Breakfast";
			// IdleIRTemp_IdleIRRange[1] is the second entry of the IR table.
			// IdleIRTemp_IdleIRRange[4] below is 500F.
			menu.IRIdleTemp = menu.OvenRevision.IdleIRTemp_IdleIRRange[1];
			GroupItem group = menu.NewGroupItem();
			group.Clear(menu, 1, 1);
			group.SetName("EGGS", menu.OvenRevision.OvenModel);
			// Deleting sub-item 2 leaves an empty slot that the round trip must keep in place.
			group.DeleteSubItem(group.SubItems[2]);
			MenuRecipe omelette = ((RecipeItem)group.SubItems[1]).MenuRecipe;
			group.SubItems[1].SetName("OMELETTE", menu.OvenRevision.OvenModel);
			omelette.CookTime = TimeSpan.FromSeconds(45);
			omelette.Notes = "Fold";
			omelette.IRCookTemp = menu.OvenRevision.IdleIRTemp_IdleIRRange[4];
			omelette.RecipeEvents[0].PercentTime = 100;
			omelette.RecipeEvents[0].GetRecipeCookMode(menu.OvenRevision.OvenModel.LookupOvenCookMode("WAVE")).PercentPower = 30;
			omelette.RecipeEvents[0].Instruction = "Stir";

			MenuMemento memento = new MenuMemento();
			// The whole menu is written into a memento and read into a blank Menu, so nothing is
			// shared except catalogue objects.
			menu.WriteMemento(memento);
			Menu copy = new Menu();
			copy.ReadMemento(memento);

			Assert.Equal("Breakfast", copy.Name);
			// The configuration and temperature entries come back as the same catalogue instances,
			// not as copies with equal values.
			Assert.Same(menu.OvenConfiguration, copy.OvenConfiguration);
			Assert.Same(menu.CookTemp, copy.CookTemp);
			Assert.Same(menu.IRIdleTemp, copy.IRIdleTemp);
			GroupItem eggs = copy.GroupRoot.GroupItems.Single();
			Assert.Equal(new[] { "EGGS" }, eggs.DisplayName);
			Assert.Equal(Names(group.SubItems), Names(eggs.SubItems));
			MenuRecipe read = ((RecipeItem)eggs.SubItems[1]).MenuRecipe;
			Assert.Equal(TimeSpan.FromSeconds(45), read.CookTime);
			Assert.Equal("Fold", read.Notes);
			Assert.Equal(500, read.IRCookTemp.Fahrenheit);
			// The GMUSA recipe keeps its two events. The second one still has zero percent.
			Assert.Equal(new[] { 100, 0 }, read.RecipeEvents.Select(e => e.PercentTime));
			Assert.Equal("Stir", read.RecipeEvents[0].Instruction);
			Assert.True(read.IsEqual(omelette, menu.OvenRevision.OvenModel));

			Menu hhd = NewMenu("HHD");
			GroupItem category = hhd.NewGroupItem(1);
			// Clear on HHD with level 2 builds a category in slot 1. Deleting its sub-item 1 then
			// empties one slot.
			category.Clear(hhd, 2, 1);
			category.DeleteSubItem(category.SubItems[1]);
			MenuMemento hhdMemento = new MenuMemento();
			hhd.WriteMemento(hhdMemento);
			Menu hhdCopy = new Menu();
			hhdCopy.ReadMemento(hhdMemento);
			GroupItem readCategory = hhdCopy.GroupRoot.GroupItems.Single();
			// On HHD the copy comes back with one sub-item fewer than the edited group.
			Assert.Equal(category.SubItems.Count - 1, readCategory.SubItems.Count);
			MenuRecipe hhdRecipe = ((RecipeItem)readCategory.SubItems[0]).MenuRecipe;
			int events = ((RecipeItem)category.SubItems[0]).MenuRecipe.RecipeEvents.Count;
			// The primary, secondary and terciary event lists each come back with as many events
			// as the main list.
			Assert.Equal(new[] { events, events, events, events }, new[] { hhdRecipe.RecipeEvents.Count, hhdRecipe.RecipeEventsPrimary.Count, hhdRecipe.RecipeEventsSecondary.Count, hhdRecipe.RecipeEventsTerciary.Count });
			hhdRecipe.SetDefaults(hhd.OvenConfiguration, 1);
			// SetDefaults on the copy keeps the terciary list the same length as the main event
			// list.
			Assert.Equal(hhdRecipe.RecipeEvents.Count, hhdRecipe.RecipeEventsTerciary.Count);
		}

		[Fact]
		public void MenuDifferenceFollowsEditsToEitherMenu()
		{
			// Builds two identical menus, then checks that one live MenuDifference instance tracks
			// later edits to either menu. Group 2 loses its sub-item 5 in both menus, so that slot
			// starts out empty on each side.
			Menu first = NewMenu("C3-64");
			Menu second = NewMenu("C3-64");
			foreach (Menu menu in new[] { first, second })
			{
				menu.NewGroupItem(1).Clear(menu, 1, 1);
				menu.NewGroupItem(2).Clear(menu, 2, 1);
				menu.GroupRoot.GroupItems[2].DeleteSubItem(menu.GroupRoot.GroupItems[2].SubItems[5]);
			}
			using (MenuDifference difference = new MenuDifference(first, second))
			{
				GroupItem group = first.GroupRoot.GroupItems[2];
				RecipeItem recipe = (RecipeItem)group.SubItems[3];
				Assert.True(difference.IsGroupDifferent(first.GroupRoot.GroupItems[0]));
				Assert.False(difference.IsGroupDifferent(group));
				Assert.False(difference.IsRecipeDifferent(recipe));

				((RecipeItem)second.GroupRoot.GroupItems[2].SubItems[3]).MenuRecipe.CookTime = TimeSpan.FromSeconds(20);
				// A cook time change on the second menu alone marks the matching recipe and its
				// group, but not the untouched group in slot 1.
				Assert.True(difference.IsRecipeDifferent(recipe));
				Assert.True(difference.IsGroupDifferent(group));
				Assert.False(difference.IsGroupDifferent(first.GroupRoot.GroupItems[1]));

				recipe.MenuRecipe.CookTime = TimeSpan.FromSeconds(20);
				// Recipes are compared by value, so the same change on the first menu makes them
				// equal again.
				Assert.False(difference.IsRecipeDifferent(recipe));
				Assert.False(difference.IsGroupDifferent(group));

				OvenCookMode wave = first.OvenRevision.OvenModel.LookupOvenCookMode("WAVE");
				recipe.MenuRecipe.RecipeEvents[2].GetRecipeCookMode(wave).PercentPower = 20;
				Assert.True(difference.IsRecipeDifferent(recipe));
				((RecipeItem)second.GroupRoot.GroupItems[2].SubItems[3]).MenuRecipe.RecipeEvents[2].GetRecipeCookMode(wave).PercentPower = 20;
				Assert.False(difference.IsGroupDifferent(group));
				// Filling the slot left empty in both menus makes the group differ.
				group.NewRecipeItem(5);
				Assert.True(difference.IsGroupDifferent(group));

				group.SetName("RENAMED", first.OvenRevision.OvenModel);
				Assert.True(difference.IsGroupDifferent(group));
				// Removing the second menu's slot-1 group shifts its later groups down, so the
				// first menu's slot-1 group no longer has a match.
				second.DeleteSubItemAndShift(second.GroupRoot.GroupItems[1]);
				Assert.True(difference.IsGroupDifferent(first.GroupRoot.GroupItems[1]));
			}
		}
	}
}
