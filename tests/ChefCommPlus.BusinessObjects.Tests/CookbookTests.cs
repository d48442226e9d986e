/*
 * Tests cookbook loading, lazy detail parsing, filtering, writing back, refusal of malformed files
 * and moving recipes between cookbook and menu. Each test gets a fresh instance. The constructor
 * refills the shared dictionary singleton, encodes a 3×2 bitmap as base64 and writes a two-recipe
 * cookbook to a temp file. Dispose deletes both temp files, then runs the base class's Dispose.
 * Describe flattens a cookbook to text, so two cookbooks compare with one equality check.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using ChefCommPlus.BusinessObjects;
using ChefCommPlus.Memento;
using UpdateControls;
using Xunit;

namespace ChefCommPlus.BusinessObjects.Tests
{
	public class CookbookTests : OvenData, IDisposable
	{
		private readonly string _file = Path.GetTempFileName();
		private readonly string _copy = Path.GetTempFileName();
		private readonly string _image;

		public CookbookTests()
		{
			// The dictionary is a singleton shared by every test, so it is cleared and refilled to
			// give each test the same two course types, with PIZZA nested under MAIN, and three
			// dish types.
			CCDictionary.Instance.Clear();
			new CCDictionaryParser(CCDictionary.Instance).Parse(new MemoryStream(Encoding.UTF8.GetBytes(
				"<dictionary><courseType id='MAIN' name='Main'><courseType id='PIZZA' name='Pizza'/></courseType>" +
				"<dishType id='SAND' name='Sandwich'/><dishType id='SOUP' name='Soup'/><dishType id='NONE' name='None Specified'/></dictionary>")));
			// Only the base64 text is kept once the bitmap is disposed; the detail's Picture later
			// decodes back to 3×2.
			using (Bitmap picture = new Bitmap(3, 2))
				_image = CookbookParserUtils.SaveBase64Image(picture);
			// The pizza is an NGC recipe at 200 C with an IR temperature of 450 F and two events.
			// The soup is a C3 recipe at 350 F with no IR temperature, no description and a single
			// event.
			File.WriteAllText(_file,
				"<x:cookbook xmlns:x='http://www.ixnerel.com/cookbook' version='3.1' releaseDate='2026-11-02'>" +
				"<x:recipe ovenModel='NGC' name='Hot Pizza' cookTimeSecs='90'><description>Thin crust</description><vessel>Screen</vessel>" +
				"<events><event seq='1' percentTime='60'><cookMode type='AIR' percentPower='100'/><cookMode type='WAVE' percentPower='40'/></event>" +
				"<event seq='2' percentTime='40'><cookMode type='AIR' percentPower='80'/></event></events>" +
				"<x:cookTemp units='C' value='200'/><x:infraredcookTemp units='F' value='450'/><x:course>PIZZA</x:course><x:dishType>SAND</x:dishType>" +
				"<x:foodWeightOz>12</x:foodWeightOz><x:foodQuantity>2</x:foodQuantity><x:prep>Thaw</x:prep><x:image>" + _image + "</x:image>" +
				"<x:keywords><x:keyword>hot</x:keyword><x:keyword>cheese</x:keyword></x:keywords></x:recipe>" +
				"<x:recipe ovenModel='C3' name='Tomato Soup' cookTimeSecs='60'><events><event seq='1' percentTime='100'><cookMode type='WAVE' percentPower='100'/></event></events>" +
				"<x:cookTemp units='F' value='350'/><x:course>MAIN</x:course><x:dishType>SOUP</x:dishType><x:keywords><x:keyword>soup</x:keyword></x:keywords></x:recipe>" +
				"</x:cookbook>");
		}

		/// <summary>
		/// Because the class lists IDisposable again, this hiding method, not the base one, is what
		/// IDisposable.Dispose calls, so it must chain to base.Dispose itself.
		/// </summary>
		public new void Dispose()
		{
			File.Delete(_file);
			File.Delete(_copy);
			base.Dispose();
		}

		private static string Describe(Cookbook cookbook)
		{
			// Reading header.Detail forces each detail to load, and null fields print as empty
			// text, so a null and an empty string describe the same.
			StringBuilder text = new StringBuilder(cookbook.Version + " " + cookbook.ReleaseDate.ToString("yyyy-MM-dd") + " " + string.Join(",", cookbook.Keywords.Select(k => k.Text)) + "\n");
			foreach (RecipeHeader header in cookbook.Recipes)
			{
				RecipeDetail detail = header.Detail;
				text.AppendFormat("{0} {1} {2}/{3} [{4}] {5}s {6}F ir {7}F '{8}' '{9}' weight '{10}' qty '{11}' prep '{12}' image {13}\n", header.Name, header.OvenModel.OvenModelID,
					header.CourseType?.ID, header.DishType?.ID, string.Join(",", header.Keywords.Select(k => k.Text)), detail.CookTime.TotalSeconds,
					detail.CookTemperature.DegreesFahrenheit, detail.IRCookTemperature.DegreesFahrenheit, detail.Description ?? "", detail.Vessel ?? "",
					detail.Weight ?? "", detail.Quantity ?? "", detail.RecipePrep ?? "", detail.Picture?.Size);
				foreach (RecipeEvent recipeEvent in detail.RecipeEvents)
					text.AppendFormat("  {0}% {1}\n", recipeEvent.PercentTime, string.Join(",", recipeEvent.CookModes.Select(m => m.OvenCookMode.ID + " " + m.PercentPower)));
			}
			return text.ToString();
		}

		[Fact]
		public void HeadersLoadFirstAndDetailsLoadLazily()
		{
			// Opened with false, the lazy mode, set against the eager load with true further down.
			Cookbook cookbook = new CookbookProvider(_file, RecipeSourceType.rstLocalCookbook, false).Cookbook;
			Assert.Equal("Local Cookbook", cookbook.Name);
			Assert.Equal(new DateTime(2026, 11, 2), cookbook.ReleaseDate);
			Assert.False(cookbook.Dirty);
			// Keywords are gathered from both recipes and come back in alphabetical order, not in
			// file order, where "hot" came first.
			Assert.Equal(new[] { "cheese", "hot", "soup" }, cookbook.Keywords.Select(k => k.Text));
			RecipeHeader pizza = cookbook.Recipes.First();
			Assert.Equal("Hot Pizza", pizza.Name);
			Assert.Equal("PIZZA", pizza.CourseType.ID);
			Assert.Equal("SAND", pizza.DishType.ID);

			RecipeDetail detail = pizza.Detail;
			// Reading a detail does not mark the cookbook as changed.
			Assert.False(cookbook.Dirty);
			Assert.Equal(TimeSpan.FromSeconds(90), detail.CookTime);
			// 200 C gives 200 × 9 / 5 + 32 = 392 F exactly.
			Assert.Equal(392, detail.CookTemperature.DegreesFahrenheit);
			Assert.Equal("Thin crust", detail.Description);
			Assert.Equal("12", detail.Weight);
			Assert.Equal(new Size(3, 2), detail.Picture.Size);
			Assert.Equal(new[] { 60, 40 }, detail.RecipeEvents.Select(e => e.PercentTime));
			// The soup has no description element, and its detail gives an empty string rather
			// than null.
			Assert.Equal("", cookbook.Recipes.Last().Detail.Description);

			OvenModel ngc = OvenModelProvider.Instance.GetOvenModel("NGC");
			CourseType main = CCDictionary.Instance.LookupCourseType("MAIN");
			Assert.Same(pizza, cookbook.GetRecipes(pizza.CourseType, null, "che", ngc).Single());
			Assert.Same(pizza, cookbook.GetRecipes(pizza.CourseType, pizza.DishType, "piz", ngc).Single());
			Assert.Empty(cookbook.GetRecipes(pizza.CourseType, null, "soup", ngc));
			// Pizza matches NGC with no dish or text filter, yet is not returned under MAIN: a
			// parent course does not pick up recipes of its child course PIZZA.
			Assert.Empty(cookbook.GetRecipes(main, null, null, ngc));
			// A new recipe takes the cookbook's source type, marks it dirty and is appended with a
			// null name, as the next check shows after pizza is deleted.
			RecipeHeader added = cookbook.NewRecipe();
			Assert.Equal(RecipeSourceType.rstLocalCookbook, added.RecipeSourceType);
			Assert.True(cookbook.Dirty);
			cookbook.DeleteRecipe(pizza);
			Assert.Equal(new[] { "Tomato Soup", null }, cookbook.Recipes.Select(r => r.Name));

			Cookbook full = new CookbookProvider(_file, RecipeSourceType.rstMasterCookbook, true).Cookbook;
			// Eager and lazy loading of the same file must describe identically.
			Assert.Equal(Describe(new CookbookProvider(_file, RecipeSourceType.rstMasterCookbook, false).Cookbook), Describe(full));

			LocalCookBookFile listed = new LocalCookBookFile { Name = "Local Cookbook", FileName = _file };
			string shown = null;
			// The Dependent reruns only if reading Name inside ToString was recorded, so the final
			// check shows that ToString tracks Name.
			Dependent row = new Dependent(() => shown = listed.ToString());
			row.OnGet();
			listed.Name = "Lunch";
			row.OnGet();
			Assert.Equal("Lunch", shown);
		}

		[Fact]
		public void WrittenCookbookReadsBackTheSame()
		{
			// Loaded eagerly, so every detail is in memory when the writer runs. The copy is then
			// read lazily and compared.
			Cookbook cookbook = new CookbookProvider(_file, RecipeSourceType.rstLocalCookbook, true).Cookbook;
			CookbookWriter.WriteCookbook(cookbook, _copy);
			Assert.Equal(Describe(cookbook), Describe(new CookbookProvider(_copy, RecipeSourceType.rstLocalCookbook, false).Cookbook));
		}

		[Fact]
		public void MalformedCookbooksAreRefused()
		{
			// Removing only the soup's course makes even a lazy load throw, so the course is
			// checked while headers are read.
			File.WriteAllText(_copy, File.ReadAllText(_file).Replace("<x:course>MAIN</x:course>", ""));
			Assert.Throws<XmlException>(() => new CookbookProvider(_copy, RecipeSourceType.rstLocalCookbook, false).Cookbook);
			// Removing the soup's cook time makes an eager load throw.
			File.WriteAllText(_copy, File.ReadAllText(_file).Replace(" cookTimeSecs='60'", ""));
			Assert.Throws<XmlException>(() => new CookbookProvider(_copy, RecipeSourceType.rstLocalCookbook, true).Cookbook);
		}

		[Fact]
		public void RecipesMoveBetweenCookbookAndMenu()
		{
			Cookbook cookbook = new CookbookProvider(_file, RecipeSourceType.rstLocalCookbook, false).Cookbook;
			RecipeHeader pizza = cookbook.Recipes.First();
			OvenConfiguration configuration = Configuration("GMUSA");
			RecipeMemento toMenu = new RecipeMemento();
			// The header writes a memento for the GMUSA configuration, and the menu recipe is then
			// read from that memento.
			pizza.WriteMemento(toMenu, configuration);
			RecipeHeader copy = cookbook.NewRecipe();
			copy.ReadMemento(toMenu, pizza.OvenModel);
			Assert.Equal(_image, copy.Detail.Base64Image);
			Menu menu = new Menu();
			menu.OvenConfiguration = configuration;
			MenuRecipe menuRecipe = menu.NewRecipe();
			menuRecipe.ReadCookBookMemento(toMenu, configuration.OvenRevision.OvenModel);
			Assert.Equal(new[] { "Hot Pizza" }, menuRecipe.DisplayName);
			Assert.Equal(TimeSpan.FromSeconds(90), menuRecipe.CookTime);
			// The 392 F cook temperature is written as a table entry of 400 F.
			Assert.Equal(400, toMenu.CookTemperatureEntry.Fahrenheit);
			// The 450 F IR temperature becomes the configuration's idle IR range entry at index 3.
			Assert.Same(configuration.OvenRevision.IdleIRTemp_IdleIRRange[3], menuRecipe.IRCookTemp);
			Assert.Equal(new[] { "AIR 80" }, menuRecipe.RecipeEvents[1].CookModes.Select(m => m.OvenCookMode.ID + " " + m.PercentPower));

			menuRecipe.Notes = "Cut in eight";
			menuRecipe.OSCRackOn = true;
			menuRecipe.CookTemp = configuration.OvenRevision.OvenSet_TemperatureRange[2];
			RecipeMemento toCookbook = new RecipeMemento();
			// Going back, the menu's Notes come out as the cookbook's RecipeProcess, and the new
			// cook temperature comes back in Fahrenheit.
			menuRecipe.WriteMemento(toCookbook, configuration);
			RecipeHeader back = cookbook.NewRecipe();
			back.ReadMemento(toCookbook, configuration.OvenRevision.OvenModel);
			Assert.Equal("Hot Pizza", back.Name);
			Assert.Equal(menuRecipe.CookTemp.Fahrenheit, back.Detail.CookTemperature.DegreesFahrenheit);
			Assert.Equal(menuRecipe.IRCookTemp.Fahrenheit, back.Detail.IRCookTemperature.DegreesFahrenheit);
			Assert.Equal(TimeSpan.FromSeconds(90), back.Detail.CookTime);
			Assert.Equal("Cut in eight", back.Detail.RecipeProcess);
			Assert.Equal(new[] { 60, 40 }, back.Detail.RecipeEvents.Select(e => e.PercentTime));

			ItemMemento item = new ItemMemento();
			item.NewRecipe();
			menuRecipe.WriteMemento(item.Recipe, configuration);
			RecipeHeader fromItem = cookbook.NewRecipe();
			// The course comes from the argument, and with no dish type given the recipe falls
			// back to NONE, the dictionary's "None Specified" entry.
			fromItem.ReadItemMemento(item, configuration, "PIZZA");
			Assert.Equal("Hot Pizza", fromItem.Name);
			Assert.True(fromItem.Detail.OscRackOn);
			Assert.Equal("PIZZA", fromItem.CourseType.ID);
			Assert.Equal("NONE", fromItem.DishType.ID);
			// The first event keeps both of its modes in their original order.
			Assert.Equal(new[] { "AIR 100", "WAVE 40" }, fromItem.Detail.RecipeEvents[0].CookModes.Select(m => m.OvenCookMode.ID + " " + m.PercentPower));
		}
	}
}
