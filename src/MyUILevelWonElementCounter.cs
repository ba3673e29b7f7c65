/*
 * A level-won row that shows collected versus total for stars, keys, lives or skills. On reveal, a
 * coroutine counts the displayed number up from 0 to currentCount, with a beep each frame.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class MyUILevelWonElementCounter : MyUILevelWonElement
{
	public enum Type
	{
		None,
		Stars,
		Keys,
		Lifes,
        Skill
	};
	
	public Sprite starSprite;
	public Sprite keySprite;
	public Sprite liveSprite;
    public Sprite skillSprite;

    public Text counterText;
	public Text maxCountText;
	public Text collectedText;
	
	Type _type;
	int _maxCount;
	float _counterPhase;
	int _currentCount;
    
    public Type type { get { return _type; } set { __SetType(value); } }
	public int maxCount { get { return _maxCount; } set { _maxCount = value; maxCountText.text = "/ " + _maxCount;; } }
	public int currentCount { get { return _currentCount; } set { _currentCount = value; _counterPhase = 0.0f; counterText.text = "0";} }
	
	void __SetType(Type type)
	{
		_type = type;
		switch (_type)
		{
		case Type.Stars:
			icon.sprite = starSprite;
			break;
		case Type.Keys:
			icon.sprite = keySprite;
			break;
		case Type.Lifes:
			icon.sprite = liveSprite;
			break;
        case Type.Skill:
            icon.sprite = skillSprite;
            break;
		}

		collectedText.text = GameManager.getLocalizedText("_MenuXofYCollected");
	}
	
	void PlayBeep()
	{
		GameManager.PlaySound ("MenuStarBeep");
	}
	
	public override float ShowElement()
	{
		Show();
		PlayShowSound();
		// With nothing collected, no count-up runs and the text stays at 0.
		if (currentCount > 0)
		{
			_counterPhase = 0.0f;
			// The count-up lasts about 1/speed = currentCount/20 seconds. For example, 10 items
			// give speed 2, a 0.5 s count, and a requested wait of 1.0 s.
			float speed = 20.0f / currentCount;
			StartCoroutine(_StartCounter(speed));
			return 1.0f / speed + 0.5f;
		}
		return 1.0f;
	}
	
	IEnumerator _StartCounter(float speed)
	{
		while(_counterPhase <= 1.0f)
		{
			PlayBeep();
			_counterPhase += Time.deltaTime * speed;
			// Min keeps the text at currentCount when the phase passes 1 on the last frame.
			int textValue = (int)Mathf.Min((int)(_counterPhase * currentCount), currentCount);
			counterText.text = "" + textValue;
			yield return null;
		}
		yield break;
	}
}
