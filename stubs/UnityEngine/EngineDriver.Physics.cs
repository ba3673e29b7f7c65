// Stand-in for the Unity engine: the driver calls that deliver 2D collisions and triggers.
using System;
namespace UnityEngine {
public static partial class EngineDriver {
  // message: OnCollisionEnter2D / OnCollisionStay2D / OnCollisionExit2D, sent to both objects
  public static void DeliverCollision(string message, GameObject a, GameObject b, Vector2 point, Vector2 normal) {
    Collision2D forA = CollisionSeenBy(a, b, point, normal), forB = CollisionSeenBy(b, a, point, -normal);
    SendMessage(a, message, forA);
    SendMessage(b, message, forB);
  }
  // message: OnTriggerEnter2D / OnTriggerStay2D / OnTriggerExit2D, each side gets the other's collider
  // (on the collider's object, and on its Rigidbody2D's object when that is another one, as Unity does)
  public static void DeliverTrigger(string message, Collider2D a, Collider2D b) {
    SendTrigger(a, message, b);
    SendTrigger(b, message, a);
  }
  // names a layer for LayerMask.NameToLayer (the project's own layers, kept across Reset like its settings; Unity's built-in ones are known)
  public static void SetLayerName(int layer, string name) => LayerMask.names[layer] = name;
  // this part's state back to its defaults on Reset
  static partial void ResetParts() {
    RenderTexture.active = null; RenderSettings.Reset();
    Gizmos.color = Color.white; Gizmos.matrix = Matrix4x4.identity;
  }

  static void SendTrigger(Collider2D self, string message, Collider2D other) {
    SendMessage(self.gameObject, message, other);
    Rigidbody2D body = self.attachedRigidbody;
    if (body != null && body.gameObject != self.gameObject) SendMessage(body.gameObject, message, other);
  }
  // the contact as self sees it: the other's collider and object, the normal towards self, self's velocity relative to the other's
  static Collision2D CollisionSeenBy(GameObject self, GameObject other, Vector2 point, Vector2 normal) => new Collision2D {
    m_Collider = other.GetComponent<Collider2D>() ?? other.GetComponentInChildren<Collider2D>(), m_GameObject = other,
    m_Contacts = new[] { new ContactPoint2D(point, normal) }, m_RelativeVelocity = VelocityOf(self) - VelocityOf(other) };
  static Vector2 VelocityOf(GameObject go) { Rigidbody2D body = go.GetComponentInParent<Rigidbody2D>(); return body != null ? body.velocity : Vector2.zero; }
}
}
