/*
 * Base for menu items whose display name is kept as a list of strings, with subclasses supplying
 * the icons, clearing, containment and extra stored detail. WriteMemento and ReadMemento handle
 * the shared display-name and icon fields and call the abstract detail methods for the rest;
 * WriteMemento also validates each name line against the oven model from the configuration. Name,
 * Multiline and both SetName overloads convert between that list and plain text through
 * DisplayNameUtil.
 */
using System;
using System.Collections.Generic;

using ChefCommPlus.Memento;

using UpdateControls;

namespace ChefCommPlus.BusinessObjects
{
    public abstract class Item
    {
        RecipePath _owner;

        public Item(RecipePath owner, SavedObject savedObject)
        {
            _owner = owner;
            _savedObject = savedObject;
        }

        SavedObject _savedObject;

        public abstract List<String> DisplayName { get; set; }

        public abstract string IconFile { get; set; }

        public abstract string LegacyIconFile { get; set; }

        public abstract void Clear(Menu menu, int index, int level);

        public string Name
        {
            get { return DisplayNameUtil.ToString(DisplayName); }
        }

        public void SetName(string value, OvenModel ovenModel, int level)
        {
            this.DisplayName = DisplayNameUtil.ToDisplayName(value, ovenModel, level);
        }

        public void SetName(string value, OvenModel ovenModel)
        {
            // Same as the three-argument overload, with level -1.
            this.DisplayName = DisplayNameUtil.ToDisplayName(value, ovenModel, -1);
        }

        public string Multiline
        {
            get 
            {
                return DisplayNameUtil.ToMultiline(DisplayName); 
            }
        }

        public void SetMultiline(string multiline, OvenModel ovenModel)
        {
            this.DisplayName = DisplayNameUtil.ToDisplayNameMultiline(multiline, ovenModel);
        }

        public RecipePath Owner
        {
            get { return _owner; }
        }

        public void WriteMemento(ItemMemento itemMemento, OvenConfiguration ovenConfiguration)
        {
            // A single entry made only of white space counts as no name: TrimEnd with an empty
            // char array trims white space, and the item's own list is emptied.
            if (DisplayName.Count == 1)
            {
                if (DisplayName[0].TrimEnd(new char[] { }).Length == 0) // ignore white space
                    DisplayName.Clear();
            }

            // When the name is empty, the memento's DisplayNames is left as it was. Copying into a
            // new list lets the loop below rewrite the memento's entries without changing the
            // item's list.
            if (DisplayName.Count != 0)
                itemMemento.DisplayNames = new List<string>(DisplayName);

            for (int i = 0; i < itemMemento.DisplayNames.Count; ++i)
            {
                itemMemento.DisplayNames[i] = DisplayNameUtil.ValidateItemText(itemMemento.DisplayNames[i], ovenConfiguration.OvenRevision.OvenModel);
            }

            if (!string.IsNullOrEmpty(LegacyIconFile))
            {
                itemMemento.Icon = LegacyIconFile;
            }

            if (!string.IsNullOrEmpty(IconFile))
            {
                itemMemento.Image = IconFile;
            }

            WriteMementoDetail(itemMemento, ovenConfiguration);
        }

        protected abstract void WriteMementoDetail(ItemMemento itemMemento, OvenConfiguration ovenConfiguration);

        public void ReadMemento(ItemMemento itemMemento, OvenConfiguration ovenConfiguration)
        {
            // Icons and subclass details are read first; the display name comes last because its
            // block can stop partway on an exception.
            LegacyIconFile = itemMemento.Icon;
            IconFile = itemMemento.Image;

            ReadMementoDetail(itemMemento, ovenConfiguration);

            try
            {
                DisplayName = itemMemento.DisplayNames;

                // Keeps only the text before the first '(' in the first line, e.g. "Soup (hot)"
                // becomes "Soup " with the space kept. An empty list makes DisplayName[0] throw,
                // and the catch then leaves DisplayName as it was just assigned.
                char[] splitter = { '(' };
                string[] splitDisplayName = DisplayName[0].Split(splitter);
                DisplayName[0] = splitDisplayName[0];

            }
            catch (Exception)
            {
            }
        }

        protected abstract void ReadMementoDetail(ItemMemento itemMemento, OvenConfiguration ovenConfiguration);

        public abstract bool Contains(MenuRecipe recipe);

        protected SavedObject SavedObject
        {
            get { return _savedObject; }
        }
    }
}
