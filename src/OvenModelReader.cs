/*
 * Turns a parsed oven XML document into OvenModel objects by overriding the callbacks of
 * OvenModelParser, whose Parse method calls them as it reads. ReadOvenModels starts Parse and then
 * returns what the callbacks left in two fields: the version captured by BeginOvenDatabase and the
 * list stored by EndOvenDatabase. The Make and Begin callbacks create models, revisions and
 * configuration items and hand them back to the parser. The Add and Set callbacks copy attribute
 * values onto the object they are given, converting true/false text, seconds and temperature
 * tables on the way.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Xml;
using ChefCommPlus.Memento;

namespace ChefCommPlus.BusinessObjects
{
    /// <summary>
    /// The four type arguments fix what the parser passes between callbacks: the whole database as
    /// a List&lt;OvenModel&gt;, then OvenModel, OvenRevision and ConfigurationItem for the items
    /// inside it.
    /// </summary>
    class OvenModelReader : OvenModelParser<List<OvenModel>, OvenModel, OvenRevision, ConfigurationItem>
    {
        /// <summary>
        /// Null until EndOvenDatabase runs, so ReadOvenModels returns null if parsing ends without
        /// reaching it; reading a second document with the same reader replaces both fields.
        /// </summary>
        private List<OvenModel> _ovenModels;
        private string _version;

        public IList<OvenModel> ReadOvenModels(XmlReader xmlReader, out string version)
        {
            // Parse must finish before the fields are read; an exception from the XmlReader, such
            // as a schema validation error, passes straight out of here and nothing is returned.
            Parse(xmlReader);
            version = _version;
            return _ovenModels;
        }

        protected override List<OvenModel> BeginOvenDatabase(string version, string releaseDate)
        {
            // Only the version is kept; the empty list returned here is the container that
            // MakeOvenModel fills.
            _version = version;
            return new List<OvenModel>();
        }

        protected override void EndOvenDatabase(List<OvenModel> ovenDatabase)
        {
            _ovenModels = ovenDatabase;
        }

        protected override OvenModel MakeOvenModel(List<OvenModel> ovenDatabase, string modelNumber)
        {
            // The model joins the list as soon as its number is read, before BeginOvenModel sets
            // its label, so the list order follows the order in which models are created.
            OvenModel ovenModel = new OvenModel(modelNumber);
            ovenDatabase.Add(ovenModel);

            return ovenModel;
        }

        protected override void BeginOvenModel(List<OvenModel> ovenDatabase, OvenModel ovenModel, string label)
        {
            ovenModel.Label = label;
        }

        protected override void SetOvenModelDisplay(List<OvenModel> ovenDatabase, OvenModel ovenModel, int numVisibleItems, int maxItems, int numItemLabelRows, int numItemLabelCharPerRow, int numGroupLabelCharPerRow, string eventMsgIconSupport, int iconWidth, int iconHeight, byte[] image)
        {
            ovenModel.NumVisibleItems = numVisibleItems;
            ovenModel.NumItemLabelRows = numItemLabelRows;

            ovenModel.NumItemLabelCharactersPerRow = numItemLabelCharPerRow;

            // Case-insensitive match: "True" or "TRUE" give true, any other text gives false, and
            // a null string throws NullReferenceException.
            ovenModel.EventMsgIconSupported = eventMsgIconSupport.ToLower() == "true";
            ovenModel.IconWidth = iconWidth;
            ovenModel.IconHeight = iconHeight;

            // The group label width is copied only when the item label width is above zero; with
            // 0, the model keeps the NumGroupLabelCharactersPerRow it already has.
            if (numItemLabelCharPerRow > 0)
            {
                ovenModel.NumGroupLabelCharactersPerRow = numGroupLabelCharPerRow;
            }
        }

        protected override void AddOvenModelDataTransferMode(List<OvenModel> ovenDatabase, OvenModel ovenModel, string dataTransferModeType)
        {
        }

        protected override void AddOvenConveyorType(List<OvenModel> ovenDatabase, OvenModel ovenModel, string ovenConveyorType)
        {
            ovenModel.OvenConveyorType = ovenConveyorType;
        }

        protected override void SetOvenModelOscillatingRack(List<OvenModel> ovenDatabase, OvenModel ovenModel, bool oscillatingRackSupported)
        {
            ovenModel.OscillatingRackSupported = oscillatingRackSupported;
        }

        protected override void AddCookMode(List<OvenModel> ovenDatabase, OvenModel ovenModel, string cookModeID, string label, int minValue, int maxValue, int increment)
        {
            // Cook modes, their range levels and their ranges all reach the model with the same
            // cookModeID text, and the model's own methods do the storing.
            ovenModel.NewCookMode(cookModeID, label, minValue, maxValue, increment);
        }

        protected override void AddCookModeRangeLevel(List<OvenModel> ovenDatabase, OvenModel ovenModel, string cookModeID, string label, int levels)
        {
            ovenModel.NewCookModeLevel(cookModeID, label, levels);
        }

        protected override void AddCookModeRange(List<OvenModel> ovenDatabase, OvenModel ovenModel, string cookModeID, string label, int value)
        {
            ovenModel.AddCookModeRange(cookModeID, label, value);
        }

        protected override void AddConfigurationItem(List<OvenModel> ovenDatabase, OvenModel ovenModel, ConfigurationItem configurationItem)
        {
            ovenModel.AddConfigurationItem(configurationItem);
        }

        protected override void EndOvenModel(List<OvenModel> ovenDatabase, OvenModel ovenModel)
        {
        }

        protected override OvenRevision BeginOvenRevision(List<OvenModel> ovenDatabase, OvenModel ovenModel, string ovenRevisionID, string label, string stoneSetting)
        {
            // The revision is created through ovenModel.NewRevision rather than constructed here,
            // so the model decides how it is held; only the label and the stone flag are set in
            // this method.
            OvenRevision ovenRevision = ovenModel.NewRevision(ovenRevisionID);

            ovenRevision.Label = label;
            // Same text rule as EventMsgIconSupported: "true" in any casing gives true, anything
            // else gives false.
            ovenRevision.StoneSetting = stoneSetting.ToLower() == "true";

           return ovenRevision;
        }

        protected override void SetOvenRevisionMenuLevelCount(List<OvenModel> ovenDatabase, OvenRevision ovenRevision, int levelCount)
        {
            ovenRevision.NumMenuLevels = levelCount;
        }

        protected override void SetOvenRevisionMenuLevel(List<OvenModel> ovenDatabase, OvenRevision ovenRevision, int levelIndex, int numItems, string levelLabel)
        {
            // levelIndex counts from 1, so level 1 is written to slot 0 and level 3 to slot 2.
            ovenRevision.NumItemsByMenuLevel[levelIndex - 1] = numItems;
            ovenRevision.LabelByMenuLevel[levelIndex - 1] = levelLabel;
        }

        protected override void SetOvenRevisionRecipeConstraints(List<OvenModel> ovenDatabase, OvenRevision ovenRevision, int maxNumEvents, int maxCookTimeSeconds, int cookTimeIncrementSeconds)
        {
            ovenRevision.RecipeEvents_EventsPerRecipe = maxNumEvents;
            // TimeSpan counts 100 ns ticks, so seconds times 10,000,000 gives ticks; 90 seconds
            // becomes 900,000,000 ticks, or 1:30. TicksPerSecond is a long, which keeps the
            // product from overflowing int.
            ovenRevision.RecipeSettings_MaximumCookTime = new TimeSpan(maxCookTimeSeconds * TimeSpan.TicksPerSecond);
            // Same seconds-to-ticks conversion as above: an increment of 15 seconds gives 0:00:15.
            ovenRevision.RecipeSettings_CookTimeIncrements = new TimeSpan(cookTimeIncrementSeconds * TimeSpan.TicksPerSecond);
        }

        protected override void AddBeltSpeedR(List<OvenModel> ovenDatabase, OvenRevision ovenRevision, int seconds)
        {
            // Each belt speed is one value in seconds, turned into a TimeSpan and appended through
            // the revision; 300 seconds becomes 0:05:00. The R and F callbacks differ only in
            // which revision method receives the value.
            ovenRevision.NewRecipeSettings_BeltSpeedRangeR(new TimeSpan(seconds * TimeSpan.TicksPerSecond));
        }

        protected override void AddBeltSpeedF(List<OvenModel> ovenDatabase, OvenRevision ovenRevision, int seconds)
        {
            ovenRevision.NewRecipeSettings_BeltSpeedRangeF(new TimeSpan(seconds * TimeSpan.TicksPerSecond));
        }

        protected override void AddGasConveyorProfileTemperature(List<OvenModel> ovenDatabase,
                                                          OvenRevision ovenRevision,
                                                          int tableIndex,
                                                          int temperatureCelsius,
                                                          int temperatureFahrenheit)
        {
            // Both scales are taken from the file as given, and no conversion between Celsius and
            // Fahrenheit happens here, so each entry pairs tableIndex with the two values read for
            // it.
            ovenRevision.NewGasConveyorProfileTempRange(
                new TemperatureTableEntry(tableIndex, temperatureCelsius, temperatureFahrenheit));
        }

        protected override void AddCountertopConveyorProfileTemperature(List<OvenModel> ovenDatabase, OvenRevision ovenRevision, int tableIndex, int temperatureCelsius, int temperatureFahrenheit)
        {
            ovenRevision.NewCountertopConveyorProfileTempRange(
                new TemperatureTableEntry(tableIndex, temperatureCelsius, temperatureFahrenheit));
        }

        protected override void AddOvenRevisionCookTemperature(List<OvenModel> ovenDatabase,
                                                        OvenRevision ovenRevision,
                                                        int tableIndex, 
                                                        int temperatureCelsius,
                                                        int temperatureFahrenhiet)
        {
            // Cook temperatures, temperature offsets and idle IR temperatures each go into their
            // own revision table through a separate New method, all built from the same
            // TemperatureTableEntry shape.
            ovenRevision.NewOvenSet_TemperatureRange(
                new TemperatureTableEntry(tableIndex, temperatureCelsius, temperatureFahrenhiet));
        }

        protected override void AddOvenRevisionTemperatureOffset(List<OvenModel> ovenDatabase,
                                                        OvenRevision ovenRevision,
                                                        int tableIndex, 
                                                        int temperatureCelsius,
                                                        int temperatureFahrenhiet)
        {
            ovenRevision.NewTemperatureOffsetRange(
                new TemperatureTableEntry(tableIndex, temperatureCelsius, temperatureFahrenhiet));
        }

        protected override void SetOvenRevisionDefaultCookTemperature(List<OvenModel> ovenDatabase,
                                                               OvenRevision ovenRevision,
                                                               int tableIndex, int tableIndex2)
        {
        }
        protected override void SetDefaultCookTempIndices(List<OvenModel> ovenDatabase, OvenRevision ovenRevision, int tableIndex)
        {
            // Defaults are passed on as table indices rather than as temperatures; the revision
            // method receives only the index.
            ovenRevision.NewOvenSet_DefaultTemperature(tableIndex);
        }

        protected override void SetDefaultIRTempIndices(List<OvenModel> ovenDatabase, OvenRevision ovenRevision, int tableIndex)
        {
            ovenRevision.NewIdleIRTemp_DefaultIdleIRTemperature(tableIndex);
        }

        protected override void SetDefaultTemperatureOffsetIndices(List<OvenModel> ovenDatabase, OvenRevision ovenRevision, int tableIndex)
        {
            ovenRevision.NewTemperatureOffset_DefaultTemperature(tableIndex);
        }

        protected override void AddOvenRevisionIRTemperature(List<OvenModel> ovenDatabase,
                                                      OvenRevision ovenRevision,
                                                      int tableIndex, 
                                                      int temperatureCelsius,
                                                      int temperatureFahrenhiet)
        {
            ovenRevision.NewIdleIRTemp_IdleIRRange(
                new TemperatureTableEntry(tableIndex, temperatureCelsius, temperatureFahrenhiet));
        }

        protected override void SetOvenRevisionDefaultIRTemperature(List<OvenModel> ovenDatabase,
                                                             OvenRevision ovenRevision,
                                                             int tableIndex)
        {
            // This callback assigns the default idle IR index straight to the property, while
            // SetDefaultIRTempIndices hands its index to NewIdleIRTemp_DefaultIdleIRTemperature
            // instead.
            ovenRevision.IdleIRTemp_DefaultIdleIRTemperature = tableIndex;
        }

        protected override void EndOvenRevision(List<OvenModel> ovenDatabase, OvenRevision ovenRevision)
        {
        }

        protected override ConfigurationItem MakeConfigurationItem(List<OvenModel> ovenDatabase, string configurationItemID)
        {
            // Only constructs the item; it is attached to a model only through
            // AddConfigurationItem.
            return new ConfigurationItem(configurationItemID);
        }

        protected override void SetConfigurationItemData(List<OvenModel> ovenDatabase, ConfigurationItem configurationItem, string name, string type, byte[] image, string description)
        {
            configurationItem.Name = name;
            configurationItem.Type = type;

            // An empty array leaves Image unset. Bytes that do not form a readable image make
            // Image.FromStream throw ArgumentException, and a null array throws
            // NullReferenceException.
            if (image.Length > 0)
            {
                // Image.FromStream can require its stream to stay open for the image's lifetime,
                // so the MemoryStream is left open.
                configurationItem.Image = Image.FromStream(new MemoryStream(image));
            }

            configurationItem.Description = description;
        }
    }
}
