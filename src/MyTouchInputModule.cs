/*
 * Adds custom HUD touch events on top of the touch input module. After the base processing each
 * frame, it raycasts every touch and sends start, enter and end to MyHUDTouchHandler components. A
 * per-touch list records the objects notified, with the most recent first. A touch that begins on
 * one button and slides onto another therefore gets an enter on the second, and on release every
 * recorded object gets an end. The dictionary is created in Start.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class MyTouchInputModule : TouchInputModule {

    Dictionary<int, List<GameObject>> notifiedGameObjects;

    protected override void Start ()
    {
        base.Start();
        notifiedGameObjects = new Dictionary<int, List<GameObject>>();
    }

    
    public override void Process ()
    {
        base.Process();

        foreach(Touch touch in Input.touches){
			bool drag, hover;
            PointerEventData pointerEvent = GetTouchPointerEventData( touch, out drag, out hover);
            if (touch.phase == TouchPhase.Began)
            {
                base.eventSystem.RaycastAll( pointerEvent, m_RaycastResultCache);
                var raycast = FindFirstRaycast(m_RaycastResultCache);
                // A begin sends start only to an object not yet recorded for this touch id.
                if (!_CheckIfAlreadyNotified( raycast.gameObject, pointerEvent.pointerId )){
                    ExecuteEvents.Execute<MyHUDTouchHandler>(raycast.gameObject, null , MyHUDTouchEvents.touchStartHandler);
                }

            }else if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled){
                List<GameObject> notified;
                notifiedGameObjects.TryGetValue( pointerEvent.pointerId, out notified);
                if (notified != null){
                    foreach(var go in notified){
                        ExecuteEvents.Execute<MyHUDTouchHandler>(go, null , MyHUDTouchEvents.touchEndHandler);
                    }
                    notifiedGameObjects.Remove(pointerEvent.pointerId);
                }

            }else if(touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Moved){
                base.eventSystem.RaycastAll( pointerEvent, m_RaycastResultCache);
                var raycast = FindFirstRaycast(m_RaycastResultCache);
                // Example: a touch begins on Left, giving [Left]. Sliding onto Right gives [Right,
                // Left] and an enter to Right. Sliding back moves Left to the front and sends Left
                // another enter.
                if (!_CheckIfAlreadyNotified( raycast.gameObject, pointerEvent.pointerId, true )){
                    ExecuteEvents.Execute<MyHUDTouchHandler>(raycast.gameObject, null , MyHUDTouchEvents.touchEnterHandler);
                }
            }
        }
    }

    /// <summary>
    /// Returns true only when go is already recorded, or is already first when makeFirst is set.
    /// Otherwise it inserts or moves go to the front and returns false; the first call for a touch
    /// id creates the list.
    /// </summary>
    private bool _CheckIfAlreadyNotified(GameObject go, int touchId, bool makeFirst = false){
        List<GameObject> gameObjects;
        notifiedGameObjects.TryGetValue(touchId, out gameObjects);
        if (gameObjects != null){
            if (makeFirst){
                // if it's already on top, keep it
                if (gameObjects.IndexOf(go) == 0){
                    return true;
                }else{
                    gameObjects.Remove(go);
                    gameObjects.Insert(0, go);
                    return false;
                }
            }else{
                if (gameObjects.Contains(go)){
                    return true;
                }else{
                    gameObjects.Insert(0, go);
                    return false;
                }
            }
        }else{
            gameObjects = new List<GameObject>();
            gameObjects.Insert(0, go);
            notifiedGameObjects.Add(touchId, gameObjects);
            return false;
        }
    }
}
