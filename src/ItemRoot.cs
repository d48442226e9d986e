using System;
using System.Collections.Generic;
using System.Linq;
using UpdateControls;

namespace ChefCommPlus.BusinessObjects
{
	/// <summary>
	/// The top-level item that contains a set of GroupItems of a learning set. The actual observable list is a private member "_groupItems"
	/// that supports registering the GroupItems. The list may hold null placeholders for positions that are not yet used.
	/// </summary>
	public class ItemRoot
	{
		/// <summary>
		/// Positions are meaningful, so entries may be null to mark unused slots; callers iterating
		/// this list must allow for null.
		/// </summary>
		private List<GroupItem> _groupItems = new List<GroupItem>();
		/// <summary>
		/// Signals observers that the group list changed; every mutating method calls OnSet before
		/// touching the list.
		/// </summary>
		private Independent _dynGroupItems = new Independent();
		private RecipePath _recipePath;
		private SavedObject _savedObject;
		private Menu _menu;

		/// <summary>
		/// Construct a ItemRoot.
		/// </summary>
		/// <param name="recipePath"></param>
		/// <param name="savedObject"></param>
		/// <param name="menu"></param>
		public ItemRoot(RecipePath recipePath, SavedObject savedObject, Menu menu)
		{
			_recipePath = recipePath;
			_savedObject = savedObject;
			_menu = menu;
		}

		/// <summary>
		/// Searches every non-null group, so the null placeholders never cause a lookup on an empty
		/// slot.
		/// </summary>
		public bool Contains(MenuRecipe recipe)
		{
			foreach (GroupItem groupItem in GroupItems)
				if (groupItem != null && groupItem.Contains(recipe))
				{
					return true;
				}
			return false;
		}
		/// <summary>
		/// If this ItemRoot contains the specified group item then
		/// return the 0-based index of it, otherwise return -1.
		/// </summary>
		/// <param name="groupItem"></param>
		/// <returns>The 0-based index or -1</returns>
		public int IndexOfGroupItem(GroupItem groupItem)
		{
			return GroupItems.IndexOf(groupItem);
		}

		/// <summary>
		/// Create a new Group Item at the first free position of the groups list.
		/// </summary>
		/// <returns></returns>
		public GroupItem NewGroupItem()
		{
			// Notifies dependents before the list changes so screens that read GroupItems refresh.
			_dynGroupItems.OnSet();
			// Reuses the first null slot before growing the list; with slots [A, null, B] the new
			// group goes to index 1.
			int nextGroupIndex = GetNextGroupItemIndex();
			GroupItem result = new GroupItem(_recipePath, _savedObject, _menu);
			ShiftInsert(nextGroupIndex, result);
			_savedObject.SetDirty();
			return result;
		}

		/// <summary>
		/// Create a new Group Item at the requested index.
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public GroupItem NewGroupItem(int index)
		{
			// Replaces whatever sits at index, padding with nulls when index is past the end.
			_dynGroupItems.OnSet();
			GroupItem result = new GroupItem(_recipePath, _savedObject, _menu);
			ShiftInsert(index, result);
			_savedObject.SetDirty();
			return result;
		}

		/// <summary>
		/// Delete the group item from this ItemRoot. This method does
		/// not shift the other positions after deleting.
		/// </summary>
		/// <param name="groupItem"></param>
		public void DeleteGroupItem(GroupItem groupItem)
		{
			_dynGroupItems.OnSet();
			// The group keeps its slot; it is reset to defaults for its position instead of being
			// removed, so later indices stay put.
			groupItem.SetDefaults(_menu.OvenConfiguration, IndexOfGroupItem(groupItem));
			_savedObject.SetDirty();
		}

		/// <summary>
		/// Delete the item and shift the other items to back-fill the position of the deleted item.
		/// </summary>
		/// <param name="groupItem"></param>
		public void DeleteGroupItemAndShift(GroupItem groupItem)
		{
			_dynGroupItems.OnSet();
			// Removing closes the gap, so every later group moves down one index.
			_groupItems.Remove(groupItem);
			_savedObject.SetDirty();
		}

		/// <summary>
		/// Fetch a list of group items.
		/// </summary>
		public IList<GroupItem> GroupItems
		{
			get
			{
				_dynGroupItems.OnGet();
				return _groupItems;
			}
		}

		/// <summary>
		/// Find the first free index from the list of GroupItems.
		/// </summary>
		/// <returns></returns>
		private int GetNextGroupItemIndex()
		{
			int index = 0;
			// Stops at the first null or at Count, so a list with no gaps returns Count and the
			// item is appended.
			while (_groupItems.Count > index && _groupItems[index] != null)
				index++;
			return index;
		}

		/// <summary>
		/// Place the item at the specified index, padding the list with empty positions as needed.
		/// </summary>
		/// <param name="shiftIndex"></param>
		/// <param name="shiftItem"></param>
		private void ShiftInsert(int shiftIndex, GroupItem shiftItem)
		{
			// Pads with nulls up to shiftIndex; inserting at 3 into a list of 1 adds nulls at 1
			// and 2, then places the item at 3.
			while (!(_groupItems.Count > shiftIndex))
				_groupItems.Add(null);
			_groupItems[shiftIndex] = shiftItem;
		}
	}
}
