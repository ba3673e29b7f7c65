/*
 * A Unity harness that opens offerwalls. Start builds OfferwallSettings from network settings with
 * no persistence callback, passes the reward, open and close handlers (which only log), and adds a
 * quit-on-back delegate when none exists. Buttons show the Tapjoy wall or the MainType wall, or
 * load the persistence scene.
 */
using CalbeVio.Ads.Offerwall;
using CalbeVio.Logging;
using CalbeVio.Infrastructure;
using CalbeVio.Singleton;
using CalbeVio.SpitAndRun;
using UnityEngine;

namespace CalbeVio.Tests {
  using Logging = CalbeVio.Logging.Logging;

  public class OfferwallTester : MonoBehaviour {
    private OfferwallSettings Settings;

    /// <summary>
    /// The "Fyber OW" button shows whatever type this field holds, so changing the field changes
    /// what that button opens.
    /// </summary>
    private OfferwallTypes      MainType = OfferwallTypes.Fyber;

    public OfferwallTester() {
    }

    private void Start() {

      if (Logging.IsDebugging) {
        Logging.Log(this, "Start");
      }

      Settings = Helper.GetOfferwallSettings(
        Helper.GetNetworkSettings(null),
        OnRewardReceived,
        Opened,
        Closed,
        false
      );

      if (Singleton<BackKeyHandler>.Instance.GetDelegateCount() == 0) {
        Singleton<BackKeyHandler>.Instance.PushDelegate(() => Application.Quit());
      }
    }

    private void OnRewardReceived(int amount) {
      if (Logging.IsDebugging) {
        Logging.Log(this, "received reward: " + amount);
      }
    }

    private void Opened() {
      if (Logging.IsDebugging) {
        Logging.Log(this, "Opened!!!");
      }
    }

    private void Closed() {
      if (Logging.IsDebugging) {
        Logging.Log(this, "Closed!!!");
      }
    }

    private void showOfferwall(OfferwallTypes type) {
      if (Logging.IsDebugging) {
        Logging.Log(this, "ShowOfferwall");
      }
      // The offerwall is looked up from the settings on every press; nothing is cached here.
      Settings.GetOfferwall(type).ShowOfferwall();
    }

    private void OnGUI() {

      if (GUI.Button(new Rect(10, 10, 200, 50), "Tapjoy OW")) {
        showOfferwall(OfferwallTypes.Tapjoy);
      }

      if (GUI.Button(new Rect(10, 70, 200, 50), "Fyber OW")) {
        showOfferwall(MainType);
      }

      if (GUI.Button(new Rect(10, 130, 200, 50), "Persistence scene")) {
        Application.LoadLevel("PersistenceTest");
      }
    }
  }
}
