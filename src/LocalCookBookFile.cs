/*
 * Holds a cookbook entry's display name and file name; each property calls OnGet on its own
 * UpdateControls Independent when read and OnSet before it is written, and ToString returns Name,
 * so it also counts as a read.
 */
using UpdateControls;

namespace ChefCommPlus.BusinessObjects
{
    public class LocalCookBookFile
    {
        string _name;
        string _fileName;

        Independent _dynName = new Independent();
        Independent _dynFileName = new Independent();

        public LocalCookBookFile()
        {
        }

        public string Name
        {
            get { _dynName.OnGet(); return _name; }
            set { _dynName.OnSet(); _name = value; }
        }

        public string FileName
        {
            get { _dynFileName.OnGet(); return _fileName; }
            set { _dynFileName.OnSet(); _fileName = value; }
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
