/*
 * Draws the saliva gauge. The water height grows with the saliva amount, and a cover piece gets
 * shorter as the number of slots rises and is hidden at five.
 */
using UnityEngine;

public class HudSalivaBar : HudElement {

	public RectTransform corcTransform;
	public RectTransform waterTransform;

    static int maxSalivaLevel = 5;
    private float[] _heightForSkillLevel = new[] { 23.4f, 17f, 10.6f };

    static float salivaLevelDistance = 6.5f;
    static float salivaStartLevel = 6.5f;

    private int maxSlots;

    public override void Awake ()
    {
        base.Awake();
        maxSlots = 2;
    }

    public void SetMaxSlots(int count)
    {
        // Clamps the count to 2..5; slot counts 2, 3 and 4 index the height table at 0, 1 and 2.
        int newVal = Mathf.Max(Mathf.Min(count, maxSalivaLevel), 2);
        if (newVal != maxSlots){
            maxSlots = newVal;
            if (maxSlots >= 5){
                corcTransform.gameObject.SetActive(false);
            }else{
                corcTransform.gameObject.SetActive(true);
                var size = corcTransform.sizeDelta;
                size.y = _heightForSkillLevel[maxSlots - 2];
                corcTransform.sizeDelta = size;
            }

        }
    }

	public void SetSalivaLevel (float amount)
    {
        amount = Mathf.Max(Mathf.Min(amount, maxSlots), 0f);
        // Example: amount 2 gives 6.5 + 6.5 × 2 = 19.5; the amount is first clamped to
        // 0..maxSlots.
        float height = salivaStartLevel + salivaLevelDistance * amount;
        var size = waterTransform.sizeDelta;
        size.y = height;
        waterTransform.sizeDelta = size;
	}

    
}
