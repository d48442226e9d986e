using System;

namespace ChefCommPlus.Measures
{
	/// <summary>
	/// A temperature, made in either scale and read in either, rounded to whole degrees.
	/// </summary>
	public class Temperature
	{
		private readonly double _fahrenheit;

		private Temperature(double fahrenheit)
		{
			_fahrenheit = fahrenheit;
		}

		public static Temperature InFahrenheit(int degrees)
		{
			return new Temperature(degrees);
		}

		public static Temperature InCelsius(int degrees)
		{
			return new Temperature(degrees * 9.0 / 5.0 + 32.0);
		}

		public int DegreesFahrenheit
		{
			get { return (int)Math.Round(_fahrenheit, MidpointRounding.AwayFromZero); }
		}

		public int DegreesCelsius
		{
			get { return (int)Math.Round((_fahrenheit - 32.0) * 5.0 / 9.0, MidpointRounding.AwayFromZero); }
		}
	}
}
