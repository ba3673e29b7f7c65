/*
 * Vertex effect that moves the four corners of an image quad by separate offsets, turning the
 * rectangle into a trapezoid or another quadrilateral.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class TrapezoidImage : BaseVertexEffect {

	public Vector2 topLeft, topRight, bottomLeft, bottomRight;

	public override void ModifyVertices (List<UIVertex> verts)
	{
		if(!IsActive())
			return;

		// Expects the first four vertices in the order bottom-left, top-left, top-right,
		// bottom-right. For example, topLeft (10,0) moves that corner 10 units right.
		verts[0] = __change(verts[0], bottomLeft);
		verts[1] = __change(verts[1], topLeft);
		verts[2] = __change(verts[2], topRight);
		verts[3] = __change(verts[3], bottomRight);
	}

	/// <summary>
	/// UIVertex is a struct, so the changed copy has to be returned and stored back into the list.
	/// </summary>
	private UIVertex __change(UIVertex input, Vector2 offset){
		input.position.x += offset.x;
		input.position.y += offset.y;

		return input;
	}


}
