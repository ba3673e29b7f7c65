namespace CalbeVio.Persistence
{
    using System.Collections.Generic;
    using CalbeVio.Logging;
    using UnityEngine;

    /// <summary>
    /// Filesystem implementation of the PersistenceHandler.
    /// </summary>
    public class PersistenceHandlerFileSystem : PersistenceHandlerBase<PersistenceHandlerFileSystem>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PersistenceHandlerFileSystem"/> class.
        /// </summary>
        public PersistenceHandlerFileSystem()
        {
        }

        /// <summary>
        /// Initialization on start.
        /// </summary>
        protected override void InitOnStart()
        {
            // Nothing is prepared here. Both steps only log, and only while debugging.
            if (Logging.IsDebugging)
            {
                Logging.Info(this, "InitOnStart");
            }

            if (Logging.IsDebugging)
            {
                Logging.Log(this, "PersistentDataPath: " + Application.persistentDataPath);
            }
        }

        /// <summary>
        /// Returns true if a value under a specific fileId/tagId exists, false otherwise.
        /// </summary>
        /// <param name="fileId">File id.</param>
        /// <param name="tagId">Tag id (or NULL).</param>
        protected override bool ExistsInternal(string fileId, string tagId)
        {
            // A null tagId checks the whole file. Any other tagId checks one tagged entry inside
            // that file.
            return ES2.Exists(((tagId == null) ? GetPath(fileId) : GetPath(fileId, tagId)), GetSettings());
        }

        /// <summary>
        /// Deletes a value under a specific fileId/tagId.
        /// </summary>
        /// <param name="fileId">File id.</param>
        /// <param name="tagId">Tag id (or NULL).</param>
        protected override void DeleteInternal(string fileId, string tagId)
        {
            // Checking first makes deleting a missing file or tag do nothing. A null tagId deletes
            // the whole file.
            if (Exists(fileId, tagId))
            {
                ES2.Delete(((tagId == null) ? GetPath(fileId) : GetPath(fileId, tagId)), GetSettings());
            }
        }

        /// <summary>
        /// Writes a list of items in one batch.
        /// </summary>
        /// <param name="fileId">File id.</param>
        /// <param name="items">Items to write to the batch.</param>
        /// <returns>The result of the batch saving process.</returns>
        protected override PersistenceResult SaveBatchInternal(string fileId, List<PersistentItem> items)
        {
            // Starts as success. The first item that fails replaces it, and later item failures
            // are only logged, so the result names a single path even if several items fail.
            var result = new PersistenceResult(true);

            try
            {
                // One writer holds the whole batch. The using block disposes it even when an item
                // or Save throws.
                using (var writer = ES2Writer.Create(GetPath(fileId), GetSettings()))
                {
                    foreach (var item in items)
                    {
                        // Each item has its own try, so one bad item does not stop the rest from
                        // being written.
                        try
                        {
                            item.Write(writer);
                        }
                        catch (System.Exception ex)
                        {
                            LogErrorSave(fileId, item.TagId, ex);

                            if (Logging.IsDebugging)
                            {
                                Logging.Log(this, "Error in SaveBatch: " + fileId + "/" + item.TagId + "/" + ex.Message);
                            }

                            // Keeps the first failing item's path. Without this check the last
                            // failure would be reported instead.
                            if (result.IsSuccess)
                            {
                                result = new PersistenceResult(GetPath(fileId, item.TagId), ex);
                            }
                        }
                    }

                    // Save runs even after item failures, so the items that did write are kept
                    // while the result still reports failure.
                    writer.Save();
                }
            }
            catch (System.Exception ex)
            {
                LogErrorSave(fileId, "batch", ex);

                if (Logging.IsDebugging)
                {
                    Logging.Log(this, "Error in SaveBatch: " + fileId + "/" + "batch/" + ex.Message);
                }

                // Failing to create or save the writer ends here, and so does a null items list.
                // This replaces any per-item result with the bare file path, since the file as a
                // whole may not have been written.
                result = new PersistenceResult(GetPath(fileId), ex);
            }

            return result;
        }

        /// <summary>
        /// Loads a list of items of one batch.
        /// </summary>
        /// <param name="fileId">File id.</param>
        /// <param name="items">List of items to load.</param>
        /// <returns>The result of the batch loading.</returns>
        protected override PersistenceResult LoadBatchInternal(string fileId, List<PersistentItem> items)
        {
            // Same rule as the batch save: success until the first failing item, whose path is the
            // only one kept.
            var result = new PersistenceResult(true);

            try
            {
                // With no file yet, every item is still asked to load, but with a null reader, so
                // an item's Load must accept null. The result stays success unless an item throws.
                if (!Exists(fileId, null))
                {
                    foreach (var item in items)
                    {
                        try
                        {
                            item.Load((ES2Reader)null);
                        }
                        catch (System.Exception ex)
                        {
                            LogErrorLoad(fileId, item.TagId, ex);

                            if (Logging.IsDebugging)
                            {
                                Logging.Log(this, "Error in LoadBatch: " + fileId + "/" + item.TagId + "/" + ex.Message);
                            }

                            if (result.IsSuccess)
                            {
                                result = new PersistenceResult(GetPath(fileId, item.TagId), ex);
                            }
                        }
                    }
                }
                else
                {
                    // One reader serves all items and is disposed by the using block, even when an
                    // item throws.
                    using (var reader = ES2Reader.Create(GetPath(fileId), GetSettings()))
                    {
                        foreach (var item in items)
                        {
                            // A failing item does not stop the others from loading. Only the first
                            // failure's path goes into the result.
                            try
                            {
                                item.Load(reader);
                            }
                            catch (System.Exception ex)
                            {
                                LogErrorLoad(fileId, item.TagId, ex);

                                if (Logging.IsDebugging)
                                {
                                    Logging.Log(this, "Error in LoadBatch: " + fileId + "/" + item.TagId + "/" + ex.Message);
                                }

                                if (result.IsSuccess)
                                {
                                    result = new PersistenceResult(GetPath(fileId, item.TagId), ex);
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                LogErrorLoad(fileId, "batch", ex);

                if (Logging.IsDebugging)
                {
                    Logging.Log(this, "Error in LoadBatch: " + fileId + "/" + "batch/" + ex.Message);
                }

                // Failing to open the reader ends here, and so does a null items list. This result
                // replaces any per-item failure with the bare file path.
                result = new PersistenceResult(GetPath(fileId), ex);
            }

            return result;
        }

        /// <summary>
        /// Gets the possibly encrypted settings object for ES2 from Settings.
        /// </summary>
        /// <returns>The settings object for ES2.</returns>
        private ES2Settings GetSettings()
        {
            // A fresh settings object is built on every call, so a password registered later takes
            // effect on the next operation. Encryption is on only when the registered password is
            // non-empty.
            return new ES2Settings
            {
                encrypt = Settings.UseEncryptionFileSystem,
                encryptionPassword = Settings.PasswordFileSystem
            };
        }

        /// <summary>
        /// Gets the path.
        /// </summary>
        /// <param name="fileId">File id.</param>
        /// <param name="tagId">Tag id.</param>
        private string GetPath(string fileId, string tagId)
        {
            // This is the tagged path format: fileId "player" and tagId "coins" give
            // "player?tag=coins". Save, load, exists and delete all build their paths here, so
            // changing the format leaves values already on disk unreachable.
            return fileId + "?tag=" + tagId;
        }

        /// <summary>
        /// Gets the path.
        /// </summary>
        /// <param name="fileId">File id.</param>
        private string GetPath(string fileId)
        {
            // The bare file id addresses the whole file. Batches and tag-less exists or delete use
            // it.
            return fileId;
        }

        /// --------------------------------------------------------------------
        /// SAVE
        /// --------------------------------------------------------------------

        /// <summary>
        /// Saves an int under a specific fileId/tagId.
        /// </summary>
        /// <param name="fileId">File id.</param>
        /// <param name="tagId">Tag id.</param>
        /// <param name="value">Int value to save.</param>
        /// <returns>The result of the saving process.</returns>
        protected override PersistenceResult SaveInternalInt(string fileId, string tagId, int value)
        {
            // Writes one value under its tag inside the file, replacing any earlier value under
            // the same tag. Errors are caught and returned as a result, never thrown to the
            // caller.
            try
            {
                ES2.Save(value, GetPath(fileId, tagId), GetSettings());
                return new PersistenceResult(true);
            }
            catch (System.Exception ex)
            {
                LogErrorSave(fileId, tagId, ex);

                if (Logging.IsDebugging)
                {
                    Logging.Log(this, "Error in SaveInternalInt: " + fileId + "/" + tagId + "/" + ex.Message);
                }

                // The failure result carries the tagged path, so the caller can tell which value
                // failed.
                return new PersistenceResult(GetPath(fileId, tagId), ex);
            }
        }

        /// <summary>
        /// Saves a bool under a specific fileId/tagId.
        /// </summary>
        /// <param name="fileId">File id.</param>
        /// <param name="tagId">Tag id.</param>
        /// <param name="value">Bool value to save.</param>
        /// <returns>The result of the saving process.</returns>
        protected override PersistenceResult SaveInternalBool(string fileId, string tagId, bool value)
        {
            // Same pattern as SaveInternalInt: any exception becomes a failure result with the
            // tagged path.
            try
            {
                ES2.Save(value, GetPath(fileId, tagId), GetSettings());
                return new PersistenceResult(true);
            }
            catch (System.Exception ex)
            {
                LogErrorSave(fileId, tagId, ex);

                if (Logging.IsDebugging)
                {
                    Logging.Log(this, "Error in SaveInternalBool: " + fileId + "/" + tagId + "/" + ex.Message);
                }

                return new PersistenceResult(GetPath(fileId, tagId), ex);
            }
        }

        /// <summary>
        /// Saves a float under a specific fileId/tagId.
        /// </summary>
        /// <param name="fileId">File id.</param>
        /// <param name="tagId">Tag id.</param>
        /// <param name="value">Float value to save.</param>
        /// <returns>The result of the saving process.</returns>
        protected override PersistenceResult SaveInternalFloat(string fileId, string tagId, float value)
        {
            // Same pattern as SaveInternalInt: any exception becomes a failure result with the
            // tagged path.
            try
            {
                ES2.Save(value, GetPath(fileId, tagId), GetSettings());
                return new PersistenceResult(true);
            }
            catch (System.Exception ex)
            {
                LogErrorSave(fileId, tagId, ex);

                if (Logging.IsDebugging)
                {
                    Logging.Log(this, "Error in SaveInternalFloat: " + fileId + "/" + tagId + "/" + ex.Message);
                }

                return new PersistenceResult(GetPath(fileId, tagId), ex);
            }
        }

        /// <summary>
        /// Saves a string under a specific fileId/tagId.
        /// </summary>
        /// <param name="fileId">File id.</param>
        /// <param name="tagId">Tag id.</param>
        /// <param name="value">String value to save.</param>
        /// <returns>The result of the saving process.</returns>
        protected override PersistenceResult SaveInternalString(string fileId, string tagId, string value)
        {
            // The string goes to ES2 as given. Any exception from the save ends as a failure
            // result with the tagged path.
            try
            {
                ES2.Save(value, GetPath(fileId, tagId), GetSettings());
                return new PersistenceResult(true);
            }
            catch (System.Exception ex)
            {
                LogErrorSave(fileId, tagId, ex);

                if (Logging.IsDebugging)
                {
                    Logging.Log(this, "Error in SaveInternalString: " + fileId + "/" + tagId + "/" + ex.Message);
                }

                return new PersistenceResult(GetPath(fileId, tagId), ex);
            }
        }

        /// <summary>
        /// Saves a list of Ints under a specific fileId/tagId.
        /// </summary>
        /// <param name="fileId">File id.</param>
        /// <param name="tagId">Tag id.</param>
        /// <param name="value">List of int values to save.</param>
        /// <returns>The result of the saving process.</returns>
        protected override PersistenceResult SaveInternalInts(string fileId, string tagId, List<int> value)
        {
            // The list must be read back with LoadList of the same element type under the same
            // tag.
            try
            {
                ES2.Save(value, GetPath(fileId, tagId), GetSettings());
                return new PersistenceResult(true);
            }
            catch (System.Exception ex)
            {
                LogErrorSave(fileId, tagId, ex);

                if (Logging.IsDebugging)
                {
                    Logging.Log(this, "Error in SaveInternalInts: " + fileId + "/" + tagId + "/" + ex.Message);
                }

                return new PersistenceResult(GetPath(fileId, tagId), ex);
            }
        }

        /// <summary>
        /// Saves a list of Bools under a specific fileId/tagId.
        /// </summary>
        /// <param name="fileId">File id.</param>
        /// <param name="tagId">Tag id.</param>
        /// <param name="value">List of bool values to save.</param>
        /// <returns>The result of the saving process.</returns>
        protected override PersistenceResult SaveInternalBools(string fileId, string tagId, List<bool> value)
        {
            // Must be read back with LoadList<bool> under the same tag. Errors come back as a
            // failure result.
            try
            {
                ES2.Save(value, GetPath(fileId, tagId), GetSettings());
                return new PersistenceResult(true);
            }
            catch (System.Exception ex)
            {
                LogErrorSave(fileId, tagId, ex);

                if (Logging.IsDebugging)
                {
                    Logging.Log(this, "Error in SaveInternalBools: " + fileId + "/" + tagId + "/" + ex.Message);
                }

                return new PersistenceResult(GetPath(fileId, tagId), ex);
            }
        }

        /// <summary>
        /// Saves a list of floats under a specific fileId/tagId.
        /// </summary>
        /// <param name="fileId">File id.</param>
        /// <param name="tagId">Tag id.</param>
        /// <param name="value">List of float values to save.</param>
        /// <returns>The result of the saving process.</returns>
        protected override PersistenceResult SaveInternalFloats(string fileId, string tagId, List<float> value)
        {
            // Must be read back with LoadList<float> under the same tag. Errors come back as a
            // failure result.
            try
            {
                ES2.Save(value, GetPath(fileId, tagId), GetSettings());
                return new PersistenceResult(true);
            }
            catch (System.Exception ex)
            {
                LogErrorSave(fileId, tagId, ex);

                if (Logging.IsDebugging)
                {
                    Logging.Log(this, "Error in SaveInternalFloats: " + fileId + "/" + tagId + "/" + ex.Message);
                }

                return new PersistenceResult(GetPath(fileId, tagId), ex);
            }
        }

        /// <summary>
        /// Saves a list of strings under a specific fileId/tagId.
        /// </summary>
        /// <param name="fileId">File id.</param>
        /// <param name="tagId">Tag id.</param>
        /// <param name="value">List of string values to save.</param>
        /// <returns>The result of the saving process.</returns>
        protected override PersistenceResult SaveInternalStrings(string fileId, string tagId, List<string> value)
        {
            // Must be read back with LoadList<string> under the same tag. Errors come back as a
            // failure result.
            try
            {
                ES2.Save(value, GetPath(fileId, tagId), GetSettings());
                return new PersistenceResult(true);
            }
            catch (System.Exception ex)
            {
                LogErrorSave(fileId, tagId, ex);

                if (Logging.IsDebugging)
                {
                    Logging.Log(this, "Error in SaveInternalStrings: " + fileId + "/" + tagId + "/" + ex.Message);
                }

                return new PersistenceResult(GetPath(fileId, tagId), ex);
            }
        }

        /// --------------------------------------------------------------------
        /// LOAD
        /// --------------------------------------------------------------------

        /// <summary>
        /// Loads an int under a specific fileId/tagId.
        /// </summary>
        /// <param name="fileId">File id.</param>
        /// <param name="tagId">Tag id.</param>
        /// <param name="result">Reference to the variable where to load the int value in.</param>
        /// <param name="defaultValue">Default value in case loading fails.</param>
        /// <returns>The result of the loading process.</returns>
        protected override PersistenceResult LoadInternalInt(string fileId, string tagId, out int result, int defaultValue)
        {
            // A missing tag is not an error: result becomes defaultValue and the returned result
            // reports success. Only an exception from the exists check or the ES2 load gives a
            // failure.
            try
            {
                if (Exists(fileId, tagId))
                {
                    // Uses the same GetSettings as the save, so encryption and password must match
                    // what the value was written with.
                    result = ES2.Load<int>(GetPath(fileId, tagId), GetSettings());
                }
                else
                {
                    result = defaultValue;
                }

                return new PersistenceResult(true);
            }
            catch (System.Exception ex)
            {
                LogErrorLoad(fileId, tagId, ex);

                if (Logging.IsDebugging)
                {
                    Logging.Log(this, "Error in LoadInternalInt: " + fileId + "/" + tagId + "/" + ex.Message);
                }

                // The out value must be set on every path. On failure the caller still gets
                // defaultValue, alongside a failure result.
                result = defaultValue;
                return new PersistenceResult(GetPath(fileId, tagId), ex);
            }
        }

        /// <summary>
        /// Loads an bool under a specific fileId/tagId.
        /// </summary>
        /// <param name="fileId">File id.</param>
        /// <param name="tagId">Tag id.</param>
        /// <param name="result">Reference to the variable where to load the bool value in.</param>
        /// <param name="defaultValue">Default value in case loading fails.</param>
        /// <returns>The result of the loading process.</returns>
        protected override PersistenceResult LoadInternalBool(string fileId, string tagId, out bool result, bool defaultValue)
        {
            // Missing tag gives defaultValue with success. An exception gives defaultValue with a
            // failure result.
            try
            {
                if (Exists(fileId, tagId))
                {
                    result = ES2.Load<bool>(GetPath(fileId, tagId), GetSettings());
                }
                else
                {
                    result = defaultValue;
                }

                return new PersistenceResult(true);
            }
            catch (System.Exception ex)
            {
                LogErrorLoad(fileId, tagId, ex);

                if (Logging.IsDebugging)
                {
                    Logging.Log(this, "Error in LoadInternalBool: " + fileId + "/" + tagId + "/" + ex.Message);
                }

                result = defaultValue;
                return new PersistenceResult(GetPath(fileId, tagId), ex);
            }
        }

        /// <summary>
        /// Loads an float under a specific fileId/tagId.
        /// </summary>
        /// <param name="fileId">File id.</param>
        /// <param name="tagId">Tag id.</param>
        /// <param name="result">Reference to the variable where to load the float value in.</param>
        /// <param name="defaultValue">Default value in case loading fails.</param>
        /// <returns>The result of the loading process.</returns>
        protected override PersistenceResult LoadInternalFloat(string fileId, string tagId, out float result, float defaultValue)
        {
            // Missing tag gives defaultValue with success. An exception gives defaultValue with a
            // failure result.
            try
            {
                if (Exists(fileId, tagId))
                {
                    result = ES2.Load<float>(GetPath(fileId, tagId), GetSettings());
                }
                else
                {
                    result = defaultValue;
                }

                return new PersistenceResult(true);
            }
            catch (System.Exception ex)
            {
                LogErrorLoad(fileId, tagId, ex);

                if (Logging.IsDebugging)
                {
                    Logging.Log(this, "Error in LoadInternalFloat: " + fileId + "/" + tagId + "/" + ex.Message);
                }

                result = defaultValue;
                return new PersistenceResult(GetPath(fileId, tagId), ex);
            }
        }

        /// <summary>
        /// Loads a string under a specific fileId/tagId.
        /// </summary>
        /// <param name="fileId">File id.</param>
        /// <param name="tagId">Tag id.</param>
        /// <param name="result">Reference to the variable where to load the string value in.</param>
        /// <param name="defaultValue">Default value in case loading fails.</param>
        /// <returns>The result of the loading process.</returns>
        protected override PersistenceResult LoadInternalString(string fileId, string tagId, out string result, string defaultValue)
        {
            // Missing tag gives defaultValue with success. An exception gives defaultValue with a
            // failure result; a null default stays null.
            try
            {
                if (Exists(fileId, tagId))
                {
                    result = ES2.Load<string>(GetPath(fileId, tagId), GetSettings());
                }
                else
                {
                    result = defaultValue;
                }

                return new PersistenceResult(true);
            }
            catch (System.Exception ex)
            {
                LogErrorLoad(fileId, tagId, ex);

                if (Logging.IsDebugging)
                {
                    Logging.Log(this, "Error in LoadInternalString: " + fileId + "/" + tagId + "/" + ex.Message);
                }

                result = defaultValue;
                return new PersistenceResult(GetPath(fileId, tagId), ex);
            }
        }

        /// <summary>
        /// Loads a list of ints under a specific fileId/tagId.
        /// </summary>
        /// <param name="fileId">File id.</param>
        /// <param name="tagId">Tag id.</param>
        /// <param name="result">Reference to the variable where to load the ints value in.</param>
        /// <param name="defaultValue">Default value in case loading fails.</param>
        /// <returns>The result of the loading process.</returns>
        protected override PersistenceResult LoadInternalInts(string fileId, string tagId, out List<int> result, List<int> defaultValue)
        {
            // On a missing tag or a failure, the caller's defaultValue list itself is returned,
            // not a copy. Changing the result then also changes that default list, and a null
            // default gives a null result.
            try
            {
                if (Exists(fileId, tagId))
                {
                    result = ES2.LoadList<int>(GetPath(fileId, tagId), GetSettings());
                }
                else
                {
                    result = defaultValue;
                }

                return new PersistenceResult(true);
            }
            catch (System.Exception ex)
            {
                LogErrorLoad(fileId, tagId, ex);

                if (Logging.IsDebugging)
                {
                    Logging.Log(this, "Error in LoadInternalInts: " + fileId + "/" + tagId + "/" + ex.Message);
                }

                result = defaultValue;
                return new PersistenceResult(GetPath(fileId, tagId), ex);
            }
        }

        /// <summary>
        /// Loads a list of bools under a specific fileId/tagId.
        /// </summary>
        /// <param name="fileId">File id.</param>
        /// <param name="tagId">Tag id.</param>
        /// <param name="result">Reference to the variable where to load the bools value in.</param>
        /// <param name="defaultValue">Default value in case loading fails.</param>
        /// <returns>The result of the loading process.</returns>
        protected override PersistenceResult LoadInternalBools(string fileId, string tagId, out List<bool> result, List<bool> defaultValue)
        {
            // As with the int lists, a missing tag or failure hands back the defaultValue list
            // instance itself.
            try
            {
                if (Exists(fileId, tagId))
                {
                    result = ES2.LoadList<bool>(GetPath(fileId, tagId), GetSettings());
                }
                else
                {
                    result = defaultValue;
                }

                return new PersistenceResult(true);
            }
            catch (System.Exception ex)
            {
                LogErrorLoad(fileId, tagId, ex);

                if (Logging.IsDebugging)
                {
                    Logging.Log(this, "Error in LoadInternalBools: " + fileId + "/" + tagId + "/" + ex.Message);
                }

                result = defaultValue;
                return new PersistenceResult(GetPath(fileId, tagId), ex);
            }
        }

        /// <summary>
        /// Loads a list of floats under a specific fileId/tagId.
        /// </summary>
        /// <param name="fileId">File id.</param>
        /// <param name="tagId">Tag id.</param>
        /// <param name="result">Reference to the variable where to load the floats value in.</param>
        /// <param name="defaultValue">Default value in case loading fails.</param>
        /// <returns>The result of the loading process.</returns>
        protected override PersistenceResult LoadInternalFloats(string fileId, string tagId, out List<float> result, List<float> defaultValue)
        {
            // As with the int lists, a missing tag or failure hands back the defaultValue list
            // instance itself.
            try
            {
                if (Exists(fileId, tagId))
                {
                    result = ES2.LoadList<float>(GetPath(fileId, tagId), GetSettings());
                }
                else
                {
                    result = defaultValue;
                }

                return new PersistenceResult(true);
            }
            catch (System.Exception ex)
            {
                LogErrorLoad(fileId, tagId, ex);

                if (Logging.IsDebugging)
                {
                    Logging.Log(this, "Error in LoadInternalFloats: " + fileId + "/" + tagId + "/" + ex.Message);
                }

                result = defaultValue;
                return new PersistenceResult(GetPath(fileId, tagId), ex);
            }
        }

        /// <summary>
        /// Loads a list of strings under a specific fileId/tagId.
        /// </summary>
        /// <param name="fileId">File id.</param>
        /// <param name="tagId">Tag id.</param>
        /// <param name="result">Reference to the variable where to load the strings value in.</param>
        /// <param name="defaultValue">Default value in case loading fails.</param>
        /// <returns>The result of the loading process.</returns>
        protected override PersistenceResult LoadInternalStrings(string fileId, string tagId, out List<string> result, List<string> defaultValue)
        {
            // As with the int lists, a missing tag or failure hands back the defaultValue list
            // instance itself.
            try
            {
                if (Exists(fileId, tagId))
                {
                    result = ES2.LoadList<string>(GetPath(fileId, tagId), GetSettings());
                }
                else
                {
                    result = defaultValue;
                }

                return new PersistenceResult(true);
            }
            catch (System.Exception ex)
            {
                LogErrorLoad(fileId, tagId, ex);

                if (Logging.IsDebugging)
                {
                    Logging.Log(this, "Error in LoadInternalString: " + fileId + "/" + tagId + "/" + ex.Message);
                }

                result = defaultValue;
                return new PersistenceResult(GetPath(fileId, tagId), ex);
            }
        }
    }
}
