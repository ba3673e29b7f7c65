/*
 * A Unity harness for the network layer's request calls. Start builds NetworkSettings with a
 * persistence callback that logs the lists it receives, and pushes two back-key delegates when
 * none exist. Each request button issues one call (server time, backup, restore or purchase
 * verification). Its callback branches on HasError and logs either the result or the error code
 * and message, together with Time.time. When the Cancel toggle is on, each request is cancelled
 * right after it is issued. Other buttons read an external setting, log the sorted items of two
 * OrderHelper instances, or load another scene.
 */
using System;
using System.Collections.Generic;
using CalbeVio.Infrastructure;
using CalbeVio.Logging;
using CalbeVio.Network.Request;
using CalbeVio.Singleton;
using CalbeVio.SpitAndRun;
using UnityEngine;

using CalbeVio.Ads.Interstitial;

using CalbeVio.Billing;
using CalbeVio.Network;

namespace CalbeVio.Tests {
  using Logging = CalbeVio.Logging.Logging;

  public class NetworkTester : MonoBehaviour {
    private NetworkSettings Settings;

    /// <summary>
    /// The same id, which contains non-ASCII and punctuation characters, is passed to both backup
    /// and restore, so Restore asks for the data Backup stored under it.
    /// </summary>
    private string  UserId = "c74d9903776e34f8user1@Ö#e/'eąé";
    private bool    Cancel = false;

    private void Start() {
      // The callback receives a list of string lists. It logs the outer count, then each non-empty
      // inner list with its index, with items joined by ", ". For example, [[a, b], []] logs
      // "(0)a, b, " and skips index 1.
      Settings = Helper.GetNetworkSettings(strings => {
        Debug.Log("CalbeVio onPersist: " + strings.Count);
        for (int i = 0; i < strings.Count; i++) {
          var  str = string.Empty;
          for (int j = 0; j < strings[i].Count; j++) {
            str += strings[i][j] + ", ";
          }
          if (strings[i].Count > 0) {
            Debug.Log("CalbeVio onPersist: (" + i + ")" + str);
          }
        }
      });

      if (Logging.IsDebugging) {
        Logging.Log(this, "Start");
      }

      if (Singleton<BackKeyHandler>.Instance.GetDelegateCount() == 0) {

        // The variable is declared as null first so the lambda can refer to itself and pop exactly
        // that delegate before quitting. The second delegate is pushed after it and calls
        // PopDelegate with no argument.
        OnBackKeyPressedDelegate del = null;
        del = () => {
          Logging.Log(this, "A");
          Singleton<BackKeyHandler>.Instance.PopDelegate(del);
          Application.Quit();
        };
        Singleton<BackKeyHandler>.Instance.PushDelegate(del);

        Singleton<BackKeyHandler>.Instance.PushDelegate(() => {
          Logging.Log(this, "B");
          Singleton<BackKeyHandler>.Instance.PopDelegate();
        });
      }
    }

    private void TestTime() {

      // Both branches check Logging.IsDebugging, so with debugging off the request still runs but
      // the callback produces no output.
      var newTimeCallback = new Action<TimeRequest.Response>(delegate(TimeRequest.Response response) {
        if (!response.HasError()) {
          if (Logging.IsDebugging) {
            Logging.Log(this, "callback time result: " + response.ServerTime + " (" + Time.time + ")");
          }
        } else {
          if (Logging.IsDebugging) {
            Logging.Log(this, "callback time error: " + response.Error.Code + " / " + response.Error.Message + " (" + Time.time + ")");
          }
        }
      });

      var cancellableRequest = Settings.GetNetwork().ExecuteTimeRequest(newTimeCallback);
      // Cancel is read when the request is issued, so changing the toggle afterwards has no effect
      // on a request already started.
      if (Cancel) {
        cancellableRequest.Cancel();
      }
    }

    private void TestRestore() {
      var newDelegate = new Action<RestoreRequest.Response>(response => {
        if (!response.HasError()) {
          if (Logging.IsDebugging) {
            Logging.Log(this, "callback restore result: " + response.Result.Length + "/" + response.CreationTime + "/" + response.AlterationTime + "[" + response.DateTimeWhenBackedUp + "] (" + Time.time + ")");
          }
        } else {
          if (Logging.IsDebugging) {
            Logging.Log(this, "callback restore error: " + response.Error.Code + " / " + response.Error.Message + " (" + Time.time + ")");
          }
        }
      });

      // The restore callback logs the length of Result along with the creation, alteration and
      // backup times.
      var cancellableRequest = Settings.GetNetwork().ExecuteRestoreRequest(newDelegate, UserId);
      if (Cancel) {
        cancellableRequest.Cancel();
      }
    }

    private void TestBackup() {
      var newDelegate = new Action<BackupRequest.Response>(response => {
        if (!response.HasError()) {
          if (Logging.IsDebugging) {
            Logging.Log(this, "callback backup result: " + response.Success + " (" + Time.time + ")");
          }
        } else {
          if (Logging.IsDebugging) {
            Logging.Log(this, "callback backup error: " + response.Error.Code + " / " + response.Error.Message + " (" + Time.time + ")");
          }
        }
      });

      // Backs up the three-byte payload {1, 2, 3} under UserId. A later Restore for the same id
      // should report a Result length of 3 when it succeeds.
      var cancellableRequest = Settings.GetNetwork().ExecuteBackupRequest(newDelegate, UserId, new byte[] {1, 2, 3});
      if (Cancel) {
        cancellableRequest.Cancel();
      }
    }

    private void TestIAP() {
      var newDelegate = new Action<IAPVerificationRequest.Response>(response => {
        if (!response.HasError()) {
          if (Logging.IsDebugging) {
            Logging.Log(this, "callback iap result: " + response.BillingSystem + "/" + response.TransactionId + "/" + response.VerificationResult + " (" + Time.time + ")");
          }
        } else {
          if (Logging.IsDebugging) {
            Logging.Log(this, "callback iap error: " + response.Error.Code + " / " + response.Error.Message + " (" + Time.time + ")");
          }
        }
      });

      // The data is a JSON object whose "json" field is itself an escaped JSON receipt, with a
      // placeholder token, payload and signature. The productId passed below is the same string as
      // that receipt's orderId.
      var data = "{\"json\":\"{\\\"orderId\\\":\\\"12345678901234567890.1234567890123456\\\",\\\"packageName\\\":\\\"com.calbevio.spitandrun.android.googleplay\\\",\\\"productId\\\":\\\"com.calbevio.spitandrun.android.googleplay.starsbarrel\\\",\\\"purchaseTime\\\":1415786094341,\\\"purchaseState\\\":0,\\\"developerPayload\\\":\\\"DEVELOPER_PAYLOAD\\\",\\\"purchaseToken\\\":\\\"PURCHASE_TOKEN_PLACEHOLDER\\\"}\",\"developerPayload\":\"DEVELOPER_PAYLOAD\",\"signature\":\"SIGNATURE_PLACEHOLDER\"}";
      var productId = "12345678901234567890.1234567890123456";

      var cancellableRequest = Settings.GetNetwork().ExecuteIAPVerificationRequest(newDelegate, BillingSystems.GooglePlay, productId, data, false);
      if (Cancel) {
        cancellableRequest.Cancel();
      }
    }


    private void TestExtSet() {
      // The returned string is discarded; the call only exercises the lookup of this key.
      var _ = Settings.GetNetwork().GetExternalSettings().GetString("IAPV1MaxDeliveryAttempts");
    }

    private void TestOrder() {
      // The first helper is constructed with null and filled through Add with the int keys 4, 1,
      // 11 and 3. The second is built from a dictionary holding the same keys as strings. The two
      // logged lists can then be compared.
      var tmpOrderHelper = new OrderHelper<int, InterstitialTypes>(null);

      tmpOrderHelper.Add(4, InterstitialTypes.IAd);
      tmpOrderHelper.Add(1, InterstitialTypes.AdMob);
      tmpOrderHelper.Add(11, InterstitialTypes.Chartboost);
      tmpOrderHelper.Add(3, InterstitialTypes.AmazonAds);

      var dict2_ = new Dictionary<string, InterstitialTypes>();
      dict2_.Add("4", InterstitialTypes.IAd);
      dict2_.Add("1", InterstitialTypes.AdMob);
      dict2_.Add("3", InterstitialTypes.AmazonAds);
      dict2_.Add("11", InterstitialTypes.Chartboost);
      var tmpOrderHelper2 = new OrderHelper<string, InterstitialTypes>(dict2_);

      var list_ = tmpOrderHelper.GetSortedItems();
      foreach (var item in list_) {
        if (Logging.IsDebugging) {
          Logging.Log(this, item.ToString());
        }
      }

      var list2_ = tmpOrderHelper2.GetSortedItems();
      foreach (var item in list2_) {
        if (Logging.IsDebugging) {
          Logging.Log(this, item.ToString());
        }
      }
    }

    private void OnGUI() {
      if (GUI.Button(new Rect(10, 10, 200, 50), "Time")) {
        TestTime();
      }

      if (GUI.Button(new Rect(10, 70, 200, 50), "Backup")) {
        TestBackup();
      }

      if (GUI.Button(new Rect(10, 130, 200, 50), "Restore")) {
        TestRestore();
      }

      if (GUI.Button(new Rect(10, 190, 200, 50), "IAP")) {
        TestIAP();
      }

      if (GUI.Button(new Rect(10, 250, 200, 50), "Ext Set i R ")) {
        TestExtSet();
      }

      if (GUI.Button(new Rect(10, 310, 200, 50), "Order")) {
        TestOrder();
      }

      // GUI.Toggle returns the checkbox state on each OnGUI pass, so Cancel always holds the value
      // the next request will read.
      Cancel = GUI.Toggle(new Rect(10, 370, 200, 50), Cancel, "Cancel");

      if (GUI.Button(new Rect(10, 490, 200, 50), "Interstitial scene")) {
        Application.LoadLevel("InterstitialTest");
      }
    }
  }
}
