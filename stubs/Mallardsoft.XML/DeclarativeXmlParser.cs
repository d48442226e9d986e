// Stand-in for the Mallardsoft.XML declarative parser (not served by any package registry here).
// Written from its callers in src/ (the menu, cookbook, oven, oven configuration and dictionary
// parsers): a document declares its root element, each element its attributes, content and
// children with their cardinality, and the callbacks that run as the XmlReader walks the file.
// The namespaces Mallardsoft.XML.Coll, Mallardsoft.XMLUtils and DesignerData.Coll are only
// imported by the project, so they are declared empty.
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

namespace Mallardsoft.XML
{
	/// <summary>
	/// What may stand as a child: an Element, an ElementSpec or an ElementDecorator.
	/// </summary>
	public abstract class ElementSource
	{
		/// <summary>
		/// The element to parse, with the decorators' callbacks around it, outermost first.
		/// </summary>
		internal abstract Element Resolve(List<ElementDecorator> decorators);
	}

	/// <summary>
	/// An element whose definition is given later, so that an element can contain itself.
	/// </summary>
	public class ElementSpec : ElementSource
	{
		public Element Element { get; set; }

		internal override Element Resolve(List<ElementDecorator> decorators)
		{
			if (Element == null)
				throw new InvalidOperationException("The element spec has no element.");
			return Element;
		}
	}

	/// <summary>
	/// Adds Begin and End callbacks of its own around the element of a spec.
	/// </summary>
	public class ElementDecorator : ElementSource
	{
		private readonly ElementSource _inner;
		internal Action BeginAction;
		internal Action EndAction;

		public ElementDecorator(ElementSpec spec)
		{
			_inner = spec;
		}

		public ElementDecorator Begin(Action begin)
		{
			BeginAction += begin;
			return this;
		}

		public ElementDecorator End(Action end)
		{
			EndAction += end;
			return this;
		}

		internal override Element Resolve(List<ElementDecorator> decorators)
		{
			decorators.Add(this);
			return _inner.Resolve(decorators);
		}
	}

	public class Element : ElementSource
	{
		private enum Cardinality { One, ZeroOrOne, ZeroToMany, OneToMany }

		private class Attribute
		{
			public string Name;
			public StringBuilder Builder;
			public bool Required;
		}

		private class Child
		{
			public string Namespace;
			public string Name;
			public ElementSource Source;
			public Cardinality Cardinality;
		}

		private readonly List<Attribute> _attributes = new List<Attribute>();
		private readonly List<Child> _children = new List<Child>();
		private bool _ignoreOtherAttributes;
		private StringBuilder _content;
		private Action _init;
		private Func<bool> _filter;
		private Action _begin;
		private Action _end;

		internal override Element Resolve(List<ElementDecorator> decorators)
		{
			return this;
		}

		public Element RequiredAttribute(string name, StringBuilder builder)
		{
			_attributes.Add(new Attribute { Name = name, Builder = builder, Required = true });
			return this;
		}

		public Element OptionalAttribute(string name, StringBuilder builder)
		{
			_attributes.Add(new Attribute { Name = name, Builder = builder, Required = false });
			return this;
		}

		public Element IgnoreOtherAttributes()
		{
			_ignoreOtherAttributes = true;
			return this;
		}

		public Element Content(StringBuilder builder)
		{
			_content = builder;
			return this;
		}

		public Element Init(Action init)
		{
			_init += init;
			return this;
		}

		public Element Filter(Func<bool> filter)
		{
			_filter = filter;
			return this;
		}

		public Element Begin(Action begin)
		{
			_begin += begin;
			return this;
		}

		public Element End(Action end)
		{
			_end += end;
			return this;
		}

		public Element One(string name, ElementSource child) { return Add(string.Empty, name, child, Cardinality.One); }
		public Element One(string ns, string name, ElementSource child) { return Add(ns, name, child, Cardinality.One); }
		public Element ZeroOrOne(string name, ElementSource child) { return Add(string.Empty, name, child, Cardinality.ZeroOrOne); }
		public Element ZeroOrOne(string ns, string name, ElementSource child) { return Add(ns, name, child, Cardinality.ZeroOrOne); }
		public Element ZeroToMany(string name, ElementSource child) { return Add(string.Empty, name, child, Cardinality.ZeroToMany); }
		public Element ZeroToMany(string ns, string name, ElementSource child) { return Add(ns, name, child, Cardinality.ZeroToMany); }
		public Element OneToMany(string name, ElementSource child) { return Add(string.Empty, name, child, Cardinality.OneToMany); }
		public Element OneToMany(string ns, string name, ElementSource child) { return Add(ns, name, child, Cardinality.OneToMany); }

		private Element Add(string ns, string name, ElementSource child, Cardinality cardinality)
		{
			_children.Add(new Child { Namespace = ns ?? string.Empty, Name = name, Source = child, Cardinality = cardinality });
			return this;
		}

		/// <summary>
		/// Parses the element the reader stands on, up to and including its end tag.
		/// </summary>
		internal static void Parse(XmlReader reader, ElementSource source)
		{
			List<ElementDecorator> decorators = new List<ElementDecorator>();
			Element element = source.Resolve(decorators);
			element.Parse(reader, decorators);
		}

		private void Parse(XmlReader reader, List<ElementDecorator> decorators)
		{
			string elementName = reader.Name;
			_init?.Invoke();
			ReadAttributes(reader, elementName);
			if (_filter != null && !_filter())
			{
				reader.Skip();
				return;
			}
			foreach (ElementDecorator decorator in decorators)
				decorator.BeginAction?.Invoke();
			_begin?.Invoke();

			_content?.Clear();
			int[] counts = new int[_children.Count];
			if (reader.IsEmptyElement)
			{
				reader.Read();
			}
			else
			{
				reader.Read();
				while (reader.NodeType != XmlNodeType.EndElement)
				{
					switch (reader.NodeType)
					{
						case XmlNodeType.Element:
							ParseChild(reader, counts, elementName);
							break;
						case XmlNodeType.Text:
						case XmlNodeType.CDATA:
						case XmlNodeType.Whitespace:
						case XmlNodeType.SignificantWhitespace:
							_content?.Append(reader.Value);
							reader.Read();
							break;
						case XmlNodeType.None:
							throw new XmlException(string.Format("The document ends inside <{0}>.", elementName));
						default:
							reader.Read();
							break;
					}
				}
				reader.Read();
			}

			for (int i = 0; i < _children.Count; ++i)
			{
				Cardinality cardinality = _children[i].Cardinality;
				if (counts[i] == 0 && (cardinality == Cardinality.One || cardinality == Cardinality.OneToMany))
					throw new XmlException(string.Format("<{0}> lacks the element <{1}>.", elementName, _children[i].Name));
			}

			_end?.Invoke();
			for (int i = decorators.Count - 1; i >= 0; --i)
				decorators[i].EndAction?.Invoke();
		}

		private void ReadAttributes(XmlReader reader, string elementName)
		{
			foreach (Attribute attribute in _attributes)
			{
				string value = reader.GetAttribute(attribute.Name);
				if (value == null && attribute.Required)
					throw new XmlException(string.Format("<{0}> lacks the attribute {1}.", elementName, attribute.Name));
				attribute.Builder.Clear();
				attribute.Builder.Append(value);
			}
			if (_ignoreOtherAttributes || !reader.MoveToFirstAttribute())
				return;
			do
			{
				if (reader.Prefix == "xmlns" || reader.Name == "xmlns")
					continue;
				if (reader.NamespaceURI.Length > 0 || !_attributes.Exists(a => a.Name == reader.LocalName))
					throw new XmlException(string.Format("<{0}> has an undeclared attribute {1}.", elementName, reader.Name));
			}
			while (reader.MoveToNextAttribute());
			reader.MoveToElement();
		}

		private void ParseChild(XmlReader reader, int[] counts, string elementName)
		{
			int index = _children.FindIndex(c => c.Name == reader.LocalName && c.Namespace == reader.NamespaceURI);
			if (index < 0)
				throw new XmlException(string.Format("<{0}> may not contain <{1}>.", elementName, reader.Name));
			Child child = _children[index];
			if (++counts[index] > 1 && (child.Cardinality == Cardinality.One || child.Cardinality == Cardinality.ZeroOrOne))
				throw new XmlException(string.Format("<{0}> may contain only one <{1}>.", elementName, reader.Name));
			Parse(reader, child.Source);
		}
	}

	/// <summary>
	/// The document: its one root element.
	/// </summary>
	public class Document
	{
		internal string Namespace = string.Empty;
		internal string Name;
		internal ElementSource Root;

		public Document One(string name, ElementSource root)
		{
			return One(string.Empty, name, root);
		}

		public Document One(string ns, string name, ElementSource root)
		{
			Namespace = ns;
			Name = name;
			Root = root;
			return this;
		}
	}

	public class DeclarativeXmlParser
	{
		private readonly Document _document;

		public DeclarativeXmlParser(Document document)
		{
			_document = document;
		}

		public void Parse(XmlReader reader)
		{
			if (reader.MoveToContent() != XmlNodeType.Element
				|| reader.LocalName != _document.Name || reader.NamespaceURI != _document.Namespace)
				throw new XmlException(string.Format("The document's root element is not <{0}> in the namespace '{1}'.", _document.Name, _document.Namespace));
			Element.Parse(reader, _document.Root);
		}
	}
}

namespace Mallardsoft.XML.Coll { }
namespace Mallardsoft.XMLUtils { }
namespace DesignerData.Coll { }
