using System.Collections.Generic;
using CalbeVio.Singleton;
using UnityEngine;

namespace CalbeVio.Infrastructure
{
	/// <summary>
	/// A stack of back-key handlers: the back key (Escape) calls the top one only. Handlers pop
	/// themselves when they are done.
	/// </summary>
	public class BackKeyHandler : Singleton<BackKeyHandler>
	{
		private readonly List<OnBackKeyPressedDelegate> delegates = new List<OnBackKeyPressedDelegate>();

		private void Update()
		{
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				InvokeApplicationBackKeyHandler();
			}
		}

		public void PushDelegate(OnBackKeyPressedDelegate backKeyDelegate)
		{
			delegates.Add(backKeyDelegate);
		}

		public void PopDelegate()
		{
			if(delegates.Count > 0)
			{
				delegates.RemoveAt(delegates.Count - 1);
			}
		}

		/// <summary>
		/// Removes the given handler wherever it is in the stack; an unknown one is ignored.
		/// </summary>
		public void PopDelegate(OnBackKeyPressedDelegate backKeyDelegate)
		{
			int index = delegates.LastIndexOf(backKeyDelegate);
			if(index >= 0)
			{
				delegates.RemoveAt(index);
			}
		}

		public int GetDelegateCount()
		{
			return delegates.Count;
		}

		/// <summary>
		/// Acts as one back-key press.
		/// </summary>
		public void InvokeApplicationBackKeyHandler()
		{
			if(delegates.Count > 0)
			{
				delegates[delegates.Count - 1]();
			}
		}
	}//class
}//ns
