 /*
  * Turns an oven XML document into calls on abstract builder methods. A subclass implements those
  * methods to build its own database, model, revision and configuration-item objects. The
  * constructor declares the expected element tree once with DeclarativeXmlParser, binding each
  * attribute or text content to a StringBuilder and attaching Begin and End callbacks; Parse then
  * walks a reader against that tree. Callbacks find their context through stacks: the database is
  * pushed when ovenData begins, a model or revision while its element is open, and delegate stacks
  * let one shared setting or beltspeed spec feed whichever table is open. Models and configuration
  * items are cached by key, so a reference made before the defining element yields the same object
  * that is later filled in.
  */
 using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Text;
using System.Xml;

using Mallardsoft.XML;
using ChefCommPlus.Memento;
using ChefCommPlus.Measures;

namespace ChefCommPlus.BusinessObjects
{
    /// <summary>
    /// The four type parameters are whatever the subclass builds; the parser never inspects them,
    /// only passes them between the abstract calls and its own stacks and caches.
    /// </summary>
    public abstract class OvenModelParser<OvenDatabaseType, OvenModelType, OvenRevisionType, ConfigurationItemType>
    {
        /// <summary>
        /// Signature of the closure that a beltspeedR or beltspeedF wrapper pushes, so the shared
        /// beltspeed spec reports each seconds value to the matching abstract method.
        /// </summary>
        private delegate void AddBeltspeedDelegate(int beltSpeed);
        /// <summary>
        /// Signature of the closures pushed by the five temperature-table wrappers; the shared
        /// setting spec calls whichever is on top with the parsed index, Celsius and Fahrenheit
        /// values.
        /// </summary>
        private delegate void AddTemperatureDelegate(int tableIndex, int temperatureCelsius, int temperatureFahrenheit);
        private delegate void SetDefaultIndexDelegate(int defaultIndex, int defaultIndex2); 

        /// <summary>
        /// Built once in the constructor and reused by every Parse call; it holds the whole element
        /// tree and all callbacks.
        /// </summary>
        private DeclarativeXmlParser _parser;
        /// <summary>
        /// Called when ovenData begins, with its version and releaseDate attribute text; the
        /// returned object is pushed and passed as the first argument to every other abstract call
        /// until EndOvenDatabase.
        /// </summary>
        abstract protected OvenDatabaseType BeginOvenDatabase(String version, String releaseDate );
        abstract protected void EndOvenDatabase(OvenDatabaseType ovenDatabase);
        /// <summary>
        /// Called only from GetOvenModel, on the first sight of a model number, whether that comes
        /// from an ovenModel definition or from an oven that names it.
        /// </summary>
        abstract protected OvenModelType MakeOvenModel(OvenDatabaseType ovenDatabase, String modelNumber);
        /// <summary>
        /// Called after the model is fetched or created, with the label attribute, before any child
        /// element of ovenModel is reported.
        /// </summary>
        abstract protected void BeginOvenModel(OvenDatabaseType ovenDatabase, OvenModelType ovenModel, String label);
        /// <summary>
        /// Called when display ends, after its optional attributes and image element are read;
        /// missing icon sizes arrive as 0 and the image bytes come from decoding the base64
        /// content.
        /// </summary>
        abstract protected void SetOvenModelDisplay(OvenDatabaseType ovenDatabase, OvenModelType ovenModel, Int32 numVisibleItems, Int32 maxItems, Int32 numItemLabelRows, Int32 numItemLabelCharPerRow, Int32 numItemGroupCharPerRow, String eventMsgIconSupport, Int32 iconWidth, Int32 iconHeight, Byte[] image );
        abstract protected void AddOvenModelDataTransferMode(OvenDatabaseType ovenDatabase, OvenModelType ovenModel, String dataTransferModeType);
        abstract protected void AddOvenConveyorType(OvenDatabaseType ovenDatabase, OvenModelType ovenModel, String ovenConveyorType);
        abstract protected void SetOvenModelOscillatingRack(OvenDatabaseType ovenDatabase, OvenModelType ovenModel, Boolean oscillatingRackSupported);
        abstract protected void AddCookMode(OvenDatabaseType ovenDatabase, OvenModelType ovenModel, String cookModeID, String label, Int32 minValue, Int32 maxValue, Int32 increment); 
        /// <summary>
        /// Called when a modeRange begins, before its entries, with the mode, label and numLevels;
        /// each modeRangeEntry then produces one AddCookModeRange call.
        /// </summary>
        abstract protected void AddCookModeRangeLevel(OvenDatabaseType ovenDatabase, OvenModelType ovenModel, String cookMode, String cookModeLabel, Int32 cookModeRangeLevels); 
        /// <summary>
        /// Receives the enclosing modeRange's mode ID together with the entry's own rangeLabel and
        /// rangeValue.
        /// </summary>
        abstract protected void AddCookModeRange(OvenDatabaseType ovenDatabase, OvenModelType ovenModel, String cookModeID, String label, Int32 value); 
        /// <summary>
        /// Receives the cached configuration item for each configItemId; at this point the item may
        /// be a fresh object whose data only arrives later from the configurationItems section.
        /// </summary>
        abstract protected void AddConfigurationItem( OvenDatabaseType ovenDatabase, OvenModelType ovenModel, ConfigurationItemType configurationItem );
        /// <summary>
        /// Called when ovenModel ends, with the model popped off its stack.
        /// </summary>
        abstract protected void EndOvenModel(OvenDatabaseType ovenDatabase, OvenModelType ovenModel);
        /// <summary>
        /// Called when an oven element begins; the model argument comes from the cache by
        /// modelNumber, so a number never defined under ovenModels yields a model made by
        /// MakeOvenModel that never went through BeginOvenModel.
        /// </summary>
        abstract protected OvenRevisionType BeginOvenRevision( OvenDatabaseType ovenDatabase, OvenModelType ovenModel, String ovenRevisionID, String label, String stoneSetting );
        /// <summary>
        /// Called when menuStructure begins, so the level count is known before any
        /// SetOvenRevisionMenuLevel call.
        /// </summary>
        abstract protected void SetOvenRevisionMenuLevelCount(OvenDatabaseType ovenDatabase, OvenRevisionType ovenRevision, Int32 levelCount);
        abstract protected void SetOvenRevisionMenuLevel( OvenDatabaseType ovenDatabase, OvenRevisionType ovenRevision, Int32 levelIndex, Int32 numItems, String levelLabel );
        /// <summary>
        /// Called when recipeConstraints ends, the last child of an oven, with its three attributes
        /// parsed as integers.
        /// </summary>
        abstract protected void SetOvenRevisionRecipeConstraints(OvenDatabaseType ovenDatabase, OvenRevisionType ovenRevision, Int32 maxNumEvents, Int32 maxCookTimeSeconds, Int32 cookTimeIncrementSeconds);
        /// <summary>
        /// AddBeltSpeedR and AddBeltSpeedF are called once per setting under beltspeedR and
        /// beltspeedF respectively, each with that setting's seconds value.
        /// </summary>
        abstract protected void AddBeltSpeedR(OvenDatabaseType ovenDatabase, OvenRevisionType ovenRevision, Int32 seconds);
        abstract protected void AddBeltSpeedF(OvenDatabaseType ovenDatabase, OvenRevisionType ovenRevision, Int32 seconds);
        /// <summary>
        /// Gas and countertop conveyor temperatures only arrive when the optional conveyor element
        /// is present, and that element then requires both tables.
        /// </summary>
        abstract protected void AddGasConveyorProfileTemperature(OvenDatabaseType ovenDatabase, OvenRevisionType ovenRevision, Int32 tableIndex, Int32 temperatureCelsius, Int32 temperatureFahrenheit);
        abstract protected void AddCountertopConveyorProfileTemperature(OvenDatabaseType ovenDatabase, OvenRevisionType ovenRevision, Int32 tableIndex, Int32 temperatureCelsius, Int32 temperatureFahrenheit);
        /// <summary>
        /// Called once per setting inside cookTemperatures, in document order.
        /// </summary>
        abstract protected void AddOvenRevisionCookTemperature( OvenDatabaseType ovenDatabase, OvenRevisionType ovenRevision,  Int32 tableIndex, Int32 temperatureCelsius, Int32 temperatureFahrenhiet );
        abstract protected void SetOvenRevisionDefaultCookTemperature( OvenDatabaseType ovenDatabase, OvenRevisionType ovenRevision,  Int32 tableIndex, Int32 tableIndex2 );
        /// <summary>
        /// Called once per DefaultCookTempIndex element, with its text content parsed as an
        /// integer; these are declared before cookTemperatures, so they arrive before the table
        /// entries.
        /// </summary>
        abstract protected void SetDefaultCookTempIndices( OvenDatabaseType ovenDatabase, OvenRevisionType ovenRevision,  Int32 tableIndex );
        /// <summary>
        /// Called once per DefaultIRTempIndex element when the optional DefaultIRTempIndices block
        /// is present.
        /// </summary>
        abstract protected void SetDefaultIRTempIndices(OvenDatabaseType ovenDatabase, OvenRevisionType ovenRevision,  Int32 tableIndex);
        /// <summary>
        /// Called once per DefaultTemperatureOffsetIndex element when the optional
        /// DefaultTemperatureOffsetIndices block is present.
        /// </summary>
        abstract protected void SetDefaultTemperatureOffsetIndices(OvenDatabaseType ovenDatabase, OvenRevisionType ovenRevision,  Int32 tableIndex);
        /// <summary>
        /// Called once per setting inside the optional IRTemperatures element.
        /// </summary>
        abstract protected void AddOvenRevisionIRTemperature( OvenDatabaseType ovenDatabase, OvenRevisionType ovenRevision, Int32 tableIndex, Int32 temperatureCelsius, Int32 temperatureFahrenhiet );
        /// <summary>
        /// Called once per setting inside the optional temperatureOffsets element.
        /// </summary>
        abstract protected void AddOvenRevisionTemperatureOffset( OvenDatabaseType ovenDatabase, OvenRevisionType ovenRevision, Int32 tableIndex, Int32 temperatureCelsius, Int32 temperatureFahrenhiet );
        abstract protected void SetOvenRevisionDefaultIRTemperature( OvenDatabaseType ovenDatabase, OvenRevisionType ovenRevision, Int32 tableIndex );
        /// <summary>
        /// Called when oven ends, with the revision popped; the database stays on its stack.
        /// </summary>
        abstract protected void EndOvenRevision(OvenDatabaseType ovenDatabase, OvenRevisionType ovenRevision);
        /// <summary>
        /// Called only from GetConfigurationItem, on the first sight of an ID, either from a
        /// model's configurationItem reference or from the item's own definition.
        /// </summary>
        abstract protected ConfigurationItemType MakeConfigurationItem( OvenDatabaseType ovenDatabase, String configurationItemID );
        /// <summary>
        /// Called when a configurationItem definition ends, on the same object any earlier model
        /// reference received; an item with no image element gets an empty byte array.
        /// </summary>
        abstract protected void SetConfigurationItemData( OvenDatabaseType ovenDatabase, ConfigurationItemType configurationItem, String name, String type, Byte[] image, String description );

        /// <summary>
        /// Holds one database during a parse: pushed when ovenData begins and popped when it ends.
        /// Every callback and both Get methods Peek it, and Stack.Peek throws
        /// InvalidOperationException when empty.
        /// </summary>
        private Stack<OvenDatabaseType> _ovenDatabaseStack = new Stack<OvenDatabaseType>();
        /// <summary>
        /// The open ovenModel, pushed in its Begin and popped in its End.
        /// </summary>
        private Stack<OvenModelType> _ovenModelStack = new Stack<OvenModelType>();
        /// <summary>
        /// The open oven revision, pushed when oven begins and popped when it ends.
        /// </summary>
        private Stack<OvenRevisionType> _ovenRevisionStack = new Stack<OvenRevisionType>();
        /// <summary>
        /// The configuration item being defined, pushed in Begin and popped in End, where it
        /// receives its name, type, image and description.
        /// </summary>
        private Stack<ConfigurationItemType> _configurationItemStack = new Stack<ConfigurationItemType>();
        /// <summary>
        /// The top entry decides which abstract method a setting element feeds; each temperature
        /// wrapper pushes on Begin and pops on End, so the stack is empty again between tables.
        /// </summary>
        private Stack<AddTemperatureDelegate> _addTemperatureDelegateStack = new Stack<AddTemperatureDelegate>();
        private Stack<SetDefaultIndexDelegate> _setDefaultIndexDelegateStack = new Stack<SetDefaultIndexDelegate>();
        private Stack<SetDefaultIndexDelegate> _setDefaultIndex2DelegateStack = new Stack<SetDefaultIndexDelegate>();
        /// <summary>
        /// Same push-on-Begin, pop-on-End scheme as the temperature stack, for beltspeedR and
        /// beltspeedF.
        /// </summary>
        private Stack<AddBeltspeedDelegate> _addBeltspeedDelegateStack = new Stack<AddBeltspeedDelegate>();
        /// <summary>
        /// Caches by model number with the default case-sensitive comparer, so the ovenModel
        /// definition and every oven naming the number share one object; the table is never
        /// cleared, so entries carry over to any later Parse on the same instance.
        /// </summary>
        private IDictionary<String, Marked<OvenModelType>> _ovenModelTable = new Dictionary<String,Marked<OvenModelType>>();
        /// <summary>
        /// Caches by configuration item ID, so references under applicableConfigurationItems and
        /// the later definition in configurationItems share one object.
        /// </summary>
        private IDictionary<String, Marked<ConfigurationItemType>> _configurationItemTable = new Dictionary<String, Marked<ConfigurationItemType>>();

        /// <summary>
        /// Builds the element tree only; nothing is read until Parse. The local StringBuilders are
        /// captured by the callbacks, so each holds the text of the latest matching attribute or
        /// content, and several are shared between elements.
        /// </summary>
        public OvenModelParser()
        {
            StringBuilder version = new StringBuilder();
            StringBuilder releaseDate = new StringBuilder();

            StringBuilder ovenModelNumber = new StringBuilder();
            StringBuilder ovenModelLabel = new StringBuilder();
            StringBuilder ovenModelDisplayNumVisibleItems = new StringBuilder();
            StringBuilder ovenModelDisplayMaxItems = new StringBuilder();
            StringBuilder ovenModelDisplayNumItemLabelRows = new StringBuilder();
            StringBuilder ovenModelDisplayNumItemLabelCharPerRow = new StringBuilder();
            StringBuilder ovenModelDisplayNumGroupLabelCharPerRow = new StringBuilder();
            StringBuilder ovenModelEventMsgIconSupport = new StringBuilder();
            // iconWidth and iconHeight are optional; the display callback substitutes "0" when the
            // builder is empty before calling Int32.Parse.
            StringBuilder ovenModelIconWidth = new StringBuilder();
            StringBuilder ovenModelIconHeight = new StringBuilder();
            // Base64 text of the optional display image, decoded with Convert.FromBase64String
            // when display ends; empty text decodes to an empty array.
            StringBuilder ovenModelDisplayImage = new StringBuilder();

            // modeRange and modeRangeEntry also use the mode ID, label and increment builders. An
            // entry's rangeLabel and rangeValue overwrite the label and increment builders, while
            // the mode ID still holds the enclosing modeRange's value.
            StringBuilder ovenModelCookModeID = new StringBuilder();
            StringBuilder ovenModelCookModeLabel = new StringBuilder();
            StringBuilder ovenModelCookModeMinValue = new StringBuilder();
            StringBuilder ovenModelCookModeMaxValue = new StringBuilder();
            StringBuilder ovenModelCookModeIncrement = new StringBuilder();

            StringBuilder ovenModelCookModeRangeLevels = new StringBuilder();

            StringBuilder ovenDataTransferModeType = new StringBuilder();

            // Parsed with Boolean.Parse, which accepts true or false in any letter case and throws
            // FormatException on other text.
            StringBuilder ovenModelOscilatingRack = new StringBuilder();
            StringBuilder ovenConveyorType = new StringBuilder();

            StringBuilder ovenRevisionID = new StringBuilder();
            StringBuilder ovenLabel = new StringBuilder();

            // Read in the Begin of menuStructure rather than its End, so the count is reported
            // before the menuLevel children.
            StringBuilder ovenMenuNumLevels = new StringBuilder();

            // level and numlevelItems are parsed as integers; the optional levelLabel is passed as
            // its builder's text.
            StringBuilder ovenMenuLevel = new StringBuilder();
            StringBuilder ovenMenuLevelNumItems = new StringBuilder();
            StringBuilder ovenMenuLevelLabel = new StringBuilder();

            // Text content of each DefaultCookTempIndex, DefaultIRTempIndex and
            // DefaultTemperatureOffsetIndex element, parsed with Int32.Parse once per element.
            StringBuilder ovenTemperaturesDefaultIndex = new StringBuilder();
            StringBuilder ovenIRTemperaturesDefaultIndex = new StringBuilder();
            StringBuilder ovenTemperatureOffsetDefaultIndex = new StringBuilder();

            // Shared by all five temperature tables through the setting spec; for example, a
            // setting with tableIndex 2, temperatureC 200 and temperatureF 392 inside
            // IRTemperatures becomes AddOvenRevisionIRTemperature(database, revision, 2, 200,
            // 392).
            StringBuilder ovenTemperatureTableIndex = new StringBuilder();
            StringBuilder ovenTemperatureCelsius = new StringBuilder();
            StringBuilder ovenTemperatureFahrenheit = new StringBuilder();

            StringBuilder ovenRecipeConstraintsMaxNumEvents = new StringBuilder();
            StringBuilder ovenRecipeConstraintsMaxCookTimeSeconds = new StringBuilder();
            StringBuilder ovenRecipeConstraintsCookTimeIncrementSeconds = new StringBuilder();

            // Seconds of the latest belt-speed setting, shared by beltspeedR and beltspeedF.
            StringBuilder ovenBeltSpeed = new StringBuilder();

            StringBuilder ovenStoneSetting = new StringBuilder();

            // Holds the configItemId of a model's reference or the id of a definition; both paths
            // look up the same cache key.
            StringBuilder configurationItemID = new StringBuilder();
            StringBuilder configurationItemName = new StringBuilder();
            StringBuilder configurationItemType = new StringBuilder();
            // Cleared in each configurationItem Begin, so an item without an image element decodes
            // an empty string rather than text left in the builder.
            StringBuilder configurationItemImage = new StringBuilder();
            StringBuilder configurationItemDescription = new StringBuilder();

            String ns = "http://www.ixnerel.com/oven";

            // One spec reused for every temperature table: a list of setting elements whose End
            // parses the three required attributes and calls the top of the temperature delegate
            // stack. Int32.Parse throws FormatException on non-numeric text and OverflowException
            // outside the Int32 range. A setting reached with nothing pushed would make Peek
            // throw.
            ElementSpec setting = new ElementSpec()
                {
                    Element = new Element().ZeroToMany( "setting",
                        new Element()
                            .RequiredAttribute( "tableIndex", ovenTemperatureTableIndex )
                            .RequiredAttribute( "temperatureC", ovenTemperatureCelsius )
                            .RequiredAttribute( "temperatureF", ovenTemperatureFahrenheit )
                            .End( delegate { _addTemperatureDelegateStack.Peek()( Int32.Parse( ovenTemperatureTableIndex.ToString() ), Int32.Parse( ovenTemperatureCelsius.ToString() ), Int32.Parse( ovenTemperatureFahrenheit.ToString() ) );} ))
                };

            // Belt-speed counterpart of the setting spec: each setting's seconds attribute goes to
            // the top of the belt-speed delegate stack.
            ElementSpec beltspeed = new ElementSpec()
            {
                Element = new Element().ZeroToMany( "setting",
                    new Element()
                        .RequiredAttribute( "seconds", ovenBeltSpeed )
                        .End( delegate { _addBeltspeedDelegateStack.Peek()( Int32.Parse( ovenBeltSpeed.ToString() ) );} ))
            };

            // The root ovenData holds, in declared order, ovenModels, ovens and
            // configurationItems. Begin callbacks run with the element's attributes already in
            // their builders and before its children; End callbacks run after the children, so
            // list entries are reported from End and counts such as numLevels from Begin. Each
            // wrapper around setting or beltspeed pushes its target closure in Begin and pops it
            // in End. Because applicableConfigurationItems precedes configurationItems, a model
            // may receive an item before its data is set.
            _parser = new DeclarativeXmlParser(
                new Document().One( ns, "ovenData",
                    new Element()
                        .RequiredAttribute( "version", version )
                        .RequiredAttribute( "releaseDate", releaseDate )
                        .IgnoreOtherAttributes()
                        .Begin( delegate { _ovenDatabaseStack.Push( BeginOvenDatabase( version.ToString(), releaseDate.ToString() ) ); })
                        .One( "ovenModels", new Element().ZeroToMany( "ovenModel", 
                            new Element().RequiredAttribute( "modelNumber", ovenModelNumber )
                                .RequiredAttribute( "label", ovenModelLabel )
                                .Begin( delegate { _ovenModelStack.Push( GetOvenModel( ovenModelNumber.ToString() ).SetDefined()); BeginOvenModel( _ovenDatabaseStack.Peek(), _ovenModelStack.Peek(),  ovenModelLabel.ToString() ); })
                                .One( "display", 
                                    new Element().RequiredAttribute( "numVisibleItems", ovenModelDisplayNumVisibleItems )
                                        .RequiredAttribute( "maxItems", ovenModelDisplayMaxItems )
                                        .RequiredAttribute( "numItemLabelRows", ovenModelDisplayNumItemLabelRows )
                                        .RequiredAttribute( "numItemLabelCharPerRow", ovenModelDisplayNumItemLabelCharPerRow )
                                        .RequiredAttribute( "numGroupLabelCharPerRow", ovenModelDisplayNumGroupLabelCharPerRow )
                                        .OptionalAttribute( "eventMsgIconSupport", ovenModelEventMsgIconSupport )
                                        .OptionalAttribute( "iconWidth", ovenModelIconWidth )
                                        .OptionalAttribute( "iconHeight", ovenModelIconHeight )
                                        .ZeroOrOne( "image", new Element().Content( ovenModelDisplayImage ) )
                                        .End( delegate { SetOvenModelDisplay( _ovenDatabaseStack.Peek(), _ovenModelStack.Peek(),  Int32.Parse( ovenModelDisplayNumVisibleItems.ToString() ), Int32.Parse( ovenModelDisplayMaxItems.ToString() ), Int32.Parse( ovenModelDisplayNumItemLabelRows.ToString() ), Int32.Parse( ovenModelDisplayNumItemLabelCharPerRow.ToString() ), Int32.Parse( ovenModelDisplayNumGroupLabelCharPerRow.ToString() ), ovenModelEventMsgIconSupport.ToString(), Int32.Parse( ovenModelIconWidth.Length > 0 ? ovenModelIconWidth.ToString() : "0"  ), Int32.Parse( ovenModelIconHeight.Length > 0 ? ovenModelIconHeight.ToString() : "0" ), Convert.FromBase64String(ovenModelDisplayImage.ToString()) ); } ) )
                                .One( "cookModes", new Element().ZeroToMany( "mode", 
                                    new Element().RequiredAttribute( "mode", ovenModelCookModeID )
                                        .RequiredAttribute( "label", ovenModelCookModeLabel )
                                        .RequiredAttribute( "minValue", ovenModelCookModeMinValue )
                                        .RequiredAttribute( "maxValue", ovenModelCookModeMaxValue )
                                        .RequiredAttribute( "increment", ovenModelCookModeIncrement )
                                        .End( delegate { AddCookMode( _ovenDatabaseStack.Peek(), _ovenModelStack.Peek(),  ovenModelCookModeID.ToString(), ovenModelCookModeLabel.ToString(), Int32.Parse( ovenModelCookModeMinValue.ToString() ), Int32.Parse( ovenModelCookModeMaxValue.ToString() ), Int32.Parse( ovenModelCookModeIncrement.ToString() ) ); } ) )
                                    .ZeroToMany( "modeRange", 
                                        new Element().RequiredAttribute( "mode", ovenModelCookModeID )
                                            .RequiredAttribute( "label", ovenModelCookModeLabel )
                                            .RequiredAttribute( "numLevels", ovenModelCookModeRangeLevels )
                                            .Begin( delegate { AddCookModeRangeLevel( _ovenDatabaseStack.Peek(), _ovenModelStack.Peek(), ovenModelCookModeID.ToString(), ovenModelCookModeLabel.ToString(), Int32.Parse( ovenModelCookModeRangeLevels.ToString() ) ); } )
                                            .OneToMany( "modeRangeEntry", 
                                            new Element()
                                            .RequiredAttribute( "rangeLabel", ovenModelCookModeLabel )
                                            .RequiredAttribute( "rangeValue", ovenModelCookModeIncrement )
                                        .End( delegate { AddCookModeRange( _ovenDatabaseStack.Peek(), _ovenModelStack.Peek(), ovenModelCookModeID.ToString(), ovenModelCookModeLabel.ToString(), Int32.Parse( ovenModelCookModeIncrement.ToString() ) ); } ) )
                                        .End( delegate { } ) ) )
                                .One( "dataTransferModes", new Element().ZeroToMany("dataTransferMode", 
                                    new Element().RequiredAttribute("type", ovenDataTransferModeType)
                                        .End(delegate { AddOvenModelDataTransferMode(_ovenDatabaseStack.Peek(), _ovenModelStack.Peek(), ovenDataTransferModeType.ToString()); })))
                                .ZeroOrOne( "conveyorTypeSelected", new Element().One( "conveyorType", new Element().RequiredAttribute("type", ovenConveyorType)
                                                        .End(delegate { AddOvenConveyorType(_ovenDatabaseStack.Peek(), _ovenModelStack.Peek(), ovenConveyorType.ToString()); })))
                                .ZeroOrOne( "oscillatingRack", 
                                    new Element().RequiredAttribute( "supported", ovenModelOscilatingRack )
                                        .End( delegate { SetOvenModelOscillatingRack( _ovenDatabaseStack.Peek(), _ovenModelStack.Peek(),  Boolean.Parse( ovenModelOscilatingRack.ToString() ) ); } ) )
                                .ZeroOrOne( "applicableConfigurationItems", 
                                   new Element().OneToMany( "configurationItem", 
                                        new Element().RequiredAttribute( "configItemId", configurationItemID )
                                            .End( delegate { AddConfigurationItem(_ovenDatabaseStack.Peek(), _ovenModelStack.Peek(), GetConfigurationItem( configurationItemID.ToString() ).Obj ); } ) ) )
                                .End( delegate { EndOvenModel( _ovenDatabaseStack.Peek(), _ovenModelStack.Pop() );} ) ) )
                        .One( "ovens", new Element()
                            .ZeroToMany( "oven", 
                                new Element()
                                    .RequiredAttribute( "modelNumber", ovenModelNumber )
                                    .RequiredAttribute( "revisionId", ovenRevisionID )
                                    .OptionalAttribute( "label", ovenLabel )
                                    .OptionalAttribute( "stoneSetting", ovenStoneSetting )
                                    .Begin( delegate { _ovenRevisionStack.Push( BeginOvenRevision( _ovenDatabaseStack.Peek(), 
                                        GetOvenModel( ovenModelNumber.ToString() ).Obj, ovenRevisionID.ToString(),
                                        ovenLabel.ToString(), ovenStoneSetting.ToString() ) ); } )
                                    .One( "menuStructure",
                                        new Element()
                                            .RequiredAttribute( "numLevels", ovenMenuNumLevels )
                                            .Begin( delegate { SetOvenRevisionMenuLevelCount( _ovenDatabaseStack.Peek(), _ovenRevisionStack.Peek(),  Int32.Parse( ovenMenuNumLevels.ToString() ) ); } )
                                            .ZeroToMany( "menuLevel", 
                                                new Element()
                                                    .RequiredAttribute( "level", ovenMenuLevel )
                                                    .RequiredAttribute( "numlevelItems", ovenMenuLevelNumItems )
                                                    .OptionalAttribute( "levelLabel", ovenMenuLevelLabel )
                                            .End( delegate { SetOvenRevisionMenuLevel( _ovenDatabaseStack.Peek(), _ovenRevisionStack.Peek(), Int32.Parse( ovenMenuLevel.ToString() ), Int32.Parse( ovenMenuLevelNumItems.ToString() ), ovenMenuLevelLabel.ToString() ); } ) ) )
                                    .One("DefaultCookTempIndices", new Element().OneToMany("DefaultCookTempIndex", new Element().Content(ovenTemperaturesDefaultIndex)
                                                                                .End(delegate { SetDefaultCookTempIndices(_ovenDatabaseStack.Peek(), _ovenRevisionStack.Peek(), Int32.Parse(ovenTemperaturesDefaultIndex.ToString())); })))
                                    .One( "cookTemperatures", 
                                        new ElementDecorator(setting)
                                            .Begin( delegate { _addTemperatureDelegateStack.Push( delegate( Int32 tableIndex, Int32 temperatureCelsius, Int32 temperatureFahrenheit ) { AddOvenRevisionCookTemperature(_ovenDatabaseStack.Peek(), _ovenRevisionStack.Peek(), tableIndex, temperatureCelsius, temperatureFahrenheit); } ); } )
                                            .End( delegate { _addTemperatureDelegateStack.Pop(); } ))
                                    .ZeroOrOne("DefaultIRTempIndices", new Element().OneToMany("DefaultIRTempIndex", new Element().Content(ovenIRTemperaturesDefaultIndex)
                                                                                .End(delegate { SetDefaultIRTempIndices(_ovenDatabaseStack.Peek(), _ovenRevisionStack.Peek(), Int32.Parse(ovenIRTemperaturesDefaultIndex.ToString())); })))
                                    .ZeroOrOne( "IRTemperatures", 
                                        new ElementDecorator( setting )
                                            .Begin( delegate { _addTemperatureDelegateStack.Push( delegate( Int32 tableIndex, Int32 temperatureCelsius, Int32 temperatureFahrenheit ) { AddOvenRevisionIRTemperature(_ovenDatabaseStack.Peek(), _ovenRevisionStack.Peek(), tableIndex, temperatureCelsius, temperatureFahrenheit); } ); } )
                                            .End( delegate { _addTemperatureDelegateStack.Pop(); } ) )
                                    .ZeroOrOne("DefaultTemperatureOffsetIndices", new Element().OneToMany("DefaultTemperatureOffsetIndex", new Element().Content(ovenTemperatureOffsetDefaultIndex)
                                                                                .End(delegate { SetDefaultTemperatureOffsetIndices(_ovenDatabaseStack.Peek(), _ovenRevisionStack.Peek(), Int32.Parse(ovenTemperatureOffsetDefaultIndex.ToString())); })))
                                    .ZeroOrOne( "temperatureOffsets", 
                                        new ElementDecorator( setting )
                                            .Begin( delegate { _addTemperatureDelegateStack.Push( delegate( Int32 tableIndex, Int32 temperatureCelsius, Int32 temperatureFahrenheit ) { AddOvenRevisionTemperatureOffset(_ovenDatabaseStack.Peek(), _ovenRevisionStack.Peek(), tableIndex, temperatureCelsius, temperatureFahrenheit); } ); } )
                                            .End( delegate { _addTemperatureDelegateStack.Pop(); } ) )
                                    .ZeroOrOne( "conveyor",
                                        new Element()
                                            .One( "gasConveyorTemperatures", 
                                                new ElementDecorator( setting )
                                                    .Begin( delegate { _addTemperatureDelegateStack.Push( delegate( Int32 tableIndex, Int32 temperatureCelsius, Int32 temperatureFahrenheit ) { AddGasConveyorProfileTemperature(_ovenDatabaseStack.Peek(), _ovenRevisionStack.Peek(), tableIndex, temperatureCelsius, temperatureFahrenheit); } ); } )
                                                    .End( delegate { _addTemperatureDelegateStack.Pop(); } ) )
                                            .One( "countertopConveyorTemperatures", 
                                                new ElementDecorator( setting )
                                                    .Begin( delegate { _addTemperatureDelegateStack.Push( delegate( Int32 tableIndex, Int32 temperatureCelsius, Int32 temperatureFahrenheit ) { AddCountertopConveyorProfileTemperature(_ovenDatabaseStack.Peek(), _ovenRevisionStack.Peek(), tableIndex, temperatureCelsius, temperatureFahrenheit); } ); } )
                                                    .End( delegate { _addTemperatureDelegateStack.Pop(); } ) )
                                            .One( "beltspeedR", new ElementDecorator( beltspeed )
                                                    .Begin( delegate { _addBeltspeedDelegateStack.Push( delegate( Int32 seconds ) { AddBeltSpeedR( _ovenDatabaseStack.Peek(), _ovenRevisionStack.Peek(), seconds ); } ); } )
                                                    .End( delegate { _addBeltspeedDelegateStack.Pop(); } ) )
                                            .One( "beltspeedF", new ElementDecorator( beltspeed )
                                                    .Begin( delegate { _addBeltspeedDelegateStack.Push( delegate( Int32 seconds ) { AddBeltSpeedF( _ovenDatabaseStack.Peek(), _ovenRevisionStack.Peek(), seconds ); } ); } )
                                                    .End( delegate { _addBeltspeedDelegateStack.Pop(); } ) ) )
                                    .One( "recipeConstraints",
                                        new Element()
       									    .RequiredAttribute( "maxNumEvents", ovenRecipeConstraintsMaxNumEvents )
                                            .RequiredAttribute( "maxCookTimeSecs", ovenRecipeConstraintsMaxCookTimeSeconds )
                                            .RequiredAttribute( "cookTimeIncrementSecs", ovenRecipeConstraintsCookTimeIncrementSeconds )
                                            .End( delegate { SetOvenRevisionRecipeConstraints( _ovenDatabaseStack.Peek(), _ovenRevisionStack.Peek(), Int32.Parse( ovenRecipeConstraintsMaxNumEvents.ToString() ), Int32.Parse( ovenRecipeConstraintsMaxCookTimeSeconds.ToString() ), Int32.Parse( ovenRecipeConstraintsCookTimeIncrementSeconds.ToString() ) ); } ) )
                                .End( delegate { EndOvenRevision( _ovenDatabaseStack.Peek(), _ovenRevisionStack.Pop() ); } ) ) )
                        .One( "configurationItems", new Element()
                            .ZeroToMany( "configurationItem", 
                                new Element()
                                    .RequiredAttribute( "id", configurationItemID )
                                    .RequiredAttribute( "name", configurationItemName )
                                    .RequiredAttribute( "type", configurationItemType )
                                    .Begin( delegate { configurationItemImage.Length = 0; _configurationItemStack.Push( GetConfigurationItem( configurationItemID.ToString() ).SetDefined() ); } )
                                    .ZeroOrOne( "image", new Element().Content( configurationItemImage ) )
                                    .One( "desc", new Element().Content( configurationItemDescription ) ) 
                                .End( delegate { SetConfigurationItemData( _ovenDatabaseStack.Peek(), _configurationItemStack.Pop(), configurationItemName.ToString(), configurationItemType.ToString(), Convert.FromBase64String(configurationItemImage.ToString()), configurationItemDescription.ToString() );}) ) )
                        .End( delegate { EndOvenDatabase( _ovenDatabaseStack.Pop() );} ) ));
        }

        /// <summary>
        /// Subclasses call this with an XmlReader over the document; it runs the tree built in the
        /// constructor, firing the abstract methods in document order. Exceptions from Int32.Parse,
        /// Boolean.Parse, Convert.FromBase64String or the subclass are raised inside callbacks
        /// during this call.
        /// </summary>
        protected void Parse(XmlReader xmlReader)
        {
            _parser.Parse(xmlReader);
        }

        /// <summary>
        /// Returns the cached wrapper for a model number, creating it through MakeOvenModel on
        /// first use. Both the ovenModel definition and oven references come here, so whichever
        /// appears first creates the object. Needs an open database on the stack.
        /// </summary>
        private Marked<OvenModelType> GetOvenModel(String modelNumber)
        {
            Marked<OvenModelType> result;
            if (_ovenModelTable.TryGetValue(modelNumber, out result))
                return result;
            // Created with the current database; the wrapper is stored before return so later
            // lookups get this same instance.
            result = new Marked<OvenModelType>(MakeOvenModel(_ovenDatabaseStack.Peek(), modelNumber));
            _ovenModelTable.Add(modelNumber, result);
            return result;
        }

        /// <summary>
        /// Returns the cached wrapper for a configuration item ID, creating it through
        /// MakeConfigurationItem on first use; needs an open database on the stack.
        /// </summary>
        private Marked<ConfigurationItemType> GetConfigurationItem(String configurationItemID )
        {
            Marked<ConfigurationItemType> result;
            if (_configurationItemTable.TryGetValue(configurationItemID, out result))
                return result;
            // A model's reference reaches here before the item's definition, since ovenModels is
            // declared ahead of configurationItems; the definition then finds this entry and its
            // data is set on the same object.
            result = new Marked<ConfigurationItemType>( MakeConfigurationItem( _ovenDatabaseStack.Peek(), configurationItemID ) );
            _configurationItemTable.Add(configurationItemID, result);
            return result;
        }

	}
}
