/*
 * Reads a dictionary XML document into a CCDictionary, building course types as a nested tree and
 * dish types as a flat list. The constructor declares the expected document shape once, with
 * callbacks into the private methods. Parse then runs that declaration over a stream.
 */
using System.Collections.Generic;
using System.Text;
using System.Xml;
using Mallardsoft.XML;
using System.IO;

namespace ChefCommPlus.BusinessObjects
{
	public class CCDictionaryParser
	{
		private DeclarativeXmlParser _parser;
		private CCDictionary _dictionary;
		private Stack<CourseType> _courseTypes = new Stack<CourseType>();

		public CCDictionaryParser(CCDictionary dictionary)
		{
			_dictionary = dictionary;

			StringBuilder courseTypeID = new StringBuilder();
			StringBuilder courseTypeName = new StringBuilder();
			// The spec refers to itself through ZeroToMany, so courseType elements can nest to any
			// depth; the captured StringBuilders carry the attribute values into the Begin
			// callback.
			ElementSpec element = new ElementSpec();
			element.Element =
				new Element()
				.RequiredAttribute("id", courseTypeID)
				.RequiredAttribute("name", courseTypeName)
				.Begin(() => BeginCourseType(courseTypeID.ToString(), courseTypeName.ToString()))
				.ZeroToMany("courseType", element)
				.End(() => EndCourseType())
				;

			StringBuilder dishTypeID = new StringBuilder();
			StringBuilder dishTypeName = new StringBuilder();
			_parser = new DeclarativeXmlParser(
				new Document()
				.One("dictionary",
					new Element()
					.ZeroToMany("courseType", element)
					.ZeroToMany("dishType",
	 					new Element()
	 					.RequiredAttribute("id", dishTypeID)
	 					.RequiredAttribute("name", dishTypeName)
	 					.End(() => AddDishType(dishTypeID.ToString(), dishTypeName.ToString()))
					)
				)
			);
		}

		public void Parse(Stream stream)
		{
			// The reader is disposed after parsing, but with default XmlReaderSettings the
			// caller's stream stays open.
			using (XmlReader reader = XmlReader.Create(stream))
			{
				_parser.Parse(reader);
			}
		}

		private void BeginCourseType(string id, string name)
		{
			// With the stack empty the type is top-level; otherwise it becomes a child of the
			// innermost open type, so B nested inside A is added under A.
			if (_courseTypes.Count > 0)
			{
				_courseTypes.Push(_courseTypes.Peek().NewCourseType(id, name));
			}
			else
			{
				_courseTypes.Push(_dictionary.NewCourseType(id, name));
			}
		}

		private void EndCourseType()
		{
			_courseTypes.Pop();
		}

		private void AddDishType(string id, string name)
		{
			_dictionary.NewDishType(id, name);
		}
	}
}
