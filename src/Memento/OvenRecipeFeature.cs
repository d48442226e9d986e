namespace ChefCommPlus.Memento
{
	/// <summary>
	/// What a recipe asks of the oven beyond its events, in rising order.
	/// </summary>
	public enum OvenRecipeFeature
	{
		Instructions = 1,
		PortredIcon = 2,
		PortredIconWithInstructions = 3
	}
}
