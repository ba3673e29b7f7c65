/*
 * Base for on/off event targets; the overload taking a source discards it and calls the one
 * without.
 */
using UnityEngine;

public abstract class GameEventReceiver : MonoBehaviour
{
	public virtual void ActiveGameEventReceived(bool activated)
	{
	}

	public virtual void ActiveGameEventReceived(bool activated, GameObject source)
	{
		this.ActiveGameEventReceived(activated);
	}
}
