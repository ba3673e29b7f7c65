/*
 * Builds the level-won summary. Start creates counters for stars, keys, lives and skills, a time
 * row and a trophy from prefabs, fills them from run and level data, and queues them in
 * allElements. A coroutine then reveals the elements one after another, waiting after each for the
 * seconds its ShowElement returns, and finally plays the win voice line.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class MyUILevelWon : MyUIElement
{
	public MyUILevelWonElementCounter counterPrefab;
	public MyUILevelWonElementTime timePrefab;
	public MyUILevelWonElementTrophy trophyPrefab;
	public Text wonText;
	
	private List<MyUILevelWonElement> allElements;
	private MyUILevelWonElementCounter starCounter;
	private MyUILevelWonElementCounter keyCounter;
	private MyUILevelWonElementCounter lifeCounter;
    private MyUILevelWonElementCounter skillCounter;
    private MyUILevelWonElementTime timeElement;
    private MyUILevelWonElementTrophy trophyElement;

    // Use this for initialization
    void Start()
    {
        allElements = new List<MyUILevelWonElement>();
        wonText.text = GameManager.getLocalizedText("_MenuLevelWon");
        float space = 8.0f;
        // Each row first decrements currentY, so stars, keys, lives, skills and time land at y =
        // 25, 17, 9, 1 and -7.
        float currentY = 33.0f;
        
        // STAR
        starCounter = (MyUILevelWonElementCounter)Instantiate(counterPrefab);
        starCounter.myTransform.SetParent(myTransform, false);
        starCounter.myRectTransform.localPosition = new Vector3(0.0f, currentY -= space, 0.0f);
        starCounter.type = MyUILevelWonElementCounter.Type.Stars;
		int count = StarPowerup.getOverallCount();
		int collected = GameManager.runData.getCollectedStarsCount();
		// Setting maxCount and currentCount resets the counter text to 0. The number only counts
		// up when ShowElement runs.
		starCounter.maxCount = count;
		starCounter.currentCount = collected;
		allElements.Add(starCounter);
	
		// KEY
        keyCounter = (MyUILevelWonElementCounter)Instantiate(counterPrefab);
        keyCounter.myTransform.SetParent(myTransform, false);
        keyCounter.myRectTransform.localPosition = new Vector3(0.0f, currentY -= space, 0.0f);
        keyCounter.type = MyUILevelWonElementCounter.Type.Keys;
		// Keys come from the current level's data. Stars and lives compare run data against
		// overall powerup totals.
		keyCounter.maxCount = GameManager.getCurrentLevelData().getLevelKeyCount();
		keyCounter.currentCount = GameManager.getCurrentLevelData().getCollectedKeyCount();
		allElements.Add(keyCounter);
		
		// LIFE
        lifeCounter = (MyUILevelWonElementCounter)Instantiate(counterPrefab);
        lifeCounter.myTransform.SetParent(myTransform, false);
        lifeCounter.myRectTransform.localPosition = new Vector3(0.0f, currentY -= space, 0.0f);
        lifeCounter.type = MyUILevelWonElementCounter.Type.Lifes;
        lifeCounter.maxCount = LifePowerup.getOverallCount();
        lifeCounter.currentCount = GameManager.runData.getCollectedLifesCount();
        allElements.Add(lifeCounter);

        skillCounter = (MyUILevelWonElementCounter)Instantiate(counterPrefab);
        skillCounter.myTransform.SetParent(myTransform, false);
        skillCounter.myRectTransform.localPosition = new Vector3(0.0f, currentY -= space, 0.0f);
        skillCounter.type = MyUILevelWonElementCounter.Type.Skill;
        skillCounter.maxCount = SkillPowerup.getOverallCount();
        // For skills, the total comes from SkillPowerup and the collected count from the current
        // level's data.
        skillCounter.currentCount = GameManager.getCurrentLevelData().getCollectedSkillCount();
        allElements.Add(skillCounter);

		// TIME
        timeElement = (MyUILevelWonElementTime)Instantiate(timePrefab);
		timeElement.myTransform.SetParent(myTransform, false);
		timeElement.myRectTransform.localPosition = new Vector3(0.0f, currentY -= space, 0.0f);
		float time = GameManager.runData.levelTime;
		float toBeat = GameManager.getCurrentLevelData().levelGoldTime;
		SpitNRun.Achievement.Rating rating = GameManager.runData.rating;
		// The gold target is shown only when the run's rating is not Gold.
		timeElement.Init(MyHelper.getTimeStringMinSec(time), MyHelper.getTimeStringMinSec(toBeat), rating != SpitNRun.Achievement.Rating.Gold);
		allElements.Add(timeElement);
		
		// TROPHY
		trophyElement = (MyUILevelWonElementTrophy)Instantiate(trophyPrefab);
		// The trophy keeps its prefab position; no localPosition is set for it.
		trophyElement.myTransform.SetParent(myTransform, false);
		trophyElement.rating = rating;
		// The run's rating is written back as the calculated rating.
		GameManager.runData.SetCalculatedRating(rating);
		allElements.Add(trophyElement);
		
		StartCoroutine(_DisplayAll());
    }
	
	IEnumerator _DisplayAll()
	{
		// There is a one-second pause before the first element appears.
		yield return new WaitForSeconds(1.0f);
		foreach (var element in allElements)
		{
			// Counters wait longer the more they count. The trophy returns 0, so the voice line
			// follows it at once.
			yield return new WaitForSeconds(element.ShowElement());
		}
		
		PlayerVoice.PlayLevelWon(SpitNRun.Gender.Boy);
		yield break;
	}
}
