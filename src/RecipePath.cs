/*
 * Declares a named node with a parent path and an ordered list of sub-items, which callers can
 * delete, locate by index, or extend with new group or recipe items, optionally at a given index.
 */
using System.Collections;
using UpdateControls.Collections;
using System.Xml.Serialization;
using ChefCommPlus.Memento;
using System.Collections.Generic;
using UpdateControls.Fields;


namespace ChefCommPlus.BusinessObjects {
    public interface RecipePath {
        string Name { get; }
        RecipePath Parent { get; }
        IList<Item> SubItems { get; }
        void DeleteSubItem(Item subItem);
        void DeleteSubItemAndShift(Item subItem);
        int IndexOfSubItem(Item subItem);
        GroupItem NewGroupItem();
        GroupItem NewGroupItem(int index);
        RecipeItem NewRecipeItem();
        RecipeItem NewRecipeItem(int index);
    }
}
