/*
 * Holds the conversions shared by the full and details parsers: turning raw attribute and text
 * strings into recipe events, cook-mode power settings, temperatures and detail fields, and
 * converting recipe pictures between base64 text and bitmaps. Numeric values are read with
 * int.Parse, so text that is not an integer throws FormatException.
 */
using System;
using ChefCommPlus.Measures;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace ChefCommPlus.BusinessObjects
{
	public static class CookbookParserUtils
	{
		public static RecipeEvent NewRecipeEvent(RecipeHeader recipe, RecipeDetail recipeDetail, string sequence, string percentTime) {
			// The event is created by the detail itself; percentTime must be an integer string.
			RecipeEvent recipeEvent = recipeDetail.NewRecipeEvent();
			recipeEvent.PercentTime = int.Parse(percentTime);
			return recipeEvent;
		}
		
		public static void AddEventCookMode(RecipeHeader recipeHeader, RecipeEvent recipeEvent, string cookMode, string percentPower) {
			// The cook mode name is resolved against the recipe's oven model, so the header's
			// OvenModel must already be set, as both BeginRecipe overrides ensure.
			OvenCookMode ovenCookMode = recipeHeader.OvenModel.LookupOvenCookMode(cookMode);
			RecipeCookMode recipeCookMode = recipeEvent.GetRecipeCookMode(ovenCookMode);
			recipeCookMode.PercentPower = int.Parse(percentPower);
		}
		
		public static void EndRecipe(RecipeHeader recipe, RecipeDetail recipeDetail, string description, string notes, string quantity, string vessel, string cookTempUnits, string cookTempValue,
			string irCookTempUnits, string irCookTempValue, string courseType, string dishType, string foodSource, string foodManufacturer, string foodProductcode, string foodWeightOz, string foodStartingState,
			string foodQuantity, string prep, string process, string comments, string image) {
			recipeDetail.CookTemperature = ParseTemperature(cookTempUnits, cookTempValue);
			recipeDetail.IRCookTemperature = ParseTemperature(irCookTempUnits, irCookTempValue);

			recipeDetail.Description = description;
			recipeDetail.Vessel = vessel;
			recipeDetail.Comments = comments;
			recipeDetail.Source = foodSource;
			recipeDetail.FoodManufacturer = foodManufacturer;
			recipeDetail.FoodProductCode = foodProductcode;
			recipeDetail.Weight = foodWeightOz;
			recipeDetail.StartingState = foodStartingState;
			recipeDetail.Quantity = foodQuantity;
			recipeDetail.RecipePrep = prep;
			recipeDetail.RecipeProcess = process;
			// Both the decoded bitmap and the original base64 text are stored.
			recipeDetail.Picture = LoadBase64Image(image);
			recipeDetail.Base64Image = image;
		}

		private static Temperature ParseTemperature(string cookTempUnits, string cookTempValue) {

			// Units match case-sensitively: "C" with "180" gives InCelsius(180). Any other units,
			// such as those from an infraredcookTemp element that the parser cleared and the
			// recipe omitted, fall through to 0 °F without the value being parsed.
			switch(cookTempUnits)
			{
				case "F": return Temperature.InFahrenheit(int.Parse(cookTempValue));
				case "C": return Temperature.InCelsius(int.Parse(cookTempValue));
			}
			return Temperature.InFahrenheit(0);
		}
		
		public static Bitmap LoadBase64Image(string image) {
			// Empty or null text yields no picture rather than an error. Invalid base64 throws a
			// FormatException. The bitmap reads from its stream for as long as it lives, so the
			// stream is left open.
			if (!string.IsNullOrEmpty(image)) {
				byte[] data = Convert.FromBase64String(image);
				return new Bitmap(new MemoryStream(data));
			} else {
				return null;
			}
		}
		
		/// <summary>
		/// Inverse of LoadBase64Image, re-encoding the bitmap as PNG; null in gives null out.
		/// </summary>
		public static string SaveBase64Image(Bitmap image) {
			if (image != null) {
				using(MemoryStream stream = new MemoryStream()) {
					image.Save(stream, ImageFormat.Png);
					return Convert.ToBase64String(stream.ToArray());
				}
			} else return null;
		}
		
		
	}
}
