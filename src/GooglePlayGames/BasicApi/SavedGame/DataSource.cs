namespace GooglePlayGames.BasicApi.SavedGame
{

    /// <summary>
    /// Specific the source from which the saved game data should be 
    /// read or written to.
    /// </summary>
    public enum DataSource
    {
        /// <summary>
        /// Prefer cached saved game data, transferring from the network.
        /// </summary>
        ReadCacheOrNetwork = 0,
        /// <summary>
        /// Load the saved game data, bypassing the cache entirely.
        /// </summary>
        ReadNetworkOnly = 1,
    }
}
