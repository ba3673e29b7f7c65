/*
 * Hair entry that adds an HSV vector. getTerminator builds a marker entry with ID 0, the default
 * key, price 0 and a zero vector.
 */
using UnityEngine;

public class CustomHair : CustomBase
{
    protected CustomHair() : base(0, null, 0)
    {
        hsvHair = Vector3.zero;
        isTerminator = true;
    }

    public CustomHair(int id, string keyName, int price, Vector3 hairHSV) : base(id, keyName, price)
    {
        hsvHair = hairHSV;
    }

    public Vector3 hsvHair { get; private set; }
    
    public static CustomHair getTerminator()
    {
        return new CustomHair {isTerminator = true};
    }
}
