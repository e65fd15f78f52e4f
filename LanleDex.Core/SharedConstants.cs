/*
 * Holds keys, the main channel name and the list delimiter shared across the core code.
 */
using System;

namespace LanleDex.Core
{
	public static class SharedConstants 
	{
		public const string PARSE_URL_PARAM = "path_url";
		public const string SHARE_KEY = "share_button";
		public const string BROWSER_KEY = "browser_button";
		public const string ACTION_SELECTED = "actionSelected";
		public static readonly String MAIN_CHANNEL = "global";
		/// <summary>
		/// BoolStringConverter joins and splits bool arrays on this character.
		/// </summary>
		public static readonly Char STRING_DELIMITERS = '|';
	}
}
