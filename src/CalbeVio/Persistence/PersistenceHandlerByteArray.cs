/*
 * Keeps an in-memory two-level store of primitive values and converts it to and from a
 * gzip-compressed byte array. The outer key is a fileId and the inner key is a tagId. The save,
 * load, exists and delete overrides read and write that store directly. To produce bytes,
 * ExtractBytes flattens the store into nested lists of key/value pairs, runs BinaryFormatter on
 * them, then gzips the result. InjectBytes reverses those steps; its deserializer uses
 * SaveDataBinder, which accepts only the container and primitive types the store can hold.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Unity.IO.Compression;

namespace CalbeVio.Persistence
{
   /// <summary>
   /// Each fileId maps to a dictionary of tag values. The failing operations log the error and
   /// return a failed PersistenceResult, null or false rather than throw; the byte[] constructor
   /// does not.
   /// </summary>
   public class PersistenceHandlerByteArray : PersistenceHandlerBase<PersistenceHandlerByteArray>
   {
      /// <summary>
      /// Chunk size for reading the gzip stream in Decompress.
      /// </summary>
      private const int TEMP_BUFFER_LENGTH = 1024;
      
      /// <summary>
      /// fileId -&gt; (tagId -&gt; boxed int, bool, float, string, or a List of one of those). The
      /// Save*Internal methods insert these values, the Load*Internal methods read them, and
      /// InjectBytesInternal replaces the whole contents.
      /// </summary>
      protected Dictionary<string, Dictionary<string, object>> Dictionary;

      /// <summary>
      /// Starts with an empty store, so lookups find nothing and every load returns its default
      /// value.
      /// </summary>
      public PersistenceHandlerByteArray()
      {
         Dictionary = new Dictionary<string, Dictionary<string, object>>();
      }
      
      /// <summary>
      /// Takes the uncompressed BinaryFormatter bytes that ExtractBytesInternal produces, not the
      /// gzip output of ExtractBytes, because no decompression happens here. Any deserialization
      /// error is thrown out of the constructor instead of being logged.
      /// </summary>
      public PersistenceHandlerByteArray(byte[] bytes) : this()
      {
         InjectBytesInternal(bytes);
      }

      
      /// <summary>
      /// Sets the MONO_REFLECTION_SERIALIZER process environment variable to "yes". Both the
      /// serialize path and the deserialize path call this just before using BinaryFormatter.
      /// </summary>
      protected static void HackMono()
      {
         Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
      }

      /// <summary>
      /// Restricts which types the deserializer may create. Any type name in the incoming data that
      /// is not listed is rejected before an object of that type is built.
      /// </summary>
      private sealed class SaveDataBinder : SerializationBinder
      {
         /// <summary>
         /// The list and pair types below are exactly the shapes TransformToSerializable emits. The
         /// scalar and List entries are the value types the Save*Internal methods store. Storing
         /// any other type would make the data impossible to read back.
         /// </summary>
         private static readonly HashSet<Type> AllowedTypes = new HashSet<Type>
         {
            typeof(List<KeyValuePair<string, List<KeyValuePair<string, object>>>>),
            typeof(KeyValuePair<string, List<KeyValuePair<string, object>>>),
            typeof(List<KeyValuePair<string, object>>),
            typeof(KeyValuePair<string, object>),
            typeof(int), typeof(bool), typeof(float), typeof(string),
            typeof(List<int>), typeof(List<bool>), typeof(List<float>), typeof(List<string>)
         };

         /// <summary>
         /// Called by BinaryFormatter for each type named in the stream. It either returns the
         /// resolved type or throws, which stops Deserialize.
         /// </summary>
         public override Type BindToType(string assemblyName, string typeName)
         {
            // Type.GetType returns null when the name cannot be resolved, and the null check below
            // turns that case into a rejection.
            var resolved = Type.GetType(typeName + ", " + assemblyName);
            var check = resolved;
            while (check != null && check.IsArray) check = check.GetElementType();
            // Array types are first reduced to their element type, so int[] is judged as int and
            // is accepted, while an array of an unlisted type is refused. An unresolved name ends
            // as check == null and throws.
            if (check == null || !AllowedTypes.Contains(check))
            {
               throw new SerializationException("Unexpected type in data: " + typeName);
            }
            return resolved;
         }
      }
      
      /// <summary>
      /// Replaces the whole store with the contents of the bytes. Null or empty input leaves the
      /// store empty.
      /// </summary>
      protected void InjectBytesInternal(byte[] bytes)
      {
         // The store is cleared before deserializing. If Deserialize or the transform throws
         // afterward, the earlier contents are already gone.
         Dictionary.Clear();
         if (bytes == null || bytes.Length == 0)
         {
            return;
         }
         using (var ms = new MemoryStream(bytes))
         {
            var formatter = new BinaryFormatter();
            // The binder is attached only on this read path; ExtractBytesInternal's formatter has
            // none.
            formatter.Binder = new SaveDataBinder();
            HackMono();
            // When the root object has some other type, nothing is loaded, no error is raised, and
            // the store stays empty.
            if (formatter.Deserialize(ms) is List<KeyValuePair<string, List<KeyValuePair<string, object>>>> list)
            {
               TransformFromSerializable(list);
            }
         }
      }

      /// <summary>
      /// Produces the uncompressed BinaryFormatter bytes. ExtractBytes wraps this with gzip.
      /// </summary>
      protected byte[] ExtractBytesInternal()
      {
         using (var ms = new MemoryStream())
         {
            var formatter = new BinaryFormatter();
            HackMono();
            // The store is serialized in its flattened list form, so the stream's types match what
            // SaveDataBinder accepts on the way back in.
            formatter.Serialize(ms, TransformToSerializable());
            return ms.ToArray();
         }
      }

      /// <summary>
      /// Flattens the store into nested lists of pairs so BinaryFormatter writes plain lists. For
      /// example {"a": {}, "b": {"x": 1}} becomes [("b", [("x", 1)])].
      /// </summary>
      protected List<KeyValuePair<string, List<KeyValuePair<string, object>>>> TransformToSerializable()
      {
         var outerList = new List<KeyValuePair<string, List<KeyValuePair<string, object>>>>();
         
         foreach(var outerKey in Dictionary.Keys)
         {
            var innerDictionary = Dictionary[outerKey];

            var innerList = new List<KeyValuePair<string, object>>();
            
            foreach(var innerKey in innerDictionary.Keys)
            {
               var value = innerDictionary[innerKey];
               
               var itemToSave = new KeyValuePair<string, object>(innerKey, value);
               innerList.Add(itemToSave);
            }
            
            // A fileId with no tags is dropped here. After a round trip, ExistsInternal(fileId,
            // null) therefore returns false for a file that GetOrCreate had created but never
            // filled.
            if (innerList.Count > 0)
            {
               outerList.Add(new KeyValuePair<string, List<KeyValuePair<string, object>>>(outerKey, innerList));
            }
         }

         return outerList;
      }

      /// <summary>
      /// Rebuilds the store from the flattened list that TransformToSerializable produced.
      /// </summary>
      protected void TransformFromSerializable(List<KeyValuePair<string, List<KeyValuePair<string, object>>>> theObject)
      {
         // Clears the store so no entries from before survive next to the rebuilt ones.
         Dictionary.Clear();
         
         foreach (var outerKeyValuePair in theObject)
         {
            var innerDictionary = new Dictionary<string, object>();
            
            foreach (var innerKeyValuePair in outerKeyValuePair.Value)
            {
               // The indexer is used, so a repeated tagId inside one file keeps its last value
               // instead of throwing.
               innerDictionary[innerKeyValuePair.Key] = innerKeyValuePair.Value;
            }
            
            // Empty files are skipped, which matches how TransformToSerializable writes them.
            if (innerDictionary.Count > 0)
            {
               // Add throws ArgumentException on a repeated fileId. That exception leaves the
               // store partly filled, and InjectBytes catches it and returns false.
               Dictionary.Add(outerKeyValuePair.Key, innerDictionary);
            }
         }
      }
      
      /// <summary>
      /// Gzip-compresses the whole input in one write.
      /// </summary>
      private byte[] Compress(byte[] input)
      {
         using (var output = new MemoryStream())
         {
            // The gzip stream is disposed before output.ToArray() runs, so the compressed tail is
            // flushed into output first.
            using (var gzip = new GZipStream(output, CompressionMode.Compress))
            {
               gzip.Write(input, 0, input.Length);
            }

            return output.ToArray();
         }
      }


      /// <summary>
      /// Inflates gzip data into a new array.
      /// </summary>
      private byte[] Decompress(byte[] input)
      {
         using (var input2 = new MemoryStream(input))
         {
            using (var gzip = new GZipStream(input2, CompressionMode.Decompress))
            {
               using (var output = new MemoryStream())
               {
                  int count = 0;
                  byte[] temp = new byte[TEMP_BUFFER_LENGTH];
                  // Copies in chunks of up to 1024 bytes until Read returns 0. For example, 2500
                  // inflated bytes arrive as 1024, 1024 and 452, and the next Read of 0 ends the
                  // loop.
                  while ((count = gzip.Read(temp, 0, TEMP_BUFFER_LENGTH)) > 0)
                  {
                     output.Write(temp, 0, count);
                  }
                  return output.ToArray();
               }
            }
         }
      }
      
      /// <summary>
      /// Public export: serialize, then compress. Returns null on any failure, so callers must
      /// check for null before writing the result anywhere.
      /// </summary>
      public byte[] ExtractBytes()
      {
         try
         {
            // The compressed bytes are what InjectBytes expects; the byte[] constructor expects
            // the uncompressed form instead.
            return Compress(ExtractBytesInternal());
         }
         catch (Exception e)
         {
            LogError("Error extracting bytes", e);
            if (Logging.Logging.IsDebugging) Logging.Logging.Log(this, "Error extracting bytes / "+e.Message);
            return null;
         }
      }
      
      /// <summary>
      /// Public import of ExtractBytes output. Returns true when the store was replaced and false
      /// when any step threw.
      /// </summary>
      public bool InjectBytes(byte[] bytes)
      {
         try
         {
            // Decompression runs before InjectBytesInternal clears the store. Bad gzip data or
            // null input therefore leaves the old contents in place, while a failure during
            // deserialization leaves the store emptied or only partly rebuilt.
            InjectBytesInternal(Decompress(bytes));
            return true;
         }
         catch (Exception e)
         {
            // Gives the input length, or "null", for the log text so a failed import can be told
            // apart by size.
            String length = (bytes == null ? "null" : ""+bytes.Length);
            LogError("Error injecting bytes with length "+length, e);
            if (Logging.Logging.IsDebugging) Logging.Logging.Log(this, "Error injecting bytes with length "+length+"/"+e.Message);
            return false;
         }
      }

      /// <summary>
      /// Returns the tag dictionary for fileId, creating and registering an empty one first when it
      /// is absent. Later writes to it go straight into the store.
      /// </summary>
      protected Dictionary<string, object> GetOrCreate(string fileId)
      {
         if (!Dictionary.TryGetValue(fileId, out var fileDictionary))
         {
            fileDictionary = new Dictionary<string, object>();
            Dictionary.Add(fileId, fileDictionary);
         }
         return fileDictionary;
      }
      
      /// <summary>
      /// Only emits a debug info line; the store needs no setup beyond the constructor.
      /// </summary>
      protected override void InitOnStart()
      {
         if (Logging.Logging.IsDebugging) Logging.Logging.Info(this, "InitOnStart");
      }

      /// <summary>
      /// With a null or empty tagId this asks whether the file exists; otherwise it asks whether
      /// that tag exists in that file. A missing file gives false in both cases.
      /// </summary>
      protected override bool ExistsInternal(string fileId, string tagId)
      {
         if (string.IsNullOrEmpty(tagId))
         {
            return Dictionary.ContainsKey(fileId);
         } else
         {
            if (Dictionary.TryGetValue(fileId, out var fileDictionary))
            {
               return fileDictionary.ContainsKey(tagId);
            }

            return false;
         }
      }
      
      /// <summary>
      /// With a null or empty tagId the whole file is removed; otherwise only that tag is removed.
      /// Missing files or tags are ignored. Removing the last tag leaves an empty file, which the
      /// next export drops.
      /// </summary>
      protected override void DeleteInternal(string fileId, string tagId)
      {
         if (string.IsNullOrEmpty(tagId))
         {
            Dictionary.Remove(fileId);
         }
         else
         {
            if (Dictionary.TryGetValue(fileId, out var fileDictionary))
            {
               fileDictionary.Remove(tagId);
            }
         }
      }

      /// <summary>
      /// Writes every item into one file's dictionary. A failing item does not stop the rest of the
      /// batch.
      /// </summary>
      protected override PersistenceResult SaveBatchInternal(string fileId, List<PersistentItem> items)
      {
         var result = new PersistenceResult(true);
         try
         {
            var fileDictionary = GetOrCreate(fileId);
            
            foreach (var persistentItem in items)
            {
               try
               {
                  persistentItem.Write(fileDictionary);
               }
               catch (Exception e)
               {
                  LogErrorSave(fileId, persistentItem.TagId , e);
                  if (Logging.Logging.IsDebugging) Logging.Logging.Log(this, "Error in SaveBatch: "+fileId+"/"+persistentItem.TagId+"/"+e.Message);
                  // Only the first failing item's path goes into the result. Later failures are
                  // logged but do not replace it.
                  if (result.IsSuccess)
                  {
                     result = new PersistenceResult(GetPath(fileId, persistentItem.TagId), e);
                  }
               }
            }
         }
         catch (Exception e)
         {
            LogErrorSave(fileId, "batch", e);
            if (Logging.Logging.IsDebugging) Logging.Logging.Log(this, "Error in SaveBatch: "+fileId+"/batch/"+e.Message);
            // A failure outside the per-item handling overrides any item result and reports just
            // the fileId as the path.
            result = new PersistenceResult(GetPath(fileId), e);
         }
         return result;
      }

      /// <summary>
      /// Loads every item from one file. As in SaveBatchInternal, the first item error becomes the
      /// result and later items still run.
      /// </summary>
      protected override PersistenceResult LoadBatchInternal(string fileId, List<PersistentItem> items)
      {
         var result = new PersistenceResult(true);
         try
         {
            // The return value is ignored. When fileId is absent, fileDictionary is null and each
            // item's Load receives null.
            Dictionary.TryGetValue(fileId, out var fileDictionary);

            foreach (var persistentItem in items)
            {
               try
               {
                  persistentItem.Load(fileDictionary);
               }
               catch (Exception e)
               {
                  LogErrorLoad(fileId, persistentItem.TagId, e);
                  if (Logging.Logging.IsDebugging) Logging.Logging.Log(this, "Error in LoadBatch: "+fileId+"/"+persistentItem.TagId+"/"+e.Message);
                  if (result.IsSuccess)
                  {
                     result = new PersistenceResult(GetPath(fileId, persistentItem.TagId), e);
                  }
               }
            }
         }
         catch (Exception e)
         {
            LogErrorLoad(fileId, "batch", e);
            if (Logging.Logging.IsDebugging) Logging.Logging.Log(this, "Error in LoadBatch: "+fileId+"/batch/"+e.Message);
            result = new PersistenceResult(GetPath(fileId), e);
         }
         return result;
      }

      /// <summary>
      /// Builds the path string used in failed results and logs. For example, "save" and "level"
      /// become "save/level".
      /// </summary>
      private string GetPath(string fileId, string tagId)
      {
         return fileId + "/" + tagId;
      }
      
      /// <summary>
      /// File-level form used when a failure is not tied to one tag.
      /// </summary>
      private string GetPath(string fileId)
      {
         return fileId;
      }
      
      /// <summary>
      /// The scalar Save*Internal methods assign through the indexer, so an existing tag is
      /// overwritten, whatever type it held. The value is stored boxed as an object.
      /// </summary>
      protected override PersistenceResult SaveInternalInt(string fileId, string tagId, int value)
      {
         try
         {
            var fileDictionary = GetOrCreate(fileId);
            fileDictionary[tagId] = value;
            return new PersistenceResult(true);
         }
         catch (Exception e)
         {
            LogErrorSave(fileId, tagId, e);
            if (Logging.Logging.IsDebugging) Logging.Logging.Log(this, "Error in SaveInternalInt: "+GetPath(fileId, tagId)+"/"+e.Message);
            return new PersistenceResult(GetPath(fileId, tagId), e);
         }
      }

      protected override PersistenceResult SaveInternalBool(string fileId, string tagId, bool value)
      {
         try
         {
            var fileDictionary = GetOrCreate(fileId);
            fileDictionary[tagId] = value;
            return new PersistenceResult(true);
         }
         catch (Exception e)
         {
            LogErrorSave(fileId, tagId, e);
            if (Logging.Logging.IsDebugging) Logging.Logging.Log(this, "Error in SaveInternalBool: "+GetPath(fileId, tagId)+"/"+e.Message);
            return new PersistenceResult(GetPath(fileId, tagId), e);
         }
      }

      protected override PersistenceResult SaveInternalFloat(string fileId, string tagId, float value)
      {
         try
         {
            var fileDictionary = GetOrCreate(fileId);
            fileDictionary[tagId] = value;
            return new PersistenceResult(true);
         }
         catch (Exception e)
         {
            LogErrorSave(fileId, tagId, e);
            if (Logging.Logging.IsDebugging) Logging.Logging.Log(this, "Error in SaveInternalFloat: "+GetPath(fileId, tagId)+"/"+e.Message);
            return new PersistenceResult(GetPath(fileId, tagId), e);
         }
      }

      /// <summary>
      /// A null string is stored as null. Loading it later with LoadInternalString yields the
      /// default value.
      /// </summary>
      protected override PersistenceResult SaveInternalString(string fileId, string tagId, string value)
      {
         try
         {
            var fileDictionary = GetOrCreate(fileId);
            fileDictionary[tagId] = value;
            return new PersistenceResult(true);
         }
         catch (Exception e)
         {
            LogErrorSave(fileId, tagId, e);
            if (Logging.Logging.IsDebugging) Logging.Logging.Log(this, "Error in SaveInternalString: "+GetPath(fileId, tagId)+"/"+e.Message);
            return new PersistenceResult(GetPath(fileId, tagId), e);
         }
      }

      /// <summary>
      /// The list Save*Internal methods store a new copy of the caller's list, so later changes to
      /// that list do not reach the stored data. A null list makes the List constructor throw, and
      /// the method returns a failed result.
      /// </summary>
      protected override PersistenceResult SaveInternalInts(string fileId, string tagId, List<int> value)
      {
         try
         {
            var fileDictionary = GetOrCreate(fileId);
            fileDictionary[tagId] = new List<int>(value);
            return new PersistenceResult(true);
         }
         catch (Exception e)
         {
            LogErrorSave(fileId, tagId, e);
            if (Logging.Logging.IsDebugging) Logging.Logging.Log(this, "Error in SaveInternalInts: "+GetPath(fileId, tagId)+"/"+e.Message);
            return new PersistenceResult(GetPath(fileId, tagId), e);
         }
      }

      protected override PersistenceResult SaveInternalBools(string fileId, string tagId, List<bool> value)
      {
         try
         {
            var fileDictionary = GetOrCreate(fileId);
            fileDictionary[tagId] =  new List<bool>(value);
            return new PersistenceResult(true);
         }
         catch (Exception e)
         {
            LogErrorSave(fileId, tagId, e);
            if (Logging.Logging.IsDebugging) Logging.Logging.Log(this, "Error in SaveInternalBools: "+GetPath(fileId, tagId)+"/"+e.Message);
            return new PersistenceResult(GetPath(fileId, tagId), e);
         }
      }

      protected override PersistenceResult SaveInternalFloats(string fileId, string tagId, List<float> value)
      {
         try
         {
            var fileDictionary = GetOrCreate(fileId);
            fileDictionary[tagId] = new List<float>(value);
            return new PersistenceResult(true);
         }
         catch (Exception e)
         {
            LogErrorSave(fileId, tagId, e);
            if (Logging.Logging.IsDebugging) Logging.Logging.Log(this, "Error in SaveInternalFloats: "+GetPath(fileId, tagId)+"/"+e.Message);
            return new PersistenceResult(GetPath(fileId, tagId), e);
         }
      }

      protected override PersistenceResult SaveInternalStrings(string fileId, string tagId, List<string> value)
      {
         try
         {
            var fileDictionary = GetOrCreate(fileId);
            fileDictionary[tagId] = new List<string>(value);
            return new PersistenceResult(true);
         }
         catch (Exception e)
         {
            LogErrorSave(fileId, tagId, e);
            if (Logging.Logging.IsDebugging) Logging.Logging.Log(this, "Error in SaveInternalStrings: "+GetPath(fileId, tagId)+"/"+e.Message);
            return new PersistenceResult(GetPath(fileId, tagId), e);
         }
      }

      /// <summary>
      /// Falls back to defaultValue, with a successful result, when the file or tag is absent or
      /// the stored value is of another type. Only unexpected exceptions give a failed result, and
      /// defaultValue is still set.
      /// </summary>
      protected override PersistenceResult LoadInternalInt(string fileId, string tagId, out int result, int defaultValue)
      {
         try
         {
            if (Dictionary.TryGetValue(fileId, out var fileDictionary))
            {
               if (fileDictionary.TryGetValue(tagId, out var temp))
               {
                  try
                  {
                     // Unboxing needs the exact stored type. A float 3.0 stored under this tag
                     // throws InvalidCastException here and yields defaultValue. A stored null,
                     // which SaveInternalString can produce, throws NullReferenceException
                     // instead, reaches the outer catch, and returns a failed result.
                     result = (int) temp;
                  }
                  catch (InvalidCastException)
                  {
                     result = defaultValue;
                  }
               }
               else
               {
                  result = defaultValue;
               }
            } 
            else
            {
               result = defaultValue;
            }

            return new PersistenceResult(true);
         }
         catch (Exception e)
         {
            LogErrorLoad(fileId, tagId, e);
            if (Logging.Logging.IsDebugging) Logging.Logging.Log(this, "Error in LoadInternalInt: "+GetPath(fileId, tagId)+"/"+e.Message);
            result = defaultValue;
            return new PersistenceResult(GetPath(fileId, tagId), e);
         }
      }

      /// <summary>
      /// Same lookup and fallback order as LoadInternalInt, with bool as the exact type required
      /// for unboxing.
      /// </summary>
      protected override PersistenceResult LoadInternalBool(string fileId, string tagId, out bool result, bool defaultValue)
      {
         try
         {
            if (Dictionary.TryGetValue(fileId, out var fileDictionary))
            {
               if (fileDictionary.TryGetValue(tagId, out var temp))
               {
                  try
                  {
                     result = (bool) temp;
                  }
                  catch (InvalidCastException)
                  {
                     result = defaultValue;
                  }
               }
               else
               {
                  result = defaultValue;
               }
            } 
            else
            {
               result = defaultValue;
            }

            return new PersistenceResult(true);
         }
         catch (Exception e)
         {
            LogErrorLoad(fileId, tagId, e);
            if (Logging.Logging.IsDebugging) Logging.Logging.Log(this, "Error in LoadInternalBool: "+GetPath(fileId, tagId)+"/"+e.Message);
            result = defaultValue;
            return new PersistenceResult(GetPath(fileId, tagId), e);
         }
      }

      /// <summary>
      /// Same lookup and fallback order as LoadInternalInt. A stored int is not converted to float;
      /// the unboxing fails and defaultValue is used.
      /// </summary>
      protected override PersistenceResult LoadInternalFloat(string fileId, string tagId, out float result, float defaultValue)
      {
         try
         {
            if (Dictionary.TryGetValue(fileId, out var fileDictionary))
            {
               if (fileDictionary.TryGetValue(tagId, out var temp))
               {
                  try
                  {
                     result = (float) temp;
                  }
                  catch (InvalidCastException)
                  {
                     result = defaultValue;
                  }
               }
               else
               {
                  result = defaultValue;
               }
            } 
            else
            {
               result = defaultValue;
            }

            return new PersistenceResult(true);
         }
         catch (Exception e)
         {
            LogErrorLoad(fileId, tagId, e);
            if (Logging.Logging.IsDebugging) Logging.Logging.Log(this, "Error in LoadInternalFloat: "+GetPath(fileId, tagId)+"/"+e.Message);
            result = defaultValue;
            return new PersistenceResult(GetPath(fileId, tagId), e);
         }
      }

      /// <summary>
      /// Unlike the value-type loaders, a stored null cannot throw during the cast, so it is
      /// handled by the explicit null check below.
      /// </summary>
      protected override PersistenceResult LoadInternalString(string fileId, string tagId, out string result, string defaultValue)
      {
         try
         {
            if (Dictionary.TryGetValue(fileId, out var fileDictionary))
            {
               if (fileDictionary.TryGetValue(tagId, out var temp))
               {
                  try
                  {
                     result = (string) temp;
                     // A null stored string is treated like a missing tag and replaced with
                     // defaultValue.
                     if (result == null) result = defaultValue;
                  }
                  catch (InvalidCastException)
                  {
                     result = defaultValue;
                  }
               }
               else
               {
                  result = defaultValue;
               }
            } 
            else
            {
               result = defaultValue;
            }

            return new PersistenceResult(true);
         }
         catch (Exception e)
         {
            LogErrorLoad(fileId, tagId, e);
            if (Logging.Logging.IsDebugging) Logging.Logging.Log(this, "Error in LoadInternalString: "+GetPath(fileId, tagId)+"/"+e.Message);
            result = defaultValue;
            return new PersistenceResult(GetPath(fileId, tagId), e);
         }
      }

      /// <summary>
      /// Returns the stored list instance itself, not a copy. Changes the caller makes to the
      /// result change the store until the tag is overwritten.
      /// </summary>
      protected override PersistenceResult LoadInternalInts(string fileId, string tagId, out List<int> result, List<int> defaultValue)
      {
         try
         {
            if (Dictionary.TryGetValue(fileId, out var fileDictionary))
            {
               if (fileDictionary.TryGetValue(tagId, out var temp))
               {
                  try
                  {
                     // A reference cast: a list of another element type throws
                     // InvalidCastException, and null passes through to the null check that
                     // follows.
                     result = (List<int>) temp;
                     if(result == null) result = defaultValue;
                  }
                  catch (InvalidCastException)
                  {
                     result = defaultValue;
                  }
               }
               else
               {
                  result = defaultValue;
               }
            } 
            else
            {
               result = defaultValue;
            }

            return new PersistenceResult(true);
         }
         catch (Exception e)
         {
            LogErrorLoad(fileId, tagId, e);
            if (Logging.Logging.IsDebugging) Logging.Logging.Log(this, "Error in LoadInternalInts: "+GetPath(fileId, tagId)+"/"+e.Message);
            result = defaultValue;
            return new PersistenceResult(GetPath(fileId, tagId), e);
         }
      }

      /// <summary>
      /// Same behaviour as LoadInternalInts for List&lt;bool&gt;, including returning the stored
      /// instance rather than a copy.
      /// </summary>
      protected override PersistenceResult LoadInternalBools(string fileId, string tagId, out List<bool> result, List<bool> defaultValue)
      {
         try
         {
            if (Dictionary.TryGetValue(fileId, out var fileDictionary))
            {
               if (fileDictionary.TryGetValue(tagId, out var temp))
               {
                  try
                  {
                     result = (List<bool>) temp;
                     if(result == null) result = defaultValue;
                  }
                  catch (InvalidCastException)
                  {
                     result = defaultValue;
                  }
               }
               else
               {
                  result = defaultValue;
               }
            } 
            else
            {
               result = defaultValue;
            }

            return new PersistenceResult(true);
         }
         catch (Exception e)
         {
            LogErrorLoad(fileId, tagId, e);
            if (Logging.Logging.IsDebugging) Logging.Logging.Log(this, "Error in LoadInternalBools: "+GetPath(fileId, tagId)+"/"+e.Message);
            result = defaultValue;
            return new PersistenceResult(GetPath(fileId, tagId), e);
         }
      }

      /// <summary>
      /// Same behaviour as LoadInternalInts for List&lt;float&gt;. A stored List&lt;int&gt; is not
      /// converted and yields defaultValue.
      /// </summary>
      protected override PersistenceResult LoadInternalFloats(string fileId, string tagId, out List<float> result, List<float> defaultValue)
      {
         try
         {
            if (Dictionary.TryGetValue(fileId, out var fileDictionary))
            {
               if (fileDictionary.TryGetValue(tagId, out var temp))
               {
                  try
                  {
                     result = (List<float>) temp;
                     if(result == null) result = defaultValue;
                  }
                  catch (InvalidCastException)
                  {
                     result = defaultValue;
                  }
               }
               else
               {
                  result = defaultValue;
               }
            } 
            else
            {
               result = defaultValue;
            }

            return new PersistenceResult(true);
         }
         catch (Exception e)
         {
            LogErrorLoad(fileId, tagId, e);
            if (Logging.Logging.IsDebugging) Logging.Logging.Log(this, "Error in LoadInternalFloats: "+GetPath(fileId, tagId)+"/"+e.Message);
            result = defaultValue;
            return new PersistenceResult(GetPath(fileId, tagId), e);
         }
      }

      /// <summary>
      /// Same behaviour as LoadInternalInts for List&lt;string&gt;. A null result from the cast is
      /// replaced with defaultValue.
      /// </summary>
      protected override PersistenceResult LoadInternalStrings(string fileId, string tagId, out List<string> result, List<string> defaultValue)
      {
         try
         {
            if (Dictionary.TryGetValue(fileId, out var fileDictionary))
            {
               if (fileDictionary.TryGetValue(tagId, out var temp))
               {
                  try
                  {
                     result = (List<string>) temp;
                     if(result == null) result = defaultValue;
                  }
                  catch (InvalidCastException)
                  {
                     result = defaultValue;
                  }
               }
               else
               {
                  result = defaultValue;
               }
            } 
            else
            {
               result = defaultValue;
            }

            return new PersistenceResult(true);
         }
         catch (Exception e)
         {
            LogErrorLoad(fileId, tagId, e);
            if (Logging.Logging.IsDebugging) Logging.Logging.Log(this, "Error in LoadInternalString: "+GetPath(fileId, tagId)+"/"+e.Message);
            result = defaultValue;
            return new PersistenceResult(GetPath(fileId, tagId), e);
         }
      }
   }
}
