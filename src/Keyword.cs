/*
 * Wraps keyword text so that equality, hashing and ordering all ignore case: each works on the
 * invariant-lowercased text, so "Soup" and "soup" are equal and hash alike.
 */
using System;

namespace ChefCommPlus.BusinessObjects
{
	public class Keyword : IComparable<Keyword>
	{
		private string _text;

		public Keyword(string text)
		{
			_text = text;
		}

		public string Text
		{
			get { return _text; }
		}

		public override string ToString()
		{
			return _text;
		}

		public override bool Equals(object obj)
		{
			if (obj == null) return false;
			if (obj.GetType() != GetType()) return false;
			Keyword other = (Keyword)obj;
			return _text.ToLowerInvariant().Equals(other._text.ToLowerInvariant());
		}

		public override int GetHashCode()
		{
			return _text.ToLowerInvariant().GetHashCode();
		}

		/// <summary>
		/// Ordering uses culture-sensitive string comparison of the lowercased texts.
		/// </summary>
		public int CompareTo(Keyword other)
		{
			return _text.ToLowerInvariant().CompareTo(other._text.ToLowerInvariant());
		}
	}
}
