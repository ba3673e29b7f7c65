/*
 * Logs Awake and Start when debugging is on, and from Start loads AllMainTest, so a scene
 * containing it hands straight back to that scene.
 */
using UnityEngine;
using CalbeVio.Singleton;
using CalbeVio.Logging;

namespace CalbeVio.Tests
{
    public class AllTesterMainReload : MonoBehaviour
    {
        void Awake()
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "Awake");
            }
        }

        void Start()
        {
            if (Logging.Logging.IsDebugging)
            {
                Logging.Logging.Log(this, "Start");
            }
            
            Application.LoadLevel("AllMainTest");
        }
    }
}
