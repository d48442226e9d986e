namespace ChefCommPlus.Memento
{
	/// <summary>
	/// The persistent form of one cook mode of an event: a power level or a range value.
	/// </summary>
	public class CookModeMemento
	{
		public string Type { get; set; }
		public int PercentPower { get; set; }
		public int PercentPowerPrimary { get; set; }
		public int PercentPowerSecondary { get; set; }
		public int PercentPowerTerciary { get; set; }
		public string RangeValue { get; set; }
	}
}
