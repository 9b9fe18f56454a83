/*
 * Sorts names so that runs of digits compare by value and letters compare without case. Sort
 * overloads cover folders (by ToString), file results (by Uri), buttons (by Text) and plain
 * strings. Each Sort returns null for null input and otherwise a new array, leaving the input as
 * it was; OrderBy is stable, so equal keys keep their order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Business.Results;
using Renvetec.Api.Common;
using Renvetec.Api.Common.Results;

namespace Assets.Scripts.Helpers
{
	public class NaturalComparer : IComparer<string>
	{
		public static FolderInfo[] Sort(FolderInfo[] folders)
		{
            if (folders == null)
            {
                return null;
            }
            return folders.OrderBy(k => k.ToString(), new NaturalComparer()).ToArray();
		}

		public static FileResult[] Sort(FileResult[] files)
		{
			if (files == null)
			{
				return null;
			}
			return files.OrderBy(k => k.Uri, new NaturalComparer()).ToArray();
		}

		public static Button[] Sort(Button[] buttons)
		{
			if (buttons == null)
			{
				return null;
			}
			return buttons.OrderBy(k => k.Text, new NaturalComparer()).ToArray();
		}

		public static string[] Sort(string[] filenames)
		{
			if (filenames == null)
			{
				return null;
			}
			return filenames.OrderBy(k => k, new NaturalComparer()).ToArray();
		}

		public int Compare(string x, string y)
		{
			//http://rosettacode.org/wiki/Sorting_algorithms/Natural_sorting

			// Handle null's first of all
			if (x == null && y == null) return 0;
			// A null string sorts before any string.
			if (x == null) return -1;
			if (y == null) return 1;

			// Lowercases both strings first, so "Track9" and "track9" compare equal.
			x = x.ToLowerInvariant();
			y = y.ToLowerInvariant();

			// These will be used to scan through the string
			var strLength1 = x.Length;
			var strLength2 = y.Length;

			// Scan through both strings
			for (int chrPos1 = 0, chrPos2 = 0; chrPos1 < strLength1 && chrPos2 < strLength2; chrPos1 ++, chrPos2 ++)
			{
				if (Char.IsDigit(x[chrPos1]) && Char.IsDigit(y[chrPos2]))
				{
					// We're dealing with numerical values; so parse all the digits into a longer int
					long intStr1 = 0, intStr2 = 0;

					// Each digit run is read as one number, since '0' is 48. For "track10" vs
					// "track9" it reads 10 and 9 and returns 1.
					for (; chrPos1 < strLength1 && Char.IsDigit(x[chrPos1]); chrPos1 ++)
						intStr1 = intStr1 * 10 + x[chrPos1] - 48;

					for (; chrPos2 < strLength2 && Char.IsDigit(y[chrPos2]); chrPos2 ++)
						intStr2 = intStr2 * 10 + y[chrPos2] - 48;

					// Compare both numbers  
					if (intStr1 - intStr2 != 0) 
						return intStr1 > intStr2 ? 1 : -1;
				}

				if (chrPos1 < strLength1 && chrPos2 < strLength2 && x[chrPos1] != y[chrPos2])
				{
					// Compare both characters
                    return x[chrPos1] > y[chrPos2] ? 1 : -1; 
				}

			}
			// Reached when one string runs out or every compared part matched, and the shorter
			// string sorts first. For example, "a1" comes before "a01" (2 - 3 = -1) even though
			// both numbers read as 1.
			return x.Length - y.Length;
		}
	}
}
