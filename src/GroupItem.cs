/*
 * A menu group node holds an ordered list of child slots, each a GroupItem, a RecipeItem or null,
 * and builds, saves, reloads and renumbers that tree. Clear lays out a fresh tree from the oven
 * revision's item counts per level and names nodes by oven model. The memento methods write and
 * read the slots in order. SetDefaults and ResetSubGroups rename and reset an existing tree. Each
 * tracked property pairs its field with an Independent so readers are recorded and writers notify
 * them, slot changes mark the shared SavedObject dirty, and setting an icon path loads the bitmap
 * and can raise the menu's oven capability.
 */
using System;
using System.Collections.Generic;
using ChefCommPlus.Memento;
using UpdateControls;
using System.Drawing;
using System.IO;
namespace ChefCommPlus.BusinessObjects
{    
    public class GroupItem : Item,  RecipePath
    {
        private List<string> _displayName = new List<string>();
        /// <summary>
        /// Each Independent guards the field it is named after: getters call OnGet so the reader is
        /// recorded as a dependent, and setters call OnSet before changing the value.
        /// </summary>
        private Independent _dynDisplayName = new Independent();
        /// <summary>
        /// Child slots by position. A null entry is an empty slot that keeps later children at
        /// their indexes, which the memento round trip and the 1-based renaming rely on.
        /// </summary>
        private IList<Item> _subItems = new List<Item>();
        private Independent _dynSubItems = new Independent();
        /// <summary>
        /// Icon paths start empty. The setters may rewrite a relative icons or images path so it
        /// points beside the menu file.
        /// </summary>
        private string _iconFile = "";
        private Independent _dynIcon = new Independent();
        private string _legacyIconFile = "";
        private SavedObject _savedObject;
        private ChefCommPlus.Memento.TemperatureTableEntry _cookTemp;
        private ChefCommPlus.Memento.TemperatureTableEntry _offsetTemp;

        private ChefCommPlus.Memento.TemperatureTableEntry _rccookTemp;
        private ChefCommPlus.Memento.TemperatureTableEntry _convectioncookTemp;
        private ChefCommPlus.Memento.TemperatureTableEntry _impingementcookTemp;
        /// <summary>
        /// Bitmaps cached from the icon paths. Null means not loaded yet or the load failed, and
        /// the setters use null to decide whether to load again.
        /// </summary>
        private Bitmap _groupIcon = null;
        private Bitmap _legacyGroupIcon = null;
        private Menu _menu;
        private Independent _dynIconFile = new Independent();
        private Independent _dynCookTemp = new Independent();
        private Independent _dynOffsetTemp = new Independent();
        private Independent _dynMenu = new Independent();
        private Independent _dynRcCookTemp = new Independent();
        private Independent _dynConvectionCookTemp = new Independent();
        private Independent _dynImpingementCookTemp = new Independent();
        private Independent _dynGroupIcon = new Independent();
        private Independent _dynFilePath = new Independent();
        private int _level;
        private int _index;
        private string _FilePath;
        private Independent _dynLegacyIconFile = new Independent();
        private Independent _dynLegacyGroupIcon = new Independent();

        /// <summary>
        /// The menu is kept to resolve icon paths, update oven capability and create recipes. The
        /// owner and saved object are passed to Item.
        /// </summary>
        public GroupItem(RecipePath owner, SavedObject savedObject, Menu menu)
            : base(owner, savedObject)
        {
            _menu = menu;
        }
        public RecipePath Parent
        {
            get
            {
                return Owner;
            }
        }
        public override List<string>  DisplayName
        {
            get
            {
                _dynDisplayName.OnGet();
                return _displayName;
            }
            set
            {
                _dynDisplayName.OnSet();
                _displayName = value;
            }
        }
        public Menu Menu
        {
            get
            {
                _dynMenu.OnGet();
                return _menu;
            }
            set
            {
                _dynMenu.OnSet();
                _menu = value;
                // Changing the menu marks the saved object dirty; the temperature and path setters
                // below do not.
                this.SavedObject.SetDirty();
            }
        }
        //this is the path for the icon
        public override string IconFile
        {
            get
            {
                _dynIconFile.OnGet();
                return _iconFile;
            }
            set
            {
                _dynIconFile.OnSet();
                // A different path drops the cached bitmap so the new file is loaded below.
                // Assigning the same path keeps the bitmap.
                if (!String.Equals(value, _iconFile))
                {
                    _groupIcon = null;
                }
                _iconFile = value;
                // Loading happens only for a non-empty path with no cached bitmap, so reassigning
                // a path that is already loaded goes to the else branch and only marks the menu
                // dirty.
                if (!string.IsNullOrEmpty(_iconFile) && (_groupIcon == null))
                {
                    string directory = Path.GetDirectoryName(_iconFile);
                    // A path whose folder part is exactly icons or images, in any case, is rebased
                    // beside the menu file. For example, icons\pizza.bmp with the menu at
                    // C:\m\menu.xml becomes C:\m\icons\pizza.bmp, and the getter then returns that
                    // full path. A bare file name has an empty folder part and is used as it is.
                    if (directory.Equals("icons", StringComparison.CurrentCultureIgnoreCase))
                    {
                        _iconFile = Path.GetDirectoryName(_menu.FullName) + Path.DirectorySeparatorChar + "icons" + Path.DirectorySeparatorChar + Path.GetFileName(_iconFile);
                    }
                    else if (directory.Equals("images", StringComparison.CurrentCultureIgnoreCase))
                    {
                        _iconFile = Path.GetDirectoryName(_menu.FullName) + Path.DirectorySeparatorChar + "images" + Path.DirectorySeparatorChar + Path.GetFileName(_iconFile);
                    }
                    try
                    {
                        // The bitmap reads from its stream for as long as it lives, so it gets the
                        // file's bytes in memory and the file is closed at once.
                        _groupIcon = new System.Drawing.Bitmap(new MemoryStream(File.ReadAllBytes(_iconFile)));
                        // After a successful load the capability is raised: legacy becomes
                        // iconsOnly and eventMsgsOnly becomes eventMsgsWIcons. Other capabilities
                        // are left as they are.
                        if(_menu.OvenCapability == Menu.MenuType.legacy)
                        {
                            _menu.OvenCapability = Menu.MenuType.iconsOnly;
                        }
                        else if (Menu.MenuType.eventMsgsOnly == _menu.OvenCapability)
                        {
                            _menu.OvenCapability = Menu.MenuType.eventMsgsWIcons;
                        }
                    }
                    catch (Exception)
                    {
                       //if the file doesnt exist we can just ignore.

                    }
                }
                else
                {
                    // Reached for an empty path, which clears the icon, or for an unchanged path
                    // whose bitmap is already cached.
                    _menu.SetDirty();
                }
            }
        }

        //this is the path for the icon for legacy menu support
        public override string LegacyIconFile
        {
            get
            {
                _dynLegacyIconFile.OnGet();
                return _legacyIconFile;
            }
            set
            {
                // This setter follows the same rules as IconFile, applied to the legacy path and
                // legacy bitmap, and it raises the menu capability in the same way.
                _dynLegacyIconFile.OnSet();
                if (!String.Equals(value, _legacyIconFile))
                {
                    _legacyGroupIcon = null;
                }
                _legacyIconFile = value;
                if (!string.IsNullOrEmpty(_legacyIconFile) && (_legacyGroupIcon == null))
                {
                    string directory = Path.GetDirectoryName(_legacyIconFile);
                    if (directory.Equals("icons", StringComparison.CurrentCultureIgnoreCase))
                    {
                        _legacyIconFile = Path.GetDirectoryName(_menu.FullName) + Path.DirectorySeparatorChar + "icons" + Path.DirectorySeparatorChar + Path.GetFileName(_legacyIconFile);
                    }
                    else if (directory.Equals("images", StringComparison.CurrentCultureIgnoreCase))
                    {
                        _legacyIconFile = Path.GetDirectoryName(_menu.FullName) + Path.DirectorySeparatorChar + "images" + Path.DirectorySeparatorChar + Path.GetFileName(_legacyIconFile);
                    }
                    try
                    {
                        // The bitmap reads from its stream for as long as it lives, so it gets the
                        // file's bytes in memory and the file is closed at once.
                        _legacyGroupIcon = new System.Drawing.Bitmap(new MemoryStream(File.ReadAllBytes(_legacyIconFile)));
                        if (_menu.OvenCapability == Menu.MenuType.legacy)
                        {
                            _menu.OvenCapability = Menu.MenuType.iconsOnly;
                        }
                        else if (Menu.MenuType.eventMsgsOnly == _menu.OvenCapability)
                        {
                            _menu.OvenCapability = Menu.MenuType.eventMsgsWIcons;
                        }
                    }
                    catch (Exception)
                    {
                       //if the file doesnt exist we can just ignore.
                    }
                }
                else
                {
                    _menu.SetDirty();
                }
            }
        }

        /// <summary>
        /// The temperature entries are tracked values. Setting one notifies dependents but doesn't
        /// mark the saved object dirty.
        /// </summary>
        public TemperatureTableEntry GroupTemp
        {
            get
            {
                _dynCookTemp.OnGet();
                return _cookTemp;
            }
            set
            {
                _dynCookTemp.OnSet();
                _cookTemp = value;
            }
        }
        public TemperatureTableEntry GroupOffset
        {
            get
            {
                _dynOffsetTemp.OnGet();
                return _offsetTemp;
            }
            set
            {
                _dynOffsetTemp.OnSet();
                _offsetTemp = value;
            }
        }
        public TemperatureTableEntry RCGroupTemp
        {
            get
            {
                _dynRcCookTemp.OnGet();
                return _rccookTemp;
            }
            set
            {
                _dynRcCookTemp.OnSet();
                _rccookTemp = value;
            }
        }
        public TemperatureTableEntry ConvectionGroupTemp
        {
            get
            {
                _dynConvectionCookTemp.OnGet();
                return _convectioncookTemp;
            }
            set
            {
                _dynConvectionCookTemp.OnSet();
                _convectioncookTemp = value;
            }
        }
        public TemperatureTableEntry ImpingementGroupTemp
        {
            get
            {
                _dynImpingementCookTemp.OnGet();
                return _impingementcookTemp;
            }
            set
            {
                _dynImpingementCookTemp.OnSet();
                _impingementcookTemp = value;
            }
        }
        /// <summary>
        /// Assigning a bitmap directly doesn't change IconFile, so the two can differ until
        /// IconFile is set again.
        /// </summary>
        public Bitmap GroupIcon
        {
            get
            {
                _dynGroupIcon.OnGet();
                return _groupIcon;
            }
            set
            {
                _dynGroupIcon.OnSet();
                _groupIcon = value;
            }
        }
        public Bitmap LegacyGroupIcon
        {
            get
            {
                _dynLegacyGroupIcon.OnGet();
                return _legacyGroupIcon;
            }
            set
            {
                _dynLegacyGroupIcon.OnSet();
                _legacyGroupIcon = value;
            }
        }
        public string FilePath
        {
            get
            {
                _dynFilePath.OnGet();
                return _FilePath;
            }
            set
            {
                _dynFilePath.OnSet();
                _FilePath = value;
            }
        }
        /// <summary>
        /// Level and Index are plain fields without change tracking.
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
        /// Rebuilds this group from scratch at tree depth glevel. It names the group, empties its
        /// slots, then fills them with recipes when glevel is the last index of
        /// NumItemsByMenuLevel, or otherwise with child groups that are cleared one level deeper.
        /// gIndex is the number used in default names.
        /// </summary>
        public override void Clear(Menu menu, int gIndex, int glevel)
        {
            // numRecipes, the count for this level, sets how many child groups are made. maxItems,
            // the last count, sets the recipe list size in the deepest group. For example, counts
            // {1, 4, 10} give four child groups at level 1 and ten recipes in each group at level
            // 2.
            int numRecipes = menu.OvenConfiguration.OvenRevision.NumItemsByMenuLevel[glevel];
            int[] itemLevels = menu.OvenConfiguration.OvenRevision.NumItemsByMenuLevel;
            int maxItems =  itemLevels[itemLevels.Length - 1];

            // The rtSotaItemsOnly revision always gets 32 recipe slots, whatever its last count
            // says.
            if (menu.OvenConfiguration.OvenRevision.RevisionID == OvenRevision.GetRevisionTypeDescription(OvenRevision.RevisionType.rtSotaItemsOnly))
            {
                maxItems = 32;
            }

            if (menu.OvenConfiguration != null && menu.OvenConfiguration.OvenRevision != null)
            {
                OvenModel.ModelType modelType = OvenModel.GetModelType(_menu.OvenConfiguration.OvenRevision.OvenModel.OvenModelID);
                OvenRevision.RevisionType revisionType = OvenRevision.GetRevisionType(_menu.OvenRevision.RevisionID);
                // Top-level groups: HHC models take a fixed conveyor title, rtSotaItemsOnly gets
                // GROUP, G5 and the HHD, HHS and I3_PBLX model types take the revision's label at
                // index glevel - 1, and all others get GROUP n. Deeper groups use the same labels
                // for those model types and RECIPE n otherwise.
                if(glevel == 1)
                {
                    if (modelType == OvenModel.ModelType.mtHHC)
                    {
                        SetName(Util.HHCConveyorGroupTitle(), menu.OvenConfiguration.OvenRevision.OvenModel);
                    }
                    else if (revisionType == OvenRevision.RevisionType.rtSotaItemsOnly)
                    {
                        SetName("GROUP", menu.OvenConfiguration.OvenRevision.OvenModel);
                    }
                    else if (modelType == OvenModel.ModelType.mtG5)
                    {
                        SetName(menu.OvenConfiguration.OvenRevision.LabelByMenuLevel[glevel-1], menu.OvenConfiguration.OvenRevision.OvenModel, glevel-1);
                    }
                    else if (modelType == OvenModel.ModelType.mtHHD || modelType == OvenModel.ModelType.mtHHD_PAN || modelType == OvenModel.ModelType.mtHHS_PAN || modelType == OvenModel.ModelType.mtI3_PBLX || modelType == OvenModel.ModelType.mtHHS)
                    {
                        SetName(menu.OvenConfiguration.OvenRevision.LabelByMenuLevel[glevel-1], menu.OvenConfiguration.OvenRevision.OvenModel, glevel-1);
                    }
                    else
                        SetName("GROUP " + gIndex.ToString(), menu.OvenConfiguration.OvenRevision.OvenModel);
                }
                else
                {
                    if (modelType == OvenModel.ModelType.mtG5)
                    {
                        SetName(menu.OvenConfiguration.OvenRevision.LabelByMenuLevel[glevel - 1], menu.OvenConfiguration.OvenRevision.OvenModel, glevel - 1);
                    }
                    else if (modelType == OvenModel.ModelType.mtHHD || modelType == OvenModel.ModelType.mtHHD_PAN || modelType == OvenModel.ModelType.mtHHS_PAN || modelType == OvenModel.ModelType.mtI3_PBLX || modelType == OvenModel.ModelType.mtHHS)
                    {
                        SetName(menu.OvenConfiguration.OvenRevision.LabelByMenuLevel[glevel - 1], menu.OvenConfiguration.OvenRevision.OvenModel, glevel - 1);
                    }
                    else
                        SetName("RECIPE " + gIndex.ToString(), menu.OvenConfiguration.OvenRevision.OvenModel);
                }
            }
            // Old children are dropped before rebuilding, and OnSet comes first so views of
            // SubItems refresh.
            _dynSubItems.OnSet();
            _subItems.Clear();

            // This group is at the last level, so its children are recipes placed at slots 0 to
            // maxItems - 1 and numbered 1 to maxItems.
            if (itemLevels.Length - 1 == glevel)
            {
                //Only one more group,  then add recipes
                for (int i = 1; i < maxItems + 1; i++)
                {
                    RecipeItem r = NewRecipeItem(i - 1);
                    // The recipe's own Clear runs first, and the SetName below then replaces any
                    // name Clear gave it.
                    r.Clear(menu, i, glevel + 1);
                    string level = "RECIPE ";
                    // Recipe names by model. G5 gives 1 Shelf, then 2 label, 3 label, using the
                    // label for the next level. The HHD family gives label i. All others give
                    // RECIPE i, or qty i when recipes sit at level 3, for example qty 3.
                    if (OvenModel.GetModelType(_menu.OvenConfiguration.OvenRevision.OvenModel.OvenModelID) == OvenModel.ModelType.mtG5)
                    {
                        level = menu.OvenConfiguration.OvenRevision.LabelByMenuLevel[glevel];
                        if (1 == i)
                        {
                            level = "Shelf";
                        }
                        r.SetName(i.ToString() + " " + level, menu.OvenConfiguration.OvenRevision.OvenModel);
                    }
                    else if (OvenModel.GetModelType(_menu.OvenConfiguration.OvenRevision.OvenModel.OvenModelID) == OvenModel.ModelType.mtHHD || OvenModel.GetModelType(_menu.OvenConfiguration.OvenRevision.OvenModel.OvenModelID) == OvenModel.ModelType.mtHHD_PAN || OvenModel.GetModelType(_menu.OvenConfiguration.OvenRevision.OvenModel.OvenModelID) == OvenModel.ModelType.mtHHS_PAN || OvenModel.GetModelType(_menu.OvenConfiguration.OvenRevision.OvenModel.OvenModelID) == OvenModel.ModelType.mtI3_PBLX || OvenModel.GetModelType(_menu.OvenConfiguration.OvenRevision.OvenModel.OvenModelID) == OvenModel.ModelType.mtHHS)
                    {
                        //HHD Has 2 Levels and the final level is the actual final option. Use the Recipe 4 letter code name for the final level.
                        level = menu.OvenConfiguration.OvenRevision.LabelByMenuLevel[glevel];


                        r.SetName(level + " " + i.ToString(), menu.OvenConfiguration.OvenRevision.OvenModel);
                    }
                    else
                    {
                        if (glevel + 1 == 3)
                        {
                            level = "qty ";
                        }
                        r.SetName(level + i.ToString(), menu.OvenConfiguration.OvenRevision.OvenModel);
                    }
                }
            }
            else
            {
                // Child groups are appended in turn, since the list was just emptied. With three
                // levels, each group's children are numbered 1, 2, 3. Otherwise numbering
                // continues from gIndex, so gIndex 5 gives children 5, 6, 7.
                int childIndex = 0;
                for (int i = 1; i < numRecipes + 1; i++)
                {
                    GroupItem g = NewGroupItem();
                    if (itemLevels.Length == 3)
                        g.Clear(menu, ++childIndex, glevel + 1);
                    else
                        g.Clear(menu, gIndex++, glevel + 1);
                }
            }
        }
        /// <summary>
        /// Writes one child memento per slot, in slot order, with a null item for each empty slot
        /// so ReadMementoDetail rebuilds the same positions. Each child writes its own subtree.
        /// </summary>
        protected override void WriteMementoDetail(ItemMemento itemMemento, OvenConfiguration ovenConfiguration)
        {
            foreach (Item item in _subItems)
            {
                if (item != null)
                {
                    ItemMemento newItemMemento = itemMemento.NewItem();
                    item.WriteMemento(newItemMemento, ovenConfiguration);
                }
                else
                {
                    itemMemento.NewNullItem();
                }
            }
        }
        /// <summary>
        /// Subitems are appended in file order, each at its own position, so a null keeps its empty
        /// slot. A memento without a recipe is a group; one with a recipe is a recipe item.
        /// </summary>
        protected override void ReadMementoDetail(ItemMemento itemMemento, OvenConfiguration ovenConfiguration)
        {
            foreach (ItemMemento itemMemento2 in itemMemento.Items)
            {
                if (itemMemento2 == null)
                {
                    NewNullItem();
                }
                else if (itemMemento2.Recipe == null)
                {
                    // SubItems.Count is the end of the list, so each child lands in the next slot.
                    GroupItem groupItem = NewGroupItem(SubItems.Count);
                    groupItem.ReadMemento(itemMemento2, ovenConfiguration);
                    // The icon path is applied after the child's memento is read, and it goes
                    // through the IconFile setter's rebasing, bitmap load and capability update.
                    groupItem.IconFile = itemMemento2.Icon;
                }
                else
                {
                    // For revisions with ID HHD, HHD_PAN, HHS or HHS_PAN, a recipe memento whose
                    // name equals that blank string is skipped and takes no slot, so later recipes
                    // move up one position. Other revisions keep every recipe.
                    if (ovenConfiguration.OvenRevision.RevisionID == "HHD" || ovenConfiguration.OvenRevision.RevisionID == "HHD_PAN" || ovenConfiguration.OvenRevision.RevisionID == "HHS" || ovenConfiguration.OvenRevision.RevisionID == "HHS_PAN")
                    {
                        if (itemMemento2.Name != "                ")
                        {
                            RecipeItem recipeItem = NewRecipeItem(SubItems.Count);
                            // Each recipe item gets a new recipe from the menu before its memento
                            // fills it in.
                            recipeItem.MenuRecipe = _menu.NewRecipe();
                            recipeItem.ReadMemento(itemMemento2, ovenConfiguration);
                        }
                    }
                    else
                    {
                        RecipeItem recipeItem = NewRecipeItem(SubItems.Count);
                        recipeItem.MenuRecipe = _menu.NewRecipe();
                        recipeItem.ReadMemento(itemMemento2, ovenConfiguration);
                    }
                }
            }
        }
        /// <summary>
        /// Searches the subtree depth first, skips empty slots, and stops at the first child that
        /// contains the recipe.
        /// </summary>
        public override bool Contains(MenuRecipe recipe)
        {
            foreach (Item item in SubItems)
                if (item != null && item.Contains(recipe))
                    return true;
            return false;
        }
        /// <summary>
        /// Puts the new group in the first empty slot, or at the end if there is none. For example,
        /// slots [A, null, B] give index 1.
        /// </summary>
        public GroupItem NewGroupItem()
        {
            _dynSubItems.OnSet();
            int nextSubItemIndex = GetNextSubItemIndex();
            GroupItem result = new GroupItem(this, this.SavedObject, _menu);
            ShiftInsert(nextSubItemIndex, result);
            this.SavedObject.SetDirty();
            return result;
        }
        /// <summary>
        /// Places the group at index, padding with empty slots if the list is shorter. An item
        /// already at index is replaced, not moved.
        /// </summary>
        public GroupItem NewGroupItem(int index)
        {
            _dynSubItems.OnSet();
            GroupItem result = new GroupItem(this, this.SavedObject, _menu);
            ShiftInsert(index, result);
            this.SavedObject.SetDirty();
            return result;
        }
        /// <summary>
        /// Uses the same slot choice as NewGroupItem().
        /// </summary>
        public RecipeItem NewRecipeItem()
        {
            _dynSubItems.OnSet();
            int nextSubItemIndex = GetNextSubItemIndex();
            RecipeItem result = new RecipeItem(this, this.SavedObject);
            ShiftInsert(nextSubItemIndex, result);
            this.SavedObject.SetDirty();
            return result;
        }
        public RecipeItem NewRecipeItem(int index)
        {
            _dynSubItems.OnSet();
            RecipeItem result = new RecipeItem(this, this.SavedObject);
            ShiftInsert(index, result);
            this.SavedObject.SetDirty();
            return result;
        }
        /// <summary>
        /// Appends an empty slot. ReadMementoDetail uses this to keep the positions of null
        /// children.
        /// </summary>
        public void NewNullItem()
        {
            _dynSubItems.OnSet();
            ShiftInsert(_subItems.Count, null);
            this.SavedObject.SetDirty();
        }
        /// <summary>
        /// Empties the slot, leaving null so later items keep their positions. The item must be
        /// present, because IndexOf returns -1 and indexing at -1 throws.
        /// </summary>
        public void DeleteSubItem(Item subItem)
        {
            _dynSubItems.OnSet();
            int deleteIndex = IndexOfSubItem(subItem);
            _subItems[deleteIndex] = null;
            this.SavedObject.SetDirty();
        }
        /// <summary>
        /// Unlike DeleteSubItem, this removes the first matching entry and closes the gap, so every
        /// later child's index drops by one. An item that is not in the list leaves it unchanged.
        /// </summary>
        public void DeleteSubItemAndShift(Item subItem)
        {
            _dynSubItems.OnSet();
            _subItems.Remove(subItem);
            this.SavedObject.SetDirty();
        }
        /// <summary>
        /// Returns the list itself, not a copy, so callers see later slot changes.
        /// </summary>
        public IList<Item> SubItems
        {
            get
            {
                _dynSubItems.OnGet();
                return _subItems;
            }
        }
        public int IndexOfSubItem(Item subItem)
        {
            return SubItems.IndexOf(subItem);
        }
        /// <summary>
        /// Scans from slot 0 for the first null and returns Count when every slot is filled, which
        /// ShiftInsert then appends.
        /// </summary>
        private int GetNextSubItemIndex()
        {
            int result = 0;
            while (_subItems.Count > result && _subItems[result] != null)
                result++;
            return result;
        }
        /// <summary>
        /// Nothing moves here: the list is padded with nulls up to shiftIndex and that slot is
        /// overwritten. For example, Count 2 and shiftIndex 4 add nulls at 2, 3 and 4, then set
        /// slot 4.
        /// </summary>
        private void ShiftInsert(int shiftIndex, Item shiftItem)
        {
            while (_subItems.Count <= shiftIndex)
                _subItems.Add(null);
            _subItems[shiftIndex] = shiftItem;
        }
        /// <summary>
        /// Restores the recipe's settings through MenuRecipe.SetDefaults using the menu's
        /// configuration, then names it RECIPE index using the given configuration's model.
        /// </summary>
        public void ResetRecipe(OvenConfiguration ovenConfiguration, RecipeItem recipeItem, int index)
        {
            recipeItem.MenuRecipe.SetDefaults(_menu.OvenConfiguration, index);           
            recipeItem.SetName("RECIPE " + index.ToString(), ovenConfiguration.OvenRevision.OvenModel);

        }
        /// <summary>
        /// groupIndex is taken as 0-based and named 1-based. A top-level group is named "GROUP n"
        /// or "RECIPE n" by the type of its first child. An empty group, or a null first slot,
        /// matches neither name.
        /// </summary>
        public void SetDefaults(OvenConfiguration ovenConfiguration, int groupIndex)
        {
            // Children are numbered by slot position starting at 1, so empty slots still use up a
            // number. For example, [recipe, null, recipe] gives RECIPE 1 and RECIPE 3.
            int i = 1;
            groupIndex = groupIndex + 1;

            int[] itemLevels = ovenConfiguration.OvenRevision.NumItemsByMenuLevel;
            if (this.Owner is Menu && this.SubItems.Count > 0 && this.SubItems[0] is GroupItem)
            {
                SetName("GROUP " + groupIndex.ToString(), _menu.OvenConfiguration.OvenRevision.OvenModel);
            }
            if ((this.Owner is Menu) && this.SubItems.Count > 0 && this.SubItems[0] is RecipeItem)
            {
                SetName("RECIPE " + groupIndex.ToString(), _menu.OvenConfiguration.OvenRevision.OvenModel);
            }
            while (i <= this.SubItems.Count)
            {
                if (this.SubItems[i - 1] is RecipeItem)
                    ResetRecipe(ovenConfiguration, (RecipeItem)this.SubItems[i - 1], i);
                else if (this.SubItems[i - 1] is GroupItem)
                    ResetSubGroups(ovenConfiguration, (GroupItem)this.SubItems[i - 1], i);
                i++;
            }
        }
        /// <summary>
        /// Numbers the children of groupItem from 1 within that group, resets recipes and recurses
        /// into subgroups. A group whose first child is a recipe keeps its current name.
        /// </summary>
        public void ResetSubGroups(OvenConfiguration ovenConfiguration, GroupItem groupItem, int index)
        {
            // As in SetDefaults, groupItem is named by the type of its own first child.
            if (groupItem.SubItems.Count > 0 && groupItem.SubItems[0] is GroupItem)
            {
                groupItem.SetName("GROUP " + index.ToString(), ovenConfiguration.OvenRevision.OvenModel);
            }

            if (groupItem.SubItems.Count != 0)
            {
                for (int i = 1; i <= groupItem.SubItems.Count; i++)
                {
                    if (groupItem.SubItems[i - 1] is RecipeItem)
                    {
                        ResetRecipe(ovenConfiguration,(RecipeItem)groupItem.SubItems[i - 1], i);
                    }
                    else if (groupItem.SubItems[i - 1] is GroupItem)
                        ResetSubGroups(ovenConfiguration, (GroupItem)groupItem.SubItems[i - 1], i);
                }
            }
        }
    }
}
