/*
 * Parses a cookbook file again to fill in the detail of one recipe whose header already exists.
 * Instead of creating objects, it hands back the cookbook and header it was given, matches the
 * recipe by that header's name and oven model, and writes cook time, events, cook modes and the
 * remaining fields into the supplied RecipeDetail.
 */
using System;

namespace ChefCommPlus.BusinessObjects
{
	public class CookbookParserDetails : CookbookParser<Cookbook,RecipeHeader,RecipeEvent>
	{
		/// <summary>
		/// Targets supplied by the caller; the hooks write into these instead of creating new
		/// objects.
		/// </summary>
		Cookbook _cookbook;
		RecipeHeader _recipeHeader;
		RecipeDetail _recipeDetail;

		public CookbookParserDetails(Cookbook cookbook, RecipeHeader recipeHeader, RecipeDetail recipeDetail)
		{
			_cookbook = cookbook;
			_recipeHeader = recipeHeader;
			_recipeDetail = recipeDetail;
			
		}
		
		protected override Cookbook BeginCookbook(string version, string releaseDate)
		{
			// Returns the existing cookbook so it goes through the stack unchanged; version and
			// release date are not applied.
			return _cookbook;
		}
		
		protected override bool FilterRecipe(Cookbook cookbook, string ovenModel, string name, string cookTime)
		{
			// The match uses name and oven model ID only; cook time plays no part.
			return _recipeHeader.Name == name && _recipeHeader.OvenModel.OvenModelID == ovenModel;
		}
		
		protected override RecipeHeader BeginRecipe(Cookbook cookbook, string ovenModel, string name, string cookTime)
		{
			// cookTimeSecs is whole seconds: "90" gives 90 * TicksPerSecond ticks, a TimeSpan of
			// 1:30; text that is not an integer makes int.Parse throw.
			_recipeDetail.CookTime = new TimeSpan(int.Parse(cookTime) * TimeSpan.TicksPerSecond);
			return _recipeHeader;
		}
		
		protected override void AddRecipeKeyword(Cookbook cookbook, RecipeHeader recipe, string keyword)
		{
		}
		
		protected override RecipeEvent BeginRecipeEvent(Cookbook cookbook, RecipeHeader recipe, string sequence, string percentTime)
		{
			return CookbookParserUtils.NewRecipeEvent(recipe, _recipeDetail, sequence, percentTime);
		}
		
		protected override void AddEventCookMode(Cookbook cookbook, RecipeHeader recipe, RecipeEvent recipeEvent, string cookMode, string percentPower)
		{
			// _recipeHeader is the object BeginRecipe returned, so it is the same recipe the base
			// class passes in.
			CookbookParserUtils.AddEventCookMode(_recipeHeader, recipeEvent, cookMode, percentPower);
		}
		
		protected override void EndRecipeEvent(Cookbook cookbook, RecipeHeader recipe, RecipeEvent recipeEvent)
		{
		}
		
		protected override void EndRecipe(Cookbook cookbook, RecipeHeader recipe, string description, string notes, string quantity, string vessel, string cookTempUnits, string cookTempValue,
			string irCookTempUnits, string irCookTempValue, string courseType, string dishType, string foodSource, string foodManufacturer, string foodProductcode, string foodWeightOz, string foodStartingState,
			string foodQuantity, string prep, string process, string comments, string image)
		{
			// Unlike the full parser, course and dish type are not looked up here; only the detail
			// fields are written.
			CookbookParserUtils.EndRecipe(recipe, _recipeDetail, description, notes, quantity, vessel, cookTempUnits, cookTempValue, irCookTempUnits, irCookTempValue, courseType, dishType, foodSource,
				foodManufacturer, foodProductcode, foodWeightOz, foodStartingState, foodQuantity, prep, process, comments, image);
		}
		
		protected override void EndCookbook(Cookbook cookbook)
		{
		}
	}
}
