/*
 * Holds one process-wide catalog of dish types and course types, reached through Instance, with
 * lookups by ID or by name. Dish types form a flat list. Course types form a tree: its top level
 * is stored here, and deeper levels are reached through each CourseType's own members. The New
 * methods append entries, for example while CCDictionaryParser reads a file, and Clear empties
 * both lists so they can be reloaded.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace ChefCommPlus.BusinessObjects
{
	public class CCDictionary
	{
		/// <summary>
		/// Created eagerly by the static initializer; the private constructor keeps this the only
		/// instance.
		/// </summary>
		private static CCDictionary _instance = new CCDictionary();
		private List<DishType> _dishTypes = new List<DishType>();
		private List<CourseType> _courseTypes = new List<CourseType>();

		private CCDictionary()
		{
		}

		public static CCDictionary Instance
		{
			get { return _instance; }
		}

		/// <summary>
		/// Empties both lists in place, so lists already handed out by DishTypes or CourseTypes are
		/// emptied too.
		/// </summary>
		public void Clear()
		{
			_dishTypes.Clear();
			_courseTypes.Clear();
		}

		/// <summary>
		/// Appends without checking for an existing ID, so a repeated ID leaves both entries in
		/// place and lookups return the first one added.
		/// </summary>
		public DishType NewDishType(string id, string name)
		{
			DishType ret = new DishType(id, name);
			_dishTypes.Add(ret);
			return ret;
		}

		/// <summary>
		/// Returns the live list rather than a copy, so changes made through it alter the
		/// dictionary itself.
		/// </summary>
		public IList<DishType> DishTypes
		{
			get { return _dishTypes; }
		}

		/// <summary>
		/// Is this ID or abbreviation valid (currently) in the dictionary?
		/// </summary>
		/// <param name="dishTypeID"></param>
		/// <returns></returns>
		public DishType LookupDishType(string dishTypeID)
		{
			// Both sides are upper-cased before comparing, so "abc" and "ABC" match, and the first
			// match in insertion order wins.
			foreach (DishType dt in _dishTypes)
				if (dt.ID.ToUpper() == dishTypeID.ToUpper())
					return dt;

			// When nothing matches, a dishType element naming the missing value is written to
			// debug output before null is returned.
			Debug.WriteLine(String.Format(@"<dishType id=""{0}"" name=""{0}"" />", dishTypeID));
			return null;
		}


        /// <summary>
        /// Is this Name valid (currently) in the dictionary?
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public DishType LookupDishTypeByName(string name)
        {
            foreach (DishType dt in _dishTypes)
                if (dt.Name.ToUpper() == name.ToUpper())
                    return dt;

            Debug.WriteLine(String.Format(@"<dishType name=""{0}"" name=""{0}"" />", name));
            return null;
        }

		public CourseType NewCourseType(string id, string name)
		{
			CourseType ret = new CourseType(id, name);
			_courseTypes.Add(ret);
			return ret;
		}

		public IList<CourseType> CourseTypes
		{
			get { return _courseTypes; }
		}

		/// <summary>
		/// Flattens the course-type tree depth-first, each top-level type before its descendants.
		/// </summary>
		public IEnumerable<CourseType> AllCourseTypes
		{
			get
			{
				// Evaluated lazily on each enumeration, so adding a top-level course type while
				// the enumeration is running makes the List enumerator throw.
				foreach (CourseType ct in _courseTypes)
				{
					yield return ct;
					foreach (CourseType mct in ct.AllCourseTypes)
						yield return mct;
				}
			}
		}

		public CourseType LookupCourseType(string courseTypeID)
		{
			// Each top-level type searches its own subtree, and the first non-null result in list
			// order is returned, so earlier top-level types win when IDs repeat.
			foreach (CourseType ct in _courseTypes)
			{
				CourseType result = ct.LookupCourseType(courseTypeID);
				if (result != null)
					return result;
			}

			Debug.WriteLine(String.Format(@"<courseType id=""{0}"" name=""{0}"" />", courseTypeID));
			return null;
		}

		public CourseType LookupCourseTypeByName(string name)
		{
			foreach (CourseType ct in _courseTypes)
			{
				// Same priority rule as the ID lookup: the first top-level subtree holding the
				// name supplies the result.
				CourseType result = ct.LookupCourseTypeByName(name);
				if (result != null)
					return result;
			}

			Debug.WriteLine(String.Format(@"<courseType name=""{0}"" name=""{0}"" />", name));
			return null;
		}
	}
}
