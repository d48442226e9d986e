/*
 * Serializes a Cookbook to an XML file in one forward pass of an XmlWriter. It writes a prefixed
 * cookbook root with schema location, version and release date, then one recipe element per header
 * holding its attributes, events and cook modes, temperatures, food details and keywords.
 * Indentation is built by hand with WriteWhitespace calls placed before each child, so those calls
 * must stay in step with the element nesting. Vessel, infrared temperature, quantity, image and
 * keywords are written only when their condition holds.
 */
using System;
using System.IO;
using System.Xml;

namespace ChefCommPlus.BusinessObjects
{
	public static class CookbookWriter
	{
		public static void WriteCookbook(Cookbook cookbook, string fileName)
		{
			// Disposing the writer at the end of the using block flushes the buffered output to
			// the file.
			using (XmlWriter writer = XmlWriter.Create(fileName))
			{
				// Namespace URI shared by the root and by every element written with the "x"
				// prefix.
				string cookbookNamespace = "http://www.ixnerel.com/cookbook";
				
				// https://msdn.microsoft.com/en-US/library/system.xml.xmlwriter(v=vs.110).aspx

				writer.WriteStartDocument();
				// Newline after the XML declaration. The root element opened next stays open until
				// the WriteEndElement after the recipe loop, so every recipe becomes its child.
				writer.WriteWhitespace("\n");
				
				// https://msdn.microsoft.com/en-US/library/system.xml.xmlwriter.writestartelement(v=vs.110).aspx
				writer.WriteStartElement("x", "cookbook", cookbookNamespace); // code, node name, namespace

				// style for attributes----> camelCase
	
				// https://msdn.microsoft.com/en-US/library/system.xml.xmlwriter.writeattributestring(v=vs.110).aspx
				writer.WriteAttributeString("xsi", "schemaLocation", "http://www.w3.org/2001/XMLSchema-instance", "http://www.ixnerel.com/cookbook http://www.ixnerel.com/cookbook.xsd");

				writer.WriteAttributeString("version", cookbook.Version);
				// Month and day are zero-padded, so month 3 and day 5 render as -03-05 after a
				// four-digit year.
				writer.WriteAttributeString("releaseDate", cookbook.ReleaseDate.ToString("yyyy-MM-dd"));

				// body of the cookbook
				foreach (RecipeHeader recipeHeader in cookbook.Recipes)
				{
					writer.WriteWhitespace("\n  ");

					// non constant ones mean accessors
					writer.WriteStartElement("x", "recipe", cookbookNamespace);

					writer.WriteAttributeString("ovenModel", recipeHeader.OvenModel.OvenModelID);
					writer.WriteAttributeString("name", recipeHeader.Name);
					// TotalSeconds is a double formatted with the current culture, so a 90-second
					// cook time writes "90" and 90.5 seconds writes "90.5".
					writer.WriteAttributeString("cookTimeSecs", recipeHeader.Detail.CookTime.TotalSeconds.ToString());

					// Elements written with a bare local name (description, vessel, events, event,
					// cookMode) get no prefix or namespace argument, unlike the x-prefixed
					// elements further down.
					writer.WriteElementString("description", recipeHeader.Detail.Description);


					if (recipeHeader.Detail.Vessel != null)
					{
						writer.WriteWhitespace("\n    ");
						writer.WriteElementString("vessel", recipeHeader.Detail.Vessel);
					}

					writer.WriteWhitespace("\n    ");
					writer.WriteStartElement("events");


					// The sequence restarts at 1 for each recipe and rises after each event, so
					// three events get seq 1, 2 and 3. modelType is assigned further down, once
					// per recipe.
					int sequence = 1;
					OvenModel.ModelType modelType;
					foreach (RecipeEvent recipeEvent in recipeHeader.Detail.RecipeEvents)
					{
						writer.WriteWhitespace("\n      ");
						writer.WriteStartElement("event");

						writer.WriteAttributeString("seq", sequence.ToString());
						writer.WriteAttributeString("percentTime", recipeEvent.PercentTime.ToString());

						// Each cook mode becomes an empty cookMode element inside the current
						// event, holding the mode's ID and its power percentage.
						foreach (RecipeCookMode cookMode in recipeEvent.CookModes)
						{
							writer.WriteWhitespace("\n        ");

							writer.WriteStartElement("cookMode");

							writer.WriteAttributeString("type", cookMode.OvenCookMode.ID);
							writer.WriteAttributeString("percentPower", cookMode.PercentPower.ToString());

							writer.WriteEndElement();
						}

						writer.WriteWhitespace("\n      ");
						writer.WriteEndElement();
						sequence++;
					}

					writer.WriteWhitespace("\n    ");
					// Closes the events element opened before the loop; each event element was
					// already closed inside it.
					writer.WriteEndElement();

					writer.WriteWhitespace("\n    ");
					// Cook temperature is always written in Fahrenheit, with the literal "F" as
					// units.
					writer.WriteStartElement("x", "cookTemp", cookbookNamespace);
					{
						writer.WriteAttributeString("units", "F");
						writer.WriteAttributeString("value", recipeHeader.Detail.CookTemperature.DegreesFahrenheit.ToString());
					}
					writer.WriteEndElement();

					writer.WriteWhitespace("\n    ");

					modelType = OvenModel.GetModelType(recipeHeader.OvenModel.OvenModelID);

					// The infrared temperature is written only when the model type, looked up from
					// the oven model ID, is NGC or DNK.
					if (modelType == OvenModel.ModelType.mtNGC || modelType == OvenModel.ModelType.mtDNK)
					{
						writer.WriteStartElement("x", "infraredcookTemp", cookbookNamespace);
						{
							writer.WriteAttributeString("units", "F");
							writer.WriteAttributeString("value", recipeHeader.Detail.IRCookTemperature.DegreesFahrenheit.ToString());
						}
						writer.WriteEndElement();

						writer.WriteWhitespace("\n    ");
					}

					// A null course or dish type still writes the element, with empty content.
					writer.WriteElementString("x", "course", cookbookNamespace, recipeHeader.CourseType == null ? String.Empty : recipeHeader.CourseType.ID);

					writer.WriteWhitespace("\n    ");
					writer.WriteElementString("x", "dishType", cookbookNamespace, recipeHeader.DishType == null ? String.Empty : recipeHeader.DishType.ID);

					writer.WriteWhitespace("\n    ");
					writer.WriteElementString("x", "foodSource", cookbookNamespace, recipeHeader.Detail.Source);

					writer.WriteWhitespace("\n    ");
					writer.WriteElementString("x", "foodManufacturer", cookbookNamespace, recipeHeader.Detail.FoodManufacturer);

					writer.WriteWhitespace("\n    ");
					writer.WriteElementString("x", "foodProductCode", cookbookNamespace, recipeHeader.Detail.FoodProductCode);

					writer.WriteWhitespace("\n    ");
					writer.WriteElementString("x", "foodWeightOz", cookbookNamespace, recipeHeader.Detail.Weight);

					writer.WriteWhitespace("\n    ");
					writer.WriteElementString("x", "foodStartingState", cookbookNamespace, recipeHeader.Detail.StartingState);

					if (recipeHeader.Detail.Quantity != null)
					{
						writer.WriteWhitespace("\n    ");
						writer.WriteElementString("x", "foodQuantity", cookbookNamespace, recipeHeader.Detail.Quantity);
					}

					writer.WriteWhitespace("\n    ");
					writer.WriteElementString("x", "prep", cookbookNamespace, recipeHeader.Detail.RecipePrep);

					writer.WriteWhitespace("\n    ");
					writer.WriteElementString("x", "process", cookbookNamespace, recipeHeader.Detail.RecipeProcess);

					writer.WriteWhitespace("\n    ");
					writer.WriteElementString("x", "comments", cookbookNamespace, recipeHeader.Detail.Comments);

					// Presence is tested on Picture, while the content written is Base64Image.
					if (recipeHeader.Detail.Picture != null)
					{
						writer.WriteWhitespace("\n    ");
						writer.WriteElementString("x", "image", cookbookNamespace, recipeHeader.Detail.Base64Image);
					}

					// The keywords element is omitted entirely when the list is empty; otherwise
					// each keyword's text becomes one keyword element.
					if (recipeHeader.Keywords.Count > 0)
					{
						writer.WriteWhitespace("\n    ");
						writer.WriteStartElement("x", "keywords", cookbookNamespace);

						foreach (Keyword keyword in recipeHeader.Keywords)
						{
							writer.WriteWhitespace("\n      ");

							writer.WriteElementString("x", "keyword", cookbookNamespace, keyword.Text);
						}

						writer.WriteEndElement();
					}

					writer.WriteWhitespace("\n  ");
					writer.WriteEndElement();
				}

				writer.WriteEndElement();

				// WriteEndDocument closes any elements still open and ends the document.
				writer.WriteEndDocument();
			}
		}
	}
}
