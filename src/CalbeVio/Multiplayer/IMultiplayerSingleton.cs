/*
 * Defines the backend-neutral multiplayer entry point and its shared settings and base class.
 * MultiplayerSettings builds the message factory and, through GetMultiplayer, picks the backend
 * singleton for the build target, registering itself with it the first time.
 * MultiplayerSingletonBase keeps the set of started games, and on each of its Update calls it
 * ticks every game and removes finished ones. It also forwards application pause to every started
 * game and asks every game to leave before sign-out.
 */
using System;
using System.Collections.Generic;
using CalbeVio.Singleton;
using CalbeVio.Multiplayer.Game;

namespace CalbeVio.Multiplayer
{
	public interface IMultiplayerSingleton
	{
		void RegisterSettings(MultiplayerSettings settings);
		bool LogIn(Action<bool, string> callback);
		bool LogOut();
		bool IsLoggedIn();
		IMultiplayerGame StartMultiplayerGame(MultiplayerGameSettings multiplayerGameSettings);
	}

	/// <summary>
	/// One instance is shared by the backend singleton and every game it starts; games read
	/// MessageFactory from it to decode incoming bytes.
	/// </summary>
	public class MultiplayerSettings
	{
		protected bool Initialized;
		
		public MultiplayerSettings(GooglePlayGames.GooglePlayGamesMultiplayerSettings googlePlayGamesSettings,
			EditorDummy.EditorMultiplayerSettings editorMultiplayerSettings,
			List<Message.MessageBase> supportedMessages)
		{
			if (Logging.Logging.IsDebugging)
			{
				Logging.Logging.Info(this, "ctor");
			}

			GooglePlayGamesMultiplayerSettings = googlePlayGamesSettings;
			EditorMultiplayerSettings = editorMultiplayerSettings;
			
			// The caller's messages are registered first and StatusMessage last. Registering again
			// for the same type and version replaces the earlier entry, so a caller message using
			// type 0 and version 0 would be replaced by StatusMessage.
			MessageFactory = new CalbeVio.Multiplayer.Message.MessageFactory();
			
			foreach (var message in supportedMessages)
			{
				MessageFactory.Register(message);
			}
			
			MessageFactory.Register(new Message.StatusMessage());
		}

		public CalbeVio.Multiplayer.GooglePlayGames.GooglePlayGamesMultiplayerSettings GooglePlayGamesMultiplayerSettings { get; protected set; }
		 
		public CalbeVio.Multiplayer.EditorDummy.EditorMultiplayerSettings EditorMultiplayerSettings { get; protected set; }

		/// <summary>
		/// To be called before starting multiplayer, MultiplayerSingleton.Start is too late 
		/// (as StartMultiplayerGame can be called already), so it can be called manually,
		/// repeated calls have no effect
		/// </summary>
		public void Init()
		{
			if (!Initialized)
			{
				// The flag is set before GetMultiplayer is called, because GetMultiplayer calls
				// Init again; without this order, the two methods would call each other without
				// end.
				Initialized = true;
				IMultiplayerSingleton inst = GetMultiplayer();
				if (inst != null)
				{
					inst.RegisterSettings(this);
				}
			}
		}

		public IMultiplayerSingleton GetMultiplayer()
		{
			Init();
			return GetMultiplayerInternal();
		}

		/// <summary>
		/// The editor check comes first. A build target that is neither the editor nor Android with
		/// Google Play gets null, and then Init registers nothing.
		/// </summary>
		private IMultiplayerSingleton GetMultiplayerInternal()
		{
			if (Target.BuildTarget.IsEditor())
			{
				return EditorDummy.EditorMultiplayerSingleton.Instance;
			}
			if (Target.BuildTarget.IsAndroidGooglePlay())
			{
				return GooglePlayGames.GooglePlayGamesMultiplayerSingleton.Instance;
			}
			return null;
		}

		public Message.MessageFactory MessageFactory { get; protected set; }
	}

	/// <summary>
	/// Handles the started games and the settings for a backend. A subclass supplies sign-in and
	/// game creation, and must pass each new game to AddStartedGame so it gets updated and paused.
	/// </summary>
	public abstract class MultiplayerSingletonBase<T> : Singleton.Singleton<T>, IMultiplayerSingleton where T : UnityEngine.MonoBehaviour
	{
		/// <summary>
		/// Stays null until RegisterSettings runs, either from MultiplayerSettings.Init or from
		/// Start when it was set earlier.
		/// </summary>
		protected MultiplayerSettings Settings;
		
		// ------------------------------------------------------------------------
		// IMPLEMENTATION
		// ------------------------------------------------------------------------
		
		private List<IMultiplayerGame> GamesToRemove = new List<IMultiplayerGame>();
		
		/// <summary>
		/// Games are added when started and removed by Update once IsFinished reports true.
		/// </summary>
		protected HashSet<IMultiplayerGame> StartedGames = new HashSet<IMultiplayerGame>();
		
		// ------------------------------------------------------------------------
		// INIT
		// ------------------------------------------------------------------------
		
		protected abstract void InitOnStart();

		protected bool SignedIn { get; set; }
	
		/// <summary>
		/// Registers any settings set before Start again, so the subclass's registration work runs
		/// even if Init happened first. The Google Play subclass guards its auto sign-in with a
		/// flag, so it tries sign-in only once.
		/// </summary>
		private void Start()
		{
			if (Settings != null)
			{
				RegisterSettings(Settings);
			}
			
			InitOnStart();
		}
	
		public virtual void RegisterSettings(MultiplayerSettings settings)
		{
			if (Logging.Logging.IsDebugging)
			{
				Logging.Logging.Info(this, "RegisterSettings");
			}
			this.Settings = settings;
		}
		
		// ------------------------------------------------------------------------
		// LOG IN
		// ------------------------------------------------------------------------
	
		public abstract bool LogIn(Action<bool, string> callback);
		
		/// <summary>
		/// Asks every started game to leave and returns true. The Google Play subclass calls this
		/// only while signed in, before it signs out.
		/// </summary>
		public virtual bool LogOut()
		{
			CleanUpBeforeSignOut();
			
			return true;
		}
		
		public virtual bool IsLoggedIn()
		{
			return this.SignedIn;
		}
		
		// ------------------------------------------------------------------------
		// PAUSE
		// ------------------------------------------------------------------------

		private void OnApplicationPause(bool pauseStatus)
		{
			foreach (var game in StartedGames)
			{
				game.OnApplicationPause(pauseStatus);
			}
		}
		
		// ------------------------------------------------------------------------
		// MULTIPLAYER
		// ------------------------------------------------------------------------
		
		/// <summary>
		/// The parameter may be a different instance than this.Settings
		/// </summary>
		public abstract IMultiplayerGame StartMultiplayerGame(MultiplayerGameSettings multiplayerGameSettings);

		// ------------------------------------------------------------------------
		// UPDATE
		// ------------------------------------------------------------------------
		
		private void Update()
		{
			// Finished games are collected first and removed after the loop, because removing from
			// the HashSet while iterating over it would make the enumerator throw. The list is
			// reused and cleared on each call.
			GamesToRemove.Clear();
			foreach (var game in StartedGames)
			{
				game.Update();
				
				if (game.IsFinished())
				{
					GamesToRemove.Add(game);
				}
			}
			
			foreach (var game in GamesToRemove)
			{
				RemoveStartedGame(game);
				
				if (Logging.Logging.IsDebugging)
				{
					Logging.Logging.Log(this, "RemovingGame: " + game);
				}
			}
		}
		
		protected void AddStartedGame(IMultiplayerGame game)
		{
			if (Logging.Logging.IsDebugging)
			{
				Logging.Logging.Log(this, "AddStartedGame: " + game);
			}
			
			StartedGames.Add(game);
		}
		
		protected void RemoveStartedGame(IMultiplayerGame game)
		{
			if (Logging.Logging.IsDebugging)
			{
				Logging.Logging.Log(this, "RemoveStartedGame: " + game);
			}
			
			StartedGames.Remove(game);
		}
		
		// ------------------------------------------------------------------------
		// HELPER
		// ------------------------------------------------------------------------

		/// <summary>
		/// Any subclass can decide to clean up rooms before leaving. So lets call a leave on everything at the moment
		/// </summary>
		private void CleanUpBeforeSignOut()
		{
			// The games are not removed here; each one leaves StartedGames on a later Update once
			// it reports finished.
			foreach (var game in StartedGames)
			{
				game.Leave();
			}
		}
	}
}
