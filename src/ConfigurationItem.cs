/*
 * Describes one configuration entry with a fixed ID and an editable name, type, image and
 * description. Each editable property is paired with an UpdateControls Independent. Getters call
 * OnGet so that dependent views record the read, and setters call OnSet so that those views are
 * marked out of date. ToString shows Name, so a null Name gives null.
 */
using System;
using UpdateControls;

namespace ChefCommPlus.BusinessObjects
{
	public class ConfigurationItem
	{
		private string _id;

		private string _name;
		private Independent _dynName = new Independent();

		private string _type;
		private Independent _dynType = new Independent();

		private System.Drawing.Image _image;
		private Independent _dynImage = new Independent();

		private string _description;
		private Independent _dynDescription = new Independent();

		public ConfigurationItem(string id)
		{
			_id = id;
		}

		public string ID
		{
			get { return _id; }
		}

		public string Name
		{
			get { _dynName.OnGet(); return _name; }
			set { _dynName.OnSet(); _name = value; }
		}

		public string Type
		{
			get { _dynType.OnGet(); return _type; }
			set { _dynType.OnSet(); _type = value; }
		}

		public System.Drawing.Image Image
		{
			get { _dynImage.OnGet(); return _image; }
			set { _dynImage.OnSet(); _image = value; }
		}

		public string Description
		{
			get { _dynDescription.OnGet(); return _description; }
			set { _dynDescription.OnSet(); _description = value; }
		}

		public override string ToString()
		{
			return Name;
		}
	}
}
