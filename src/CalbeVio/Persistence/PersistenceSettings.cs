namespace CalbeVio.Persistence
{
    using CalbeVio.Analytics;
    using CalbeVio.Logging;
    using CalbeVio.Singleton;
    using UnityEngine;

    /// <summary>
    /// Settings for the PersistenceAgent.
    /// </summary>
    public class PersistenceSettings
    {
        /// <summary>
        /// The initialized flag.
        /// </summary>
        protected bool Initialized;

        /// <summary>
        /// Initializes a new instance of the <see cref="PersistenceSettings"/> class.
        /// </summary>
        /// <param name="analyticsHandler">Optional analytics handler service.</param>
        /// <param name="passwordFileSystem">Unique encryption password for the filesystem persistence.</param>
        public PersistenceSettings(
            AnalyticsHandler analyticsHandler = null, 
            string passwordFileSystem = ""
            )
        {
            if (Logging.IsDebugging)
            {
                Logging.Info(this, "ctor");
            }

            // Both values are fixed after construction. The default password leaves file
            // encryption off; see UseEncryptionFileSystem.
            this.AnalyticsHandler = analyticsHandler;
            this.PasswordFileSystem = passwordFileSystem;
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="PersistenceSettings"/> use encryption file system.
        /// </summary>
        /// <value><c>true</c> if use encryption file system; otherwise, <c>false</c>.</value>
        public bool UseEncryptionFileSystem
        {
            get
            {
                // Null and empty passwords both turn encryption off. Any other password turns it
                // on, and it must stay the same to read files written with it.
                return !string.IsNullOrEmpty(this.PasswordFileSystem);
            }
        }

        /// <summary>
        /// Gets the password file system.
        /// </summary>
        /// <value>The password file system.</value>
        public string PasswordFileSystem { get; private set; }

        /// <summary>
        /// Gets the analytics handler.
        /// </summary>
        /// <value>The analytics handler.</value>
        public AnalyticsHandler AnalyticsHandler { get; private set; }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public void Init()
        {
            // This guard makes Init idempotent, so repeated calls register nothing again.
            if (!this.Initialized)
            {
                this.Initialized = true;

                // Registers this same instance with both handler singletons, the filesystem
                // handler first.
                this.GetPersistenceFileSystem().RegisterSettings(this);
                this.GetPersistenceByteArray().RegisterSettings(this);
            }
        }

        /// <summary>
        /// Gets the persistence filesystem.
        /// </summary>
        /// <returns>The persistence filesystem.</returns>
        public PersistenceHandlerFileSystem GetPersistenceFileSystem()
        {
            return PersistenceHandlerFileSystem.Instance;
        }

        /// <summary>
        /// Gets the persistence bytearray.
        /// </summary>
        /// <returns>The persistence bytearray.</returns>
        public PersistenceHandlerByteArray GetPersistenceByteArray()
        {
            return PersistenceHandlerByteArray.Instance;
        }
    }
}
