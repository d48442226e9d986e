/*
 * Builds legacy comma-separated menu files shaped by an oven revision's menu structure, imports
 * them through LegacyFileImporter from a temporary file or from text, and checks the menu,
 * revision and configuration that come out. The importer takes its revision from the file's
 * leading type value, not from the revision given to its constructor. That is why a C3 file read
 * by an importer built for I3 ends on C3. A second test checks the messages for an unknown type,
 * extra or malformed values, and a missing file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ChefCommPlus.BusinessObjects;
using Xunit;

namespace ChefCommPlus.BusinessObjects.Tests
{
	public class LegacyImportTests : OvenData
	{
		/// <summary>
		/// An old menu file for the revision: its type, cook temperature, an IR idle temperature
		/// where the revision has an IR table, then each group's name and each recipe's name, IR
		/// temperature, time and events, as many as the revision's menu structure holds.
		/// </summary>
		private static string LegacyFile(string type, OvenRevision revision)
		{
			bool ir = revision.IdleIRTemp_IdleIRRange.Count > 0;
			// Header line: the type, a cook temperature of 372F and, with an IR table, an idle IR
			// of 340F. The tests expect these to be read as the nearest table entries, 375F and
			// 350F.
			List<string> lines = new List<string> { type + ",372" + (ir ? ",340" : "") };
			// One line per group, with the group count taken from the first menu level. Each line
			// holds as many recipes as the second level allows.
			for (int g = 1; g <= revision.NumItemsByMenuLevel[0]; g++)
			{
				List<string> values = new List<string> { "GROUP " + g };
				for (int r = 1; r <= revision.NumItemsByMenuLevel[1]; r++)
				{
					values.Add("DISH " + g + "." + r);
					if (ir)
						values.Add("480");
					// Minutes and seconds, so recipe 3 gets "3:05", which the test expects as 185
					// seconds.
					values.Add(r + ":05");
					// The first event is "100 70 10r". For recipe 3 that is 100 percent of the
					// time with AIR 70 and WAVE 30. Every later event is zeroed, which gives
					// percent times 100, 0, 0.
					for (int e = 0; e < revision.RecipeEvents_EventsPerRecipe; e++)
						values.Add(e == 0 ? "100 70 " + 10 * r : "0 0 0");
				}
				// Values are joined with a comma and a space, and each group ends its own line.
				lines.Add(string.Join(", ", values));
			}
			return string.Join("\n", lines);
		}

		[Fact]
		public void LegacyFilesBecomeMenusOfTheirRevision()
		{
			OvenModelProvider provider = OvenModelProvider.Instance;
			OvenRevision c3 = provider.GetOvenRevision("C3-64");
			string file = Path.GetTempFileName();
			try
			{
				File.WriteAllText(file, LegacyFile("c3v2mnu", c3));
				// The I3 revision passed here is replaced by the one named in the file's header.
				LegacyFileImporter importer = new LegacyFileImporter(provider, provider.GetOvenRevision("I3"));
				importer.ImportFromFile(file);
				Menu menu = importer.Menu;
				Assert.Same(c3, importer.OvenRevision);
				Assert.Same(Configuration("C3-64"), menu.OvenConfiguration);
				Assert.Equal(375, menu.CookTemp.Fahrenheit);
				// C3 has no IR table, so no idle IR value is written and the menu has none.
				Assert.Null(menu.IRIdleTemp);
				Assert.Equal(8, menu.GroupRoot.GroupItems.Count);
				GroupItem last = menu.GroupRoot.GroupItems[7];
				Assert.Equal(new[] { "GROUP 8" }, last.DisplayName);
				MenuRecipe recipe = ((RecipeItem)last.SubItems[2]).MenuRecipe;
				Assert.Equal(new[] { "DISH 8.3" }, recipe.DisplayName);
				Assert.Equal(TimeSpan.FromSeconds(185), recipe.CookTime);
				Assert.Equal(new[] { 100, 0, 0 }, recipe.RecipeEvents.Select(e => e.PercentTime));
				Assert.Equal(new[] { "AIR 70", "WAVE 30" }, recipe.RecipeEvents[0].CookModes.Select(m => m.OvenCookMode.ID + " " + m.PercentPower));
				// A null result from ValidateEvents means the imported recipe meets the revision's
				// limits.
				Assert.Null(recipe.ValidateEvents(menu.OvenConfiguration));
			}
			finally
			{
				File.Delete(file);
			}

			OvenRevision gmusa = provider.GetOvenRevision("GMUSA");
			LegacyFileImporter tornado = new LegacyFileImporter(provider, gmusa);
			tornado.ImportFromText(LegacyFile("Tornado", gmusa));
			Assert.Same(gmusa, tornado.OvenRevision);
			Assert.Equal(350, tornado.Menu.IRIdleTemp.Fahrenheit);
			// For GMUSA each line holds four recipes per group, and each recipe has two events,
			// both taken from its revision.
			Assert.Equal(4, tornado.Menu.GroupRoot.GroupItems[0].SubItems.Count);
			MenuRecipe first = ((RecipeItem)tornado.Menu.GroupRoot.GroupItems[0].SubItems[0]).MenuRecipe;
			Assert.Equal(500, first.IRCookTemp.Fahrenheit);
			Assert.Equal(2, first.RecipeEvents.Count);
		}

		[Fact]
		public void FilesOfTheWrongShapeAreRefused()
		{
			OvenModelProvider provider = OvenModelProvider.Instance;
			Assert.Equal("Unknown oven type Plexor.", Assert.Throws<Exception>(() => new LegacyFileImporter(provider, null).ImportFromText("Plexor,350")).Message);
			string dnk = LegacyFile("DNK", provider.GetOvenRevision("DNK"));
			// One value beyond what the revision's menu structure accounts for makes the whole
			// file fail.
			Assert.Equal("The legacy file has some unrecognized values.", Assert.Throws<Exception>(() => new LegacyFileImporter(provider, null).ImportFromText(dnk + ",EXTRA")).Message);
			// A doubled space splits the first event into more than three parts.
			Assert.Equal("Expected three recipe events separated by spaces.", Assert.Throws<Exception>(() => new LegacyFileImporter(provider, null).ImportFromText(dnk.Replace("100 70 10", "100  70 10"))).Message);
			string missing = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".mnu");
			Exception error = Assert.Throws<Exception>(() => new LegacyFileImporter(provider, null).ImportFromFile(missing));
			// File errors are wrapped with the path ahead of the underlying message, so only that
			// prefix is compared.
			Assert.StartsWith("Unable to import file " + missing + ": ", error.Message);
		}
	}
}
