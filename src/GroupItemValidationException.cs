/*
 * Exception that carries a validation message together with the GroupItem it concerns, exposed
 * read-only.
 */
using System;

namespace ChefCommPlus.BusinessObjects
{
	public class GroupItemValidationException : Exception
	{
		private GroupItem _groupItem;

		public GroupItemValidationException(string message, GroupItem groupItem)
			: base(message)
		{
			_groupItem = groupItem;
		}

		public GroupItem GroupItem
		{
			get { return _groupItem; }
		}
	}
}
