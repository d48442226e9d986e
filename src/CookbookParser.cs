/*
 * Turns a cookbook XML stream, validated against embedded schemas, into calls on abstract hooks
 * that subclasses implement to build whatever model they need. The constructor declares the
 * expected element tree once with the DeclarativeXmlParser and binds attributes and element text
 * into StringBuilders captured by lambdas; those lambdas read the builders and call the hooks.
 * Objects returned by the Begin hooks are pushed on three stacks so nested callbacks can Peek
 * their parents, and the End callbacks pop them. Parse validates one stream and feeds it through
 * that declaration, then clears the stacks so the instance can parse again.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using Mallardsoft.XML;

namespace ChefCommPlus.BusinessObjects {
	/// <summary>
	/// The three type parameters are whatever the subclass builds for a cookbook, a recipe and a
	/// recipe event; the base class only stores and passes them back.
	/// </summary>
	public abstract class CookbookParser<CookbookType,RecipeType,EventType> {
		/// <summary>
		/// By the nesting declared in the constructor, the hooks are called as BeginCookbook, then
		/// per recipe FilterRecipe and BeginRecipe, AddRecipeKeyword per keyword, BeginRecipeEvent,
		/// AddEventCookMode per cook mode and EndRecipeEvent per event, EndRecipe, and last
		/// EndCookbook. Every value arrives as the raw attribute or text string, so any conversion
		/// is up to the implementer.
		/// </summary>
		protected abstract CookbookType BeginCookbook(string version, string releaseDate);
		protected abstract bool FilterRecipe(CookbookType cookbook, string ovenModel, string name, string cookTime);
		protected abstract RecipeType BeginRecipe(CookbookType cookbook, string ovenModel, string name, string cookTime);
		protected abstract void AddRecipeKeyword(CookbookType cookbook, RecipeType recipe, string keyword);
		protected abstract EventType BeginRecipeEvent(CookbookType cookbook, RecipeType recipe, string sequence, string percentTime);
		protected abstract void AddEventCookMode(CookbookType cookbook, RecipeType recipe, EventType recipeEvent, string cookMode, string percentPower);
		protected abstract void EndRecipeEvent(CookbookType cookbook, RecipeType recipe, EventType recipeEvent);
		/// <summary>
		/// Called from the recipe's End callback with the text collected from the recipe's child
		/// elements and the cookTemp and infraredcookTemp attributes.
		/// </summary>
		protected abstract void EndRecipe(CookbookType cookbook, RecipeType recipe, string description, string notes, string quantity, string vessel, string cookTempUnits, string cookTempValue, string irCookTempUnits, string irCookTempValue, string courseType, string dishType, string foodSource, string foodManufacturer, string foodProductcode, string foodWeightOz, string foodStartingState, string foodQuantity, string prep, string process, string comments, string image);
		protected abstract void EndCookbook(CookbookType cookbook);
		
		/// <summary>
		/// Each stack holds the object returned by the matching Begin hook while its element is
		/// open; Begin callbacks push, End callbacks pop, and inner callbacks Peek to pass the open
		/// parents to the hooks.
		/// </summary>
		private Stack<CookbookType> _cookbookStack = new Stack<CookbookType>();
		private Stack<RecipeType> _recipeStack = new Stack<RecipeType>();
		private Stack<EventType> _eventStack = new Stack<EventType>();

		private DeclarativeXmlParser _parser;

		/// <summary>
		/// All builders are locals captured by the lambdas below, so they live as long as _parser
		/// and are shared by every element of their kind: each recipe, keyword, event or cook mode
		/// reuses the same builder rather than getting its own.
		/// </summary>
		public CookbookParser() {
			StringBuilder version = new StringBuilder();
			StringBuilder releaseDate = new StringBuilder();
			StringBuilder ovenModel = new StringBuilder();
			StringBuilder recipeName = new StringBuilder();
			StringBuilder recipeDescription = new StringBuilder();
			StringBuilder recipeNotes = new StringBuilder();
			StringBuilder recipeQuantity = new StringBuilder();
			StringBuilder recipeVessel = new StringBuilder();
			StringBuilder recipeCookTimeSecs = new StringBuilder();
			StringBuilder recipeCookTempUnits = new StringBuilder();
			StringBuilder recipeCookTempValue = new StringBuilder();
			StringBuilder recipeIRCookTempUnits = new StringBuilder();
			StringBuilder recipeIRCookTempValue = new StringBuilder();
			StringBuilder recipeCourseType = new StringBuilder();
			StringBuilder recipeDishType = new StringBuilder();
			StringBuilder recipeFoodSource = new StringBuilder();
			StringBuilder recipeFoodManufacturer = new StringBuilder();
			StringBuilder recipeFoodProductCode = new StringBuilder();
			StringBuilder recipeFoodWeightOz = new StringBuilder();
			StringBuilder recipeFoodStartingState = new StringBuilder();
			StringBuilder recipeFoodQuantity = new StringBuilder();
			StringBuilder recipePrep = new StringBuilder();
			StringBuilder recipeProcess = new StringBuilder();
			StringBuilder recipeComments = new StringBuilder();
			StringBuilder recipeImage = new StringBuilder();
			StringBuilder keyword = new StringBuilder();
			StringBuilder eventSequence = new StringBuilder();
			StringBuilder eventPercentTime = new StringBuilder();
			StringBuilder cookModeType = new StringBuilder();
			StringBuilder cookModePercentPower = new StringBuilder();

			// Elements declared with ns must be in this namespace; description, notes, itemQty,
			// vessel, events, event and cookMode are declared through overloads that take no
			// namespace argument.
			string ns = "http://www.ixnerel.com/cookbook";

			_parser = new DeclarativeXmlParser(
				new Document().One(ns, "cookbook",
					new Element()
						.RequiredAttribute("version", version)
						.RequiredAttribute("releaseDate", releaseDate)
						.IgnoreOtherAttributes()
						.Begin(() => {
							// Version and releaseDate are handed over as text, so any date or
							// number parsing is done by BeginCookbook.
							_cookbookStack.Push(BeginCookbook(version.ToString(), releaseDate.ToString()));
						})
						.ZeroToMany(ns, "recipe",
							new Element()
								.Init(() => {
									// Clears the recipe's optional text and temperature builders
									// so a recipe that omits, say, vessel does not report the
									// previous recipe's vessel. Name, oven model and cook time
									// come from required attributes, and course and dish type from
									// required elements, so they are not cleared here.
									recipeDescription.Remove(0,recipeDescription.Length);
									recipeNotes.Remove(0,recipeNotes.Length);
									recipeQuantity.Remove(0,recipeQuantity.Length);
									recipeVessel.Remove(0,recipeVessel.Length);
									recipeCookTempUnits.Remove(0,recipeCookTempUnits.Length);
									recipeCookTempValue.Remove(0,recipeCookTempValue.Length);
									recipeIRCookTempUnits.Remove(0,recipeIRCookTempUnits.Length);
									recipeIRCookTempValue.Remove(0,recipeIRCookTempValue.Length);
									recipeFoodSource.Remove(0,recipeFoodSource.Length);
									recipeFoodManufacturer.Remove(0,recipeFoodManufacturer.Length);
									recipeFoodProductCode.Remove(0,recipeFoodProductCode.Length);
									recipeFoodWeightOz.Remove(0,recipeFoodWeightOz.Length);
									recipeFoodStartingState.Remove(0,recipeFoodStartingState.Length);
									recipeFoodQuantity.Remove(0,recipeFoodQuantity.Length);
									recipePrep.Remove(0,recipePrep.Length);
									recipeProcess.Remove(0,recipeProcess.Length);
									recipeComments.Remove(0,recipeComments.Length);
									recipeImage.Remove(0,recipeImage.Length);
								})
								.RequiredAttribute("ovenModel", ovenModel)
								.RequiredAttribute("name", recipeName)
								.RequiredAttribute("cookTimeSecs", recipeCookTimeSecs)
								.Filter(() => {
									// The three required attributes go to FilterRecipe with the
									// open cookbook, and its answer is returned to the declarative
									// parser.
									return FilterRecipe(_cookbookStack.Peek(), ovenModel.ToString(), recipeName.ToString(), recipeCookTimeSecs.ToString());
								})
								.Begin(() => {
									// Pushed so keyword, event and cook-mode callbacks can Peek
									// the recipe object; the recipe's End callback pops it.
									_recipeStack.Push(BeginRecipe(_cookbookStack.Peek(), ovenModel.ToString(), recipeName.ToString(), recipeCookTimeSecs.ToString()));
								})
								.ZeroOrOne("description", new Element().Content(recipeDescription))
								.ZeroOrOne("notes", new Element().Content(recipeNotes))
								.ZeroOrOne("itemQty", new Element().Content(recipeQuantity))
								.ZeroOrOne("vessel", new Element().Content(recipeVessel))
								.One(ns, "cookTemp", new Element()
									.RequiredAttribute("units", recipeCookTempUnits)
									.RequiredAttribute("value", recipeCookTempValue))
								.ZeroOrOne(ns, "infraredcookTemp", new Element()
									.RequiredAttribute("units", recipeIRCookTempUnits)
									.RequiredAttribute("value", recipeIRCookTempValue))
								.One(ns, "course", new Element().Content(recipeCourseType))
								.One(ns, "dishType", new Element().Content(recipeDishType))
								.ZeroOrOne(ns, "foodSource", new Element().Content(recipeFoodSource))
								.ZeroOrOne(ns, "foodManufacturer", new Element().Content(recipeFoodManufacturer))
								.ZeroOrOne(ns, "foodProductCode", new Element().Content(recipeFoodProductCode))
								.ZeroOrOne(ns, "foodWeightOz", new Element().Content(recipeFoodWeightOz))
								.ZeroOrOne(ns, "foodStartingState", new Element().Content(recipeFoodStartingState))
								.ZeroOrOne(ns, "foodQuantity", new Element().Content(recipeFoodQuantity))
								.ZeroOrOne(ns, "prep", new Element().Content(recipePrep))
								.ZeroOrOne(ns, "process", new Element().Content(recipeProcess))
								.ZeroOrOne(ns, "comments", new Element().Content(recipeComments))
								.ZeroOrOne(ns, "image", new Element().Content(recipeImage))
								.ZeroOrOne(ns, "keywords", new Element()
									.ZeroToMany(ns, "keyword",
										new Element()
											.Content(keyword)
											.End(() => {
												// Called from the keyword's End so its text has been
												// collected; each keyword is reported on its own
												// with the open cookbook and recipe.
												AddRecipeKeyword(_cookbookStack.Peek(), _recipeStack.Peek(), keyword.ToString());
											})
									)
								)
								.One("events", new Element()
									.ZeroToMany("event",
										new Element()
											.RequiredAttribute("seq", eventSequence)
											.RequiredAttribute("percentTime", eventPercentTime)
											.Begin(() => {
												// The returned event is pushed even if the subclass
												// returns null, so the cookMode callbacks and the
												// event's End always find an entry to Peek or Pop.
												_eventStack.Push(BeginRecipeEvent(_cookbookStack.Peek(), _recipeStack.Peek(), eventSequence.ToString(), eventPercentTime.ToString()));
											})
											.ZeroToMany("cookMode", new Element()
												.RequiredAttribute("type", cookModeType)
												.RequiredAttribute("percentPower", cookModePercentPower)
												.Begin(() => {
													// Cook modes create no object of their own; each one
													// is reported against the event on top of the stack.
													AddEventCookMode(_cookbookStack.Peek(), _recipeStack.Peek(), _eventStack.Peek(), cookModeType.ToString(), cookModePercentPower.ToString());
												})
											)
											.End(() => {
												// Pops the event pushed by its Begin, keeping pushes
												// and pops paired per event.
												EndRecipeEvent(_cookbookStack.Peek(), _recipeStack.Peek(), _eventStack.Pop());
											})
									)
								)
								.End(() => {
									// Pops the recipe and hands over all collected text; fields
									// from elements this recipe omits hold whatever Init left in
									// their builders.
									EndRecipe(_cookbookStack.Peek(), _recipeStack.Pop(), recipeDescription.ToString(), recipeNotes.ToString(), recipeQuantity.ToString(), recipeVessel.ToString(), recipeCookTempUnits.ToString(), recipeCookTempValue.ToString(), recipeIRCookTempUnits.ToString(), recipeIRCookTempValue.ToString(), recipeCourseType.ToString(), recipeDishType.ToString(), recipeFoodSource.ToString(), recipeFoodManufacturer.ToString(), recipeFoodProductCode.ToString(), recipeFoodWeightOz.ToString(), recipeFoodStartingState.ToString(), recipeFoodQuantity.ToString(), recipePrep.ToString(), recipeProcess.ToString(), recipeComments.ToString(), recipeImage.ToString());
								})
							)
						.End(() => {
							// Pops the cookbook so EndCookbook receives the same object
							// BeginCookbook returned.
							EndCookbook(_cookbookStack.Pop());
						})
					)
				);
		}
		
		public void Parse(Stream stream) {
			try {
				System.Xml.XmlReaderSettings settings = new System.Xml.XmlReaderSettings();
				// No ValidationEventHandler is attached, so schema errors surface as exceptions
				// while the document is read.
				settings.ValidationType = System.Xml.ValidationType.Schema;
				// All three schemas are added, likely because the cookbook schema refers to types
				// in the others. Resources are resolved relative to this type's namespace under
				// the Schema folder.
				// Each schema is read in full by Add, so its reader and resource stream are closed
				// right after.
				using (System.Xml.XmlReader schema = new System.Xml.XmlTextReader (Assembly.GetAssembly(GetType()).GetManifestResourceStream(GetType(),"Schema.cookbook.xsd")))
					settings.Schemas.Add(null, schema);
				using (System.Xml.XmlReader schema = new System.Xml.XmlTextReader (Assembly.GetExecutingAssembly().GetManifestResourceStream(GetType(),"Schema.menu.xsd")))
					settings.Schemas.Add(null, schema);
				using (System.Xml.XmlReader schema = new System.Xml.XmlTextReader (Assembly.GetExecutingAssembly().GetManifestResourceStream(GetType(),"Schema.oven.xsd")))
					settings.Schemas.Add(null, schema);

				// XmlReader.Create leaves the caller's stream open by default, so only the reader
				// is disposed here and the caller keeps ownership of the stream.
				using(System.Xml.XmlReader reader = System.Xml.XmlReader.Create(stream, settings)) {
					_parser.Parse(reader);
				}
				
				
			} finally {
				// Runs on success and failure alike, so an aborted parse leaves no stale cookbook,
				// recipe or event behind for the next Parse on this instance.
				_cookbookStack.Clear();
				_recipeStack.Clear();
				_eventStack.Clear();
			}
		}
		
	}
}
