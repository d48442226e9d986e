/*
 * Decides, item by item, whether two menus differ at matching positions. An UpdateControls
 * Dependent rebuilds two lookup tables that map each paired GroupItem and RecipeItem from either
 * menu to a difference object comparing it with its counterpart. Each query brings the tables up
 * to date first. Items missing from the tables, including null, are reported as different.
 */
using System;
using System.Collections.Generic;
using UpdateControls;
using UpdateControls.Fields;

namespace ChefCommPlus.BusinessObjects
{
	public class MenuDifference : IDisposable
	{
		private Menu _first;
		private Menu _second;

		private Dependent _depDifferences;

		private Dictionary<GroupItem, GroupDifference> _groupDifferences
			= new Dictionary<GroupItem,GroupDifference>();
		private Dictionary<RecipeItem, RecipeDifference> _recipeDifferences
			= new Dictionary<RecipeItem,RecipeDifference>();

		public MenuDifference(Menu first, Menu second)
		{
			_first = first;
			_second = second;
			_depDifferences = new Dependent(UpdateDifferences);
		}

		public bool IsGroupDifferent(GroupItem groupItem)
		{
			_depDifferences.OnGet();
			GroupDifference difference;
			if (groupItem != null && _groupDifferences.TryGetValue(groupItem, out difference))
				return difference.Different;
			return true;
		}

		public bool IsRecipeDifferent(RecipeItem recipeItem)
		{
			_depDifferences.OnGet();
			RecipeDifference difference;
			if (recipeItem != null && _recipeDifferences.TryGetValue(recipeItem, out difference))
				return difference.Different;
			return true;
		}

		private void UpdateDifferences()
		{
			// RecycleBin hands back an existing difference equal to the new one, keeping its
			// cached result, and disposes the ones not reclaimed when the bin itself is disposed.
			using (RecycleBin<GroupDifference> groupBin = new RecycleBin<GroupDifference>(_groupDifferences.Values))
			using (RecycleBin<RecipeDifference> recipeBin = new RecycleBin<RecipeDifference>(_recipeDifferences.Values))
			{
				_groupDifferences.Clear();
				_recipeDifferences.Clear();

				// Only the positions both menus share are compared. Groups beyond the shorter list,
				// and empty slots, stay unmapped and count as different.
				for (int i = 0; i < _first.GroupRoot.GroupItems.Count && i < _second.GroupRoot.GroupItems.Count; ++i)
				{
					GroupItem firstGroupItem = _first.GroupRoot.GroupItems[i];
					GroupItem secondGroupItem = _second.GroupRoot.GroupItems[i];
					if (firstGroupItem != null && secondGroupItem != null)
						AddDifferencesFromGroups(groupBin, recipeBin, firstGroupItem, secondGroupItem, _first.OvenConfiguration.OvenRevision.OvenModel);
				}
			}
		}

		private void AddDifferencesFromGroups(RecycleBin<GroupDifference> groupBin, RecycleBin<RecipeDifference> recipeBin, GroupItem firstGroupItem, GroupItem secondGroupItem, OvenModel ovenModel)
		{
			// Each pair is mapped in both directions so an item from either menu can be looked up;
			// Dictionary.Add throws if an item is already mapped.
			_groupDifferences.Add(firstGroupItem, groupBin.Extract(
				new GroupDifference(firstGroupItem, secondGroupItem, this)));
			_groupDifferences.Add(secondGroupItem, groupBin.Extract(
				new GroupDifference(secondGroupItem, firstGroupItem, this)));
			// Sub-items are paired only at shared positions and only when both are groups or both
			// are recipes; other positions stay unmapped.
			for (int i = 0; i < firstGroupItem.SubItems.Count && i < secondGroupItem.SubItems.Count; ++i)
			{
				Item firstSubItem = firstGroupItem.SubItems[i];
				Item secondSubItem = secondGroupItem.SubItems[i];
				if (firstSubItem is GroupItem)
				{
					if (secondSubItem is GroupItem)
					{
						AddDifferencesFromGroups(groupBin, recipeBin, (GroupItem)firstSubItem, (GroupItem)secondSubItem, ovenModel);
					}
				}
				else if (firstSubItem is RecipeItem)
				{
					if (secondSubItem is RecipeItem)
					{
						RecipeItem firstRecipeItem = (RecipeItem)firstSubItem;
						RecipeItem secondRecipeItem = (RecipeItem)secondSubItem;
						// Recipe comparisons in both directions use the first menu's oven model.
						_recipeDifferences.Add(firstRecipeItem, recipeBin.Extract(
							new RecipeDifference(firstRecipeItem, secondRecipeItem, ovenModel)));
						_recipeDifferences.Add(secondRecipeItem, recipeBin.Extract(
							new RecipeDifference(secondRecipeItem, firstRecipeItem, ovenModel)));
					}
				}
			}
		}

		public void Dispose()
		{
			// Disposes the dependent, then every difference still held in the tables.
			_depDifferences.Dispose();
			foreach (GroupDifference groupDifference in _groupDifferences.Values)
				groupDifference.Dispose();
			foreach (RecipeDifference recipeDifference in _recipeDifferences.Values)
				recipeDifference.Dispose();
		}
	}
}
