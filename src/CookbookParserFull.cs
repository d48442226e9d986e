/*
 * Builds a complete in-memory cookbook, headers and details together, from a cookbook stream.
 * RecipePair lets one stack entry in the base parser carry both a recipe's header and its detail,
 * so every hook can reach both. A new Cookbook is created from the version and release date, each
 * recipe is added to it with oven model, name, cook time, keywords, events and remaining fields,
 * and the finished cookbook is exposed through the Cookbook property once EndCookbook has run.
 */
using System;

namespace ChefCommPlus.BusinessObjects {
	/// <summary>
	/// Read-only pairing of a recipe's header and detail; both references are fixed at
	/// construction.
	/// </summary>
	public class RecipePair {
		private RecipeHeader _header;
		private RecipeDetail _detail;
		
		public RecipePair(RecipeHeader header, RecipeDetail detail) {
			_header = header;
			_detail = detail;
		}
		
		public RecipeHeader Header {
			get { return _header; }
		}
		
		public RecipeDetail Detail {
			get { return _detail; }
		}
	}
	
	public class CookbookParserFull : CookbookParser<Cookbook,RecipePair,RecipeEvent> {
		private CookbookProvider _cookbookProvider;
		private Cookbook _cookbook;
		
		public CookbookParserFull(CookbookProvider cookbookProvider) {
			_cookbookProvider = cookbookProvider;
		}

		/// <summary>
		/// Null until a parse reaches EndCookbook.
		/// </summary>
		public Cookbook Cookbook
		{
			get { return _cookbook; }
		}
		
		protected override Cookbook BeginCookbook(string version, string releaseDate) {
			// releaseDate must match yyyy-MM-dd exactly, with four-digit year and two-digit month
			// and day; the null provider means the current culture. Any other shape throws
			// FormatException.
			return new Cookbook(_cookbookProvider, version, DateTime.ParseExact(releaseDate, "yyyy-MM-dd", null));
		}
		
		protected override bool FilterRecipe(Cookbook cookbook, string ovenModel, string name, string cookTime) {
			// Every recipe is kept.
			return true;
		}
		
		protected override RecipePair BeginRecipe(Cookbook cookbook, string ovenModel, string name, string cookTime) {
			// The header is created through the cookbook, and the oven model ID is resolved
			// through the shared provider so later cook-mode lookups have an oven model to use.
			RecipeHeader recipeHeader = cookbook.NewRecipe();
			recipeHeader.OvenModel = OvenModelProvider.Instance.GetOvenModel(ovenModel);
			recipeHeader.Name = name;
			RecipeDetail recipeDetail = recipeHeader.InitializeDetail();
			// Same seconds-to-ticks conversion as the details parser: "300" becomes five minutes.
			recipeDetail.CookTime = new TimeSpan(int.Parse(cookTime) * TimeSpan.TicksPerSecond);
			return new RecipePair(recipeHeader, recipeDetail);
		}
		
		protected override void AddRecipeKeyword(Cookbook cookbook, RecipePair recipe, string keyword) {
			// The header stores what cookbook.AddKeyword returns, so each keyword passes through
			// the cookbook's own collection first.
			recipe.Header.AddKeyword(cookbook.AddKeyword(keyword));
		}
		
		protected override RecipeEvent BeginRecipeEvent(Cookbook cookbook, RecipePair recipe, string sequence, string percentTime) {
			return CookbookParserUtils.NewRecipeEvent(recipe.Header, recipe.Detail, sequence, percentTime);
		}
		
		protected override void AddEventCookMode(Cookbook cookbook, RecipePair recipe, RecipeEvent recipeEvent, string cookMode, string percentPower) {
			CookbookParserUtils.AddEventCookMode(recipe.Header, recipeEvent, cookMode, percentPower);
		}
		
		protected override void EndRecipeEvent(Cookbook cookbook, RecipePair recipe, RecipeEvent recipeEvent) {
		}
		
		protected override void EndRecipe(Cookbook cookbook, RecipePair recipe, string description, string notes, string quantity, string vessel, string cookTempUnits, string cookTempValue,
			string irCookTempUnits, string irCookTempValue, string courseType, string dishType, string foodSource, string foodManufacturer, string foodProductcode, string foodWeightOz, string foodStartingState,
			string foodQuantity, string prep, string process, string comments, string image) {
			// Course and dish type are resolved through the dictionary before the shared utilities
			// fill the detail.
			recipe.Header.CourseType = CCDictionary.Instance.LookupCourseType(courseType);
			recipe.Header.DishType = CCDictionary.Instance.LookupDishType(dishType);
			CookbookParserUtils.EndRecipe(recipe.Header, recipe.Detail, description, notes, quantity, vessel, cookTempUnits, cookTempValue, irCookTempUnits, irCookTempValue, courseType, dishType, foodSource,
				foodManufacturer, foodProductcode, foodWeightOz, foodStartingState, foodQuantity, prep, process, comments, image);
		}
		
		protected override void EndCookbook(Cookbook cookbook) {
			// Kept here because the base class pops the cookbook at the end of the parse and holds
			// no reference to it.
			_cookbook = cookbook;
		}
	}
}
