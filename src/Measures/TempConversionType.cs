namespace ChefCommPlus.Measures
{
	/// <summary>
	/// How an oven revision converts temperatures; the library only stores it.
	/// </summary>
	public enum TempConversionType
	{
	}
}
