// Support for the outside-SDK stand-ins of stubs/ (no outside library of its own): a hidden kept object that
// runs SDK callbacks on a later frame and holds each stand-in's state, so both (and the SDKs' static
// listeners) go when the engine is reset.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

internal class SdkStandIn : MonoBehaviour
{
    private static SdkStandIn instance;

    private readonly List<KeyValuePair<int, Action>> pending = new List<KeyValuePair<int, Action>>();
    private readonly Dictionary<Type, object> states = new Dictionary<Type, object>();

    private static SdkStandIn Instance
    {
        get
        {
            if (!instance)
            {
                var go = new GameObject("SdkStandIn");
                go.hideFlags = HideFlags.HideAndDontSave;
                DontDestroyOnLoad(go);
                instance = go.AddComponent<SdkStandIn>();
            }

            return instance;
        }
    }

    // Runs the action in the first frame that starts after this call.
    public static void Later(Action action)
    {
        Instance.pending.Add(new KeyValuePair<int, Action>(Time.frameCount, action));
    }

    public static T State<T>() where T : new()
    {
        object state;
        if (!Instance.states.TryGetValue(typeof(T), out state))
        {
            Instance.states[typeof(T)] = state = new T();
        }

        return (T)state;
    }

    // Goes only with an engine reset: the SDKs' static listeners of the old objects go with it.
    private void OnDestroy()
    {
        foreach (var type in new[] { typeof(ChartboostSDK.Chartboost), typeof(AmazonAdListener), typeof(TapjoyPlugin), typeof(Pollfish), typeof(AdColony) })
        {
            foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (typeof(Delegate).IsAssignableFrom(field.FieldType))
                {
                    field.SetValue(null, null);
                }
            }
        }
    }

    private void Update()
    {
        var due = pending.FindAll(p => p.Key < Time.frameCount);
        pending.RemoveAll(p => p.Key < Time.frameCount);
        foreach (var p in due)
        {
            p.Value();
        }
    }
}
