/*
 * Runs a declarative XML grammar over oven configuration documents and turns its element events
 * into calls on abstract hooks, which a subclass implements with its own database and
 * configuration types. The root ovenConfigurations element opens and closes a database, and each
 * ovenConfiguration element opens and closes a configuration within it. Each configurationItemRef
 * inside a configuration reports one item ID when it ends. Two stacks carry the current database
 * and configuration from the begin callbacks to the nested and end callbacks. The grammar is built
 * once in the constructor, and subclasses call Parse with a reader.
 */
using Mallardsoft.XML;
using System.Text;
using System.Xml;

namespace ChefCommPlus.BusinessObjects
{
    /// <summary>
    /// This class can be subclassed to perform simple parses of oven configuration documents
    /// </summary>
    public abstract class OvenConfigurationParser<OvenConfigurationDatabaseType, OvenConfigurationType>
    {
        /// <summary>
        /// Grammar built in the constructor and reused by every Parse call.
        /// </summary>
        private DeclarativeXmlParser _parser;
        protected abstract OvenConfigurationDatabaseType BeginOvenConfigurationDatabase();
        protected abstract void EndOvenConfigurationDatabase(OvenConfigurationDatabaseType ovenConfigurationDatabase);
        protected abstract OvenConfigurationType BeginOvenConfiguration(OvenConfigurationDatabaseType ovenConfigurationDatabase, string name, string ovenRevisionID);
        protected abstract void EndOvenConfiguration(OvenConfigurationDatabaseType ovenConfigurationDatabase, OvenConfigurationType ovenConfiguration);
        protected abstract void AddOvenConfigurationItemRef(OvenConfigurationDatabaseType ovenConfigurationDatabase, OvenConfigurationType ovenConfiguration, string configurationItemID);
        /// <summary>
        /// Begin pushes the object returned by the hook and End pops it, so Peek in nested
        /// callbacks sees the enclosing element's object.
        /// </summary>
        private System.Collections.Generic.Stack<OvenConfigurationDatabaseType> _ovenConfigurationDatabaseStack = new System.Collections.Generic.Stack<OvenConfigurationDatabaseType>();
        private System.Collections.Generic.Stack<OvenConfigurationType> _ovenConfigurationStack = new System.Collections.Generic.Stack<OvenConfigurationType>();

        /// <summary>
        /// These StringBuilders are passed to RequiredAttribute and read by the delegates. Because
        /// they are shared by every element of the same kind, each delegate reads them through
        /// ToString at the moment it runs.
        /// </summary>
        public OvenConfigurationParser()
        {
            StringBuilder ovenConfigurationName = new StringBuilder();
            StringBuilder ovenRevisionID = new StringBuilder();
            StringBuilder configurationItemID = new StringBuilder();
            string OvenConfigurationNS = "http://www.ixnerel.com/ovenConfig";
            _parser = new DeclarativeXmlParser(
                new Document()
                    .One(OvenConfigurationNS, "ovenConfigurations",
                        new Element()
                        .IgnoreOtherAttributes()
                        .Begin(delegate
                        {
                            _ovenConfigurationDatabaseStack.Push(BeginOvenConfigurationDatabase());
                        })
                        .ZeroToMany("ovenConfiguration",
                            new Element()
                            .RequiredAttribute("name", ovenConfigurationName)
                            .RequiredAttribute("ovenRevisionId", ovenRevisionID)
                            .Begin(delegate
                            {
                                // The configuration is created in Begin, before its
                                // configurationItemRef children are handled, so their callbacks
                                // can Peek it.
                                _ovenConfigurationStack.Push(BeginOvenConfiguration(_ovenConfigurationDatabaseStack.Peek(), ovenConfigurationName.ToString(), ovenRevisionID.ToString()));
                            })
                            .ZeroToMany("configurationItemRef",
                                new Element()
                                .RequiredAttribute("configurationItemId", configurationItemID)
                                .End(delegate
                                {
                                    // Item IDs are reported from the ref element's End callback,
                                    // with both enclosing objects taken from the stack tops.
                                    AddOvenConfigurationItemRef(_ovenConfigurationDatabaseStack.Peek(), _ovenConfigurationStack.Peek(), configurationItemID.ToString());
                                }))
                            .End(delegate
                            {
                                // This Pop balances the Push in Begin, so the next sibling
                                // configuration starts with only the database on its stack.
                                EndOvenConfiguration(_ovenConfigurationDatabaseStack.Peek(), _ovenConfigurationStack.Pop());
                            }))
                        .End(delegate
                        {
                            EndOvenConfigurationDatabase(_ovenConfigurationDatabaseStack.Pop());
                        })));
        }

        protected void Parse(XmlReader xmlReader)
        {
            _parser.Parse(xmlReader);
        }
    }
}
