/*
 * Lays out a row of bar elements made from a prefab, spaced elementDistance apart, and marks the
 * first activeAmount of them active. SetNumOfElements grows or shrinks the row.
 * SetNumOfActiveElements switches only the elements whose state changes, capped at the row length.
 */
using UnityEngine;
using System.Collections.Generic;

public class HudElementBar : HudElement {

    public HudElementBarElement elementPrefab;
    public float elementDistance = 5f;
    public bool hideInactiveGfxIfActive = true;

    private List<HudElementBarElement> elements;
    private int activeAmount ;

    public override void Awake ()
    {
        base.Awake();
        elements = new List<HudElementBarElement>();
        activeAmount = 0;
    }

    public void SetNumOfElements (int count)
    {
        if (elements.Count < count){
            for (int index = elements.Count; index < count; index++){
                var elem = (HudElementBarElement)Instantiate(elementPrefab);
                elem.Init();
                elem.myTransform.SetParent(myTransform, false);
                // Elements are placed by index along x; with distance 5, element 3 sits at x 15.
                elem.myRectTransform.localPosition = new Vector3(elementDistance*index, 0f, 0f);
                elements.Add(elem);
                // New elements start inactive, which matches activeAmount not counting them.
                elem.SetActive(false);
                elem.hideInactiveGfxIfActive = hideInactiveGfxIfActive;
                elem.Show(0f);

            }

        }else if (elements.Count > count){
            for (int i = count; i < elements.Count; i++){
                elements[i].Hide(true);
            }
            // The hidden tail leaves the list, and the active count is clamped so it never points
            // past the end.
            elements.RemoveRange(count, (elements.Count - count));
            activeAmount = Mathf.Min(activeAmount, count);

        }
    }

    public void SetNumOfActiveElements (int count)
    {
        // Example: with 4 elements and 2 active, asking for 6 is capped to 4 and activates indices
        // 2 and 3.
        count = Mathf.Min(count, elements.Count);
        if (activeAmount > count){
            for (int index = count; index < activeAmount; index++){
                elements[index].SetActive(false);
            }
        }else if (activeAmount < count){
            for (int index = activeAmount; index < count; index++){
                elements[index].SetActive(true);
            }
        }
        activeAmount = count;
    }
}
