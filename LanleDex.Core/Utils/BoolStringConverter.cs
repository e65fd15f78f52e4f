using System.Linq;

namespace LanleDex.Core.Utils
{
	/// <summary>
	/// This class is used for converting strings from stringsplit to arrays and back
	/// </summary>
	public static class BoolStringConverter
	{
		public static string Convert(bool[] array)
		{
			// Joins with the delimiter, e.g. {true, false} gives "True|False".
			return string.Join(SharedConstants.STRING_DELIMITERS.ToString(), array.Select(x => x.ToString()));
		}

		public static bool[] ConvertBack(string value)
		{
			if (!string.IsNullOrWhiteSpace(value))
			{
				var valuesArray = value.Split(SharedConstants.STRING_DELIMITERS);
				var output = new bool[valuesArray.Length];
				for (int i = 0; i < valuesArray.Length; i++)
				{
					// bool.Parse throws on any piece other than true or false, including an empty
					// piece from a trailing delimiter.
					output[i] = bool.Parse(valuesArray[i]);
				}
				return output;
			}

			return new bool[0];
		}
	}
}
