/*
 * Extends the standalone input module with a per-touch record of notified objects, created in
 * Start, while Process passes straight to the base module.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class MyStandAloneTouchInputModule : StandaloneInputModule {

    /// <summary>
    /// Maps a touch id to the objects notified for it, with the most recent first.
    /// </summary>
    Dictionary<int, List<GameObject>> notifiedGameObjects;

    protected override void Start ()
    {
        base.Start();
        notifiedGameObjects = new Dictionary<int, List<GameObject>>();
    }

    
    public override void Process ()
    {
        base.Process();
    }

    /// <summary>
    /// Returns true when go needs no notice: it is already in the list, or, with makeFirst, already
    /// at index 0. Otherwise it puts go at the front, creating the list the first time touchId is
    /// seen, and returns false.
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
