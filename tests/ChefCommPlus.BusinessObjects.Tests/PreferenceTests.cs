/*
 * Round-trips user preferences through their XML file and checks temperature formatting on both
 * scales, against a test class deriving from OvenData. The first test writes a preference into a
 * memento, serializes it under the data file directory, and reads it back into a fresh preference.
 * The second uses one table entry (177 Celsius, 350 Fahrenheit) to check that text, set points and
 * table lookups follow the Celsius flag. The third commits a configuration package from a
 * temporary directory into the data directory and checks that a second commit does nothing.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using ChefCommPlus.BusinessObjects;
using ChefCommPlus.Measures;
using ChefCommPlus.Memento;
using Xunit;

namespace ChefCommPlus.BusinessObjects.Tests
{
	public class PreferenceTests : OvenData
	{
		[Fact]
		public void PreferencesGoThroughTheirFileAndBack()
		{
			UserPreference preference = new UserPreference();
			preference.SelectedOvenConfiguration = OvenConfigurationProvider.Instance.GetOvenConfiguration("G5");
			preference.Celsius = false;
			preference.AutoSave = true;
			preference.LastOpenCookbook = "local.xml";
			preference.LastExportDirectory = "/srv/export";
			preference.UseCJKIconSize = true;
			UserPreferenceMemento memento = new UserPreferenceMemento();
			preference.WriteMemento(memento);
			string file = Path.Combine(FileUtil.DataFileDirectory(), "preferences.xml");
			UserPreferencesSerializer.WriteFile(file, memento);

			UserPreference read = new UserPreference();
			read.ReadMemento(UserPreferencesSerializer.ReadFile(file));
			// Same, not Equal: reading must resolve the configuration back to the instance the
			// provider already holds, not build a copy.
			Assert.Same(preference.SelectedOvenConfiguration, read.SelectedOvenConfiguration);
			Assert.False(read.Celsius);
			Assert.True(read.AutoSave);
			// AutoUpdate and LastImportDirectory are never set above, so these checks show that
			// unset properties survive the round trip at their defaults.
			Assert.False(read.AutoUpdate);
			Assert.Equal("local.xml", read.LastOpenCookbook);
			Assert.Equal("/srv/export", read.LastExportDirectory);
			Assert.Equal("", read.LastImportDirectory);
			Assert.True(read.UseCJKIconSize);
			Assert.False(read.Unicode);
			// A missing file is expected to surface as FileNotFoundException rather than an empty
			// preference.
			Assert.Throws<FileNotFoundException>(() => UserPreferencesSerializer.ReadFile(file + ".missing"));
		}

		[Fact]
		public void TemperatureTextFollowsTheChosenScale()
		{
			TemperatureTableEntry entry = new TemperatureTableEntry(3, 177, 350);
			UserPreference preference = new UserPreference();
			// A new preference starts on Celsius, so every check before the flag is flipped reads
			// the entry's 177 Celsius value.
			Assert.True(preference.Celsius);
			Assert.Equal("177° Celsius", preference.FormatTemperature(entry));
			// 212 Fahrenheit is converted and shown as 100 Celsius, so values given on the other
			// scale are translated, not printed as given.
			Assert.Equal("100° Celsius", preference.FormatTemperature(Temperature.InFahrenheit(212)));
			Assert.Equal("177", preference.ReturnTemperatureOnly(entry));
			// ReformatToString strips the degree sign and unit name, leaving only the number.
			Assert.Equal("177", preference.ReformatToString(preference.FormatTemperature(entry)));
			Assert.Equal(177, preference.TranslateTemperature(entry).DegreesCelsius);
			Assert.Equal("Celsius", preference.ReturnTemperatureUnitsOnly());
			Assert.Equal(177, preference.ReturnTemperatureFromIRSetPoint(177).Celsius);

			preference.Celsius = false;
			Assert.Equal("350° Fahrenheit", preference.FormatTemperature(entry));
			// Minus 40 is the same on both scales, so the text stays "-40" whether or not a
			// conversion ran.
			Assert.Equal("-40", preference.ReturnTemperatureOnly(Temperature.InCelsius(-40)));
			Assert.Equal("350", preference.ReformatToString("350° Fahrenheit"));
			Assert.Equal(350, preference.ReturnIRSetupPoint(entry));
			OvenRevision c3 = OvenModelProvider.Instance.GetOvenRevision("C3-64");
			TemperatureTableEntry found = preference.RepopulateTemperature(400, c3.OvenSet_TemperatureRange);
			Assert.Equal(5, found.TableIndex);
			Assert.Equal(204, found.Celsius);
			// 400 matches the C3-64 entry at index 5 (204 Celsius), but 401, one degree above it,
			// is expected to come back with TableIndex 0.
			Assert.Equal(0, preference.RepopulateTemperature(401, c3.OvenSet_TemperatureRange).TableIndex);
		}

		[Fact]
		public void PackageCommitsItsFilesAndManifestOnce()
		{
			string temp = Path.Combine(Path.GetTempPath(), "package-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(temp, "nested"));
			File.WriteAllText(Path.Combine(temp, "ovenconfiguration.xml"), "configurations");
			File.WriteAllText(Path.Combine(temp, "nested", "skipped.xml"), "nested");
			ConfigurationManifest manifest = new ConfigurationManifest();
			DateTime stamp = new DateTime(2026, 12, 1, 8, 30, 0);
			manifest.SetConfigurationFile(new ConfigurationManifest.ConfigurationFile { FileName = "ovenconfiguration.xml", SourceUrl = "source/old", Timestamp = stamp });
			// The manifest matches file names without regard to case, so this entry replaces the
			// one above. The written manifest keeps the newer spelling and source, still in first
			// position.
			manifest.SetConfigurationFile(new ConfigurationManifest.ConfigurationFile { FileName = "OvenConfiguration.XML", SourceUrl = "source/new", Timestamp = stamp });
			manifest.SetConfigurationFile(new ConfigurationManifest.ConfigurationFile { FileName = "ovens_consolidated.xml", SourceUrl = "source/ovens", Timestamp = stamp });
			Assert.Equal("source/new", manifest.GetConfigurationFile("ovenconfiguration.xml").SourceUrl);
			Assert.Null(manifest.GetConfigurationFile("menu.xml"));
			XmlSerializer serializer = new XmlSerializer(typeof(ConfigurationManifest));

			using (ConfigurationPackage package = new ConfigurationPackage(manifest, serializer, temp))
			{
				// The package reports a pending change before its first commit.
				Assert.True(package.Change);
				package.Commit();
				string copied = FileUtil.DataFilePath("ovenconfiguration.xml");
				Assert.Equal("configurations", File.ReadAllText(copied));
				// Only files at the top of the package directory are copied; the file in the
				// nested folder is not.
				Assert.False(File.Exists(FileUtil.DataFilePath("skipped.xml")));
				ConfigurationManifest written;
				using (Stream stream = File.OpenRead(FileUtil.DataFilePath("manifest.xml")))
					written = (ConfigurationManifest)serializer.Deserialize(stream);
				Assert.Equal(new[] { "OvenConfiguration.XML source/new", "ovens_consolidated.xml source/ovens" },
					written.ConfigurationFiles.Select(f => f.FileName + " " + f.SourceUrl));
				Assert.Equal(stamp, written.ConfigurationFiles[1].Timestamp);

				File.Delete(copied);
				package.Commit();
				Assert.False(package.Change);
				Assert.False(File.Exists(copied));
			}
			// Disposing the package removes its source directory.
			Assert.False(Directory.Exists(temp));
		}
	}
}
