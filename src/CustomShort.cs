/*
 * A shorts catalogue entry that holds two colour vectors beside the ID, name key and price passed
 * to CustomBase; getTerminator uses the protected constructor to build a terminator with zero
 * vectors and base values of 0 and null.
 */
using UnityEngine;

public class CustomShort : CustomBase {

    #region acessors
    public Vector3 hsvShortA { get; private set; }
    public Vector3 hsvShortB { get; private set; }
    #endregion


    #region initialisation
    protected CustomShort() : base(0, null, 0) { 
        hsvShortA = Vector3.zero;
        hsvShortB = Vector3.zero;
        isTerminator = true;
    }

    public CustomShort(int id, string keyName, int price, Vector3 shortAHSV, Vector3 shortBHSV) : base(id, keyName, price) { 
        hsvShortA = shortAHSV;
        hsvShortB = shortBHSV;
    }

    public static CustomShort getTerminator() {
        var c = new CustomShort();
        c.isTerminator = true;
        return c;
    }
    #endregion

}
