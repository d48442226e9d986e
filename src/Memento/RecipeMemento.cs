/*
 * Holds a recipe in persistent form as a flat set of settable properties, with nothing here that
 * checks or links them. Which fields matter depends on the reader and writer that use it. The
 * keyword and event lists are get-only and start empty. AddKeyword and the NewEvent methods append
 * to them, and each NewEvent method returns the fresh EventMemento for the caller to fill. Events
 * holds single-stage events, while the Primary, Secondary and Terciary lists and fields hold
 * values per stage.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using ChefCommPlus.Measures;

namespace ChefCommPlus.Memento
{
	/// <summary>
	/// The persistent form of a recipe, shared by menus and cookbooks: each side writes and reads
	/// the fields it has.
	/// </summary>
	public class RecipeMemento
	{
		public string Name { get; set; }
		public string OvenConfigurationID { get; set; }
		public string CourseType { get; set; }
		public string DishType { get; set; }
		public string Description { get; set; }
		public string Source { get; set; }
		public string Quantity { get; set; }
		public string VesselID { get; set; }
		public string RecipeFoodSource { get; set; }
		public string FoodManufacturer { get; set; }
		public string Weight { get; set; }
		public string RecipePrep { get; set; }
		public string RecipeProcess { get; set; }
		public string StartingState { get; set; }
		public string Comments { get; set; }
		public string Picture { get; set; }
		public List<string> Keywords { get; } = new List<string>();

		public int CookTime { get; set; }
		public bool OscRackOn { get; set; }
		public bool OscRackSelectionOn { get; set; }
		/// <summary>
		/// A Temperature and a table entry are both kept for the cook and IR temperatures. In the
		/// tests, a cookbook recipe at 200 C (392 F) is written for a menu configuration as a cook
		/// entry of 400 F.
		/// </summary>
		public Temperature CookTemperature { get; set; }
		public Temperature IRCookTemperature { get; set; }
		public TemperatureTableEntry CookTemperatureEntry { get; set; }
		public TemperatureTableEntry IRCookTemperatureEntry { get; set; }
		public TemperatureTableEntry OffsetTemperatureEntry { get; set; }
		public TemperatureTableEntry ProfileTemperatureEntry { get; set; }
		public string FilePathMemento { get; set; }
		public Bitmap IconImage { get; set; }
		public string Icon { get; set; }
		public string Image { get; set; }
		public int Feature { get; set; }
		public bool Instructions { get; set; }

		public TimeSpan BeltSpeedF { get; set; }
		public TimeSpan BeltSpeedR { get; set; }
		public bool EnhancedCookTime { get; set; }
		public TimeSpan FanTimeR { get; set; }
		public int ShelvesSelection { get; set; }
		public int ShelfNumber { get; set; }
		public TimeSpan CheckFoodTime { get; set; }

		public bool MWPulse { get; set; }
		public string CavitySelection { get; set; }
		public int PrimaryCookTime { get; set; }
		public int SecondaryCookTime { get; set; }
		public int TerciaryCookTime { get; set; }
		public string PrimaryOvenType { get; set; }
		public string SecondaryOvenType { get; set; }
		public string TerciaryOvenType { get; set; }
		public int PrimaryExpiryTime { get; set; }
		public int SecondaryExpiryTime { get; set; }
		public int TerciaryExpiryTime { get; set; }
		public TemperatureTableEntry PrimaryCookTemperatureEntry { get; set; }
		public TemperatureTableEntry SecondaryCookTemperatureEntry { get; set; }
		public TemperatureTableEntry TerciaryCookTemperatureEntry { get; set; }

		/// <summary>
		/// These four lists are separate, so a stage's events never mix with the single-stage
		/// Events list or with another stage's events.
		/// </summary>
		public List<EventMemento> Events { get; } = new List<EventMemento>();
		public List<EventMemento> EventsPrimary { get; } = new List<EventMemento>();
		public List<EventMemento> EventsSecondary { get; } = new List<EventMemento>();
		public List<EventMemento> EventsTerciary { get; } = new List<EventMemento>();

		public void AddKeyword(string keyword)
		{
			Keywords.Add(keyword);
		}

		public EventMemento NewEvent()
		{
			return NewEvent(Events);
		}

		public EventMemento NewEventPrimary()
		{
			return NewEvent(EventsPrimary);
		}

		public EventMemento NewEventSecondary()
		{
			return NewEvent(EventsSecondary);
		}

		public EventMemento NewEventTerciary()
		{
			return NewEvent(EventsTerciary);
		}

		/// <summary>
		/// Shared by the four public NewEvent methods, so every list gets the same create, append
		/// and return steps. The event is in the list before the caller sets any of its fields.
		/// </summary>
		private static EventMemento NewEvent(List<EventMemento> events)
		{
			EventMemento eventMemento = new EventMemento();
			events.Add(eventMemento);
			return eventMemento;
		}
	}
}
