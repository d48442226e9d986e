/*
 * Builds a cookbook of recipe headers only, for listing recipes without their full details. Each
 * recipe gets its oven model, name, keywords, course and dish type; cook time, events, cook modes
 * and the detail fields are read by the base parser but dropped here. Details for one recipe are
 * filled later by a separate parse in CookbookProvider.LoadDetails.
 */
using System;

namespace ChefCommPlus.BusinessObjects
{
	public class CookbookParserHeaders : CookbookParser<Cookbook,RecipeHeader,RecipeEvent>
	{
		CookbookProvider _cookbookProvider;
		Cookbook _cookbook;

		public CookbookParserHeaders(CookbookProvider cookbookProvider)
		{
			_cookbookProvider = cookbookProvider;
		}
		
		public Cookbook Cookbook
		{
			get { return _cookbook; }
		}
		
		protected override Cookbook BeginCookbook(string version, string releaseDate)
		{
			// releaseDate must match yyyy-MM-dd exactly, or ParseExact throws FormatException.
			return new Cookbook(_cookbookProvider, version, DateTime.ParseExact(releaseDate, "yyyy-MM-dd", null));
		}
		
		protected override bool FilterRecipe(Cookbook cookbook, string ovenModel, string name, string cookTime)
		{
			// Every recipe is kept.
			return true;
		}
		
		protected override RecipeHeader BeginRecipe(Cookbook cookbook, string ovenModel, string name, string cookTime)
		{
			// No detail is initialized; the cookTime attribute is ignored.
			RecipeHeader recipeHeader = cookbook.NewRecipe();
			recipeHeader.OvenModel = OvenModelProvider.Instance.GetOvenModel(ovenModel);
			recipeHeader.Name = name;
			return recipeHeader;
		}
		
		protected override void AddRecipeKeyword(Cookbook cookbook, RecipeHeader recipe, string keyword)
		{
			recipe.AddKeyword(cookbook.AddKeyword(keyword));
		}
		
		protected override RecipeEvent BeginRecipeEvent(Cookbook cookbook, RecipeHeader recipe, string sequence, string percentTime)
		{
			// There is no detail to hold events, so null is pushed and then passed back to the
			// other event hooks, which ignore it.
			return null;
		}
		
		protected override void AddEventCookMode(Cookbook cookbook, RecipeHeader recipe, RecipeEvent recipeEvent, string cookMode, string percentPower)
		{
		}
		
		protected override void EndRecipeEvent(Cookbook cookbook, RecipeHeader recipe, RecipeEvent recipeEvent)
		{
		}
		
		protected override void EndRecipe(Cookbook cookbook, RecipeHeader recipe, string description, string notes, string quantity, string vessel, string cookTempUnits, string cookTempValue,
			string irCookTempUnits, string irCookTempValue, string courseType, string dishType, string foodSource, string foodManufacturer, string foodProductcode, string foodWeightOz, string foodStartingState,
			string foodQuantity, string prep, string process, string comments, string image)
		{
			// Course and dish type are the only fields taken from the recipe's end; the other text
			// is dropped.
			recipe.CourseType = CCDictionary.Instance.LookupCourseType(courseType);
			recipe.DishType = CCDictionary.Instance.LookupDishType(dishType);
		}
		
		protected override void EndCookbook(Cookbook cookbook)
		{
			// Kept here because the base class pops the cookbook at the end of the parse and holds
			// no reference to it.
			_cookbook = cookbook;
		}
	}
}
