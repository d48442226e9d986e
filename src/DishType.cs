/*
 * Fixed pairing of an ID and a name for a dish type; converting it to a string yields the name.
 */
namespace ChefCommPlus.BusinessObjects
{
    public class DishType
    {
        string _id;
        string _name;
        public DishType(string id, string name)
        {
            _id = id;
            _name = name;
        }

        public string ID
        {
            get { return _id; }
        }

        public string Name
        {
            get { return _name; }
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
