using System;
using UpdateControls;
using UpdateControls.Fields;

namespace ChefCommPlus.BusinessObjects
{
	/// <summary>
	/// Says whether a group differs from its counterpart. The result is cached through an
	/// UpdateControls Dependent and recalculated when anything it read changes.
	/// </summary>
	internal class GroupDifference : IDisposable
	{
		private GroupItem _first;
		private GroupItem _second;
		private MenuDifference _menuDifference;

		private bool _different;

		private Dependent _depDifferent;

		public GroupDifference(GroupItem first, GroupItem second, MenuDifference menuDifference)
		{
			_first = first;
			_second = second;
			_menuDifference = menuDifference;
			_depDifferent = new Dependent(UpdateDifferent);
		}

		public bool Different
		{
			get
			{
				_depDifferent.OnGet();
				return _different;
			}
		}

		private void UpdateDifferent()
		{
			_different = CalculateDifferent();
		}

		/// <summary>
		/// Compares display names row by row, then the number of sub-items. Each sub-item's state
		/// comes from the shared MenuDifference, so the check runs recursively. An empty slot differs
		/// only from a filled one; any other sub-item that is not a GroupItem is cast to RecipeItem.
		/// </summary>
		private bool CalculateDifferent()
		{
			if (_first.DisplayName.Count != _second.DisplayName.Count)
				return true;
			for (int i = 0; i < _first.DisplayName.Count; ++i)
				if (_first.DisplayName[i] != _second.DisplayName[i])
					return true;
			if (_first.SubItems.Count != _second.SubItems.Count)
				return true;
			for (int i = 0; i < _first.SubItems.Count; ++i)
			{
				Item firstSubItem = _first.SubItems[i];
				if (firstSubItem == null)
				{
					if (_second.SubItems[i] != null)
						return true;
				}
				else if (firstSubItem is GroupItem)
				{
					if (_menuDifference.IsGroupDifferent((GroupItem)firstSubItem))
						return true;
				}
				else
				{
					if (_menuDifference.IsRecipeDifferent((RecipeItem)firstSubItem))
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Compares by the first and second references, so a recycled instance matches a newly
		/// built one for the same pair of items.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj == this)
				return true;
			if (obj == null)
				return false;
			if (obj.GetType() != GetType())
				return false;
			GroupDifference other = (GroupDifference)obj;
			return _first == other._first
				&& _second == other._second;
		}

		public override int GetHashCode()
		{
			return _first.GetHashCode() * 37 + _second.GetHashCode();
		}

		/// <summary>
		/// Releases the dependency so this object stops tracking the items.
		/// </summary>
		public void Dispose()
		{
			_depDifferent.Dispose();
		}
	}
}
