using System;
using System.IO;
using ChefCommPlus.BusinessObjects;

namespace ChefCommPlus.BusinessObjects.Tests
{
	/// <summary>
	/// Base of the tests that read the shipped oven data: each test gets a temporary user data
	/// folder ($XDG_CONFIG_HOME under Mono), removed after it, and freshly loaded oven data and
	/// configurations.
	/// </summary>
	public abstract class OvenData : IDisposable
	{
		private readonly string _folder = Path.Combine(Path.GetTempPath(), "chefcommplus-tests-" + Guid.NewGuid().ToString("N"));

		protected OvenData()
		{
			Directory.CreateDirectory(_folder);
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _folder);
			OvenModelProvider.Instance.LoadModels();
			OvenConfigurationProvider.Instance.LoadConfigurations();
		}

		public void Dispose()
		{
			Directory.Delete(_folder, true);
		}

		public static OvenConfiguration Configuration(string revisionID)
		{
			return OvenConfigurationProvider.Instance.GetOvenConfigurationByOvenRevisionID(revisionID);
		}

		/// <summary>
		/// An oven data file holding one model with one revision.
		/// </summary>
		public static string OneRevision(string modelLabel, string revisionID) =>
			"<o:ovenData xmlns:o='http://www.ixnerel.com/oven' version='2' releaseDate='2026-01-01'><ovenModels>" +
			"<ovenModel modelNumber='NGC' label='" + modelLabel + "'><display numVisibleItems='8' maxItems='8' numItemLabelRows='2' numItemLabelCharPerRow='10' numGroupLabelCharPerRow='10'/>" +
			"<cookModes><mode mode='AIR' label='Air' minValue='0' maxValue='100' increment='10'/></cookModes><dataTransferModes/></ovenModel>" +
			"</ovenModels><ovens><oven modelNumber='NGC' revisionId='" + revisionID + "'>" +
			"<menuStructure numLevels='2'><menuLevel level='1' numlevelItems='4'/><menuLevel level='2' numlevelItems='3'/></menuStructure>" +
			"<DefaultCookTempIndices><DefaultCookTempIndex>1</DefaultCookTempIndex></DefaultCookTempIndices>" +
			"<cookTemperatures><setting tableIndex='1' temperatureC='150' temperatureF='302'/><setting tableIndex='2' temperatureC='200' temperatureF='392'/></cookTemperatures>" +
			"<recipeConstraints maxNumEvents='2' maxCookTimeSecs='600' cookTimeIncrementSecs='5'/></oven></ovens><configurationItems/></o:ovenData>";
	}
}
