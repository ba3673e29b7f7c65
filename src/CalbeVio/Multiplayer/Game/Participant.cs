/*
 * Identifier and display name of one player in a game; the identifier is the key in the games'
 * per-participant maps.
 */
namespace CalbeVio.Multiplayer.Game
{
	public class Participant
	{
		// ------------------------------------------------------------------------
		// CTOR
		// ------------------------------------------------------------------------

		public Participant(string identifier, string displayName)
		{
			this.Identifier = identifier;
			this.DisplayName = displayName;
		}

		// ------------------------------------------------------------------------
		// IMPLEMENTATION
		// ------------------------------------------------------------------------

		public string Identifier { get; protected set; }

		public string DisplayName { get; protected set; }
	}
}
