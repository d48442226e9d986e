/*
 * Checks the oven catalogue loaded by OvenModelProvider and the configurations built on it by
 * OvenConfigurationProvider. It covers model, revision and cook mode lookups, temperature tables
 * and nearest-entry searches, and the messages for unknown identifiers. It also covers reading a
 * one-revision data file, a user catalogue that replaces the embedded one, and saving and
 * reloading configurations. The OvenData base points XDG_CONFIG_HOME at a fresh temporary folder
 * and reloads both providers for each test, so saved files and user copies do not leak between
 * tests.
 */
using System;
using System.IO;
using System.Linq;
using ChefCommPlus.BusinessObjects;
using ChefCommPlus.Measures;
using ChefCommPlus.Memento;
using UpdateControls;
using Xunit;

namespace ChefCommPlus.BusinessObjects.Tests
{
	public class OvenDataTests : OvenData
	{
		[Fact]
		public void CatalogueAnswersModelRevisionCookModeAndTableLookups()
		{
			OvenModelProvider provider = OvenModelProvider.Instance;
			OvenRevision c3 = provider.GetOvenRevision("C3-64");
			Assert.Equal("C3", c3.OvenModel.OvenModelID);
			Assert.Same(c3.OvenModel, provider.GetOvenModel("C3"));
			Assert.Equal(new[] { 8, 8 }, c3.NumItemsByMenuLevel);
			Assert.Equal(3, c3.RecipeEvents_EventsPerRecipe);
			Assert.Equal(TimeSpan.FromMinutes(15), c3.RecipeSettings_MaximumCookTime);
			// In the initializer the fan reverse time is set after the maximum cook time, and the
			// test expects the maximum cook time to stay at 15 minutes.
			OvenRevision fanReverse = new OvenRevision(c3.OvenModel, "C3-X") { RecipeSettings_MaximumCookTime = TimeSpan.FromMinutes(15), RecipeSettings_MaximumFanReverseTime = TimeSpan.FromSeconds(30) };
			Assert.Equal(TimeSpan.FromMinutes(15), fanReverse.RecipeSettings_MaximumCookTime);

			// Cook mode lookup ignores case. A range mode maps its text settings to numbers, with
			// "Off" as 0.
			OvenCookMode wave = provider.GetOvenModel("BULLET").LookupOvenCookMode("wave");
			Assert.Equal(OvenCookMode.ModeType.Range, wave.Type);
			Assert.Equal(0, wave.Value("Off"));
			Assert.Equal(OvenCookMode.ModeType.Normal, provider.GetOvenModel("C3").LookupOvenCookMode("WAVE").Type);

			// Table entries carry indexes 1 to Count, in order.
			Assert.Equal(Enumerable.Range(1, c3.OvenSet_TemperatureRange.Count), c3.OvenSet_TemperatureRange.Select(e => e.TableIndex));
			Assert.Equal(300, c3.LowestCookTemperatureEntry().Fahrenheit);
			Assert.Equal(550, c3.HighestCookTemperatureEntry().Fahrenheit);
			// 300F is 148.9C, which the entry gives as 149.
			Assert.Equal(149, c3.LowestCookTemperatureEntry().Celsius);
			OvenRevision gmusa = provider.GetOvenRevision("GMUSA");
			Assert.Equal(500, gmusa.HighestIdleIRTemperatureEntry().Fahrenheit);
			Assert.Equal(3, gmusa.IdleIRTemp_DefaultIdleIRTemperature);
			// 18F lies nearest to the 20F entry of BULLET's offset table.
			Assert.Equal(20, provider.GetOvenRevision("BULLET").NearestTemperatureOffsetTemperatureEntry(Temperature.InFahrenheit(18)).Fahrenheit);
			Assert.True(provider.GetOvenRevision("ENCORE").StoneSetting);
			Assert.Equal(4, provider.GetOvenRevision("HHC3240").GasConveyorProfileTempRange.Count);
		}

		[Fact]
		public void NearestEntryBetweenTwoStepsTakesTheCloserOne()
		{
			OvenRevision c3 = OvenModelProvider.Instance.GetOvenRevision("C3-64");
			// 350F and 375F are the neighbours; 185C is 365F.
			Assert.Equal(375, c3.NearestCookTemperatureEntry(Temperature.InCelsius(185)).Fahrenheit);
			// 362F is 12 degrees from 350F and 13 degrees from 375F, so the lower entry wins. A
			// temperature below the table resolves to the lowest entry, and C3 has no IR table, so
			// the IR search returns null.
			Assert.Equal(350, c3.NearestCookTemperatureEntry(Temperature.InFahrenheit(362)).Fahrenheit);
			Assert.Equal(300, c3.NearestCookTemperatureEntry(Temperature.InFahrenheit(-40)).Fahrenheit);
			Assert.Null(c3.NearestIRCookTemperatureEntry(Temperature.InFahrenheit(400)));
		}

		[Fact]
		public void UnknownIdentifiersThrowTheirMessages()
		{
			OvenModelProvider provider = OvenModelProvider.Instance;
			Assert.Equal("The Model X9 was not defined", Assert.Throws<Exception>(() => provider.GetOvenModel("X9")).Message);
			Assert.Equal("The Revision X9 was not defined", Assert.Throws<Exception>(() => provider.GetOvenRevision("X9")).Message);
			Assert.Equal("The revision GMUSA is not defined for oven model C3.", Assert.Throws<Exception>(() => provider.GetOvenModel("C3").GetOvenRevision("GMUSA")).Message);
			Assert.Equal("The cook mode TOPAIR is not defined for this oven model.", Assert.Throws<Exception>(() => provider.GetOvenModel("C3").LookupOvenCookMode("TOPAIR")).Message);
		}

		[Fact]
		public void UserCopyOfTheCatalogueWinsOverTheEmbeddedOne()
		{
			// The path lies in the per-test data folder, so the file exists only for this test.
			string userFile = FileUtil.DataFilePath("ovens_consolidated.xml");
			string image;
			// A 2 by 2 bitmap, encoded to base64, gives item A an image. Item B has none.
			using (System.Drawing.Bitmap picture = new System.Drawing.Bitmap(2, 2))
				image = CookbookParserUtils.SaveBase64Image(picture);
			// The catalogue is replaced, not merged: after reload only the NGC model exists, so G5
			// is not found.
			File.WriteAllText(userFile, OvenData.OneRevision("User NGC", "USERREV")
				.Replace("<dataTransferModes/>", "<dataTransferModes/><applicableConfigurationItems><configurationItem configItemId='A'/><configurationItem configItemId='B'/></applicableConfigurationItems>")
				.Replace("<configurationItems/>", "<configurationItems><configurationItem id='A' name='A' type='option'><image>" + image + "</image><desc>a</desc></configurationItem>" +
					"<configurationItem id='B' name='B' type='option'><desc>b</desc></configurationItem></configurationItems>"));
			try
			{
				OvenModelProvider.Instance.LoadModels();
				Assert.Equal("2", OvenModelProvider.Instance.Version);
				Assert.Equal("User NGC", OvenModelProvider.Instance.GetOvenModel("NGC").Label);
				Assert.NotNull(OvenModelProvider.Instance.GetOvenModel("NGC").GetConfigurationItem("A").Image);
				Assert.Null(OvenModelProvider.Instance.GetOvenModel("NGC").GetConfigurationItem("B").Image);
				Assert.Throws<Exception>(() => OvenModelProvider.Instance.GetOvenModel("G5"));
			}
			finally
			{
				// Deleting the user file and reloading brings back the embedded catalogue, which
				// the final G5 check confirms.
				File.Delete(userFile);
				OvenModelProvider.Instance.LoadModels();
			}
			Assert.Equal("G5", OvenModelProvider.Instance.GetOvenModel("G5").Label);
		}

		[Fact]
		public void RevisionFileIsReadThroughTheOvenDataFormat()
		{
			string file = Path.GetTempFileName();
			try
			{
				File.WriteAllText(file, OvenData.OneRevision("Single", "SINGLE"));
				// ReadFile returns the one revision in the file, linked to its model.
				OvenRevision revision = OvenRevisionSerializer.ReadFile(file);
				Assert.Equal("SINGLE", revision.RevisionID);
				Assert.Equal("Single", revision.OvenModel.Label);
				Assert.Equal(new[] { 302, 392 }, revision.OvenSet_TemperatureRange.Select(e => e.Fahrenheit));
				// cookTimeIncrementSecs of 5 becomes a five-second increment.
				Assert.Equal(TimeSpan.FromSeconds(5), revision.RecipeSettings_CookTimeIncrements);
			}
			finally
			{
				File.Delete(file);
			}
		}

		[Fact]
		public void ConfigurationsLoadSaveAndReload()
		{
			OvenConfigurationProvider provider = OvenConfigurationProvider.Instance;
			// There is one configuration for each revision of every model.
			Assert.Equal(OvenModelProvider.Instance.OvenModels.Sum(m => m.Revisions.Count), provider.OvenConfigurations.Count);
			Assert.Equal(new[] { "GM USA", "I3", "i5 Multi", "Encore", "Bullet", "HHB", "HHD", "HHS" },
				provider.ActiveOvenConfigurations.Select(c => c.OvenConfigurationID));
			Assert.Equal("STONE", provider.GetOvenConfiguration("Encore").ConfigurationItems.Single().ID);
			OvenRevision hhb = OvenModelProvider.Instance.GetOvenRevision("HHB");
			Assert.Same(provider.GetOvenConfiguration("HHB"), provider.GetOvenConfigurationByOvenRevision(hhb));
			Assert.Equal("G5", provider.GetOvenConfigurationByOvenRevisionID("G5").OvenConfigurationID);
			Assert.Null(provider.GetOvenConfiguration("none"));

			OvenConfiguration store = provider.NewOvenConfiguration("Store HHB");
			store.OvenRevision = hhb;
			ConfigurationItem rack = hhb.OvenModel.GetConfigurationItem("OSCRACK");
			store.SetConfigurationItemIncluded(rack, true);
			// Including the same item twice adds it only once.
			store.SetConfigurationItemIncluded(rack, true);
			Assert.Single(store.ConfigurationItems);
			// The active list is checked after the save and reload. It lacks Bullet, yet the
			// lookup by ID still finds one.
			provider.DeleteOvenConfiguration(provider.GetOvenConfiguration("Bullet"));
			provider.SaveConfigurations();

			OvenConfiguration[] shown = null;
			// The Dependent records that it reads ActiveOvenConfigurations. After
			// LoadConfigurations, OnGet recomputes only if that list was marked changed, so the
			// equality below shows that reloading notifies dependents.
			Dependent view = new Dependent(() => shown = provider.ActiveOvenConfigurations.ToArray());
			view.OnGet();
			provider.LoadConfigurations();
			view.OnGet();
			Assert.Equal(provider.ActiveOvenConfigurations, shown);
			// The new configuration comes back at the end of the active list.
			Assert.Equal(new[] { "GM USA", "I3", "i5 Multi", "Encore", "HHB", "HHD", "HHS", "Store HHB" },
				provider.ActiveOvenConfigurations.Select(c => c.OvenConfigurationID));
			OvenConfiguration reloaded = provider.GetOvenConfiguration("Store HHB");
			// After the reload, the saved revision resolves to the same catalogue object.
			Assert.Same(hhb, reloaded.OvenRevision);
			Assert.Same(provider.GetOvenConfiguration("Encore"), provider.GetOvenConfigurationByOvenRevisionID("ENCORE"));
			Assert.True(reloaded.GetConfigurationItemIncluded(rack));
			reloaded.SetConfigurationItemIncluded(rack, false);
			// Setting the item to false removes it, so the list is empty again.
			Assert.Empty(reloaded.ConfigurationItems);
			Assert.NotNull(provider.GetOvenConfiguration("Bullet"));
		}
	}
}
