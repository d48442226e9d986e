using System.Collections.Generic;

namespace ChefCommPlus.Memento
{
	/// <summary>
	/// The persistent form of a recipe event and its cook modes, with the stage fields of the
	/// multi-stage ovens.
	/// </summary>
	public class EventMemento
	{
		public int PercentTime { get; set; }
		public int PercentTimePrimary { get; set; }
		public int PercentTimeSecondary { get; set; }
		public int PercentTimeTerciary { get; set; }
		public string Instruction { get; set; }
		public string InstructionPrimary { get; set; }
		public string InstructionSecondary { get; set; }
		public string InstructionTerciary { get; set; }
		public List<CookModeMemento> CookModes { get; } = new List<CookModeMemento>();

		public CookModeMemento NewCookMode()
		{
			CookModeMemento cookMode = new CookModeMemento();
			CookModes.Add(cookMode);
			return cookMode;
		}
	}
}
