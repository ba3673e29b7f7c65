/*
 * Declares small shared contracts: a component that reports the base type it is registered under,
 * a marker telling whether an instance is the singleton object, and a custom HUD touch handler.
 */
using System;
using UnityEngine.EventSystems;

////////////////////////////////////////////////////////////////////////////////////////////////////
///
////////////////////////////////////////////////////////////////////////////////////////////////////

public interface IRegisteredComponent
{
	Type GetRegisteredComponentBaseClassType();
}

internal interface ISingletonMonoBehaviour
{
	bool isSingletonObject { get; }
}

/// <summary>
/// Extends IEventSystemHandler, so Unity's ExecuteEvents can dispatch these three touch calls to
/// components that implement it.
/// </summary>
public interface MyHUDTouchHandler : IEventSystemHandler
{
	void OnMyTouchStart();
	void OnMyTouchEnd();
	void OnMyTouchEnter();
}
