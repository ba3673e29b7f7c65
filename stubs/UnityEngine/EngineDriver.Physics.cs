// Stand-in for the Unity engine: the driver calls that deliver 2D collisions and triggers.
using System;
namespace UnityEngine {
public static partial class EngineDriver {
  // message: OnCollisionEnter2D / OnCollisionStay2D / OnCollisionExit2D, sent to both objects
  public static void DeliverCollision(string message, GameObject a, GameObject b, Vector2 point, Vector2 normal) {}
  // message: OnTriggerEnter2D / OnTriggerStay2D / OnTriggerExit2D, each side gets the other's collider
  public static void DeliverTrigger(string message, Collider2D a, Collider2D b) {}
}
}
