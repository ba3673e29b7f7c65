/*
 * Drives the persistence layer by hand from an on-screen Unity test panel. OnGUI draws buttons
 * that write, read, delete and probe two named stores, first through a file-system handler and
 * then through a byte-array handler, and logs what comes back. The same fixed values are written
 * twice: FILE1 one tag at a time and FILE2 in one batch. Reading reverses that pairing, so each
 * save style is checked by the other load style, and several tags hold different types in the two
 * files. Start must run first because it fetches the Settings that every action reads. With the
 * Network toggle on, the byte-array buffer is also backed up to a server, or restored from it,
 * under one shared key.
 */
using CalbeVio.Infrastructure;
using CalbeVio.Logging;
using CalbeVio.Network;
using CalbeVio.Persistence;
using CalbeVio.Singleton;
using CalbeVio.SpitAndRun;
using System.Collections.Generic;
using UnityEngine;

namespace CalbeVio.Tests {

    /// <summary>
    /// Unity component whose only entry points are Start and OnGUI; every private action below is
    /// reached from a button in OnGUI.
    /// </summary>
    public class PersistenceTester : MonoBehaviour {

        /// <summary>
        /// Store written one value per call by saveFile and saveByteArray, and read back with a
        /// single LoadBatch plus one LoadStringsList.
        /// </summary>
        private const string FILE1 = "file1";
        /// <summary>
        /// TAG1 through TAG6 are reused in both stores with different value types. For example,
        /// TAG1 is an int in FILE1 but a float in FILE2, so each load must use the type its own
        /// store was written with.
        /// </summary>
        private const string TAG1 = "tag1";
        private const string TAG2 = "tag2";
        private const string TAG3 = "tag3";
        private const string TAG4 = "tag4";
        private const string TAG5 = "tag5";
        private const string TAG6 = "tag6";

        /// <summary>
        /// TAG7 to TAG9 hold booleans of the same type in both stores. TAG10 appears only in FILE1,
        /// as a list of string lists.
        /// </summary>
        private const string TAG7 = "tag7";
        private const string TAG8 = "tag8";
        private const string TAG9 = "tag9";
        private const string TAG10 = "tag10";

        /// <summary>
        /// Store written with one SaveBatch call and read back one tag at a time, the mirror image
        /// of FILE1.
        /// </summary>
        private const string FILE2 = "file2";

        /// <summary>
        /// Assigned once in Start and read by every action method; it supplies both the file-system
        /// handler and the byte-array handler.
        /// </summary>
        private PersistenceSettings Settings;

        /// <summary>
        /// Fetches the settings and makes the back key quit the application, but only if no
        /// back-key delegate is registered yet.
        /// </summary>
        private void Start() {
            if (Logging.Logging.IsDebugging) {
                Logging.Logging.Log(this, "Start");
            }

            Settings = Helper.GetPersistenceSettings("rtrv");
            // The count check stops a second quit delegate from being pushed when some other code
            // has already claimed the back key.
            if (Singleton.Singleton<BackKeyHandler>.Instance.GetDelegateCount() == 0) {
                Singleton.Singleton<BackKeyHandler>.Instance.PushDelegate(() => {
                    Application.Quit();
                });
            }
        }

        /// <summary>
        /// Removes both stores through the file-system handler. The Delete results are not
        /// examined, so use Exists File to see the effect.
        /// </summary>
        private void clearFile() {
            if (Logging.Logging.IsDebugging) {
                CalbeVio.Logging.Logging.Log(this, "clearFile");
            }

            IPersistenceHandler handler = Settings.GetPersistenceFileSystem();
            handler.Delete(FILE1);
            handler.Delete(FILE2);
        }

        /// <summary>
        /// Logs the two Exists results as "True/False"-style text, FILE1 first, then FILE2.
        /// </summary>
        private void existsFile() {
            IPersistenceHandler handler = Settings.GetPersistenceFileSystem();
            bool exists1 = handler.Exists(FILE1);
            bool exists2 = handler.Exists(FILE2);
            if (Logging.Logging.IsDebugging) {
                Logging.Logging.Log(this, "existsFile: " + exists1 + "/" + exists2);
            }
        }

        /// <summary>
        /// Writes fixed values to both stores through the file-system handler. Each call is
        /// independent: a failed save is logged and the remaining saves still run.
        /// </summary>
        private void saveFile() {
            if (CalbeVio.Logging.Logging.IsDebugging) {
                CalbeVio.Logging.Logging.Log(this, "saveFile");
            }

            IPersistenceHandler handler = Settings.GetPersistenceFileSystem();
            PersistenceResult result;
            // The assignment inside the condition keeps the latest PersistenceResult in result, so
            // LogError reports the call that just failed and not an earlier one.
            if (!(result = handler.SaveInt(FILE1, TAG1, 100)).IsSuccess) {
                result.LogError();
            }
            if (!(result = handler.SaveFloat(FILE1, TAG2, 200.5f)).IsSuccess) {
                result.LogError();
            }
            if (!(result = handler.SaveString(FILE1, TAG3, "Test")).IsSuccess) {
                result.LogError();
            }
            if (!(result = handler.SaveStrings(FILE1, TAG4, new List<string>() { "A", "B" })).IsSuccess) {
                result.LogError();
            }
            if (!(result = handler.SaveInts(FILE1, TAG5, new List<int>() { 4, 5 })).IsSuccess) {
                result.LogError();
            }
            if (!(result = handler.SaveFloats(FILE1, TAG6, new List<float>() { 4.5f, 5.9f })).IsSuccess) {
                result.LogError();
            }

            if (!(result = handler.SaveBool(FILE1, TAG7, false)).IsSuccess) {
                result.LogError();
            }
            if (!(result = handler.SaveBool(FILE1, TAG8, true)).IsSuccess) {
                result.LogError();
            }
            if (!(result = handler.SaveBools(FILE1, TAG9, new List<bool>() { true, false, true })).IsSuccess) {
                result.LogError();
            }

            // A single call with a single result writes nine items to FILE2. The tags carry
            // different types here than in FILE1 (TAG1 float, TAG2 int, TAG4 floats, TAG6
            // strings), which loadFile relies on when it reads FILE2 tag by tag.
            if (!(result = handler.SaveBatch(FILE2, new List<PersistentItem>() {
                new PersistentFloatItem(TAG1, 10.4f),
                new PersistentIntItem(TAG2, 12),
                new PersistentStringItem(TAG3, "Haha"),
                new PersistentFloatsItem(TAG4, new List<float>() { 1.2f, 3.4f }),
                new PersistentIntsItem(TAG5, new List<int>() { 6, 3 }),
                new PersistentStringsItem(TAG6, new List<string>() { "jj", "fg" }),
                new PersistentBoolItem(TAG7, false),
                new PersistentBoolItem(TAG8, true),
                new PersistentBoolsItem(TAG9, new List<bool>() { true, false, true }),
            })).IsSuccess) {
                result.LogError();
            }

            // Rows of unequal length (2, 2 and 3 entries) test that nested lists keep each row's
            // own size. This is stored in FILE1 only.
            if (!(result = handler.SaveStringsList(FILE1, TAG10,
                new List<List<string>>() {
                    new List<string>() { "1.1", "1.2" },
                    new List<string>() { "2.1", "2.2" },
                    new List<string>() { "3.1", "3.2", "3.3" }
                })).IsSuccess) {
                result.LogError();
            }
        }

        /// <summary>
        /// Reads back what saveFile wrote. FILE2 is read with individual typed loads and FILE1 with
        /// one LoadBatch whose callbacks log each value, followed by the nested string list. Every
        /// load passes a fallback that differs from the saved value, so the log shows which of the
        /// two came back.
        /// </summary>
        private void loadFile() {
            if (CalbeVio.Logging.Logging.IsDebugging) {
                CalbeVio.Logging.Logging.Log(this, "loadFile");
            }

            IPersistenceHandler handler = Settings.GetPersistenceFileSystem();
            PersistenceResult result;
            int i;
            // TAG2 is read as int here because FILE2 stored it as an int (12). The fallback -1
            // makes a missing value easy to tell apart.
            if (!(result = handler.LoadInt(FILE2, TAG2, out i, -1)).IsSuccess) {
                result.LogError();
            }
            float f;
            if (!(result = handler.LoadFloat(FILE2, TAG1, out f, -1.1f)).IsSuccess) {
                result.LogError();
            }
            string s;
            if (!(result = handler.LoadString(FILE2, TAG3, out s, "dummy")).IsSuccess) {
                result.LogError();
            }
            List<string> ssl;
            // TAG6 holds strings in FILE2 ("jj", "fg") while it holds floats in FILE1, so the
            // matching typed load is LoadStrings.
            if (!(result = handler.LoadStrings(FILE2, TAG6, out ssl, new List<string>() { "dummy1", "dummy2" })).IsSuccess) {
                result.LogError();
            }
            List<int> isl;
            if (!(result = handler.LoadInts(FILE2, TAG5, out isl, new List<int>() { 1, 2 })).IsSuccess) {
                result.LogError();
            }
            List<float> fsl;
            if (!(result = handler.LoadFloats(FILE2, TAG4, out fsl, new List<float>() { -1f, -2f })).IsSuccess) {
                result.LogError();
            }

            bool b;
            if (!(result = handler.LoadBool(FILE2, TAG7, out b, false)).IsSuccess) {
                result.LogError();
            }
            bool b2;
            if (!(result = handler.LoadBool(FILE2, TAG8, out b2, true)).IsSuccess) {
                result.LogError();
            }
            List<bool> bsl;
            if (!(result = handler.LoadBools(FILE2, TAG9, out bsl, new List<bool>() { false, true })).IsSuccess) {
                result.LogError();
            }

            // Each element is followed by a slash, so {6, 3} becomes "6/3/". An empty list leaves
            // the string empty.
            string issl = string.Empty;
            foreach (int ii in isl) {
                issl = issl + ii + "/";
            }
            string fssl = string.Empty;
            foreach (float ff in fsl) {
                fssl = fssl + ff + "/";
            }
            string bssl = string.Empty;
            foreach (bool bb in bsl) {
                bssl = bssl + bb + "/";
            }
            if (CalbeVio.Logging.Logging.IsDebugging) {
                // string.Concat joins the strings with no separator, so {"jj", "fg"} logs as
                // "jjfg" inside the slash-separated line.
                CalbeVio.Logging.Logging.Log(this, "result: " + i + "/" + f + "/" + s + "/" + b + "/" + b2 + "/" + string.Concat(ssl.ToArray()) + "/" + issl + "/" + fssl + "/" + bssl);
            }

            // Each batch item carries its tag, a fallback and a callback that receives the loaded
            // value. The types here mirror FILE1's individual saves (TAG1 int, TAG2 float, TAG4
            // strings, TAG6 floats), not FILE2's batch.
            if (!(result = handler.LoadBatch(FILE1, new List<PersistentItem>() {
                new PersistentFloatItem(TAG2, -1f, f1 => {
                    if (CalbeVio.Logging.Logging.IsDebugging) {
                        CalbeVio.Logging.Logging.Log(this, "loadFLoat: " + f1);
                    }
                }),
                new PersistentIntItem(TAG1, -2, i1 => {
                    if (CalbeVio.Logging.Logging.IsDebugging) {
                        CalbeVio.Logging.Logging.Log(this, "loadInt: " + i1);
                    }
                }),
                new PersistentStringItem(TAG3, "dum", s1 => {
                    if (CalbeVio.Logging.Logging.IsDebugging) {
                        CalbeVio.Logging.Logging.Log(this, "loadString: " + s1);
                    }
                }),
                new PersistentFloatsItem(TAG6, new List<float>(){-1f}, fl => {
                    string flss = string.Empty;
                    foreach (float ff in fl) {
                        flss = flss + ff + "/";
                    }
                    if (CalbeVio.Logging.Logging.IsDebugging) {
                        CalbeVio.Logging.Logging.Log(this, "loadFloat[]: " + flss);
                    }
                }),
                new PersistentIntsItem(TAG5, new List<int>(){-2}, il => {
                    string ilss = string.Empty;
                    foreach (int ii in il) {
                        ilss = ilss + ii + "/";
                    }
                    if (CalbeVio.Logging.Logging.IsDebugging) {
                        CalbeVio.Logging.Logging.Log(this, "loadInt[]: " + ilss);
                    }
                }),
                new PersistentStringsItem(TAG4, new List<string>(){"gg"}, s1 => {
                    if (CalbeVio.Logging.Logging.IsDebugging) {
                        CalbeVio.Logging.Logging.Log(this, "loadString[]: " + string.Concat(s1.ToArray()));
                    }
                }),
                new PersistentBoolItem(TAG7, false, b1 => {
                    if (CalbeVio.Logging.Logging.IsDebugging) {
                        CalbeVio.Logging.Logging.Log(this, "loadBool: " + b1);
                    }
                }),
                new PersistentBoolItem(TAG8, true, b1 => {
                    if (CalbeVio.Logging.Logging.IsDebugging) {
                        CalbeVio.Logging.Logging.Log(this, "loadBool: " + b1);
                    }
                }),
                new PersistentBoolsItem(TAG9, new List<bool>(){true, false}, bl=>{
                    string blss = string.Empty;
                    foreach (bool bb in bl) {
                        blss = blss + bb + "/";
                    }
                    if (CalbeVio.Logging.Logging.IsDebugging) {
                        CalbeVio.Logging.Logging.Log(this, "loadBool[]: " + blss);
                    }
                })})).IsSuccess) {
                result.LogError();
            }

            // The fallback has one row while saveFile stored three, so the logged Count (3 versus
            // 1) shows whether the stored list was read.
            List<List<string>> siii;
            if (!(result = handler.LoadStringsList(FILE1, TAG10, out siii,
                new List<List<string>>() {
                    new List<string>() { "d1", "d2" }
                })).IsSuccess) {
                result.LogError();
            }
            // Wraps each row in braces with a comma after every entry. The three saved rows become
            // "{1.1, 1.2, },{2.1, 2.2, },{3.1, 3.2, 3.3, },".
            string siiis = string.Empty;
            foreach (List<string> ssi in siii) {
                siiis += "{";
                foreach (string ss in ssi) {
                    siiis = siiis + ss + ", ";
                }
                siiis += "},";
            }
            if (CalbeVio.Logging.Logging.IsDebugging) {
                CalbeVio.Logging.Logging.Log(this, "result stringList: " + siii.Count + "/" + siiis);
            }
        }

        /// <summary>
        /// Same as clearFile, but acts on the byte-array handler's stores.
        /// </summary>
        private void clearByteArray() {
            if (CalbeVio.Logging.Logging.IsDebugging) {
                CalbeVio.Logging.Logging.Log(this, "clearByteArray");
            }

            IPersistenceHandler handler = Settings.GetPersistenceByteArray();
            handler.Delete(FILE1);
            handler.Delete(FILE2);
        }

        /// <summary>
        /// Same as existsFile, but asks the byte-array handler.
        /// </summary>
        private void existsByteArray() {
            IPersistenceHandler handler = Settings.GetPersistenceByteArray();
            bool exists1 = handler.Exists(FILE1);
            bool exists2 = handler.Exists(FILE2);
            if (Logging.Logging.IsDebugging) {
                Logging.Logging.Log(this, "existsByteArray: " + exists1 + "/" + exists2);
            }
        }

        /// <summary>
        /// Loads the given buffer into the byte-array handler, then repeats loadFile's reads
        /// against it, using different fallbacks and without logging the row count of the nested
        /// list.
        /// </summary>
        private void loadByteArray(byte[] array) {
            if (CalbeVio.Logging.Logging.IsDebugging) {
                CalbeVio.Logging.Logging.Log(this, "loadByteArray: " + array);
            }
            // The concrete handler type is kept because InjectBytes and ExtractBytes are needed,
            // and the IPersistenceHandler calls in clearByteArray and existsByteArray do not use
            // them.
            PersistenceHandlerByteArray handler = Settings.GetPersistenceByteArray();
            // The buffer must be injected before any load so that the reads below see its
            // contents.
            handler.InjectBytes(array);

            PersistenceResult result;
            int i;
            if (!(result = handler.LoadInt(FILE2, TAG2, out i, -3)).IsSuccess) {
                result.LogError();
            }
            float f;
            // The int literal -2 converts implicitly to the float fallback -2f.
            if (!(result = handler.LoadFloat(FILE2, TAG1, out f, -2)).IsSuccess) {
                result.LogError();
            }
            string s;
            if (!(result = handler.LoadString(FILE2, TAG3, out s, "-str")).IsSuccess) {
                result.LogError();
            }
            List<string> ssl;
            if (!(result = handler.LoadStrings(FILE2, TAG6, out ssl, new List<string>() { "-a1", "-a2" })).IsSuccess) {
                result.LogError();
            }
            List<int> isl;
            if (!(result = handler.LoadInts(FILE2, TAG5, out isl, new List<int>() { -3, -4 })).IsSuccess) {
                result.LogError();
            }
            List<float> fsl;
            if (!(result = handler.LoadFloats(FILE2, TAG4, out fsl, new List<float>() { -2f, -4f })).IsSuccess) {
                result.LogError();
            }

            bool b;
            if (!(result = handler.LoadBool(FILE2, TAG7, out b, true)).IsSuccess) {
                result.LogError();
            }
            bool b2;
            if (!(result = handler.LoadBool(FILE2, TAG8, out b2, false)).IsSuccess) {
                result.LogError();
            }
            List<bool> bsl;
            if (!(result = handler.LoadBools(FILE2, TAG9, out bsl, new List<bool>() { false, true })).IsSuccess) {
                result.LogError();
            }

            string issl = string.Empty;
            foreach (int ii in isl) {
                issl = issl + ii + "/";
            }
            string fssl = string.Empty;
            foreach (float ff in fsl) {
                fssl = fssl + ff + "/";
            }
            string bssl = string.Empty;
            foreach (bool bb in bsl) {
                bssl = bssl + bb + "/";
            }
            if (CalbeVio.Logging.Logging.IsDebugging) {
                CalbeVio.Logging.Logging.Log(this, "result: " + i + "/" + f + "/" + s + "/" + b + "/" + b2 + "/" + string.Concat(ssl.ToArray()) + "/" + issl + "/" + fssl + "/" + bssl);
            }

            // Uses the same tag-to-type pairing as loadFile's batch, because saveByteArray writes
            // the same layout as saveFile.
            if (!(result = handler.LoadBatch(FILE1, new List<PersistentItem>() {
                new PersistentFloatItem(TAG2, -4f, f1 => {
                    if (CalbeVio.Logging.Logging.IsDebugging) {
                        CalbeVio.Logging.Logging.Log(this, "loadFLoat: " + f1);
                    }
                }),
                new PersistentIntItem(TAG1, -5, i1 => {
                    if (CalbeVio.Logging.Logging.IsDebugging) {
                        CalbeVio.Logging.Logging.Log(this, "loadInt: " + i1);
                    }
                }),
                new PersistentStringItem(TAG3, "-ff", s1 => {
                    if (CalbeVio.Logging.Logging.IsDebugging) {
                        CalbeVio.Logging.Logging.Log(this, "loadString: " + s1);
                    }
                }),
                new PersistentFloatsItem(TAG6, new List<float>(){-9f, -5f}, fl => {
                    string flss = string.Empty;
                    foreach (float ff in fl) {
                        flss = flss + ff + "/";
                    }
                    if (CalbeVio.Logging.Logging.IsDebugging) {
                        CalbeVio.Logging.Logging.Log(this, "loadFloat[]: " + flss);
                    }
                }),
                new PersistentIntsItem(TAG5, new List<int>(){-7, -8}, il => {
                    string ilss = string.Empty;
                    foreach (int ii in il) {
                        ilss = ilss + ii + "/";
                    }
                    if (CalbeVio.Logging.Logging.IsDebugging) {
                        CalbeVio.Logging.Logging.Log(this, "loadInt[]: " + ilss);
                    }
                }),
                new PersistentStringsItem(TAG4, new List<string>(){"-a5", "-a6"}, s1 => {
                    if (CalbeVio.Logging.Logging.IsDebugging) {
                        CalbeVio.Logging.Logging.Log(this, "loadString[]: " + string.Concat(s1.ToArray()));
                    }
                }),
                new PersistentBoolItem(TAG7, false, b1 => {
                    if (CalbeVio.Logging.Logging.IsDebugging) {
                        CalbeVio.Logging.Logging.Log(this, "loadBool: " + b1);
                    }
                }),
                new PersistentBoolItem(TAG8, true, b1 => {
                    if (CalbeVio.Logging.Logging.IsDebugging) {
                        CalbeVio.Logging.Logging.Log(this, "loadBool: " + b1);
                    }
                }),
                new PersistentBoolsItem(TAG9, new List<bool>(){true, false}, bl=>{
                    string blss = string.Empty;
                    foreach (bool bb in bl) {
                        blss = blss + bb + "/";
                    }
                    if (CalbeVio.Logging.Logging.IsDebugging) {
                        CalbeVio.Logging.Logging.Log(this, "loadBool[]: " + blss);
                    }
                })})).IsSuccess) {
                result.LogError();
            }

            // A single fallback row lets a missing TAG10 be recognised, although only the
            // concatenated rows are logged here.
            List<List<string>> siii;
            if (!(result = handler.LoadStringsList(FILE1, TAG10, out siii,
                new List<List<string>>() {
                    new List<string>() { "-d1", "-d2" }
                })).IsSuccess) {
                result.LogError();
            }
            string siiis = string.Empty;
            foreach (List<string> ssi in siii) {
                siiis += "{";
                foreach (string ss in ssi) {
                    siiis = siiis + ss + ", ";
                }
                siiis += "},";
            }
            if (CalbeVio.Logging.Logging.IsDebugging) {
                CalbeVio.Logging.Logging.Log(this, "result stringList: " + siiis);
            }
        }

        /// <summary>
        /// The bool overload chooses the source of the buffer. It restores from the server when the
        /// Network toggle is on; otherwise it uses the handler's own current bytes.
        /// </summary>
        private void loadByteArray(bool fromNetwork) {
            if (fromNetwork) {
                // A fresh configuration and NetworkSettings are built on every press, and Init is
                // called before GetNetwork is used.
                ApplicationConfiguration appConfig = new ApplicationConfiguration("APP_ID", "APP_KEY_PLACEHOLDER",
                    "APP_SECRET_PLACEHOLDER");
                NetworkSettings ns = new NetworkSettings(appConfig, null, Servers.Own, Protocols.Http);
                ns.Init();
                // The response is handed to this callback. Only a response without an error passes
                // its Result on to the byte[] overload; an error is just logged with its code and
                // message.
                System.Action<Network.Request.RestoreRequest.Response> r = (response) => {
                    if (!response.HasError()) {
                        if (CalbeVio.Logging.Logging.IsDebugging) {
                            CalbeVio.Logging.Logging.Log(this, "callback restore result: " + !response.HasError() + " (" + UnityEngine.Time.time + ")");
                        }
                        // Result goes to the byte[] overload, which runs the same reads as the
                        // local path.
                        loadByteArray(response.Result);
                    } else {
                        if (CalbeVio.Logging.Logging.IsDebugging) {
                            CalbeVio.Logging.Logging.Log(this, "callback restore error: " + response.Error.Code + " / " + response.Error.Message + " (" + UnityEngine.Time.time + ")");
                        }
                    }
                };
                // The key "Dummy" matches the one used by the backup in saveByteArray, so this
                // restores what Save Bytes uploaded with Network on.
                ns.GetNetwork().ExecuteRestoreRequest(r, "Dummy");
            } else {
                // Extracts the handler's bytes and injects them straight back, which pushes the
                // current contents through the serialized form before reading.
                loadByteArray(Settings.GetPersistenceByteArray().ExtractBytes());
            }
        }

        /// <summary>
        /// Writes the same values as saveFile, through the byte-array handler, then extracts the
        /// whole buffer. If requested, it also uploads that buffer.
        /// </summary>
        private void saveByteArray(bool toNetworkAsWell) {
            if (CalbeVio.Logging.Logging.IsDebugging) {
                CalbeVio.Logging.Logging.Log(this, "saveByteArray");
            }

            PersistenceHandlerByteArray handler = Settings.GetPersistenceByteArray();
            PersistenceResult result;
            if (!(result = handler.SaveInt(FILE1, TAG1, 100)).IsSuccess) {
                result.LogError();
            }
            if (!(result = handler.SaveFloat(FILE1, TAG2, 200.5f)).IsSuccess) {
                result.LogError();
            }
            if (!(result = handler.SaveString(FILE1, TAG3, "Test")).IsSuccess) {
                result.LogError();
            }
            if (!(result = handler.SaveStrings(FILE1, TAG4, new List<string>() { "A", "B" })).IsSuccess) {
                result.LogError();
            }
            if (!(result = handler.SaveInts(FILE1, TAG5, new List<int>() { 4, 5 })).IsSuccess) {
                result.LogError();
            }
            if (!(result = handler.SaveFloats(FILE1, TAG6, new List<float>() { 4.5f, 5.9f })).IsSuccess) {
                result.LogError();
            }

            if (!(result = handler.SaveBool(FILE1, TAG7, false)).IsSuccess) {
                result.LogError();
            }
            if (!(result = handler.SaveBool(FILE1, TAG8, true)).IsSuccess) {
                result.LogError();
            }
            if (!(result = handler.SaveBools(FILE1, TAG9, new List<bool>() { true, false, true })).IsSuccess) {
                result.LogError();
            }

            // Same nine-item batch and same type swap against FILE1 as in saveFile, so
            // loadByteArray can mirror loadFile.
            if (!(result = handler.SaveBatch(FILE2, new List<PersistentItem>() {
                new PersistentFloatItem(TAG1, 10.4f),
                new PersistentIntItem(TAG2, 12),
                new PersistentStringItem(TAG3, "Haha"),
                new PersistentFloatsItem(TAG4, new List<float>() { 1.2f, 3.4f }),
                new PersistentIntsItem(TAG5, new List<int>() { 6, 3 }),
                new PersistentStringsItem(TAG6, new List<string>() { "jj", "fg" }),
                new PersistentBoolItem(TAG7, false),
                new PersistentBoolItem(TAG8, true),
                new PersistentBoolsItem(TAG9, new List<bool>() { true, false, true })
            })).IsSuccess) {
                result.LogError();
            }

            if (!(result = handler.SaveStringsList(FILE1, TAG10,
                new List<List<string>>() {
                    new List<string>() { "1.1", "1.2" },
                    new List<string>() { "2.1", "2.2" },
                    new List<string>() { "3.1", "3.2", "3.3" }
                })).IsSuccess) {
                result.LogError();
            }

            // Extraction happens after all writes, so the buffer covers both FILE1 and FILE2,
            // including TAG10.
            byte[] bytes = handler.ExtractBytes();

            if (CalbeVio.Logging.Logging.IsDebugging) {
                CalbeVio.Logging.Logging.Log(this, "saveByteArray length: " + bytes.Length);
            }

            if (toNetworkAsWell) {
                ApplicationConfiguration appConfig = new ApplicationConfiguration("APP_ID", "APP_KEY_PLACEHOLDER",
                    "APP_SECRET_PLACEHOLDER");
                NetworkSettings ns = new NetworkSettings(appConfig, null, Servers.Own, Protocols.Http);
                ns.Init();
                System.Action<Network.Request.BackupRequest.Response> r = (response) => {
                    if (!response.HasError()) {
                        if (CalbeVio.Logging.Logging.IsDebugging) {
                            CalbeVio.Logging.Logging.Log(this, "callback backup result: " + response.Success + " (" + UnityEngine.Time.time + ")");
                        }
                    } else {
                        if (CalbeVio.Logging.Logging.IsDebugging) {
                            CalbeVio.Logging.Logging.Log(this, "callback backup error: " + response.Error.Code + " / " + response.Error.Message + " (" + UnityEngine.Time.time + ")");
                        }
                    }
                };
                // Uploads the extracted buffer under "Dummy", the key that loadByteArray(bool)
                // restores from.
                ns.GetNetwork().ExecuteBackupRequest(r, "Dummy", bytes);
            }
        }

        /// <summary>
        /// Backs the Network toggle. It starts false, so Save Bytes and Load Bytes stay local until
        /// the toggle is switched on.
        /// </summary>
        private bool network;

        /// <summary>
        /// Immediate-mode GUI: the buttons are redrawn on every OnGUI call, and each returns true
        /// only on the call where it is clicked, which runs its action right away. The buttons sit
        /// 50 pixels apart down the left edge.
        /// </summary>
        private void OnGUI() {
            if (GUI.Button(new Rect(10, 10, 200, 40), "Save File")) {
                saveFile();
            }
            if (GUI.Button(new Rect(10, 60, 200, 40), "Load File")) {
                loadFile();
            }
            if (GUI.Button(new Rect(10, 110, 200, 40), "Clear File")) {
                clearFile();
            }
            if (GUI.Button(new Rect(10, 160, 200, 40), "Exists File")) {
                existsFile();
            }
            if (GUI.Button(new Rect(10, 210, 200, 40), "Save Bytes")) {
                saveByteArray(network);
            }
            if (GUI.Button(new Rect(10, 260, 200, 40), "Load Bytes")) {
                loadByteArray(network);
            }
            if (GUI.Button(new Rect(10, 310, 200, 40), "Clear Bytes")) {
                clearByteArray();
            }
            if (GUI.Button(new Rect(10, 360, 200, 40), "Exists Bytes")) {
                existsByteArray();
            }
            // GUI.Toggle returns the new state, and it must be stored back into network or the
            // toggle would snap back to its old value on the next call.
            network = GUI.Toggle(new Rect(10, 410, 200, 40), network, "Network");
            if (GUI.Button(new Rect(10, 490, 200, 50), "Localisation scene")) {
                // Loads the scene by name. That scene must be included in the build for the load
                // to succeed.
                Application.LoadLevel("LocalisationTest");
            }
        }

        private static OnBackKeyPressedDelegate oh;
    }
}
