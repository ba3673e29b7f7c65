/*
 * Hand entry that adds an HSV vector. getTerminator builds a marker entry with ID 0, the default
 * key, price 0 and a zero vector.
 */
using UnityEngine;

public class CustomHand : CustomBase
{
    protected CustomHand() : base(0, null, 0)
    {
        hsvHand = Vector3.zero;
        isTerminator = true;
    }

    public CustomHand(int id, string keyName, int price, Vector3 handHSV) : base(id, keyName, price)
    {
        hsvHand = handHSV;
    }

    public Vector3 hsvHand { get; private set; }

    public static CustomHand getTerminator()
    {
        return new CustomHand {isTerminator = true};
    }
}
