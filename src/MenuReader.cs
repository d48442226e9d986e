/*
 * Fills a Menu from the callbacks its MenuParser base class makes while reading menu data. The
 * menu is created first, and then its oven configuration is resolved by name or by revision ID.
 * Most later setters check the values they are given against ranges on that configuration's oven
 * revision. Group items, recipes and recipe events are built under the menu in the same way.
 * SetMenuOvenConfiguration or SetMenuOvenRevision must leave menu.OvenConfiguration non-null
 * before any setter that checks it, or that setter throws. Range values arrive as 1-based indexes
 * into the revision's lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ChefCommPlus.Memento;

namespace ChefCommPlus.BusinessObjects
{
    /// <summary>
    /// Concrete implementation of MenuParser that fills the given menu with the
    /// read data.
    /// </summary>
    public class MenuReader : MenuParser<Menu, GroupItem, MenuRecipe, MenuRecipeEvent>
    {
        /// <summary>
        /// Name last passed to SetMenuOvenConfiguration, used only in "requires an oven
        /// configuration" messages; if only the revision path ran it stays null, and string.Format
        /// then prints an empty name.
        /// </summary>
        string _ovenConfigurationID = null;

        public MenuReader()
        {

        }

        protected override Menu CreateMenu(string menuName)
        {
            Menu menu = new Menu();
            menu.Name = menuName;
            return menu;
        }

        protected override void SetMenuOvenConfiguration(Menu menu, string ovenConfiguration)
        {
            // The name is recorded even if this lookup yields no configuration, so later error
            // messages can report which one was asked for.
            menu.OvenConfiguration = OvenConfigurationProvider.Instance.GetOvenConfiguration(ovenConfiguration);
            _ovenConfigurationID = ovenConfiguration;
        }

        protected override void SetMenuOvenRevision(Menu menu, string ovenRevisionID)
        {
            // Acts only as a fallback: if a configuration is already set, nothing happens. An
            // unset configuration with a non-empty revision ID is looked up by that ID, and if
            // that also fails, AssignOvenConfiguration gets the ID. An unset configuration with an
            // empty ID throws.
            if (menu.OvenConfiguration == null && ovenRevisionID != "")
            {
                menu.OvenConfiguration = OvenConfigurationProvider.Instance.GetOvenConfigurationByOvenRevisionID(ovenRevisionID);
                if (menu.OvenConfiguration == null)
                    menu.AssignOvenConfiguration(ovenRevisionID);
            }
            else if (menu.OvenConfiguration == null)
                throw new Exception("The menu requires an oven configuration to be assigned!");
        }

        protected override void SetMenuSettings(Menu menu, int cookTemperatureIndex)
        {
            if(menu.OvenConfiguration == null)
                throw new Exception(string.Format("The menu requires an oven configuration named {0}.", _ovenConfigurationID));
            
            // Accepts 1..Count inclusive, e.g. with 5 entries, index 5 passes and 0 or 6 throws;
            // the index goes to findEntry unchanged rather than being made 0-based.
            if(menu.OvenConfiguration.OvenRevision.OvenSet_TemperatureRange.Count 
                < cookTemperatureIndex || cookTemperatureIndex < 1)
                throw new Exception("The cook temperature index is out of range");
            TemperatureTableEntry newCookTemp = TemperatureTableEntry.findEntry(cookTemperatureIndex, menu.OvenConfiguration.OvenRevision.OvenSet_TemperatureRange);
            menu.NewCookTemp(newCookTemp);
        }

        protected override void SetMenuAdditionalSettings(Menu menu, int cookTemperatureIndex)
        {
            if (menu.OvenConfiguration == null)
                throw new Exception(string.Format("The menu requires an oven configuration named {0}.", _ovenConfigurationID));

            // Same check and the same NewCookTemp call as SetMenuSettings.
            if (menu.OvenConfiguration.OvenRevision.OvenSet_TemperatureRange.Count
                < cookTemperatureIndex || cookTemperatureIndex < 1)
                throw new Exception("The cook temperature index is out of range");
            TemperatureTableEntry newCookTemp = TemperatureTableEntry.findEntry(cookTemperatureIndex, menu.OvenConfiguration.OvenRevision.OvenSet_TemperatureRange);
            menu.NewCookTemp(newCookTemp);
        }

        protected override void SetMenuIRSettings(Menu menu, int irIdleTemp)
        {
            if (menu.OvenConfiguration == null)
                throw new Exception(string.Format("The menu requires an oven configuration named {0}.", _ovenConfigurationID));

            // Valid indexes are 1..Count; index 1 selects element [0] below.
            if(menu.OvenConfiguration.OvenRevision.IdleIRTemp_IdleIRRange.Count < irIdleTemp || irIdleTemp < 1)
                throw new Exception("The IR idle temperature index is out of range");
            // Assigned directly to IRIdleTemp, whereas SetMenuAdditionalIRSettings goes through
            // NewIRIdleTemp.
            menu.IRIdleTemp = menu.OvenConfiguration.OvenRevision.IdleIRTemp_IdleIRRange[irIdleTemp - 1];
        }

        protected override void SetMenuAdditionalIRSettings(Menu menu, int irIdleTemp)
        {
            if (menu.OvenConfiguration == null)
                throw new Exception(string.Format("The menu requires an oven configuration named {0}.", _ovenConfigurationID));

            if (menu.OvenConfiguration.OvenRevision.IdleIRTemp_IdleIRRange.Count < irIdleTemp || irIdleTemp < 1)
                throw new Exception("The IR idle temperature index is out of range");
            menu.NewIRIdleTemp(menu.OvenConfiguration.OvenRevision.IdleIRTemp_IdleIRRange[irIdleTemp - 1]);
        }

        protected override void SetMenuTemperatureOffsets(Menu menu, int temperatureOffset)
        {
            if (menu.OvenConfiguration == null)
                throw new Exception(string.Format("The menu requires an oven configuration named {0}.", _ovenConfigurationID));

            // The offset is an index into TemperatureOffset_Range, not a degree value, and must be
            // in 1..Count.
            if (menu.OvenConfiguration.OvenRevision.TemperatureOffset_Range.Count
                < temperatureOffset || temperatureOffset < 1)
                throw new Exception("The temperature offset index is out of range");
            TemperatureTableEntry newTempMenuOffset = TemperatureTableEntry.findEntry(temperatureOffset, menu.OvenConfiguration.OvenRevision.TemperatureOffset_Range);
            menu.NewTempOffset(newTempMenuOffset);
        }

        protected override void SetMenuStoneSetting(Menu menu, bool stoneSetting)
        {
            // The configuration is required here even though the stone flag is stored without
            // consulting it.
            if (menu.OvenConfiguration == null)
                throw new Exception(string.Format("The menu requires an oven configuration named {0}.", _ovenConfigurationID));
            menu.Stone = stoneSetting;
        }

        protected override void SetMenuConveyorSettings(Menu menu, int beltSpeedSeconds)
        {
            /* conveyor properties can be set always */
            menu.BeltSpeedSeconds = beltSpeedSeconds;
        }

        protected override void SetMenuTemperatureMode(Menu menu, int temperatureMode)
        {
            // Stored as given, with no range check or configuration requirement.
            menu.TemperatureMode = temperatureMode;
        }

        protected override GroupItem CreateRootGroupItem(Menu menu, int index, string iconFile)
        {
            // The index is handed to NewGroupItem, and the icon is set only after the item exists.
            GroupItem item = menu.GroupRoot.NewGroupItem(index);
            item.IconFile = iconFile;
            return item;
        }

        protected override GroupItem CreateSubGroupItem(Menu menu, GroupItem groupItem, int index, string iconFile)
        {
            GroupItem item = groupItem.NewGroupItem(index);
            item.IconFile = iconFile;
            return item;
        }

        protected override void SetGroupItemNames(Menu menu, GroupItem groupItem, string name, string[] displayName)
        {
            // A single entry that is blank after trimming, such as {"  "}, means no display name
            // and gives an empty list. An empty array also gives an empty list through the else
            // branch. Any other array, even {"", "x"}, is copied whole. displayName must not be
            // null, since GetLength is called on it.
            if (displayName.GetLength(0) == 1 && 
                displayName[0].TrimEnd().Length == 0)
            {
                // Don't bother. There is no displayName.
                groupItem.DisplayName = new List<string>();
            }
            else
            {
                groupItem.DisplayName = new List<string>(displayName);
            }
        }

        protected override void AddRecipe(Menu menu, GroupItem groupItem, int index, MenuRecipe recipe)
        {
            // Links a recipe already made by CreateRecipe into this group at the given index.
            RecipeItem recipeItem = groupItem.NewRecipeItem(index);
            recipeItem.MenuRecipe = recipe;
        }

        protected override MenuRecipe CreateRecipe(Menu menu, string recipeReferenceId)
        {
            // The menu allocates the recipe, and the reference ID tags it so AddRecipe can place
            // it into groups later.
            MenuRecipe recipe = menu.NewRecipe();
            recipe.ID = recipeReferenceId;
            return recipe;
        }


        protected override void SetRecipeNotes(Menu menu, MenuRecipe recipe, string notes)
        {
            recipe.Notes = notes;
        }

        protected override void SetRecipeQuantity(Menu menu, MenuRecipe recipe, int quantity)
        {
            recipe.Quantity = quantity;
        }

        protected override void SetRecipeVessel(Menu menu, MenuRecipe recipe, string vessel)
        {
            recipe.Vessel = vessel;
        }

        protected override void SetRecipeIRSettings(Menu menu, MenuRecipe recipe, int irCookTemp)
        {
            if (menu.OvenConfiguration == null)
                throw new Exception(string.Format("The menu requires an oven configuration named {0}.", _ovenConfigurationID));

            if (menu.OvenConfiguration.OvenRevision.IdleIRTemp_IdleIRRange.Count < irCookTemp || irCookTemp < 1)
                throw new Exception("The IR cook temperature index is out of range");
            // Uses the same IdleIRTemp_IdleIRRange list as the menu idle temperature, also
            // 1-based.
            recipe.IRCookTemp = menu.OvenConfiguration.OvenRevision.IdleIRTemp_IdleIRRange[irCookTemp - 1];
        }

        protected override void SetRecipeSettings(Menu menu, MenuRecipe recipe,
            string name, string[] displayName, int cookTimeSeconds,
            bool oscRackOn, int shelves, int shelfNumber, bool enhancedCookTime, string iconFile)
        {
            // Unlike group names, the display names are copied without the blank-single-entry
            // check.
            recipe.DisplayName = new List<string>(displayName);
            // TicksPerSecond is a long, so the product is computed in long, e.g. 90 seconds gives
            // 900,000,000 ticks, which is 1:30.
            recipe.CookTime = new TimeSpan(cookTimeSeconds * TimeSpan.TicksPerSecond);
            recipe.OSCRackOn = oscRackOn;
            recipe.ShelvesSelection = shelves;
            recipe.ShelfNumber = shelfNumber;
            recipe.EnhancedCookTime = enhancedCookTime;
            recipe.IconFile = iconFile;
        }

        protected override void SetConveyorProfileTemp(Menu menu, MenuRecipe recipe, int profileTempIndex)
        {
            if (menu.OvenConfiguration == null)
                throw new Exception(string.Format("The menu requires an oven configuration named {0}.", _ovenConfigurationID));
            // The revision type picks the list: rtHHC3240 uses GasConveyorProfileTempRange, and
            // every other type uses CountertopProfileTempRange. Both are indexed 1-based.
            OvenRevision.RevisionType revisionType = OvenRevision.GetRevisionType(menu.OvenConfiguration.OvenRevision.RevisionID);
            if (revisionType == OvenRevision.RevisionType.rtHHC3240)
            {
                if (menu.OvenConfiguration.OvenRevision.GasConveyorProfileTempRange.Count < profileTempIndex || profileTempIndex < 1)
                    throw new Exception("The profile temperature index is out of range");
                recipe.ProfileTemp = menu.OvenConfiguration.OvenRevision.GasConveyorProfileTempRange[profileTempIndex - 1];
            }
            else
            {
                if (menu.OvenConfiguration.OvenRevision.CountertopProfileTempRange.Count < profileTempIndex || profileTempIndex < 1)
                    throw new Exception("The Countertop profile temperature index is out of range");
                recipe.ProfileTemp = menu.OvenConfiguration.OvenRevision.CountertopProfileTempRange[profileTempIndex - 1];
            }

        }

        protected override void SetBeltSpeedR(Menu menu, MenuRecipe recipe, int seconds)
        {
            // Same seconds-to-TimeSpan conversion as cook time, with no configuration check.
            recipe.BeltSpeedR = new TimeSpan(seconds * TimeSpan.TicksPerSecond);
        }

        protected override void SetBeltSpeedF(Menu menu, MenuRecipe recipe, int seconds)
        {
            // Forward counterpart of SetBeltSpeedR, converted the same way.
            recipe.BeltSpeedF = new TimeSpan(seconds * TimeSpan.TicksPerSecond);
        }

        protected override void SetFanReverseTime(Menu menu, MenuRecipe recipe, int seconds)
        {
            // Stored as a TimeSpan on FanTimeR.
            recipe.FanTimeR = new TimeSpan(seconds * TimeSpan.TicksPerSecond);
        }

        protected override void SetCheckFoodTime(Menu menu, MenuRecipe recipe, int seconds)
        {
            // Stored as a TimeSpan, with no configuration required.
            recipe.CheckFoodTime = new TimeSpan(seconds * TimeSpan.TicksPerSecond);
        }

        protected override MenuRecipeEvent CreateRecipeEvent(Menu menu, MenuRecipe recipe,
            int sequenceNumber, int percentTime)
        {
            // Make sure that there are enough events allocated for this
            // recipe.
            while (recipe.RecipeEvents.Count < sequenceNumber)
                recipe.NewRecipeEvent();
            
            // sequenceNumber is 1-based. With one existing event and sequenceNumber 3, the loop
            // adds two events and element [2] is returned. A number already covered adds nothing,
            // so a repeated number returns the same event and overwrites its PercentTime.
            MenuRecipeEvent recipeEvent = recipe.RecipeEvents[sequenceNumber - 1];

            recipeEvent.PercentTime = percentTime;
            return recipeEvent;
        }

        protected override void AddRecipeEventCookMode(Menu menu, MenuRecipeEvent recipeEvent,
            string cookModeType, int percentPower)
        {
            if (menu.OvenConfiguration == null)
                throw new Exception(string.Format("The menu requires an oven configuration named {0}.", _ovenConfigurationID));
            // The cook mode type string is resolved through the oven model of the menu's revision.
            // GetRecipeCookMode then gives the event's entry for that mode, which receives the
            // power.
            OvenCookMode ovenCookMode = menu.OvenConfiguration.OvenRevision.OvenModel.LookupOvenCookMode(cookModeType);
            MenuRecipeCookMode recipeCookMode = recipeEvent.GetRecipeCookMode(ovenCookMode);
            recipeCookMode.PercentPower = percentPower;
        }

        protected override void AddRecipeEventCookModeRange(Menu menu, MenuRecipeEvent recipeEvent,
            string cookModeType, string rangeValue)
        {
            if (menu.OvenConfiguration == null)
            {
                throw new Exception(string.Format("The menu requires an oven configuration named {0}.", _ovenConfigurationID));
            }
            // Resolves the mode the same way as AddRecipeEventCookMode, so one mode entry can
            // carry both a power and a range value.
            OvenCookMode ovenCookMode = menu.OvenConfiguration.OvenRevision.OvenModel.LookupOvenCookMode(cookModeType);
            MenuRecipeCookMode recipeCookMode = recipeEvent.GetRecipeCookMode(ovenCookMode);
            recipeCookMode.RangeValue = rangeValue;
        }

        protected override void SetRecipeEventInstruction(Menu menu, MenuRecipeEvent recipeEvent,
            string instruction)
        {
            // The configuration is required even though the instruction text is stored without
            // using it.
            if (menu.OvenConfiguration == null)
            {
                throw new Exception(string.Format("The menu requires an oven configuration named {0}.", _ovenConfigurationID));
            }
            recipeEvent.Instruction = instruction;
        }

	}
}
