/*
 * Keeps a menu's top-level groups in a list of slots that may hold null. Reads are reported
 * through an UpdateControls Independent, and each change marks the saved object dirty. New groups
 * go into the first empty slot or into an explicit index. Deletion either empties a group in place
 * or removes its slot so that later groups move up.
 */
using System.Collections.Generic;

namespace ChefCommPlus.BusinessObjects
{
	public class GroupItemRoot
	{
		private RecipePath _recipePath;
		private SavedObject _savedObject;
		private Menu _menu;

		public GroupItem NewGroupItem()
		{
			_dynGroupItems.OnSet();
			int index = GetNextGroupItemIndex();
			GroupItem groupItem = new GroupItem(_recipePath, _savedObject, _menu);
			ShiftInsert(index, groupItem);
			_savedObject.SetDirty();
			return groupItem;
		}

		public GroupItem NewGroupItem(int index)
		{
			_dynGroupItems.OnSet();
			GroupItem groupItem = new GroupItem(_recipePath, _savedObject, _menu);
			ShiftInsert(index, groupItem);
			_savedObject.SetDirty();
			return groupItem;
		}

		public void DeleteGroupItem(GroupItem groupItem)
		{
			_dynGroupItems.OnSet();
			// The name uses the 1-based position, so the group at index 2 becomes "GROUP 3".
			groupItem.SetName("GROUP " + (IndexOfGroupItem(groupItem) + 1), _menu.OvenConfiguration.OvenRevision.OvenModel);
			
			int j = 0;
			// DeleteSubItem leaves each slot empty, so every sub-item is deleted. The group keeps
			// its slot, so the groups after it stay put.
			while (j < groupItem.SubItems.Count)
			{
				groupItem.DeleteSubItem(groupItem.SubItems[j]);
				j = j + 1;
			}
			_savedObject.SetDirty();
		}

		public void DeleteGroupItemAndShift(GroupItem groupItem)
		{
			_dynGroupItems.OnSet();
			// Removing the entry shortens the list, so every later group's index drops by one.
			_groupItems.Remove(groupItem);
			_savedObject.SetDirty();
		}

		public IList<GroupItem> GroupItems
		{
			get
			{
				_dynGroupItems.OnGet();
				return _groupItems;
			}
		}
		private List<GroupItem> _groupItems = new List<GroupItem>();
		private UpdateControls.Independent _dynGroupItems = new UpdateControls.Independent();

		public GroupItemRoot(RecipePath recipePath, SavedObject savedObject, Menu menu)
		{
			_recipePath = recipePath;
			_savedObject = savedObject;
			_menu = menu;
		}

		public bool Contains(MenuRecipe recipe)
		{
			foreach (GroupItem groupItem in GroupItems)
				if (groupItem != null && groupItem.Contains(recipe))
					return true;
			return false;
		}

		public int IndexOfGroupItem(GroupItem groupItem)
		{
			return GroupItems.IndexOf(groupItem);
		}
		/// <summary>
		/// Returns the first null slot, or Count when there is none: [A, null, C] gives 1 and [A,
		/// B] gives 2.
		/// </summary>
		private int GetNextGroupItemIndex()
		{
			int i = 0;
			while (_groupItems.Count > i && _groupItems[i] != null)
			{
				++i;
			}
			return i;
		}

		/// <summary>
		/// Pads with nulls up to the index and replaces whatever sits there; nothing shifts. For a
		/// 3-slot list and index 5, slots 3 and 4 become null.
		/// </summary>
		private void ShiftInsert(int shiftIndex, GroupItem shiftItem)
		{
			while (_groupItems.Count <= shiftIndex)
				_groupItems.Add(null);
			_groupItems[shiftIndex] = shiftItem;
		}
	}
}
