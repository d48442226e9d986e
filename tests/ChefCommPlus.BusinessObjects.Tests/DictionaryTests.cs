/*
 * Parses small dictionary XML documents through CCDictionaryParser into the shared CCDictionary
 * singleton, then checks its course and dish type lookups and its refusal of malformed input. The
 * singleton, the oven data providers and the environment variable set by the OvenData base are
 * process-wide, so the assembly attribute below turns off parallel test runs, and each test clears
 * the dictionary before parsing.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using ChefCommPlus.BusinessObjects;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ChefCommPlus.BusinessObjects.Tests
{
	public class DictionaryTests
	{
		private static Stream Text(string xml)
		{
			return new MemoryStream(Encoding.UTF8.GetBytes(xml));
		}

		[Fact]
		public void ParsedDictionaryAnswersLookupsByIdAndName()
		{
			CCDictionary dictionary = CCDictionary.Instance;
			// The singleton keeps whatever an earlier parse added, so it is emptied first or the
			// expected lists below would hold extra entries.
			dictionary.Clear();
			new CCDictionaryParser(dictionary).Parse(Text(
				"<dictionary>" +
				"<courseType id='MAIN' name='Main course'>" +
				"<courseType id='PIZZA' name='Pizza'><courseType id='CALZONE' name='Calzone'/></courseType>" +
				"<courseType id='PASTA' name='Pasta'/>" +
				"</courseType>" +
				"<courseType id='DESSERT' name='Dessert'/>" +
				"<dishType id='SAND' name='Sandwich'/><dishType id='SOUP' name='Soup'/>" +
				"</dictionary>"));

			Assert.Equal(new[] { "MAIN", "DESSERT" }, dictionary.CourseTypes.Select(c => c.ID));
			// AllCourseTypes walks nested course types depth first: MAIN, then PIZZA and its child
			// CALZONE, then PASTA, then DESSERT. CourseTypes above holds only the two top-level
			// ones.
			Assert.Equal(new[] { "MAIN", "PIZZA", "CALZONE", "PASTA", "DESSERT" }, dictionary.AllCourseTypes.Select(c => c.ID));
			CourseType calzone = dictionary.LookupCourseType("CALZONE");
			Assert.Equal("Calzone", calzone.Name);
			Assert.Equal("PIZZA", calzone.Parent.ID);
			Assert.Same(calzone, dictionary.LookupCourseTypeByName("Calzone"));
			Assert.Null(dictionary.LookupCourseType("NONE"));
			Assert.Equal(new[] { "SAND", "SOUP" }, dictionary.DishTypes.Select(d => d.ID));
			// Lookups by ID and by name ignore case: "soup" finds SOUP, and "SANDWICH" finds the
			// type named Sandwich.
			Assert.Equal("Soup", dictionary.LookupDishType("soup").Name);
			Assert.Equal("SAND", dictionary.LookupDishTypeByName("SANDWICH").ID);
		}

		[Fact]
		public void DictionaryMissingARequiredAttributeIsRefused()
		{
			CCDictionary.Instance.Clear();
			CCDictionaryParser parser = new CCDictionaryParser(CCDictionary.Instance);
			Assert.Throws<XmlException>(() => parser.Parse(Text("<dictionary><dishType id='SOUP'/></dictionary>")));
			// Both documents must fail with XmlException: the first dish type has no name, and the
			// second dish type sits inside a course type.
			Assert.Throws<XmlException>(() => parser.Parse(Text("<dictionary><courseType id='A' name='A'><dishType id='S' name='S'/></courseType></dictionary>")));
		}
	}
}
