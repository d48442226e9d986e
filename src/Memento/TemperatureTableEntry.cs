using System.Collections.Generic;

namespace ChefCommPlus.Memento
{
	/// <summary>
	/// One row of an oven revision's temperature table: its 1-based index and the temperature in
	/// both scales, as the oven data gives them.
	/// </summary>
	public class TemperatureTableEntry
	{
		private int _tableIndex;
		private int _celsius;
		private int _fahrenheit;

		public TemperatureTableEntry()
		{
		}

		public TemperatureTableEntry(int tableIndex, int celsius, int fahrenheit)
		{
			_tableIndex = tableIndex;
			_celsius = celsius;
			_fahrenheit = fahrenheit;
		}

		public int TableIndex { get { return _tableIndex; } }

		public int Celsius { get { return _celsius; } }

		public int Fahrenheit
		{
			get { return _fahrenheit; }
			set { _fahrenheit = value; }
		}

		/// <summary>
		/// The table's own entry with this table index, or null when it has none.
		/// </summary>
		public static TemperatureTableEntry findEntry(int tableIndex, IList<TemperatureTableEntry> table)
		{
			foreach (TemperatureTableEntry entry in table)
			{
				if (entry.TableIndex == tableIndex)
					return entry;
			}
			return null;
		}
	}
}
