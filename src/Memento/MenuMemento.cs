/*
 * Holds a menu in persistent form: plain settings, the chosen cook and IR idle temperature
 * entries, the full temperature tables and the top-level items. The lists are get-only and start
 * empty, so callers fill them in place. NewItem appends a fresh ItemMemento and returns it for the
 * caller to fill.
 */
using System.Collections.Generic;
using ChefCommPlus.BusinessObjects;

namespace ChefCommPlus.Memento
{
	/// <summary>
	/// The persistent form of a menu: its settings, temperature tables and top-level items.
	/// </summary>
	public class MenuMemento
	{
		public string Name { get; set; }
		public string Path { get; set; }
		public Menu.MenuType OvenCapability { get; set; }
		public string OvenConfigurationID { get; set; }
		public string OvenRevisionID { get; set; }
		public bool Stone { get; set; }
		public TemperatureTableEntry CookTemp { get; set; }
		public TemperatureTableEntry IRIdleTemp { get; set; }
		public List<TemperatureTableEntry> CookTemps { get; } = new List<TemperatureTableEntry>();
		public List<TemperatureTableEntry> IRIdleTemps { get; } = new List<TemperatureTableEntry>();
		public List<TemperatureTableEntry> TemperatureOffsets { get; } = new List<TemperatureTableEntry>();
		public List<ItemMemento> Items { get; } = new List<ItemMemento>();

		public ItemMemento NewItem()
		{
			ItemMemento item = new ItemMemento();
			Items.Add(item);
			return item;
		}
	}
}
