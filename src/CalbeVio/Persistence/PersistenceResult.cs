namespace CalbeVio.Persistence
{
    using CalbeVio.Logging;

    /// <summary>
    /// The result of an operation in the persistence handler (save, load, ...).
    /// </summary>
    public class PersistenceResult
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PersistenceResult"/> class.
        /// </summary>
        /// <param name="isSuccess">True if a result is a success, false if not.</param>
        public PersistenceResult(bool isSuccess = true)
        {
            // Any result built here has an empty Path and a null Error, even when isSuccess is
            // passed as false.
            this.IsSuccess = isSuccess;
            this.Path = string.Empty;
            this.Error = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PersistenceResult"/> class.
        /// </summary>
        /// <param name="path">The path which caused the error.</param>
        /// <param name="error">The error which happened.</param>
        public PersistenceResult(string path, System.Exception error)
        {
            // This constructor always marks failure. Callers pass either a tagged path or a bare
            // file id, depending on what failed.
            this.IsSuccess = false;
            this.Path = path;
            this.Error = error;
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="PersistenceResult"/> is success.
        /// </summary>
        /// <value><c>true</c> if is success; otherwise, <c>false</c>.</value>
        public bool IsSuccess { get; protected set; }

        /// <summary>
        /// Gets the path of the result (only for errors).
        /// </summary>
        /// <value>The path.</value>
        public string Path { get; protected set; }

        /// <summary>
        /// Gets the error that happened (if any).
        /// </summary>
        /// <value>The error.</value>
        public System.Exception Error { get; protected set; }

        /// <summary>
        /// Logs the error when debugging.
        /// </summary>
        public void LogError()
        {
            // Writes only while debugging. Otherwise it does nothing.
            if (Logging.IsDebugging)
            {
                Logging.Log(this, "PersistenceResult: " + this.IsSuccess + "/" + this.Path + "/" + (this.Error != null ? this.Error.Message : string.Empty));
            }
        }
    }
}
