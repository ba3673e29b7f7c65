/*
 * Wraps a string with its filtered form. The constructor asks the settings' text handler to mask
 * offensive words, and when the result arrives, it stores it and hands the object to the callback.
 */
using CalbeVio.Extensions;
using CalbeVio.Text;
using System;

namespace CalbeVio.Text
{

	public class OffensiveWordsAwareString
	{

		protected Action<OffensiveWordsAwareString> Callback;

        public OffensiveWordsAwareString(string original, Action<OffensiveWordsAwareString> callback, TextSettings settings, bool asynchronous = true)
        {
			// A null input becomes an empty string, so OriginalString is never null.
			if (original == null)
			{
				this.OriginalString = string.Empty;
			}
			else
			{
				this.OriginalString = original;
			}
			this.Callback = callback;
            settings.GetText().ReplaceOffensiveWords(this.OriginalString, (string obj) =>
            {
                this.ResultString = obj;
                this.Callback(this);
            }, asynchronous);
        }

        public string OriginalString { get; protected set; }
        public string ResultString { get; protected set; }

        public bool IsChanged()
        {
            // Until the replacement result arrives, ResultString is null and this returns true.
            return !OriginalString.Equals(ResultString);
        }

    }

}
