/*
 * A Unity on-screen harness that drives the multiplayer layer by hand. Start builds the
 * multiplayer and text settings, registers one prototype of each of three message classes, and
 * adds a quit handler to the back key when none is registered. OnGUI buttons call login, logout
 * and status checks, and can start a match. Every callback writes its text into LastMessage, which
 * the label draws each frame. The match handle is kept in LastGame, so the send and leave buttons
 * act on it and return early while it is null. The message classes at the end serialize a UTF-8
 * string prefixed by its byte count.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using CalbeVio.Logging;
using CalbeVio.Multiplayer;
using CalbeVio.Multiplayer.Game;
using CalbeVio.Multiplayer.Message;
using CalbeVio.Infrastructure;
using CalbeVio.Singleton;
using UnityEngine;

using CalbeVio.Tanks;
using CalbeVio.Text;

namespace CalbeVio.Tests {
  using Logging = CalbeVio.Logging.Logging;

  public class MultiplayerTester : MonoBehaviour {

    /// <summary>
    /// Holds the text of the latest action or callback. OnGUI draws it on every pass, so each
    /// handler replaces it rather than appending. It starts empty, so the label reads "Last msg: "
    /// until something happens.
    /// </summary>
    private string                  LastMessage = string.Empty;

    private MultiplayerSettings     MultiplayerSettings;
    private TextSettings            TextSettings;
    /// <summary>
    /// Holds the game returned by the latest matchMake. It stays null until Matchmake is pressed,
    /// which is why sendMsg, sendChatMsg and leaveRoom test it first.
    /// </summary>
    private IMultiplayerGame        LastGame;

    public MultiplayerTester() {

    }

    private void Start() {

      if (Logging.IsDebugging) {
        Logging.Log(this, "Start");
      }

      // The message list holds one instance of each class, made with its parameterless
      // constructor, so every payload is empty. The auto sign-in callback only reports its two
      // arguments to the log and the label.
      MultiplayerSettings = Helper.GetMultiplayerSettings(
        (arg1, arg2) => {
          if (Logging.IsDebugging) {
            Logging.Log(this, "auto signin: " + arg1 + "/" + arg2);
          }
          LastMessage = "auto signin: " + arg1 + "/" + arg2;
        },
        new List<MessageBase>() {
          new MyChatMessage(),
          new TestStringMessageV1(),
          new TestStringMessageV2()
        },
        false
      );

      TextSettings = Helper.GetTextSettings();

      // The quit delegate is pushed only while the shared BackKeyHandler has no delegates. Loading
      // this scene after another tester that already pushed one therefore does not add a second
      // handler.
      if (Singleton<BackKeyHandler>.Instance.GetDelegateCount() == 0) {
        Singleton<BackKeyHandler>.Instance.PushDelegate(() => {
          Application.Quit();
        });
      }
    }

    /// <summary>
    /// LogIn returns a value at once and may also report later through the callback. Both write
    /// LastMessage, so the label shows whichever wrote last. If the callback runs inside LogIn, the
    /// immediate result written afterwards replaces its text.
    /// </summary>
    private void login() {

      IMultiplayerSingleton multiplayer = MultiplayerSettings.GetMultiplayer();

      var result = multiplayer.LogIn((success, errorMessage) => {
        if (Logging.IsDebugging) {
          Logging.Log(this, "login callback: " + success + "/" + errorMessage);
        }
        LastMessage = "login callback: " + success + "/" + errorMessage;
      });
      if (Logging.IsDebugging) {
        Logging.Log(this, "login: " + result);
      }
      LastMessage = "login: " + result;
    }

    private void logout() {
      IMultiplayerSingleton multiplayer = MultiplayerSettings.GetMultiplayer();

      var result = multiplayer.LogOut();
      if (Logging.IsDebugging) {
        Logging.Log(this, "logout: " + result);
      }
      LastMessage = "logout: " + result;
    }

    private void isLoggedIn() {
      IMultiplayerSingleton multiplayer = MultiplayerSettings.GetMultiplayer();

      var result = multiplayer.IsLoggedIn();
      if (Logging.IsDebugging) {
        Logging.Log(this, "isLoggedIn: " + result);
      }
      LastMessage = "isLoggedIn: " + result;
    }

    /// <summary>
    /// LastMessage is set before the game starts, so the label reads "matchMake" while
    /// StartMultiplayerGame runs. Every delegate passed below reports by overwriting LastMessage.
    /// </summary>
    private void matchMake() {

      LastMessage = "matchMake";

        IMultiplayerSingleton multiplayer = MultiplayerSettings.GetMultiplayer();

        LastGame = multiplayer.StartMultiplayerGame(new MultiplayerGameSettings
          (
            1,
            1,
            0,
            timeoutMatchmakeInSeconds: 15,
            considerAbnormalExitIfNoMessageArrivedInSeconds: 15,
            checkAbnormalExitInSeconds: 5,
            sendStatusMessageIfRequiredInSeconds: 5,
            messageSentWithExceptionDelegate:     (message, exception) => {
              if (Logging.IsDebugging) {
                Logging.Log(this, "messageSentWithException: " + exception.Message);
              }
            },
            messageReceivedDelegate:              (sender, message, inOrder, online) => {
              // Builds one diagnostic line from the sender, type, protocol version, message
              // number, payload text and the inOrder and online flags. The message then handles
              // itself: string test messages log their Data, and MyChatMessage runs its text
              // through the word filter.
              var msg = "messageReceived: " + sender.Identifier + "/" + message.MessageType + "/" + message.ProtocolVersion + "/" + message.MessageNumber + "/" + message.ToString() + "/" + inOrder + "/" + online;
              if (Logging.IsDebugging) {
                Logging.Log(this, msg);
              }
              LastMessage = msg;
              message.Handle();
            },
            unknownMessageReceivedDelegate:       (sender, message) => {
              if (Logging.IsDebugging) {
                Logging.Log(this, "unknownMessageReceived: " + sender.Identifier + "/" + message.Length);
              }
              LastMessage = "unknownMessageReceived: " + sender.Identifier + "/" + message.Length;
            },
            messageReceivedWithExceptionDelegate: (sender, message, exception) => {
              if (Logging.IsDebugging) {
                Logging.Log(this, "messageReceivedWithException: " + sender.Identifier + "/" + message.Length + "/" + exception.Message);
              }
              LastMessage = "messageReceivedWithException: " + sender.Identifier + "/" + message.Length + "/" + exception.Message;
            },
            roomLeftDelegate:                     () => {
              if (Logging.IsDebugging) {
                Logging.Log(this, "roomLeft: ");
              }
              LastMessage = "roomLeft: ";
            },
            peersConnectedDelegate:               (peers) => {
              // Joins participant identifiers, each followed by ", ". For example, peers A and B
              // give "A, B, ", and an empty collection gives an empty string.
              string tmp = string.Empty;
              foreach (var participant in peers) {
                tmp += participant.Identifier + ", ";
              }
              if (Logging.IsDebugging) {
                Logging.Log(this, "peersConnected: " + tmp);
              }
              LastMessage = "peersConnected: " + tmp;
            },
            peersDisconnectedDelegate:            (peers) => {
              string tmp = string.Empty;
              foreach (var participant in peers) {
                tmp += participant.Identifier + ", ";
              }
              if (Logging.IsDebugging) {
                Logging.Log(this, "peersDisconnected: " + tmp);
              }
              LastMessage = "peersDisconnected: " + tmp;
            },
            allPlayersOfflineDelegate:             () => {
              if (Logging.IsDebugging) {
                Logging.Log(this, "allOthersOffline: ");
              }
              // When all other players go offline, the tester leaves the room itself through the
              // stored LastGame.
              LastGame.Leave();
              LastMessage = "allOthersOffline";
            },
            messageReceivedWithWrongReliabilityDelegate:  (sender, message) => {
              if (Logging.IsDebugging) {
                Logging.Log(this, "messageWithWrongReliability: ");
              }
              LastMessage = "messageWithWrongReliability";
            },
            setupProgressDelegate:                     (message, progress) => {
              if (Logging.IsDebugging) {
                Logging.Log(this, "matchMake progress: " + message + "/" + progress);
              }
              LastMessage = "matchMake progress: " + message + "/" + progress;
            },
            setupResultDelegate:                       (success) => {
              if (Logging.IsDebugging) {
                Logging.Log(this, "matchMake result: " + success);
              }
              LastMessage = "matchMake result: " + success;
            },
            setupTimeoutDelegate:                      () => {
              if (Logging.IsDebugging) {
                Logging.Log(this, "matchMake timout ");
              }
              LastMessage = "matchMake timeout";
            }
          )
        );

      if (Logging.IsDebugging) {
        Logging.Log(this, "matchMake: " + LastGame);
      }
      LastMessage = "matchMake: " + LastGame;
    }

    /// <summary>
    /// Sends an unreliable V1 string message carrying "testData" to every peer. With no game it
    /// only logs and returns, so the label keeps "sendMsg".
    /// </summary>
    private void sendMsg() {
      if (Logging.IsDebugging) {
        Logging.Log(this, "sendMsg");
      }
      LastMessage = "sendMsg";

      if (LastGame == null) {
        if (Logging.IsDebugging) {
          Logging.Log(this, "sendMsg - no last game");
        }
        return;
      }
      LastGame.SendMessageToAll(new TestStringMessageV1("testData"));
    }

    private void sendChatMsg() {
      if (Logging.IsDebugging) {
        Logging.Log(this, "sendChatMsg");
      }
      LastMessage = "sendChatMsg";

      if (LastGame == null) {
        if (Logging.IsDebugging) {
          Logging.Log(this, "sendChatMsg - no last game");
        }
        return;
      }

      // The literal text goes through OffensiveWordsAwareString first. The chat message is built
      // inside its callback from ResultString, so peers receive the processed text rather than the
      // literal.
      new OffensiveWordsAwareString("a spastic man", obj =>
        LastGame.SendMessageToAll(new MyChatMessage(obj.ResultString)),
        TextSettings,
        true
      );
    }

    private void leaveRoom() {
      if (Logging.IsDebugging) {
        Logging.Log(this, "leaveRoom");
      }
      LastMessage = "leaveRoom";

      if (LastGame == null) {
        if (Logging.IsDebugging) {
          Logging.Log(this, "leaveRoom - no last game");
        }
        return;
      }
      LastGame.Leave();
    }

    /// <summary>
    /// GUI.Button returns true only on the event in which it was clicked, so each handler runs once
    /// per click even though OnGUI may run several times per frame. The action buttons are stacked
    /// at 60-pixel steps starting at y=70, below the label.
    /// </summary>
    private void OnGUI() {
      GUI.Label(new Rect(10, 10, 1000, 50), "Last msg: " + LastMessage);

      if (GUI.Button(new Rect(10, 70, 200, 50), "Login")) {
        login();
      }

      if (GUI.Button(new Rect(10, 130, 200, 50), "Logout")) {
        logout();
      }

      if (GUI.Button(new Rect(10, 190, 200, 50), "IsLoggedIn")) {
        isLoggedIn();
      }

      if (GUI.Button(new Rect(10, 250, 200, 50), "Matchmake")) {
        matchMake();
      }

      if (GUI.Button(new Rect(10, 310, 200, 50), "Send Msg")) {
        sendMsg();
      }

      if (GUI.Button(new Rect(10, 370, 200, 50), "Send Chatmsg")) {
        sendChatMsg();
      }

      if (GUI.Button(new Rect(10, 430, 200, 50), "Leave Room")) {
        leaveRoom();
      }

      if (GUI.Button(new Rect(250, 70, 450, 50), "Text scene")) {
        // Application.LoadLevel switches to the scene named "TextTest", which has to be listed in
        // the build settings for the call to find it.
        Application.LoadLevel("TextTest");
      }
    }
  }

  /// <summary>
  /// Base class for the string test messages. WriteData emits a four-byte length in the machine's
  /// byte order, followed by the UTF-8 bytes, and ReadData reverses this. For example, "testData"
  /// is written as 8 (as four bytes) followed by its 8 text bytes, 12 bytes in all.
  /// </summary>
  public abstract class TestStringMessage : MessageBase {

    /// <summary>
    /// The parameterless constructor gives empty Data, so a prototype made for registration
    /// serializes as a zero length and no payload.
    /// </summary>
    protected TestStringMessage () : this(string.Empty) {
    }

    public TestStringMessage(string data) {
      Data = data;
    }

    public string Data { get; protected set; }

    protected override void WriteData(MemoryStream stream) {
      var bytes = Encoding.UTF8.GetBytes(Data);

      // BitConverter.GetBytes on the int length yields exactly four bytes, the same as
      // sizeof(UInt32), so the whole prefix is written.
      stream.Write(BitConverter.GetBytes(bytes.Length), 0, sizeof(UInt32));
      stream.Write(bytes, 0, bytes.Length);
    }

    protected override void ReadData(MemoryStream stream) {
      var buff = new byte[sizeof(UInt32)];

      stream.Read(buff, 0, sizeof(UInt32));

      var length = BitConverter.ToUInt32(buff, 0);

      // The declared length is checked against the bytes left in the stream before the buffer is
      // allocated. A corrupt prefix therefore throws instead of allocating a large array. For
      // example, with 5 bytes remaining and a prefix of 8, it throws EndOfStreamException.
      if (length > stream.Length - stream.Position) {
        throw new EndOfStreamException("Declared data length exceeds remaining message size.");
      }

      buff = new byte[length];

      stream.Read(buff, 0, (int) length);

      // A zero length yields an empty buffer and therefore an empty Data string.
      Data = Encoding.UTF8.GetString(buff);
    }

    public override void Handle() {
      if (Logging.IsDebugging) {
        Logging.Log(this, "Handle: " + Data);
      }
    }
  }

  /// <summary>
  /// An unreliable message of type 1, protocol version 1. It shares type 1 with TestStringMessageV2
  /// and differs from it only in the protocol version.
  /// </summary>
  public class TestStringMessageV1 : TestStringMessage {

    public TestStringMessageV1() : this(string.Empty) {
    }

    public TestStringMessageV1(string data) : base(data) {
    }

    public override bool IsReliable {
      get {
        return false;
      }
    }

    public override byte MessageType {
      get {
        return 1;
      }
    }

    public override byte ProtocolVersion {
      get {
        return 1;
      }
    }
  }

  /// <summary>
  /// The same payload format and type as V1, but with protocol version 2. It is also unreliable.
  /// </summary>
  public class TestStringMessageV2 : TestStringMessage {

    public TestStringMessageV2() : this(string.Empty) {
    }

    public TestStringMessageV2(string data) : base(data) {
    }

    public override bool IsReliable {
      get {
        return false;
      }
    }

    public override byte MessageType {
      get {
        return 1;
      }
    }

    public override byte ProtocolVersion {
      get {
        return 2;
      }
    }
  }

  /// <summary>
  /// A chat message of type 1 and protocol version 0 built on ChatMessage. On receipt, Handle runs
  /// Data through OffensiveWordsAwareString and only logs the original and resulting strings; it
  /// sends nothing back.
  /// </summary>
  public class MyChatMessage : ChatMessage {

    private const byte TYPE = 1;

    public MyChatMessage() : this(string.Empty) {
    }

    public MyChatMessage(string text) : base(text) {
    }

    public override byte MessageType {
      get {
        return TYPE;
      }
    }

    public override byte ProtocolVersion {
      get {
        return 0;
      }
    }

    public override void Handle() {
      new OffensiveWordsAwareString(Data, obj => {
          if (Logging.IsDebugging) {
            Logging.Log(this, "Handle: " + obj.OriginalString + "/" + obj.ResultString);
          }
        },
        Tanks.Helper.GetTextSettings(),
        true
      );
    }
  }
}
