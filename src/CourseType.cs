/*
 * Holds course types as a tree: a root made with the public constructor, and children created only
 * through NewCourseType, which sets the parent link and appends the child in one step. Lookups and
 * the AllCourseTypes listing walk that tree depth-first, so the order in which children were added
 * decides both the enumeration order and which node wins when IDs or names repeat.
 */
using System.Collections.Generic;
using ChefCommPlus.Memento;

using UpdateControls;

namespace ChefCommPlus.BusinessObjects
{
    public class CourseType
    {
        string _id;
        string _name;
        CourseType _parent;

        /// <summary>
        /// Filled only by NewCourseType, so each child's Parent is the node whose list holds it.
        /// </summary>
        List<CourseType> _children = new List<CourseType>();

        private CourseType(string id, string name, CourseType parent)
        {
            _id = id;
            _name = name;
            _parent = parent;
        }

        public CourseType(string id, string name) : this(id, name, null)
        {
        }

        public string ID
        {
            get { return _id; }
        }

        public string Name
        {
            get { return _name; }
        }

        public CourseType Parent
        {
            get { return _parent; }
        }

        public IEnumerable<CourseType> Children
        {
            get { return _children; }
        }

        /// <summary>
        /// Yields every descendant but not this node, in depth-first preorder: for a root with
        /// children A (which has child A1) and B, the order is A, A1, B.
        /// </summary>
        public IEnumerable<CourseType> AllCourseTypes
        {
            get
            {
                foreach (CourseType courseType in _children)
                {
                    yield return courseType;
                    foreach (CourseType child in courseType.AllCourseTypes)
                    {
                        yield return child;
                    }
                }
            }
        }

        /// <summary>
        /// Checks this node first, then each subtree in turn, and returns the first match; returns
        /// null when nothing matches.
        /// </summary>
        public CourseType LookupCourseType(string courseTypeID)
        {
            if (_id == courseTypeID)
                return this;

            foreach (CourseType courseType in _children)
            {
                CourseType result = courseType.LookupCourseType(courseTypeID);
                if (result != null)
                    return result;
            }
            return null;
        }

        public CourseType LookupCourseTypeByName( string name )
        {
            if (_name == name)
                return this;

            foreach (CourseType courseType in _children)
            {
                CourseType result = courseType.LookupCourseTypeByName( name );
                if (result != null)
                    return result;
            }
            return null;
        }

        public CourseType NewCourseType(string id, string name)
        {
            CourseType newCourseType = new CourseType(id, name, this);
            _children.Add(newCourseType);
            return newCourseType;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
