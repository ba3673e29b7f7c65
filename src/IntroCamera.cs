/*
 * Empty component whose only effect is that Unity requires a Camera on its GameObject.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))] public class IntroCamera : MonoBehaviour
{
}
