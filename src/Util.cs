/*
 * Converts cook times between TimeSpan and the mm:ss or hh:mm text shown and typed in the Cookbook
 * Browser, and supplies a fixed group title. Formatting and parsing come in pairs: FormatCookTime
 * with ParseCookTime for minutes and seconds, FormatCookTimeLong with ParseCookTimeLong for hours
 * and minutes.
 */
using System;
using UpdateControls.Collections;
using UpdateControls.Fields;

namespace ChefCommPlus.BusinessObjects
{
	public class Util
	{
		public static string HHCConveyorGroupTitle()
		{
			return "COOKING PROFILES";
		}

		//Displaying a cook time in the Cookbook Browser
		public static string FormatCookTime(TimeSpan cookTime) 
		{
			// TotalMinutes is floored so whole hours fold into minutes: 1 h 5 min 7 s prints as
			// "65:07".
			return string.Format("{0:00}:{1:00}", Math.Floor(cookTime.TotalMinutes),cookTime.Seconds);
		}

		public static string FormatCookTimeLong(TimeSpan cookTime) 
		{
			return string.Format("{0:00}:{1:00}", Math.Floor(cookTime.TotalHours), cookTime.Minutes);
		}

		//From the edit text box in the Cookbook Browser
		public static TimeSpan ParseCookTime(string value) 
		{
			int colonPosition = value.IndexOf(':');
			if (colonPosition == -1) 
			{
				try 
				{
					// Text without a colon is read as seconds, so "90" means 1:30; unparsable text
					// gives zero.
					int totalSeconds = int.Parse(value);
					return new TimeSpan(totalSeconds * TimeSpan.TicksPerSecond);
				} catch (Exception) 
				{
					return new TimeSpan(0, 0, 0);
				}
			} 
			else 
			{
				int minutes = int.Parse(value.Substring(0, colonPosition));
				int seconds = 0;
				if (colonPosition < value.Length - 1) 
				{
					seconds = int.Parse(value.Substring(colonPosition + 1));
				}
				// "2:15" gives 135 seconds, and "2:" gives 120 because seconds stay 0; parse
				// errors on this path are not caught.
				return new TimeSpan((minutes * 60 + seconds)* TimeSpan.TicksPerSecond);
			}
		}

		//From the edit text box in the Cookbook Browser
		public static TimeSpan ParseCookTimeLong(string value) 
		{
			int colonPosition = value.IndexOf(':');
			if (colonPosition == -1) 
			{
				try 
				{
					int totalMinutes = int.Parse(value);
					return new TimeSpan(totalMinutes * 60 * TimeSpan.TicksPerSecond);
				} catch (Exception) 
				{
					return new TimeSpan(0, 0, 0);
				}
			} 
			else 
			{
				// Hours and minutes work like ParseCookTime's minutes and seconds, so "1:30" gives
				// 90 minutes.
				int hours = int.Parse(value.Substring(0, colonPosition));
				int minutes = int.Parse(value.Substring(colonPosition + 1));
				return new TimeSpan((hours * 60 + minutes) * 60 * TimeSpan.TicksPerSecond);
			}
		}
	}
}
