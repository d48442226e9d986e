/*
 * Reports whether the MenuRecipes of two recipe items differ for an oven model, computing lazily
 * through an UpdateControls Dependent that reruns UpdateDifferent when a value it read changes.
 * Equality and hashing use only the two items, in order, so (a, b) and (b, a) are distinct;
 * Dispose releases the Dependent.
 */
using UpdateControls;

namespace ChefCommPlus.BusinessObjects
{
	class RecipeDifference : System.IDisposable
	{
		RecipeItem _first;
		RecipeItem _second;
		OvenModel _ovenModel;

		bool _different;

		Dependent _depDifferent;

		public RecipeDifference(RecipeItem first, RecipeItem second, OvenModel ovenModel)
		{
			_first = first;
			_second = second;
			_ovenModel = ovenModel;

			_depDifferent = new Dependent(UpdateDifferent);
		}
		public bool Different { get { _depDifferent.OnGet(); return _different; } }

		private void UpdateDifferent()
		{
			_different = !_first.MenuRecipe.IsEqual(_second.MenuRecipe, _ovenModel);
		}

		public override bool Equals(object obj)
		{
			if (obj == this) return true;
			else if (obj == null) return false;
			else if (obj.GetType() != GetType()) return false;
			RecipeDifference other = (RecipeDifference)obj;
			return _first == other._first && _second == other._second;
		}


		public override int GetHashCode()
		{
			return _first.GetHashCode() * 37 + _second.GetHashCode();
		}


		public void Dispose()
		{
			_depDifferent.Dispose();
		}
	}
}
