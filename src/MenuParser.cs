/*
 * Reads a menu XML stream, validated against two embedded schemas, and builds a menu object
 * through abstract create and set hooks that a subclass fills in. The constructor builds one
 * declarative grammar whose Begin and End delegates run as elements open and close. Attribute and
 * content text lands in StringBuilders that the delegates share. Five stacks hold the open menu,
 * group item, recipe, event and display-name list, so nested handlers can reach their parents.
 * Recipes are looked up by id, so a recipe-ref and the recipe element with the same id get one
 * object.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using Mallardsoft.XML;

namespace ChefCommPlus.BusinessObjects
{
    /// <summary>
    /// The four type parameters are only passed between hooks, stacks and the recipe dictionary;
    /// the parser never inspects them, so each subclass decides what a menu, group item, recipe and
    /// event are.
    /// </summary>
    public abstract class MenuParser<MenuType, GroupItemType, RecipeType, RecipeEventType>
    {
        #region Parser
        /// <summary>
        /// Built once in the constructor and reused by every Parse call; its handlers close over
        /// the StringBuilders and stacks of this instance, so calls on one instance share that
        /// state.
        /// </summary>
        DeclarativeXmlParser _parser;

        /// <summary>
        /// Called once per document when the root menu element opens, before any other hook; its
        /// return is pushed as the current menu and becomes the value Parse returns.
        /// </summary>
        protected abstract MenuType CreateMenu(string menuName);
        protected abstract void SetMenuOvenConfiguration(MenuType menu, string ovenConfiguration);
        protected abstract void SetMenuOvenRevision(MenuType menu, string ovenRevision);
        /// <summary>
        /// Called once for each additionalCookTempIndex element, in document order, so it may run
        /// zero or many times per menu; the same holds for the additional IR and temperature offset
        /// hooks below.
        /// </summary>
        protected abstract void SetMenuAdditionalSettings(MenuType menu, int additionalCookTempIndex);
        protected abstract void SetMenuIRSettings(MenuType menu, int irIdleTemp);
        protected abstract void SetMenuAdditionalIRSettings(MenuType menu, int irIdleTemp);
        protected abstract void SetMenuTemperatureOffsets(MenuType menu, int temperatureOffset);
        protected abstract void SetMenuStoneSetting(MenuType menu, bool stoneSetting);
        protected abstract void SetMenuTemperatureMode(MenuType menu, int temperatureMode);
        protected abstract void SetMenuConveyorSettings(MenuType menu, int beltSpeedSeconds);
        protected abstract void SetMenuSettings(MenuType menu, int cookTemperatureIndex);

        /// <summary>
        /// Called when a top-level item opens, with the item's index and icon attributes already
        /// read; the result becomes the parent for its sub-items and recipe-refs.
        /// </summary>
        protected abstract GroupItemType CreateRootGroupItem(MenuType menu, int index, string iconFile);
        /// <summary>
        /// Receives the enclosing item, taken from the top of the group-item stack, as its parent.
        /// </summary>
        protected abstract GroupItemType CreateSubGroupItem(MenuType menu, GroupItemType groupItem, int index, string iconFile);
        /// <summary>
        /// Called when an item closes, so its sub-items and recipe-refs have already been added;
        /// the display-name array holds one slot per line, padded as described at the line handler.
        /// </summary>
        protected abstract void SetGroupItemNames(MenuType menu, GroupItemType groupItem, string name, string[] displayName);

        /// <summary>
        /// Called for each recipe-ref as it closes; the recipe passed may not have its settings yet
        /// if its recipe element comes later in the document.
        /// </summary>
        protected abstract void AddRecipe(MenuType menu, GroupItemType groupItem, int index, RecipeType recipe);
        /// <summary>
        /// Called at most once per distinct id in each Parse, from GetRecipe, whether the id first
        /// appears in a recipe-ref or in a recipe element.
        /// </summary>
        protected abstract RecipeType CreateRecipe(MenuType menu, string recipeReferenceId);
        protected abstract void SetRecipeNotes(MenuType menu, RecipeType recipe, string notes);
        protected abstract void SetRecipeQuantity(MenuType menu, RecipeType recipe, int quantity);
        protected abstract void SetRecipeVessel(MenuType menu, RecipeType recipe, string vessel);
        protected abstract void SetRecipeIRSettings(MenuType menu, RecipeType recipe, int irCookTemp);
        /// <summary>
        /// Called when a recipe element closes, after every hook for that recipe's IR index, notes,
        /// quantity, vessel, times, conveyor settings and events has already run.
        /// </summary>
        protected abstract void SetRecipeSettings(MenuType menu, RecipeType recipe, string name, string[] displayName, int cookTimeSeconds, bool oscRackOn, int shelves, int shelfNumber, bool enhancedCookTime, string iconFile);

        protected abstract void SetConveyorProfileTemp(MenuType menu, RecipeType recipe, int profileTemp);
        protected abstract void SetBeltSpeedR(MenuType menu, RecipeType recipe, int seconds);
        protected abstract void SetBeltSpeedF(MenuType menu, RecipeType recipe, int seconds);
        protected abstract void SetFanReverseTime(MenuType menu, RecipeType recipe, int seconds);
        protected abstract void SetCheckFoodTime(MenuType menu, RecipeType recipe, int seconds);

        /// <summary>
        /// Called as an event opens, before any cook mode, range or instruction of that event is
        /// reported.
        /// </summary>
        protected abstract RecipeEventType CreateRecipeEvent(MenuType menu, RecipeType recipe, int sequenceNumber, int percentTime);
        protected abstract void AddRecipeEventCookMode(MenuType menu, RecipeEventType recipeEvent, string cookModeType, int percentPower);
        protected abstract void AddRecipeEventCookModeRange(MenuType menu, RecipeEventType recipeEvent, string cookModeType, string rangeValue);
        protected abstract void SetRecipeEventInstruction(MenuType menu, RecipeEventType recipeEvent, string instruction);
#endregion
        /// <summary>
        /// Set when the root element opens and read by Parse after the whole document has been
        /// consumed.
        /// </summary>
        MenuType _result = default(MenuType);

        public MenuParser()
        {
            #region Parser
            // Each builder receives the text of one attribute or element content for the delegates
            // to read. Several are shared by more than one element, such as itemIndex by item and
            // recipe-ref, and iconFile by item and recipe, so a delegate must read its value
            // before another element can overwrite it.
            StringBuilder menuName = new StringBuilder(), ovenConfiguration = new StringBuilder(),
                ovenRevision = new StringBuilder(),
                cookTemperatureIndex = new StringBuilder(), additionalCookTempIndex = new StringBuilder(),
                additionalIRIdleTempIndex = new StringBuilder(),
                temperatureOffsetIndex = new StringBuilder(),
                irIdleTemp = new StringBuilder(), irCookTemp = new StringBuilder(),
                temperatureMode = new StringBuilder();
            StringBuilder itemName = new StringBuilder(), itemIndex = new StringBuilder(),
                recipeCookTimeSeconds = new StringBuilder(), recipeOscRackOn = new StringBuilder(), 
                recipeReferenceId = new StringBuilder(), recipeName = new StringBuilder();
            StringBuilder recipeDescription = new StringBuilder(), recipeNotes = new StringBuilder(),
                recipeItemQuantity = new StringBuilder(), recipeVessel = new StringBuilder();
            StringBuilder stone = new StringBuilder(), eventSequence = new StringBuilder(),
                eventPercentTime = new StringBuilder(), cookModeType = new StringBuilder(),
                eventPercentPower = new StringBuilder(), eventRangeValue = new StringBuilder();
            StringBuilder displayLineNumber = new StringBuilder(), displayText = new StringBuilder();
            StringBuilder profileTemp = new StringBuilder(), beltSpeedR = new StringBuilder(),
                beltSpeedF = new StringBuilder();
            StringBuilder recipeShelves = new StringBuilder(), recipeShelfNumber = new StringBuilder(),
                fanReverseTime = new StringBuilder();
            StringBuilder enhancedCookTime = new StringBuilder(), checkFoodTime = new StringBuilder();
            StringBuilder instructionText = new StringBuilder();
            StringBuilder iconFile = new StringBuilder();

            string xmlns = "http://www.ixnerel.com/menu";

            // Shared grammar for the displayName child of both item and recipe; it writes into
            // whatever list is on top of the display-name stack, which the owning element pushes
            // in its Begin and pops in its End.
            ElementSpec displayName = new ElementSpec();
            displayName.Element = new Element()
                .ZeroToMany("line",
                    new Element()
                    .RequiredAttribute("lineNumber", displayLineNumber)
                    .RequiredAttribute("text", displayText)
                    .End(delegate
                    {
                        // Line numbers are 1-based; a value that is not an integer throws from
                        // int.Parse and aborts the parse.
                        int lineNumber = int.Parse(displayLineNumber.ToString());
                        while (_displayNameStack.Peek().Count < lineNumber)
                            _displayNameStack.Peek().Add(string.Empty);
                        // A repeated line number overwrites the earlier text; a line number of
                        // zero or less indexes below the list and throws.
                        _displayNameStack.Peek()[lineNumber - 1] = displayText.ToString();
                    })
                );

            // Created before its Element is set so the item grammar can refer to itself through
            // ElementDecorator for nested children, which lets items nest to any depth.
            ElementSpec groupItem = new ElementSpec();
            groupItem.Element = new Element()
                .RequiredAttribute("name", itemName)
                .RequiredAttribute("index", itemIndex)
                .OptionalAttribute("iconFile", iconFile)
                .Begin(delegate
                {
                    // Each item pushes its own list, so a nested item's displayName does not write
                    // into its parent's names.
                    _displayNameStack.Push(new List<string>());
                })
                .One("displayName", displayName)
                .ZeroOrOne("children",
                    new Element()
                    .ZeroToMany("item",
                        new ElementDecorator(groupItem)
                        .Begin(delegate
                        {
                            // The decorator's Begin must push the new sub-item before the inner
                            // item's handlers run, because its recipe-refs and End look at the top
                            // of the stack; the enclosing item is still on top here and becomes
                            // the parent.
                            _groupItemStack.Push(CreateSubGroupItem(_menuStack.Peek(), _groupItemStack.Peek(), int.Parse(itemIndex.ToString()), iconFile.ToString()));
                        })
                        .End(delegate
                        {
                            // Popping here, after the inner End has named the item, restores the
                            // enclosing item as the top of the stack for its following children.
                            _groupItemStack.Pop();
                        })
                    )
                )
                .ZeroOrOne("recipes",
                    new Element()
                    .ZeroToMany("recipe-ref",
                        new Element()
                        .RequiredAttribute("idval", recipeReferenceId)
                        .RequiredAttribute("index", itemIndex)
                        .End(delegate
                        {
                            // Looks up or creates the recipe by id; itemIndex now holds the
                            // recipe-ref's own index, because the item's index was already used
                            // when the item opened.
                            AddRecipe(_menuStack.Peek(), _groupItemStack.Peek(), int.Parse(itemIndex.ToString()), GetRecipe(recipeReferenceId.ToString()));
                        })
                    )
                )
                .End(delegate
                {
                    // Pops the list this item pushed in its Begin; the group item itself is popped
                    // by the decorator that pushed it.
                    SetGroupItemNames(_menuStack.Peek(), _groupItemStack.Peek(), itemName.ToString(), _displayNameStack.Pop().ToArray());
                });

            // Root grammar: one menu element, whose Begin creates the menu before any child
            // handler needs it from the stack.
            _parser = new DeclarativeXmlParser(
                new Document()
                .One(xmlns, "menu",
                    new Element()
                    .RequiredAttribute("name", menuName)
                    .IgnoreOtherAttributes()
                    .Begin(delegate
                    {
                        // Stored in _result as well as pushed, because the stack is cleared when
                        // Parse finishes.
                        _result = CreateMenu(menuName.ToString());
                        _menuStack.Push(_result);
                    })
                    .ZeroOrOne("ovenConfiguration",
                        new Element()
                        .Content(ovenConfiguration)
                        .End(delegate
                        {
                            SetMenuOvenConfiguration(_menuStack.Peek(), ovenConfiguration.ToString());
                        })
                    )
                    .ZeroOrOne("ovenRevision",
                        new Element()
                        .Content(ovenRevision)
                        .End(delegate
                        {
                            SetMenuOvenRevision(_menuStack.Peek(), ovenRevision.ToString());
                        })
                    )
                    .One("cookTemperatureIndex",
                        new Element()
                        .Content(cookTemperatureIndex)
                        .End(delegate
                        {
                            // A required element; its integer content goes to SetMenuSettings, and
                            // non-integer text throws FormatException out of Parse.
                            SetMenuSettings(_menuStack.Peek(), int.Parse(cookTemperatureIndex.ToString()));
                        })
                    )
                    .ZeroOrOne("additionalCookTempIndices",
                        new Element()
                        .ZeroToMany("additionalCookTempIndex",
                            new Element()
                            .Content(additionalCookTempIndex)
                            .End(delegate
                            {
                                // Runs once per additionalCookTempIndex child, so three children
                                // mean three calls, in document order.
                                SetMenuAdditionalSettings(_menuStack.Peek(), int.Parse(additionalCookTempIndex.ToString()));
                            })
                        )
                    )
                    .ZeroOrOne("IRSettings",
                        new Element()
                        .RequiredAttribute("IRIdleTemp", irIdleTemp)
                        .End(delegate
                        {
                            // The idle temperature comes from an attribute, not from element
                            // content like the other menu settings.
                            SetMenuIRSettings(_menuStack.Peek(), int.Parse(irIdleTemp.ToString()));
                        })
                    )
                    .ZeroOrOne("additionalIRSettings",
                        new Element()
                        .ZeroToMany("additionalIRIdleTempIndex",
                            new Element()
                            .Content(additionalIRIdleTempIndex)
                            .End(delegate
                            {
                                SetMenuAdditionalIRSettings(_menuStack.Peek(), int.Parse(additionalIRIdleTempIndex.ToString()));
                            })
                        )
                    )
                    .ZeroOrOne("temperatureOffsets",
                        new Element()
                        .ZeroToMany("temperatureOffsetIndex",
                            new Element()
                            .Content(temperatureOffsetIndex)
                            .End(delegate
                            {
                                SetMenuTemperatureOffsets(_menuStack.Peek(), int.Parse(temperatureOffsetIndex.ToString()));
                            })
                        )
                    )
                    .ZeroOrOne("stone",
                        new Element()
                        .Content(stone)
                        .End(delegate
                        {
                            // StringToBool treats only "true", in any letter case, as true, so "1"
                            // or "yes" turns the stone setting off.
                            SetMenuStoneSetting(_menuStack.Peek(), StringToBool(stone.ToString()));
                        })
                    )
                    .ZeroOrOne("temperatureMode",
                        new Element()
                        .Content(temperatureMode)
                        .End(delegate
                        {
                            SetMenuTemperatureMode(_menuStack.Peek(), int.Parse(temperatureMode.ToString()));
                        })
                    )
                    .One("items",
                        new Element()
                        .ZeroToMany("item",
                            new ElementDecorator(groupItem)
                            .Begin(delegate
                            {
                                // Top-level items get a root group item with no parent; no group
                                // item is on the stack while the items element is read.
                                _groupItemStack.Push(CreateRootGroupItem(_menuStack.Peek(), int.Parse(itemIndex.ToString()), iconFile.ToString()));
                            })
                            .End(delegate
                            {
                                // Pops the root item after its whole subtree and its names are
                                // done.
                                _groupItemStack.Pop();
                            })
                        )
                    )
                    .ZeroToMany("recipe",
                        new Element()
                        .RequiredAttribute("idval", recipeReferenceId)
                        .RequiredAttribute("name", recipeName)
                        .RequiredAttribute("cookTimeSecs", recipeCookTimeSeconds)
                        .OptionalAttribute("oscRackOn", recipeOscRackOn)
                        .OptionalAttribute("shelves", recipeShelves)
                        .OptionalAttribute("shelfNumber", recipeShelfNumber)
                        .OptionalAttribute("enhancedCookTime", enhancedCookTime)
                        .OptionalAttribute("iconFile", iconFile)
                        .Begin(delegate
                        {
                            // Reuses the object a recipe-ref may already have created for this id,
                            // so the settings below land on the recipe the group items hold.
                            _recipeStack.Push(GetRecipe(recipeReferenceId.ToString()));
                            // Recipes use the same displayName grammar as items, so they need
                            // their own list on the stack.
                            _displayNameStack.Push(new List<string>());
                        })
                        .One("displayName", displayName)
                        .ZeroOrOne("IRCookTemperatureIndex",
                            new Element()
                            .Content(irCookTemp)
                            .End(delegate
                            {
                                // The recipe stays on the stack until the recipe element closes,
                                // so each child setter peeks rather than pops.
                                SetRecipeIRSettings(_menuStack.Peek(), _recipeStack.Peek(), int.Parse(irCookTemp.ToString()));
                            })
                        )
                        .One("description",
                            new Element()
                            .Content(recipeDescription)
                        )
                        .ZeroOrOne("notes",
                            new Element()
                            .Content(recipeNotes)
                            .End(delegate
                            {
                                SetRecipeNotes(_menuStack.Peek(), _recipeStack.Peek(), recipeNotes.ToString());
                            })
                        )
                        .ZeroOrOne("itemQty",
                            new Element()
                            .Content(recipeItemQuantity)
                            .End(delegate
                            {
                                SetRecipeQuantity(_menuStack.Peek(), _recipeStack.Peek(), int.Parse(recipeItemQuantity.ToString()));
                            })
                        )
                        .ZeroOrOne("vessel",
                            new Element()
                            .Content(recipeVessel)
                            .End(delegate
                            {
                                SetRecipeVessel(_menuStack.Peek(), _recipeStack.Peek(), recipeVessel.ToString());
                            })
                        )
                        .ZeroOrOne("fanReverseTime",
                            new Element()
                            .Content(fanReverseTime)
                            .End(delegate
                            {
                                SetFanReverseTime(_menuStack.Peek(), _recipeStack.Peek(), int.Parse(fanReverseTime.ToString()));
                            })
                        )
                        .ZeroOrOne("checkFoodTime",
                            new Element()
                            .Content(checkFoodTime)
                            .End(delegate
                            {
                                SetCheckFoodTime(_menuStack.Peek(), _recipeStack.Peek(), int.Parse(checkFoodTime.ToString()));
                            })
                        )
                        .ZeroOrOne("conveyorSettings",
                            new Element()
                            .One("ProfileTempIndex",
                                new Element()
                                .Content(profileTemp)
                                .End(delegate
                                {
                                    // When conveyorSettings is present, all three of its children
                                    // are required, and each is reported through its own setter.
                                    SetConveyorProfileTemp(_menuStack.Peek(), _recipeStack.Peek(), int.Parse(profileTemp.ToString()));
                                })
                            )
                            .One("BeltSpeedR",
                                new Element()
                                .Content(beltSpeedR)
                                .End(delegate
                                {
                                    SetBeltSpeedR(_menuStack.Peek(), _recipeStack.Peek(), int.Parse(beltSpeedR.ToString()));
                                })
                            )
                            .One("BeltSpeedF",
                                new Element()
                                .Content(beltSpeedF)
                                .End(delegate
                                {
                                    SetBeltSpeedF(_menuStack.Peek(), _recipeStack.Peek(), int.Parse(beltSpeedF.ToString()));
                                })
                            )
                        )
                        .One("events",
                            new Element()
                            .ZeroToMany("event",
                                new Element()
                                .RequiredAttribute("seq", eventSequence)
                                .RequiredAttribute("percentTime", eventPercentTime)
                                .Begin(delegate
                                {
                                    // Both attributes are parsed as integers when the event opens,
                                    // and the event is pushed so its cook modes and instruction
                                    // attach to it.
                                    _recipeEventStack.Push(CreateRecipeEvent(_menuStack.Peek(), _recipeStack.Peek(), int.Parse(eventSequence.ToString()), int.Parse(eventPercentTime.ToString())));
                                })
                                .ZeroToMany("cookMode",
                                    new Element()
                                    .RequiredAttribute("type", cookModeType)
                                    .RequiredAttribute("percentPower", eventPercentPower)
                                    .End(delegate
                                    {
                                        // cookModeType is shared by cookMode and cookModeRange;
                                        // each handler reads it as its own element closes.
                                        AddRecipeEventCookMode(_menuStack.Peek(), _recipeEventStack.Peek(), cookModeType.ToString(), int.Parse(eventPercentPower.ToString()));
                                    })
                                )
                                .ZeroToMany("cookModeRange",
                                    new Element()
                                    .RequiredAttribute("type", cookModeType)
                                    .RequiredAttribute("rangeValue", eventRangeValue)
                                    .End(delegate
                                    {
                                        // The range value is passed on as text, unlike
                                        // percentPower, which is parsed as an integer.
                                        AddRecipeEventCookModeRange(_menuStack.Peek(), _recipeEventStack.Peek(), cookModeType.ToString(), eventRangeValue.ToString());
                                    })
                                )
                                .ZeroOrOne("instruction",
                                    new Element()
                                    .Content(instructionText)
                                    .End(delegate
                                    {
                                        SetRecipeEventInstruction(_menuStack.Peek(), _recipeEventStack.Peek(), instructionText.ToString());
                                    })
                                )
                                .End(delegate
                                {
                                    // Popped once its cook modes and instruction are reported, so
                                    // the next event starts from an empty event stack.
                                    _recipeEventStack.Pop();
                                })
                            )
                        )
                        .End(delegate
                        {
                            // This runs once all children are read and pops both the recipe and
                            // its display names. An absent shelves or shelfNumber reads as 0.
                            SetRecipeSettings(_menuStack.Peek(), _recipeStack.Pop(), recipeName.ToString(), _displayNameStack.Pop().ToArray(), int.Parse(recipeCookTimeSeconds.ToString()), StringToBool(recipeOscRackOn.ToString()), int.Parse(recipeShelves.Length > 0 ? recipeShelves.ToString() : "0"), int.Parse(recipeShelfNumber.Length > 0 ? recipeShelfNumber.ToString() : "0"), StringToBool(enhancedCookTime.ToString()), iconFile.ToString());
                        })
                    )
                )
            );
            #endregion
        }


        #region Parser
        /// <summary>
        /// The top of each stack is the innermost open element of that kind; handlers peek to reach
        /// their context, and only Begin and End handlers push and pop.
        /// </summary>
        Stack<MenuType> _menuStack = new Stack<MenuType>();
        Stack<GroupItemType> _groupItemStack = new Stack<GroupItemType>();
        Stack<RecipeType> _recipeStack = new Stack<RecipeType>();
        Stack<RecipeEventType> _recipeEventStack = new Stack<RecipeEventType>();
        /// <summary>
        /// One list per open item or recipe, filled by the displayName handler and turned into an
        /// array when its owner closes.
        /// </summary>
        Stack<List<string>> _displayNameStack = new Stack<List<string>>();

        /// <summary>
        /// The recipes of the document being parsed, keyed by id; cleared at the end of each Parse.
        /// </summary>
        IDictionary<string, RecipeType> _recipesById = new Dictionary<string, RecipeType>();

        /// <summary>
        /// Null and empty text both give false; the comparison is culture-invariant and ignores
        /// case, so "TRUE" gives true.
        /// </summary>
        bool StringToBool(string str)
        {
            if (null == str) return false;
            return str.ToLowerInvariant() == "true";
        }

        /// <summary>
        /// Returns the menu built from the stream; schema errors or bad numbers throw, and the
        /// stacks and recipe cache are reset either way.
        /// </summary>
        public MenuType Parse(Stream stream)
        {
            try
            {
                XmlReaderSettings settings = new XmlReaderSettings();
                // With no validation event handler set, a schema violation throws
                // XmlSchemaValidationException while the document is read rather than being
                // reported through a handler.
                settings.ValidationType = ValidationType.Schema;
                // The schemas are embedded resources looked up relative to the runtime type's
                // namespace. For a subclass in another namespace, the lookup finds nothing.
                // Add reads each schema in full, so its reader and resource stream are closed
                // right after.
                using (XmlReader schema = new XmlTextReader(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(this.GetType(), "Schema.menu.xsd")))
                    settings.Schemas.Add(null, schema);
                // Both schemas go into the same set; Add with a null namespace takes the target
                // namespace from the schema itself.
                using (XmlReader schema = new XmlTextReader(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(this.GetType(), "Schema.oven.xsd")))
                    settings.Schemas.Add(null, schema);
                // XmlReaderSettings leaves CloseInput false, so disposing this reader leaves the
                // caller's stream open.
                using (XmlReader reader = XmlReader.Create(stream, settings))
                {
                    // Runs the grammar's delegates as the validating reader advances, so the menu
                    // is complete when this returns.
                    _parser.Parse(reader);
                    return _result;
                }
            }
            finally
            {
                // The stacks are cleared even when parsing fails, so a half-finished element does
                // not leak into the next parse, and so is the recipe cache. The result is kept.
                _recipesById.Clear();
                _menuStack.Clear();
                _groupItemStack.Clear();
                _recipeStack.Clear();
                _recipeEventStack.Clear();
                _displayNameStack.Clear();
            }
        }

        /// <summary>
        /// Returns the one recipe object for an id within the current Parse, creating it with the
        /// current menu the first time the id is seen; it needs a menu on the stack, which the root
        /// element's Begin provides.
        /// </summary>
        RecipeType GetRecipe(string recipeReferenceId)
        {
            RecipeType recipe;
            if (!_recipesById.TryGetValue(recipeReferenceId, out recipe))
            {
                recipe = CreateRecipe(_menuStack.Peek(), recipeReferenceId);
                // Add cannot meet a duplicate key here, because TryGetValue has just missed it.
                _recipesById.Add(recipeReferenceId, recipe);
            }
            return recipe;
        }
        #endregion
    }
}
