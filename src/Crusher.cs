/*
 * Decides whether a collision normal means being pressed from this crusher's side, and whether a
 * set of crushers covers both top and bottom. When the crusher sits under a DynamicObject, a hit
 * only counts while that object is still or moving toward the contact.
 */
using UnityEngine;
using System.Collections.Generic;

// ReSharper disable once CheckNamespace
public class Crusher : MonoBehaviour
{
    public CrushDirection direction;

    private DynamicObject dynamicObj;

    void Awake()
    {
        dynamicObj = GetComponentInParent<DynamicObject>();
    }

    public bool willCrush(Vector2 normal)
    {
        if (dynamicObj)
        {
            switch (direction)
            {
                case CrushDirection.Top:
                    // Top: the normal points mostly down (y below -0.5), and a parent object must
                    // not be moving up.
                    return normal.y < -0.5f && dynamicObj.moveDirection().y <= 0;
                case CrushDirection.Bottom:
                    return normal.y > 0.5f && dynamicObj.moveDirection().y >= 0;
            }
        }
        else
        {
            switch (direction)
            {
                case CrushDirection.Top:
                    return normal.y < -0.5f;
                case CrushDirection.Bottom:
                    return normal.y > 0.5f;
            }
        }

        return false;
    }

    public static bool isDangerous(List<Crusher> crushers)
    {
        int directionSum = 0;

        foreach (var c in crushers)
        {
            // Directions are OR-ed together as flags, so repeats add nothing, and the result must
            // contain every bit of CrushDirection.Both.
            directionSum |= (int)c.direction;
        }

        return (directionSum & (int)CrushDirection.Both) == (int)CrushDirection.Both;
    }
}
