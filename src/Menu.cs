using System;
using System.Collections.Generic;
using System.IO;
using UpdateControls;
using ChefCommPlus.Memento;

namespace ChefCommPlus.BusinessObjects
{
	/// <summary>
	/// Represents a learning set in the learning sets grid. There are two root levels: "groupRoot"
	/// and "recipeRoot," both of which are part of the recipe path,
	/// RecipePath _RecipePath. Full names will look like group0 group1 recipe0.
	/// </summary>
	public class Menu : RecipePath, BusinessObjects.SavedObject
	{   
		/// <summary>
		/// The types of menus
		/// </summary>
		public enum MenuType {legacy, eventMsgsOnly, iconsOnly, eventMsgsWIcons};
		private GroupItemRoot _groupRoot;
		private RecipeItemRoot _recipeRoot;
		private RecipeItem _addRecipeItem;
		private GroupItem _addGroupItem;
		/// <summary>
		/// New menus default to icon-capable ovens until a memento or the user sets another type.
		/// </summary>
		private MenuType _menuType = MenuType.iconsOnly;
		private string _name;
		private string _fullName;
		private bool _dirty = false;
		private OvenConfiguration _ovenConfiguration;
		private OvenRevision _ovenRevision;
		private IList<TemperatureTableEntry> _cookTemp = new List<TemperatureTableEntry>();
		private IList<TemperatureTableEntry> _irIdleTemp = new List<TemperatureTableEntry>();
		private IList<TemperatureTableEntry> _temperatureOffsets = new List<TemperatureTableEntry>();
		private bool _stone;
		private bool _stoneSetFromMenu;
		/// <summary>
		/// Default temperature mode for a new menu.
		/// </summary>
		private int _temperatureMode = 2;
		private int _beltSpeedSeconds;
		private IList<MenuRecipe> _recipes = new List<MenuRecipe>();
		private Independent _dynName = new Independent();
		private Independent _dynFullName = new Independent();
		private Independent _dynDirty = new Independent();
		private Independent _dynStone = new Independent();
		private Independent _dynOvenConfiguration = new Independent();
		private Independent _dynCookTemp = new Independent();
		private Independent _dynIrIdleTemp = new Independent();
		private Independent _dynIrTempOffset = new Independent();
		private Independent _dynBeltSpeedSeconds = new Independent();
		private Independent _dynRecipes = new Independent();
		private Independent _dynTemperatureMode = new Independent();
		private int _level;
		private int _index;
		private bool _compatability;
		private Independent _dynCompatability = new Independent();

		/// <summary>
		/// Construct a menu with its group and recipe roots.
		/// </summary>
		public Menu()
		{
			// The menu acts as recipe path, saved object and menu for both roots, so edits below
			// it mark this menu dirty.
			_groupRoot = new GroupItemRoot(this, this, this);
			_recipeRoot = new RecipeItemRoot(this, this, this);
		}

		/// <summary>
		/// Fetch the group root.
		/// </summary>
		public GroupItemRoot GroupRoot
		{
			get { return _groupRoot; }
		}

		/// <summary>
		/// Fetch the recipe root.
		/// </summary>
		public RecipeItemRoot RecipeRoot
		{
			get { return _recipeRoot; }
		}

		/// <summary>
		/// Get the RecipeItem placeholder that is used by the UI grid to add a new recipe to this menu. This item
		/// is always in the list, and is always the last one.
		/// </summary>
		/// <returns></returns>
		public RecipeItem GetAddRecipeItem()
		{
			// Relies on the add placeholder being last; an empty recipe list makes Count - 1
			// negative and the indexer throws.
			IList<RecipeItem> items = _recipeRoot.RecipeItems;
			return items[items.Count - 1];
		}

		/// <summary>
		/// The oven capability required by this menu.
		/// </summary>
		public MenuType OvenCapability
		{
			get { return _menuType; }
			set
			{
				if (_menuType != value)
				{
					_menuType = value;
				}
			}
		}

		/// <summary>
		/// Write values to the persistent 'data transfer object' memento.
		/// </summary>
		/// <param name="menuMemento"></param>
		public void WriteMemento(MenuMemento menuMemento)
		{
			menuMemento.Name = _name;
			menuMemento.OvenCapability = OvenCapability;
			// Cook temps are cleared before copying, while idle temps and offsets are appended to
			// whatever the memento already holds.
			menuMemento.CookTemps.Clear();
			foreach (TemperatureTableEntry cookTemp in CookTemps)
				menuMemento.CookTemps.Add(cookTemp);
			if (_irIdleTemp != null)
			{
				foreach (TemperatureTableEntry irIdleTemp in IRIdleTemps)
					menuMemento.IRIdleTemps.Add(irIdleTemp);
			}
			foreach (TemperatureTableEntry tempOffset in _temperatureOffsets)
			{
				menuMemento.TemperatureOffsets.Add(tempOffset);
			}
				//Refresh the temperature tables to account for the loading of new recipes
			try
			{
				// Groups 0 and 8 carry the temperatures for the two tables; reading Fahrenheit
				// first makes a missing group or temperature throw before anything is assigned.
				int temp = GroupRoot.GroupItems[0].GroupTemp.Fahrenheit;
				menuMemento.CookTemps[0] = GroupRoot.GroupItems[0].GroupTemp;

				temp = GroupRoot.GroupItems[8].GroupTemp.Fahrenheit;
				menuMemento.CookTemps[1] = GroupRoot.GroupItems[8].GroupTemp;

				temp = GroupRoot.GroupItems[0].GroupOffset.Fahrenheit;
				menuMemento.TemperatureOffsets[0] = GroupRoot.GroupItems[0].GroupOffset;

				temp = GroupRoot.GroupItems[8].GroupOffset.Fahrenheit;
				menuMemento.TemperatureOffsets[1] = GroupRoot.GroupItems[8].GroupOffset;


				// Groups 0 to 7 use the first offset table and groups 8 to 14 the second; only
				// recipes with no offset of their own receive the table value.
				for (int i = 0; i < 15; i++)
				{
					if (i < 8)
					{
						foreach (RecipeItem x in GroupRoot.GroupItems[i].SubItems)
						{
							if (x.MenuRecipe.TempOffset == null)
							{
								x.MenuRecipe.TempOffset = menuMemento.TemperatureOffsets[0];
							}
						}
					}
					else
					{
						foreach (RecipeItem x in GroupRoot.GroupItems[i].SubItems)
						{
							if (x.MenuRecipe.TempOffset == null)
							{
								x.MenuRecipe.TempOffset = menuMemento.TemperatureOffsets[1];
							}
						}
					}

				}
			}
			catch (Exception)
			{
				//THIS IS A HACK as the above update relies on GroupTemps
				//with are only populated with duplicate menus which are full.
				//need to write a recipe based method to reference.

			}
			// Written after the group tables so these fields do not depend on the block above
			// finishing.
			menuMemento.Stone = _stone;
			menuMemento.OvenConfigurationID = _ovenConfiguration.OvenConfigurationID;
			// The revision ID is derived from the configuration, so a saved menu carries both and
			// can be reloaded by either.
			if (menuMemento.OvenConfigurationID != null)
			{
				OvenConfiguration config = OvenConfigurationProvider.Instance.GetOvenConfiguration(menuMemento.OvenConfigurationID);
				menuMemento.OvenRevisionID = config.OvenRevision.RevisionID;
			}
			foreach (GroupItem groupItem in GroupRoot.GroupItems)
			{
				// An item memento is added even for null slots, keeping each group's position on
				// reload.
				ItemMemento item = menuMemento.NewItem();
				if (groupItem != null)
				{
					groupItem.WriteMemento(item, _ovenConfiguration);
				}
			}
		}

		/// <summary>
		/// Populate this instance with persistent properties.
		/// </summary>
		/// <param name="menuMemento"></param>
		/// <returns></returns>
		public MenuMemento ReadMemento(MenuMemento menuMemento)
		{
			_name = menuMemento.Name;
			// Resolves the configuration first; when only a revision ID is stored, the
			// configuration is looked up from the revision below.
			_ovenConfiguration = OvenConfigurationProvider.Instance.GetOvenConfiguration(menuMemento.OvenConfigurationID);
			if (_ovenConfiguration!=null)
			    _ovenRevision = _ovenConfiguration.OvenRevision;

			if (menuMemento.OvenConfigurationID == null && menuMemento.OvenRevisionID != null)
			{
				_ovenRevision = OvenModelProvider.Instance.GetOvenRevision(menuMemento.OvenRevisionID);

				_ovenConfiguration = OvenConfigurationProvider.Instance.GetOvenConfigurationByOvenRevision(_ovenRevision);
			}
			else if (menuMemento.OvenConfigurationID == null && menuMemento.OvenRevisionID == null){
				// A menu with neither identifier cannot be tied to an oven, so loading stops here.
				throw new Exception(String.Format("Neither Oven Configuration {0} or Oven Revision {1} was defined", menuMemento.OvenConfigurationID, menuMemento.OvenRevisionID));
			}
			int tableNumber;
			try {
				foreach (TemperatureTableEntry cookTemp in menuMemento.CookTemps)
				{
					// A table index below 1 means a free value, so the stored cook temp is kept;
					// otherwise the entry is looked up in the revision's range.
					TemperatureTableEntry tempCookTable = TemperatureTableEntry.findEntry(cookTemp.TableIndex, _ovenRevision.OvenSet_TemperatureRange);

					_cookTemp.Add(cookTemp.TableIndex < 1 ? menuMemento.CookTemp : tempCookTable);
				}
			}
			catch {
				// If the lookup throws, the stored entries are taken as they are, in place of any
				// added before the failure.
				_cookTemp.Clear();
				foreach (TemperatureTableEntry cookTemp in menuMemento.CookTemps)
				{
					_cookTemp.Add(cookTemp);
				}
			}

            if (menuMemento.IRIdleTemps.Count > 0)
            {
                try
                {
                    foreach (TemperatureTableEntry irIdleTemp in menuMemento.IRIdleTemps)
                    {
                        // Table indices are 1-based, so index 3 maps to IdleIRRange[2]; index 0
                        // falls back to the stored idle temp.
                        _irIdleTemp.Add(irIdleTemp.TableIndex < 1 ? menuMemento.IRIdleTemp : _ovenRevision.IdleIRTemp_IdleIRRange[irIdleTemp.TableIndex - 1]);
                    }
                }
                catch
                {
                    _irIdleTemp.Clear();
                    foreach (TemperatureTableEntry irIdleTemp in menuMemento.IRIdleTemps)
                    {
                        _irIdleTemp.Add(irIdleTemp);
                    }
                }
            }

            if (menuMemento.TemperatureOffsets.Count > 0)
            {
                foreach (TemperatureTableEntry temperatureoffset in menuMemento.TemperatureOffsets)
                {
                    _temperatureOffsets.Add(temperatureoffset);
                }
            }

            _stone = menuMemento.Stone;
			_menuType = menuMemento.OvenCapability;
			// Only builds a full name when none is set, joining the stored path and menu name,
			// e.g. "menus" + separator + "Lunch".
			if (String.IsNullOrEmpty(FullName) && !String.IsNullOrEmpty(menuMemento.Path))
			{
				FullName = menuMemento.Path + Path.DirectorySeparatorChar.ToString() + _name;
			}
			tableNumber = 0;
			foreach (ItemMemento itemMemento in menuMemento.Items)
			{
				GroupItem groupItem = null;
                // Reset for each top-level item so each category creates at most one group.
                bool needToCreateGroupItem = true; //reset
                if ((this.OvenConfiguration.OvenRevision.RevisionID == "HHD")
                    || (this.OvenConfiguration.OvenRevision.RevisionID == "HHD_PAN")
                    || (_ovenRevision.RevisionID == "HHS")
                    || (_ovenRevision.RevisionID == "HHS_PAN"))
                {
                    // For these revisions a top-level item is a category; unnamed, blank or "EMPTY"
                    // names are skipped and create no group, as are empty item slots.
                    if(itemMemento.DisplayNames.Count > 0 && itemMemento.DisplayNames[0] != "" && !itemMemento.DisplayNames[0].Contains("EMPTY"))
                    {
                        bool newCategory = true;
                        int x = 0;
                        while (x < GroupRoot.GroupItems.Count)
                        {
                            // A category whose name already appears in an existing group is
                            // treated as not new, and its recipes are not added.
                            if (GroupRoot.GroupItems[x].DisplayName[0].Contains(itemMemento.DisplayNames[0]))
                            {
                                newCategory = false;
                            }
                            x++;
                        }
                        foreach (ItemMemento subMemento in itemMemento.Items)
                        {
                            if (subMemento != null && subMemento.DisplayNames[0] != "")
                            {
                                // A sub-memento without a recipe describes the group itself, so it
                                // creates and names the group before reading it.
                                if (subMemento.Recipe == null)
                                {
                                    groupItem = GroupRoot.NewGroupItem();
                                    groupItem.SetName(itemMemento.DisplayNames[0], _ovenConfiguration.OvenRevision.OvenModel);
                                    needToCreateGroupItem = false;

                                }
                                if (subMemento.Recipe == null)
                                {
                                    if(itemMemento.Icon != null)
                                    {
                                        groupItem.FilePath = "images/" + Path.GetFileName(itemMemento.Icon);
                                    }
                                    groupItem.ReadMemento(subMemento, _ovenConfiguration);
                                }
                                else
                                {
                                    if (newCategory)
                                    {
                                        // Creates the group lazily when recipes arrive before any
                                        // group entry.
                                        if (needToCreateGroupItem)
                                        {
                                            groupItem = GroupRoot.NewGroupItem();
                                            groupItem.SetName(itemMemento.DisplayNames[0], _ovenConfiguration.OvenRevision.OvenModel);
                                            needToCreateGroupItem = false;
                                        }
                                        RecipeItem recipeItem = groupItem.NewRecipeItem();
                                        recipeItem.MenuRecipe = NewRecipe();

                                        // Defaults are applied before reading the memento, so
                                        // fields the memento omits keep their defaults for this
                                        // position.
                                        recipeItem.MenuRecipe.SetDefaults(_ovenConfiguration, recipeItem.Index);
                                        recipeItem.ReadMemento(subMemento, _ovenConfiguration);
                                        // Every recipe in these categories cooks at the first
                                        // table temperature.
                                        recipeItem.MenuRecipe.PrimaryCookTemp = menuMemento.CookTemps[0];
                                    }
                                }
                            }
                        }
                    }
                }
				else
				{
					groupItem = GroupRoot.NewGroupItem();
					if (itemMemento.Icon != null)
					{
						groupItem.FilePath = "images/" + Path.GetFileName(itemMemento.Icon);
					}
					groupItem.ReadMemento(itemMemento, _ovenConfiguration);
				}
				// Items 0 to 7 use cook table 0 and later items table 1; only BULLET also assigns
				// per-group offsets.
				if ((_ovenRevision.RevisionID == "BULLET") ||
					(_ovenRevision.RevisionID == "SOTA") ||
					(_ovenRevision.RevisionID == "ECO"))
				{
					if (tableNumber < 8)
					{
						groupItem.GroupTemp = menuMemento.CookTemps[0];
						if (_ovenRevision.RevisionID == "BULLET")
						{
							groupItem.GroupOffset = menuMemento.TemperatureOffsets[0];
						}
					}
					else
					{
						groupItem.GroupTemp = menuMemento.CookTemps[1];
						if (_ovenRevision.RevisionID == "BULLET")
						{
							groupItem.GroupOffset = menuMemento.TemperatureOffsets[1];
						}
					}
					tableNumber++;
				}
                else if ((_ovenRevision.RevisionID == "I3") ||
                    (_ovenRevision.RevisionID == "i5Multi"))
                {
                    // The first 10 items use cook table 0 and later items table 2.
                    if (tableNumber < 10)
                    {
                        groupItem.GroupTemp = menuMemento.CookTemps[0];
                    }
                    else
                    {
                        groupItem.GroupTemp = menuMemento.CookTemps[2];
                    }
                    tableNumber++;
                }
                else if ((_ovenRevision.RevisionID == "HHD")
                    || (_ovenRevision.RevisionID == "HHD_PAN")
                    || (_ovenRevision.RevisionID == "HHS")
                    || (_ovenRevision.RevisionID == "HHS_PAN"))
                {
                    if (tableNumber < menuMemento.Items.Count)
                    {
                        // groupItem stays null when a category was skipped, so the assignment is
                        // guarded.
                        if (groupItem != null) groupItem.ImpingementGroupTemp = menuMemento.CookTemps[0];
                    }
                    tableNumber++;
                }
			}
			return menuMemento;
		}

		/// <summary>
		/// Fetch the menu name.
		/// </summary>
		public string Name
		{
			get
			{
				_dynName.OnGet();
				return _name;
			}
			set
			{
				_dynName.OnSet();
				_name = value;
				// Renaming marks the menu modified so it is offered for saving.
				Dirty = true;
			}
		}

		/// <summary>
		/// Full path to this menu.
		/// </summary>
		public string FullName
		{
			get
			{
				_dynFullName.OnGet();
				return _fullName;
			}
			set
			{
				_dynFullName.OnSet();
				// Unlike Name, setting the path does not mark the menu dirty.
				_fullName = value;
			}
		}

		/// <summary>
		/// Create a new menu recipe with a fresh ID and add it to this menu.
		/// </summary>
		/// <returns></returns>
		public MenuRecipe NewRecipe()
		{
			_dynRecipes.OnSet();
			MenuRecipe recipe = new MenuRecipe(this);
			// Each recipe gets a fresh GUID as its ID.
			recipe.ID = Guid.NewGuid().ToString();
			_recipes.Add(recipe);
			Dirty = true;
			return recipe;
		}

		/// <summary>
		/// Delete the recipe from this menu. The recipies for each recipe item are farmed out to this method.
		/// </summary>
		/// <param name="recipe"></param>
		public void DeleteRecipe(MenuRecipe recipe)
		{
			_dynRecipes.OnSet();
			_recipes.Remove(recipe);
			Dirty = true;
		}

		/// <summary>
		/// Create a new recipe item in the recipe root, together with a new menu recipe
		/// named "New Recipe ".
		/// </summary>
		/// <returns></returns>
		public RecipeItem NewRecipeItem()
		{
			MenuRecipe recipe = NewRecipe();
			recipe.DisplayName = new List<string> { "New Recipe "};
			RecipeItem result = _recipeRoot.NewRecipeItem();
			result.MenuRecipe = recipe;
			Dirty = true;
			return result;
		}

		/// <summary>
		/// Populate the list of existing recipes in this menu. This is a convenience method to
		/// support saving a menu. It does not need to be reactive.
		/// </summary>
		public IList<MenuRecipe> Recipes
		{
			get
			{
				// Built fresh on each read, so changes to the returned list do not affect the
				// menu.
				List<MenuRecipe> recipes = new List<MenuRecipe>();
				foreach (GroupItem item in GroupRoot.GroupItems)
					GatherRecipes(item, recipes);
				return recipes;
			}
		}

		/// <summary>
		/// Fetch the count of recipes that are not empty.
		/// </summary>
		public int EmptyRecipeCount
		{
			get
			{
				int result = 0;
				foreach (GroupItem item in GroupRoot.GroupItems)
					GetRecipeCount(item, ref result);
				return result;
			}
		}

		/// <summary>
		/// Fetch/set this instance's dirty bit.
		/// </summary>
		public bool Dirty
		{
			get
			{
				_dynDirty.OnGet();
				return _dirty;
			}
			set
			{
				_dynDirty.OnSet();
				_dirty = value;
			}
		}

        /// <summary>
        /// If stone was selected for the entire menu,
        /// this value may be toggled and override the stone recipe
        /// property default, and keep track of this information in
        /// this member variable.
        /// </summary>
        public bool Stone
        {
            get
            {
                _dynStone.OnGet();
                return _stone;
            }
            set
            {
                _dynStone.OnSet();
                _stone = value;
                // Records that the menu, not a recipe default, chose the stone setting.
                _stoneSetFromMenu = true;
                Dirty = true;
            }
        }

		/// <summary>
		/// Fetch/Set the Compatability setting for this menu
		/// </summary>
		public bool CompatabilitySetting
		{
			get
			{
				_dynCompatability.OnGet();
				return _compatability;
			}
			set
			{
				_dynCompatability.OnSet();
				_compatability = value;
				Dirty = true;
			}
		}
		/// <summary>
		/// The oven configuration that applies to this menu (which should be one of the configurations that was selected by the user).
		/// Setting this property also automatically sets the OvenRevision property.
		/// </summary>
		public OvenConfiguration OvenConfiguration
		{
			get
			{
				_dynOvenConfiguration.OnGet();
				return _ovenConfiguration;
			}
			set
			{
				_dynOvenConfiguration.OnSet();
				_ovenConfiguration = value;
				// Keeps the revision in step with the configuration; a null configuration leaves
				// the previous revision in place.
				if (_ovenConfiguration != null)
					OvenRevision = _ovenConfiguration.OvenRevision;
			}
		}

        public OvenRevision OvenRevision
        {
            get
            {
				return _ovenRevision;
            }
			set
			{
				_ovenRevision = value;
			}
        }

		/// <summary>
		/// Fetch/Set the level of this menu.
		/// </summary>
		public int Level
		{
			get
			{
				return _level;
			}
			set
			{
				_level = value;
			}
		}

		/// <summary>
		/// Fetch/Set the index of this menu.
		/// </summary>
		public int Index
		{
			get
			{
				return _index;
			}
			set
			{
				_index = value;
			}
		}

		/// <summary>
		/// Based on the revisionID, create a new oven configuration.
		/// </summary>
		/// <param name="ovenRevisionID"></param>
		public void AssignOvenConfiguration(string ovenRevisionID)
		{
			OvenRevision revision;
			// Fails early with a message naming the unknown revision rather than creating a
			// configuration without one.
			revision = OvenModelProvider.Instance.GetOvenRevision(ovenRevisionID);
			if (revision == null)
			{
				string format = "The oven revision named {0} does not exist in the system.";
				throw new Exception(String.Format(format, ovenRevisionID));
			}
			// A new named configuration is created and saved at once so it persists with the menu.
			OvenConfiguration config = OvenConfigurationProvider.Instance.NewOvenConfiguration("Unassigned Menu " + ovenRevisionID);
			config.OvenRevision = revision;
			OvenConfiguration = config;
			OvenConfigurationProvider.Instance.SaveConfigurations();
		}

        /// <summary>
        /// Fetch/Set the cook temp for this menu.  This will always be the cook temp at index 0.
        /// </summary>
		public TemperatureTableEntry CookTemp
        {
            get
            {
				_dynCookTemp.OnGet();
				// Throws if no cook temp has been set yet, unlike IRIdleTemp, which returns null.
				return _cookTemp[0];
            }
            set
            {
				_dynCookTemp.OnSet();
				// Sets the first entry, adding it when the list is empty.
				if (_cookTemp.Count > 0)
					_cookTemp[0] = value;
				else
					_cookTemp.Add(value);
                Dirty = true;
            }
        }
        /// <summary>
        /// Allows for adding additional cook temps
        /// </summary>
        /// <param name="cookTemp"></param>
        public void NewCookTemp(TemperatureTableEntry cookTemp)
        {
            _dynCookTemp.OnSet();
            _cookTemp.Add(cookTemp);
            Dirty = true;
        }
        /// <summary>
        /// Get a List<> of cook temps.
        /// </summary>
		public IList<TemperatureTableEntry> CookTemps
        {
            get
            {
				_dynCookTemp.OnGet();
				return _cookTemp;
            }
        }

        /// <summary>
        /// Update/Modify the value at the specified index for the cookTemp List<>.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="cookTemp"></param>
        public void SetCookTempByIndex(int index, TemperatureTableEntry cookTemp)
        {
            _dynCookTemp.OnSet();
            // The index must already exist; this replaces and never appends.
            _cookTemp[index] = cookTemp;
            Dirty = true;
        }

		public int TemperatureMode
		{
			get
			{
				_dynTemperatureMode.OnGet();
				return _temperatureMode;
			}
			set
			{
				_dynTemperatureMode.OnSet();
				_temperatureMode = value;
			}
		}

        /// <summary>
        /// Fetch/Set the IR Idle Temp for this menu.  This will always be the IR Idle Temp at index 0.
        /// </summary>
		public TemperatureTableEntry IRIdleTemp
        {
            get
            {
                _dynIrIdleTemp.OnGet();
                // Returns null rather than throwing when no idle temp exists.
                if (_irIdleTemp.Count > 0)
                    return _irIdleTemp[0];
                else
                    return null;
            }
            set
            {
                _dynIrIdleTemp.OnSet();
                if (_irIdleTemp.Count > 0)
                    _irIdleTemp[0] = value;
                else
                    _irIdleTemp.Add(value);
                Dirty = true;
            }
        }
        /// <summary>
        /// Allows for adding additional IR Idle Temps
        /// </summary>
        /// <param name="irIdleTemp"></param>
		public void NewIRIdleTemp(TemperatureTableEntry irIdleTemp)
        {
            _dynIrIdleTemp.OnSet();
            _irIdleTemp.Add(irIdleTemp);
        }

        /// <summary>
        /// Get a List<> of IR Idle Temps
        /// </summary>
        public IList<TemperatureTableEntry> IRIdleTemps
        {
            get
            {
                _dynIrIdleTemp.OnGet();
                return _irIdleTemp;
            }
        }

		public void NewTempOffset(TemperatureTableEntry irTempOffset)
		{
			_dynIrTempOffset.OnSet();
			_temperatureOffsets.Add(irTempOffset);
		}
        /// <summary>
        /// Update/Modify the value at the specified index for the irIdleTemp List<>.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="irIdleTemp"></param>
        public void SetIRIdleTempByIndex(int index, TemperatureTableEntry irIdleTemp)
        {
            _dynIrIdleTemp.OnSet();
            _irIdleTemp[index] = irIdleTemp;
            Dirty = true;
        }
        /// <summary>
        /// Get a list of IR Temp Offsets
        /// </summary>
		public IList<TemperatureTableEntry> TemperatureOffsets
        {
            get
            {
                _dynIrTempOffset.OnGet();
                return _temperatureOffsets;
            }
        }
        /// <summary>
        /// Update/Modify the value at the specificed index for the irTempOffset List<>.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="irTempOffset"></param>
        public void SetIRTempOffsetByIndex(int index, TemperatureTableEntry irTempOffset)
        {
            _dynIrTempOffset.OnSet();
            _temperatureOffsets[index] = irTempOffset;
            Dirty = true;
        }

        /// <summary>
        /// Fetch/Set the belt speed in seconds for this menu.
        /// </summary>
        public int BeltSpeedSeconds
        {
            get
            {
                _dynBeltSpeedSeconds.OnGet();
                return _beltSpeedSeconds;
            }
            set
            {
                _dynBeltSpeedSeconds.OnSet();
                _beltSpeedSeconds = value;
                Dirty = true;
            }
        }

        /// <summary>
        /// Validate the menu level recipe data against the current configured capabilities...generally for safety
        /// you will want to call this after setting the
        /// OvenConfiguration property.
        /// </summary>
        public void ValidateMenu()
        {
            // For the items-only SOTA revision, the first two levels are set to 1 group and 32
            // items.
            int[] allowedItemsPerLevel = this.OvenConfiguration.OvenRevision.NumItemsByMenuLevel;
            if (this.OvenConfiguration.OvenRevision.RevisionID == OvenRevision.GetRevisionTypeDescription(OvenRevision.RevisionType.rtSotaItemsOnly))
            {
                allowedItemsPerLevel[0] = 1;
                allowedItemsPerLevel[1] = 32;
            }
            int numGroupsAllowed = allowedItemsPerLevel[0];
            IList<GroupItem> groupItems = GroupRoot.GroupItems;
            if (groupItems.Count > numGroupsAllowed)
                throw new GroupItemValidationException(String.Format("The oven only supports {0} groups in a menu.", numGroupsAllowed), groupItems[numGroupsAllowed]);
            foreach (GroupItem groupItem in groupItems)
                if (groupItem != null)
                    ValidateGroupItems(groupItem, 1, allowedItemsPerLevel);
            foreach (MenuRecipe recipe in Recipes)
            {
                // Stops at the first recipe whose events fail, naming that recipe in the
                // exception.
                string recipeValidationResult = recipe.ValidateEvents(_ovenConfiguration);
                if (!String.IsNullOrEmpty(recipeValidationResult))
                    throw new MenuRecipeValidationException(String.Format("Error in recipe {0}: {1}.", DisplayNameUtil.ToString(recipe.DisplayName), recipeValidationResult), recipe);
            }
        }
            
        /// <summary>
        /// Recursively validate a group and any child groups.
        /// </summary>
        /// <param name="groupItem"></param>
        /// <param name="level"></param>
        /// <param name="numItemsByMenuLevel"></param>
        static void ValidateGroupItems(GroupItem groupItem, int level, int[] numItemsByMenuLevel)
        {
            // Validate number of items against groups at this level...
            int maxChildren = numItemsByMenuLevel[level];
            // numItemsByMenuLevel[level] is the maximum child count for a group at this depth;
            // level must be within the array.
            if (groupItem.SubItems.Count > maxChildren)
            {
                throw new GroupItemValidationException(String.Format("The oven only supports {0} items in a group.", maxChildren), groupItem);
            }
            // Now validate recursively children...
            if (numItemsByMenuLevel.Length > (level + 1))
            {
                foreach (Item subItem in groupItem.SubItems)
                    if (subItem != null && subItem is GroupItem)
                    {
                        ValidateGroupItems((GroupItem)subItem, level + 1, numItemsByMenuLevel);
                    }
            }
        }

        /// <summary>
        /// Recursively find all leaf recipes and add them to a result list.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="result"></param>
        private void GatherRecipes(Item item, List<MenuRecipe> result)
        {
            // Only leaf recipe items are collected; null slots are skipped.
            if (item != null && item is RecipeItem)
                result.Add(((RecipeItem)item).MenuRecipe);
            else
                if (item != null && item is GroupItem)
                {
                    foreach (Item subItem in ((GroupItem)item).SubItems)
                        GatherRecipes(subItem, result);
                }
        }

        /// <summary>
        /// Recursively find all non-empty recipes and count them.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="result"></param>
        private void GetRecipeCount(Item item, ref int result)
        {
            if (item != null && item is RecipeItem)
            {
                RecipeItem recipeItem = (RecipeItem)item;
                // Counts recipes that are not marked empty.
                if (!recipeItem.MenuRecipe.EmptyRecipe)
                    result += 1;
            }
            else
                if (item != null && item is GroupItem)
                {
                    foreach (Item subItem in ((GroupItem)item).SubItems)
                        GetRecipeCount(subItem, ref result);
                }
        }

		public bool Contains(MenuRecipe recipe)
		{
			return _recipeRoot.Contains(recipe);
		}

		#region RecipePath Members
		/// <summary>
		/// A Menu does not have a parent.
		/// </summary>
		public RecipePath Parent
		{
			// Null parent marks the top of the recipe path.
			get { return null; }
		}

		/// <summary>
		/// The dynamic ordered list of sub items for the menu.
		/// </summary>
		public IList<Item> SubItems
		{
			get
			{
				List<Item> subItems = new List<Item>();
				foreach (GroupItem item in GroupRoot.GroupItems)
				{
					subItems.Add(item);
				}
				return subItems;
			}
		}

		/// <summary>
		/// Delete the given sub item without shifting the other items.
		/// </summary>
		/// <param name="subItem"></param>
		public void DeleteSubItem(Item subItem)
		{
			// Recipe items belong to the recipe root; anything else is taken to be a group and
			// cast.
			if (subItem is RecipeItem)
			{
				_recipeRoot.DeleteRecipeItem((RecipeItem)subItem);
				return;
			}
			_groupRoot.DeleteGroupItem((GroupItem)subItem);
		}

		/// <summary>
		/// Delete the given group item and shift the other groups to back-fill its position.
		/// </summary>
		/// <param name="subItem"></param>
		public void DeleteSubItemAndShift(Item subItem)
		{
			// Only groups are shifted; a recipe item here fails the cast.
			_groupRoot.DeleteGroupItemAndShift((GroupItem)subItem);
		}

		/// <summary>
		/// Fetch the index of this subitem.
		/// </summary>
		/// <param name="subItem"></param>
		/// <returns></returns>
		public int IndexOfSubItem(Item subItem)
		{
			if (subItem is RecipeItem)
				return _recipeRoot.RecipeItems.IndexOf((RecipeItem)subItem);
			// Only group items at the top level, force the cast.
			return _groupRoot.GroupItems.IndexOf((GroupItem)subItem);
		}

		#endregion

		#region LearnSet Members

		/// <summary>
		/// Create a new GroupItem at the first free position.
		/// </summary>
		/// <returns></returns>
		public GroupItem NewGroupItem()
		{
			return _groupRoot.NewGroupItem();
		}

		/// <summary>
		/// Insert a GroupItem into the given index.
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public GroupItem NewGroupItem(int index)
		{
			return _groupRoot.NewGroupItem(index);
		}

		/// <summary>
		/// Create a new recipe item, per groups.
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public RecipeItem NewRecipeItem(int index)
		{
			// The index must address an existing, non-null group.
			return _groupRoot.GroupItems[index].NewRecipeItem();
		}
		#endregion

		#region SavedObject Members

		/// <summary>
		/// Repurpose the dirty bit as the saved object settable value.
		/// </summary>
		public void SetDirty()
		{
            // Child objects call this so any edit below the menu marks the whole menu modified.
            Dirty = true;
		}

		#endregion
	}
}
