/*
 * Counts activations minus deactivations and, on every event, tells the target it is active only
 * while that count reaches eventCountToContinue.
 */
using UnityEngine;

// ReSharper disable once CheckNamespace
public class GameEventAggregate : GameEventReceiver
{
    private int __eventCounter;

    public GameEventReceiver target;

    public int eventCountToContinue = 2;
    
    public override void ActiveGameEventReceived(bool activated)
    {
        if (activated)
        {
            __eventCounter++;
        }
        else
        {
            __eventCounter--;
        }

        target.ActiveGameEventReceived(__eventCounter >= eventCountToContinue);
    } 
}
