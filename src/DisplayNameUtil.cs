/*
 * Converts free text into the fixed rows an oven's item label can show, and back. ToDisplayName
 * and ToDisplayNameMultiline first strip the characters the oven model does not accept through
 * ValidateItemText, then cut the text into at most NumItemLabelRows rows. ToString joins rows into
 * one line with hyphen-aware spacing, while ToSingleLine and ToMultiline convert between
 * CRLF-separated text and row lists.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace ChefCommPlus.BusinessObjects
{
	public class DisplayNameUtil
	{
		/// <summary>
		/// Fills rows left to right with fixed-width slices, skipping spaces at the start of each
		/// row, so words can split across rows. With 5 characters per row and 3 rows, "  HOT DOG
		/// BUN" gives "HOT D", "OG BU" and "N".
		/// </summary>
		public static List<string> ToDisplayName(string value, OvenModel ovenModel, int level)
		{
			value = ValidateItemText(value, ovenModel);

			int numCharPerRow = ovenModel.NumItemLabelCharactersPerRow;
			
			bool isGMGL5 = false;
			// On the G5 label, levels 0 and 1 use the group label width instead of the item width.
			if (ovenModel.Label == "G5")
			{
				isGMGL5 = true;
				if (level < 2)
				{
					numCharPerRow = ovenModel.NumGroupLabelCharactersPerRow;
				}
			}

			List<string> displayName = new List<string>();

			int valuePosition = 0;
			// Stops at the row limit even if text remains, so the rest of the text is dropped.
			while (displayName.Count < ovenModel.NumItemLabelRows && valuePosition < value.Length)
			{
				int i1 = FirstIndexNotOf(value, ' ', valuePosition);
				// -1 means only spaces remain, so no further row is added.
				if (i1 == -1)
					break;
				valuePosition = i1;
				string line = value.Substring(valuePosition, Math.Min(numCharPerRow,
					value.Length - valuePosition));
				valuePosition += line.Length;

				// On G5, every row except the last keeps its trailing spaces; every other row is
				// trimmed at the end.
				if (displayName.Count + 1 < ovenModel.NumItemLabelRows & isGMGL5)
					displayName.Add(line);
				else
				{
					if (ovenModel.OvenModelID == "NGC" || ovenModel.OvenModelID == "DNK")
						displayName.Add(line.TrimEnd(null));
					else
						displayName.Add(line.TrimEnd(null));
				}
					
			}

			
			
			return displayName;
		}

		/// <summary>
		/// Picks a character filter by model type, testing the branches in order. NGO, G2, HHD,
		/// HHS, their PAN variants, Bullet, Plexor, ECO, Encore and ECO_ST_SBK keep the text
		/// unchanged. I3, I3_PBLX and i5, then HHB and C3, then NGC and DNK, then G5 each get an
		/// allowed set. Any other type keeps only word characters, quote, plus, minus, slash,
		/// apostrophe and space.
		/// </summary>
		public static string ValidateItemText(string value, OvenModel ovenModel)
		{
			if (!((OvenModel.GetModelType(ovenModel.OvenModelID) != OvenModel.ModelType.mtNGO) &&
					(OvenModel.GetModelType(ovenModel.OvenModelID) != OvenModel.ModelType.mtG2) &&
					(OvenModel.GetModelType(ovenModel.OvenModelID) != OvenModel.ModelType.mtHHD) &&
					(OvenModel.GetModelType(ovenModel.OvenModelID) != OvenModel.ModelType.mtHHS) &&
					(OvenModel.GetModelType(ovenModel.OvenModelID) != OvenModel.ModelType.mtHHD_PAN) &&
					(OvenModel.GetModelType(ovenModel.OvenModelID) != OvenModel.ModelType.mtHHS_PAN) &&
					(OvenModel.GetModelType(ovenModel.OvenModelID) != OvenModel.ModelType.mtBullet) &&
					(OvenModel.GetModelType(ovenModel.OvenModelID) != OvenModel.ModelType.mtPlexor) &&
					(OvenModel.GetModelType(ovenModel.OvenModelID) != OvenModel.ModelType.mtECO) &&
					(OvenModel.GetModelType(ovenModel.OvenModelID) != OvenModel.ModelType.mtEncore)) || (OvenModel.GetModelType(ovenModel.OvenModelID) == OvenModel.ModelType.mtECO_ST_SBK))
			{

			}
			//JAdditional OvenModel for I3
			else if (!((OvenModel.GetModelType(ovenModel.OvenModelID) != OvenModel.ModelType.mtI3) &&
					(OvenModel.GetModelType(ovenModel.OvenModelID) != OvenModel.ModelType.mtI3_PBLX)) || (OvenModel.GetModelType(ovenModel.OvenModelID) == OvenModel.ModelType.mti5))
			{
				value = Regex.Replace(value, @"[^\w\d\""\+\-\/\' _%#:\*\(\)& ,<>=\.]", "");
			}
			//HHB allowed charactors extended
			else if ((OvenModel.GetModelType(ovenModel.OvenModelID) == OvenModel.ModelType.mtHHB) || (OvenModel.GetModelType(ovenModel.OvenModelID) == OvenModel.ModelType.mtC3))
			{
				value = Regex.Replace(value, @"[^\w\d\""\+\- _%#\*\(\)&\[\]\.\,\\\:\;\<\=\>\!\$\/\@\'\?\^ ]", "");
			}
			//NGC allowed charactors extended
			else if ((OvenModel.GetModelType(ovenModel.OvenModelID) == OvenModel.ModelType.mtNGC) || (OvenModel.GetModelType(ovenModel.OvenModelID) == OvenModel.ModelType.mtDNK))
			{
				value = Regex.Replace(value, @"[^\w\d\""\+\- _%#\*\(\)&\[\]\.\,\\\:\;\<\=\>\!\$\/\@\'\?\^ ]", "");

			}
			//G5 Allowed Characters
			else if ((OvenModel.GetModelType(ovenModel.OvenModelID) == OvenModel.ModelType.mtG5))
			{
				// G5 additionally keeps newline characters.
				value = Regex.Replace(value, @"[^\w\d\""\+\-\/\' \n]", "");

			}
			else
			{
				value = Regex.Replace(value, @"[^\w\d\""\+\-\/\' ]", "");
			}
			return value;
		}

		/// <summary>
		/// Returns the first index at or after startingPosition whose character differs from c, or
		/// -1 if there is none, including when startingPosition is already past the end.
		/// </summary>
		public static int FirstIndexNotOf(string str, char c, int startingPosition)
		{
			while (startingPosition < str.Length)
			{
				if (str[startingPosition] != c)
					return startingPosition;
				startingPosition++;
			}
			return -1;
		}

		/// <summary>
		/// Skips null or empty rows and puts a space between rows unless the previous row ends with
		/// a hyphen or the next begins with one, so ["HOT-", "DOG", "BUN"] gives "HOT-DOG BUN".
		/// </summary>
		public static String ToString(List<string> displayName)
		{
			StringBuilder buf = new StringBuilder();
			// For space x-position. Refer to ChefComm.BL
			bool first = true;
			// For space x-position
			bool prevHasHyphen = false;
			foreach (string item in displayName)
			{
				if (!String.IsNullOrEmpty(item))
				{
					if (!first && !prevHasHyphen && !item.StartsWith("-"))
						buf.Append(' ');
					first = false;
					buf.Append(item);
					prevHasHyphen = item.EndsWith("-");
				}
			}
			return buf.ToString();
		}

		// Gets DisplayNames from multiline User input entry. Rejected lines are omitted
		// Adding more support DNK and NGC 
		public static List<string> ToDisplayNameMultiline(string multiline, OvenModel ovenModel)
		{
			// Rows beyond NumItemLabelRows are dropped from the end; blank rows stay as empty
			// strings.
			List<string> displayName = new List<string>(multiline.Split(new string[] { "\r\n" }, StringSplitOptions.None));
			while (displayName.Count > ovenModel.NumItemLabelRows)
				displayName.RemoveAt(ovenModel.NumItemLabelRows);

			// Remove invalid characters, truncate
			for (int j = 0; j < displayName.Count; j++)
			{
				string name = ValidateItemText(displayName[j], ovenModel);
				if ((OvenModel.GetModelType(ovenModel.OvenModelID) == OvenModel.ModelType.mtDNK) || (OvenModel.GetModelType(ovenModel.OvenModelID) == OvenModel.ModelType.mtNGC))
				{
					// Only DNK and NGC rows are cut to the per-row width; other models keep their
					// full validated length.
					if (name.Length > ovenModel.NumItemLabelCharactersPerRow)
						name = name.Substring(0, ovenModel.NumItemLabelCharactersPerRow);
				}
				displayName[j] = name;
			}
			return displayName;
		}

		// Replaces breaks with spaces. converts to single-line version
		public static string ToSingleLine(string multiline)
		{
			// Each CRLF becomes one space; a lone LF or CR is left as it is.
			return multiline.Replace("\r\n", " ");
		}

		// For text entry (as opposed to label generation)
		// Use for Legacy file
		public static string ToMultiline(List<string> displayName)
		{
			// Joins rows with CRLF, the same separator ToDisplayNameMultiline splits on.
			StringBuilder buf = new StringBuilder();
			bool first = true;
			foreach (String item in displayName)
			{
				if (!first)
					buf.Append("\r\n");
				first = false;
				buf.Append(item);
			}
			return buf.ToString();
		}
	}
}
