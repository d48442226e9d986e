/*
 * Serializes a Menu to an XML file. WriteMenu opens the writer and emits the root element in the
 * menu namespace with the menu-wide settings. It then writes an items tree built by
 * WriteGroupItem, followed by one recipe element from WriteRecipe for each non-null recipe. Which
 * optional settings appear depends on the revision type looked up from the menu's oven
 * configuration, and WriteRecipe repeats that lookup for per-recipe fields. WriteDisplayName is
 * shared by items and recipes for their multi-line names. Child elements are written without a
 * namespace, so only the root is qualified, and all layout comes from the explicit WriteWhitespace
 * calls because XmlWriter.Create with default settings does not indent.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using ChefCommPlus.Measures;
using System.Xml;

namespace ChefCommPlus.BusinessObjects
{
    /// <summary>
    /// Stateless: every helper receives the writer and writes at its current position, so the order
    /// of calls is the order of elements in the file.
    /// </summary>
    public static class MenuWriter
    {
        /// <summary>
        /// The menu, its OvenConfiguration, OvenRevision, CookTemp and GroupRoot must be non-null,
        /// since they are dereferenced unconditionally. The file is created or overwritten, and the
        /// using block disposes the writer even if a write throws.
        /// </summary>
        public static void WriteMenu(Menu menu, string fileName)
        {
            using (XmlWriter writer = XmlWriter.Create(fileName))
            {
                string MenuNS = "http://www.ixnerel.com/menu";
                writer.WriteStartDocument();
                writer.WriteWhitespace("\n");
                writer.WriteStartElement("x", "menu", MenuNS);
                // Supplying the XMLSchema-instance namespace with prefix xsi makes the writer
                // declare that prefix on the root; the value pairs the menu namespace with its
                // schema file.
                writer.WriteAttributeString("xsi", "schemaLocation", "http://www.w3.org/2001/XMLSchema-instance", "http://www.ixnerel.com/menu http://www.ixnerel.com/menu.xsd");
                writer.WriteAttributeString("name", menu.Name);
                writer.WriteWhitespace("\n  ");
                writer.WriteElementString("ovenConfiguration", menu.OvenConfiguration.OvenConfigurationID);
                writer.WriteWhitespace("\n  ");
                writer.WriteElementString("ovenRevision", menu.OvenConfiguration.OvenRevision.RevisionID);
                writer.WriteWhitespace("\n  ");
                // The primary cook temperature is written as its table index, not as a temperature
                // value.
                writer.WriteElementString("cookTemperatureIndex", menu.CookTemp.TableIndex.ToString());
                // The revision type decides which optional blocks below are emitted; WriteRecipe
                // resolves the same ID again for each recipe.
                OvenRevision.RevisionType revType = OvenRevision.GetRevisionType(menu.OvenConfiguration.OvenRevision.RevisionID);
                // Extra cook temperatures are written only for these revision types; for any other
                // type, entries beyond the first are left out of the file.
                if (OvenRevision.RevisionType.rti5Multi == revType || OvenRevision.RevisionType.rti3 == revType || OvenRevision.RevisionType.rti3_PBLX == revType || OvenRevision.RevisionType.rtNGO == revType ||
                    OvenRevision.RevisionType.rtECO_ST_SBK == revType || OvenRevision.RevisionType.rtSOTA == revType || OvenRevision.RevisionType.rtSotaItemsOnly == revType ||
                     OvenRevision.RevisionType.rtEncore == revType ||  OvenRevision.RevisionType.rtBullet == revType || OvenRevision.RevisionType.rtBullet200F == revType ||
                     OvenRevision.RevisionType.rtECO == revType || OvenRevision.RevisionType.rtHHD == revType || OvenRevision.RevisionType.rtHHD_PAN == revType ||
                     OvenRevision.RevisionType.rtHHS_PAN == revType || OvenRevision.RevisionType.rtHHS == revType || OvenRevision.RevisionType.rtG2 == revType ||
                     OvenRevision.RevisionType.rtNGC_DualTemp == revType || OvenRevision.RevisionType.rtNGC_TORNADO_TOUCH == revType ||
                     OvenRevision.RevisionType.rtHHB_DualTemp == revType || OvenRevision.RevisionType.rtG5 == revType)
                {
                    // Position 0 is skipped, so a menu with three cook temps yields two
                    // additionalCookTempIndex elements holding the indexes of entries 1 and 2.
                    // With one entry or none, the wrapper element is omitted entirely.
                    if (menu.CookTemps.Count > 1)
                    {
                        writer.WriteWhitespace("\n  ");
                        writer.WriteStartElement("additionalCookTempIndices");

                        for (int Ctr = 1; Ctr < menu.CookTemps.Count; Ctr++)
                        {
                            writer.WriteWhitespace("\n  ");
                            writer.WriteElementString("additionalCookTempIndex", menu.CookTemps[Ctr].TableIndex.ToString());
                        }
                        writer.WriteWhitespace("\n  ");
                        writer.WriteEndElement();
                    }
                }

                // Temperature offsets and the stone value are written only for these three
                // revision types, and stone is written even when there are no offsets.
                if (OvenRevision.RevisionType.rtEncore == revType || OvenRevision.RevisionType.rtBullet == revType || OvenRevision.RevisionType.rtBullet200F == revType)
                {
                    // Unlike the cook temperatures, every offset is written from index 0, whenever
                    // there is at least one.
                    if (menu.TemperatureOffsets.Count > 0)
                    {
                        writer.WriteWhitespace("\n  ");
                        writer.WriteStartElement("temperatureOffsets");

                        for (int Ctr = 0; Ctr < menu.TemperatureOffsets.Count; Ctr++)
                        {
                            writer.WriteWhitespace("\n  ");
                            writer.WriteElementString("temperatureOffsetIndex", menu.TemperatureOffsets[Ctr].TableIndex.ToString());
                        }
                        writer.WriteWhitespace("\n  ");
                        writer.WriteEndElement();
                    }
                    writer.WriteWhitespace("\n  ");
                    // The value's text is lowercased, so a True value is written as true.
                    writer.WriteElementString("stone", menu.Stone.ToString().ToLower());
                }
                // For these three revision types the temperature mode is written as its ToString
                // text.
                if (revType == OvenRevision.RevisionType.rti5Multi || revType == OvenRevision.RevisionType.rti3 || revType == OvenRevision.RevisionType.rti3_PBLX)
                {
                    writer.WriteWhitespace("\n  ");
                    writer.WriteElementString("temperatureMode", menu.TemperatureMode.ToString());
                    writer.WriteWhitespace("\n  ");
                }

                // IRSettings does not depend on revision type: it appears for any menu whose
                // IRIdleTemp is set, with the index as an attribute rather than element text.
                if (menu.IRIdleTemp != null)
                {
                    writer.WriteWhitespace("\n  ");
                    writer.WriteStartElement("IRSettings");
                    writer.WriteAttributeString("IRIdleTemp", menu.IRIdleTemp.TableIndex.ToString());
                    writer.WriteEndElement();
                }

                // Further IR idle temperatures, again taken from position 1 onward, are written
                // only for the two NGC types; for example, three IRIdleTemps give two
                // additionalIRIdleTempIndex elements.
                if (revType == OvenRevision.RevisionType.rtNGC_DualTemp || revType == OvenRevision.RevisionType.rtNGC_TORNADO_TOUCH)
                {
                    if (menu.IRIdleTemps.Count > 1)
                    {
                        writer.WriteWhitespace("\n  ");
                        writer.WriteStartElement("additionalIRSettings");

                        for (int Ctr = 1; Ctr < menu.IRIdleTemps.Count; Ctr++)
                        {
                            writer.WriteWhitespace("\n  ");
                            writer.WriteElementString("additionalIRIdleTempIndex", menu.IRIdleTemps[Ctr].TableIndex.ToString());
                        }
                        writer.WriteWhitespace("\n  ");
                        writer.WriteEndElement();

                    }
                }// Selectable IR Temp - NGC_DUAL_TEMP
                writer.WriteWhitespace("\n  ");
                writer.WriteStartElement("items");
                // i counts every slot of GroupItems, null ones included, so each written index is
                // the item's position in that list: for [A, null, B], A gets index 0 and B gets
                // index 2.
                int i = 0;
                foreach (GroupItem groupItem in menu.GroupRoot.GroupItems)
                {
                    if (null != groupItem)
                        WriteGroupItem(writer, groupItem, i);
                    i++;
                }
                writer.WriteWhitespace("\n  ");
                writer.WriteEndElement();

                // Recipes are written after the items element as its siblings, directly under the
                // root; items point to them by ID through recipe-ref elements.
                foreach (MenuRecipe recipe in menu.Recipes)
                {
                    if (null != recipe)
                        WriteRecipe(writer, menu, recipe);
                }
                writer.WriteWhitespace("\n");
                writer.WriteEndElement();
                writer.WriteEndDocument();
            }
        }

        /// <summary>
        /// Writes one item element and recurses into nested group items, so the nesting of children
        /// elements mirrors the group tree. The index parameter is this item's position in its
        /// parent's list.
        /// </summary>
        private static void WriteGroupItem(XmlWriter writer, GroupItem groupItem, int index)
        {
            writer.WriteWhitespace("\n    ");
            writer.WriteStartElement("item");
            writer.WriteAttributeString("name", groupItem.Name);
            writer.WriteAttributeString("index", index.ToString());
            // Optional attributes must come here, before WriteDisplayName starts the first child
            // element, because XmlWriter accepts attributes only while the start tag is open.
            if (!string.IsNullOrEmpty(groupItem.IconFile))
            {
                writer.WriteAttributeString("iconFile", groupItem.IconFile);
            }
            WriteDisplayName(writer, groupItem.DisplayName);

            // The sub-items are walked twice: once for nested groups under children, then once for
            // recipe references under recipes. childIndex counts every sub-item, nulls and the
            // other kind included, so indexes keep SubItems positions. For [recipe R, group G,
            // recipe S], G gets index 1 while R and S get 0 and 2.
            bool childrenStarted = false;
            int childIndex = 0;
            foreach (Item subItem in groupItem.SubItems)
            {
                if (null != subItem && subItem is GroupItem)
                {
                    // The wrapper is opened on the first match only, so a group with no nested
                    // groups gets no empty children element; the recipes wrapper below works the
                    // same way.
                    if (!childrenStarted)
                    {
                        writer.WriteWhitespace("\n    ");
                        writer.WriteStartElement("children");
                        childrenStarted = true;
                    }
                    WriteGroupItem(writer, (GroupItem)subItem, childIndex);
                }
                childIndex++;
            }
            if (childrenStarted)
            {
                writer.WriteWhitespace("\n    ");
                writer.WriteEndElement();
            }

            // Write each Recipe
            bool recipesStarted = false;
            childIndex = 0;
            foreach (Item subItem in groupItem.SubItems)
            {
                if (null != subItem && subItem is RecipeItem)
                {
                    if (!recipesStarted)
                    {
                        writer.WriteWhitespace("\n    ");
                        writer.WriteStartElement("recipes");
                        recipesStarted = true;
                    }
                    // The reference carries the recipe's ID, matching the idval attribute
                    // WriteRecipe puts on the full recipe element, plus the recipe's position
                    // within this group.
                    RecipeItem recipeItem = (RecipeItem)subItem;
                    writer.WriteWhitespace("\n      ");
                    writer.WriteStartElement("recipe-ref");
                    writer.WriteAttributeString("idval", recipeItem.MenuRecipe.ID);
                    writer.WriteAttributeString("index", childIndex.ToString());
                    writer.WriteEndElement();
                }
                childIndex++;
            }
            if (recipesStarted)
            {
                writer.WriteWhitespace("\n    ");
                writer.WriteEndElement();
            }

            writer.WriteWhitespace("\n    ");
            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes one recipe element as a direct child of the menu root. The menu is passed in only
        /// so the revision type can be resolved for the per-recipe optional fields.
        /// </summary>
        private static void WriteRecipe(XmlWriter writer, Menu menu, MenuRecipe recipe)
        {
            writer.WriteWhitespace("\n    ");
            writer.WriteStartElement("recipe");
            writer.WriteAttributeString("idval", recipe.ID);
            writer.WriteAttributeString("name", DisplayNameUtil.ToString(recipe.DisplayName));
            // Written as whole or fractional seconds, with a point as the decimal separator.
            writer.WriteAttributeString("cookTimeSecs", recipe.CookTime.TotalSeconds.ToString(CultureInfo.InvariantCulture));
            // Literal strings are used because bool.ToString would give True or False.
            writer.WriteAttributeString("oscRackOn", recipe.OSCRackOn ? "true" : "false");
            if (!string.IsNullOrEmpty(recipe.IconFile))
            {
                writer.WriteAttributeString("iconFile", recipe.IconFile);
            }

            OvenRevision.RevisionType revType = OvenRevision.GetRevisionType(menu.OvenConfiguration.OvenRevision.RevisionID);

            // The shelf attributes and, further down, fanReverseTime share this condition; they
            // are split because every attribute must precede the first child element.
            if (OvenRevision.RevisionType.rtG5 == revType && recipe.ShelvesSelection > 0)
            {
                writer.WriteAttributeString("shelves", recipe.ShelvesSelection.ToString());
                writer.WriteAttributeString("shelfNumber", recipe.ShelfNumber.ToString());
                writer.WriteAttributeString("enhancedCookTime", recipe.EnhancedCookTime ? "true" : "false");
            }

            writer.WriteWhitespace("\n      ");
            writer.WriteElementString("description", "");
            writer.WriteWhitespace("\n      ");
            writer.WriteElementString("notes", recipe.Notes);
            writer.WriteWhitespace("\n      ");
            writer.WriteElementString("itemQty", recipe.Quantity.ToString());
            if (!string.IsNullOrEmpty(recipe.Vessel))
            {
                writer.WriteWhitespace("\n      ");
                writer.WriteElementString("vessel", recipe.Vessel);
            }

            if (OvenRevision.RevisionType.rtG5 == revType && recipe.ShelvesSelection > 0)
            {
                writer.WriteWhitespace("\n      ");
                writer.WriteElementString("fanReverseTime", recipe.FanTimeR.TotalSeconds.ToString(CultureInfo.InvariantCulture));
            }
            // checkFoodTime is written only for the two PAN revision types, as seconds with
            // invariant formatting like cookTimeSecs.
            if (OvenRevision.RevisionType.rtHHD_PAN == revType || OvenRevision.RevisionType.rtHHS_PAN == revType)
            {
                writer.WriteWhitespace("\n      ");
                writer.WriteElementString("checkFoodTime", recipe.CheckFoodTime.TotalSeconds.ToString(CultureInfo.InvariantCulture));
            }
            // The conveyor block depends only on the reverse belt speed: when BeltSpeedR is zero
            // nothing is written, even if BeltSpeedF is set. When it is positive, ProfileTemp must
            // be non-null.
            if(recipe.BeltSpeedR.TotalSeconds > 0)
            {
                writer.WriteWhitespace("\n      ");
                writer.WriteStartElement("conveyorSettings");
                writer.WriteWhitespace("\n      ");
                writer.WriteElementString("ProfileTempIndex", recipe.ProfileTemp.TableIndex.ToString());
                writer.WriteWhitespace("\n      ");
                writer.WriteElementString("BeltSpeedR", recipe.BeltSpeedR.TotalSeconds.ToString(CultureInfo.InvariantCulture));
                writer.WriteWhitespace("\n      ");
                writer.WriteElementString("BeltSpeedF", recipe.BeltSpeedF.TotalSeconds.ToString(CultureInfo.InvariantCulture));
                writer.WriteWhitespace("\n      ");
                writer.WriteEndElement();
            }
            writer.WriteWhitespace("\n      ");
            writer.WriteStartElement("events");

            // seq numbers the events 1, 2, 3 in list order; it is the event's position, not a
            // value stored on the event.
            int eventCount = 1;
            foreach (MenuRecipeEvent recipeEvent in recipe.RecipeEvents)
            {
                writer.WriteWhitespace("\n        ");
                writer.WriteStartElement("event");
                writer.WriteAttributeString("seq", eventCount.ToString());
                writer.WriteAttributeString("percentTime", recipeEvent.PercentTime.ToString());

                foreach (MenuRecipeCookMode menuMode in recipeEvent.CookModes)
                {
                    writer.WriteWhitespace("\n          ");
                    
                    // ModeType has only Normal and Range, so one branch always opens an element
                    // and the shared WriteEndElement below always has one to close.
                    if (menuMode.OvenCookMode.Type == OvenCookMode.ModeType.Normal)
                    { 
                        writer.WriteStartElement("cookMode");
                        writer.WriteAttributeString("type", menuMode.OvenCookMode.ID);
                        writer.WriteAttributeString("percentPower", menuMode.PercentPower.ToString());
                        
                    }
                    else if (menuMode.OvenCookMode.Type == OvenCookMode.ModeType.Range)
                    {
                        writer.WriteStartElement("cookModeRange");
                        writer.WriteAttributeString("type", menuMode.OvenCookMode.ID);
                        writer.WriteAttributeString("rangeValue", menuMode.RangeValue);
                    }
                    writer.WriteEndElement();
                }

                // An instruction element is written only for non-null, non-empty text.
                if (recipeEvent.Instruction != null && recipeEvent.Instruction.Length > 0)
                {
                    writer.WriteWhitespace("\n          ");
                    writer.WriteElementString("instruction", recipeEvent.Instruction);
                }

                writer.WriteWhitespace("\n        ");
                writer.WriteEndElement();
                eventCount++;
            }
            writer.WriteWhitespace("\n      ");
            writer.WriteEndElement();
            // Here displayName comes after events, whereas items write it before their children.
            WriteDisplayName(writer, recipe.DisplayName);
            // IRCookTemperatureIndex is optional and is written for any revision type when the
            // recipe has an IR cook temperature.
            if (recipe.IRCookTemp != null)
            {
               writer.WriteWhitespace("\n      ");
               writer.WriteElementString("IRCookTemperatureIndex", recipe.IRCookTemp.TableIndex.ToString());
            }
            writer.WriteWhitespace("\n    ");
            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes the name lines as line elements numbered from 1, with the text in an attribute.
        /// An empty list still yields an empty displayName element, and a null list throws in the
        /// foreach.
        /// </summary>
        private static void WriteDisplayName(XmlWriter writer, List<string> displayName)
        {
            writer.WriteWhitespace("\n      ");
            writer.WriteStartElement("displayName");

            int lineNumber = 1;
            foreach (string line in displayName)
            {
                writer.WriteWhitespace("\n        ");
                writer.WriteStartElement("line");
                writer.WriteAttributeString("lineNumber", lineNumber.ToString());
                writer.WriteAttributeString("text", line);

                writer.WriteEndElement();
                lineNumber++;
            }

            writer.WriteWhitespace("\n      ");
            writer.WriteEndElement();
        }

    }
}
