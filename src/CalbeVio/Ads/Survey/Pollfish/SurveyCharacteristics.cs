/*
 * Parses the survey string from Pollfish events into a short-survey flag and a price, returning
 * null for input it cannot read.
 */
using System;

namespace CalbeVio.Ads.Survey.Pollfish
{
	internal class SurveyCharacteristics
	{
		private static readonly char[] TrimCharacters = new[] {'(' , ')' , '[' , ']' , '{' , '}'};
		private static readonly string AlternativeTrue = "1";
		private static readonly string AlternativeFalse = "0";

		public bool ShortSurvey { get; protected set; }

		public int Price { get; protected set; }

		public static SurveyCharacteristics parse ( string fromServer )
		{
			SurveyCharacteristics result = null;
			try
			{
				// Only the first two comma-separated parts are used, with brackets trimmed from
				// each end. For example, "[true,45]" gives ShortSurvey true and Price 45, while a
				// null input lands in the outer catch and gives null.
				var splitted = fromServer.Split( new[] {','} );
				if ( splitted.Length >= 2 )
				{
					result = new SurveyCharacteristics();
					var firstComponent = splitted[0];
					var secondComponent = splitted[1];
					firstComponent = firstComponent.Trim( TrimCharacters );
					secondComponent = secondComponent.Trim( TrimCharacters );
					try
					{
						result.ShortSurvey = bool.Parse( firstComponent );
					}
					catch ( Exception )
					{
						// Also accepts 1 and 0 for the flag; any other text makes this second
						// parse throw, so the result is null.
						if ( AlternativeTrue.Equals( firstComponent ) )
						{
							firstComponent = bool.TrueString;
						}
						if ( AlternativeFalse.Equals( firstComponent ) )
						{
							firstComponent = bool.FalseString;
						}
						result.ShortSurvey = bool.Parse( firstComponent );
					}
					result.Price = int.Parse( secondComponent );
				}
			}
			catch ( Exception )
			{
				result = null;
			}
			return result;
		}
	}
}
