namespace ChefCommPlus.Memento
{
	/// <summary>
	/// The shelf layouts a recipe can select, as masks of shelf bits (shelf 1 is 0x1, shelf 5 is 0x10).
	/// </summary>
	public enum OvenRecipeWithShelvesSelected
	{
		Shelf3 = 0x4,
		Shelf2_4 = 0x2 | 0x8,
		Shelf1_3_5 = 0x1 | 0x4 | 0x10,
		Shelf1_2_3_4 = 0x1 | 0x2 | 0x4 | 0x8,
		Shelf1_2_3_4_5 = 0x1 | 0x2 | 0x4 | 0x8 | 0x10
	}
}
