/*
 * MyUIElement with no additions of its own, usable as a plain element component.
 */
using UnityEngine;

public class MyUIElement3D : MyUIElement {


}
