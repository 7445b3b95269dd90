/*
 * Tracks a stored count of one power-up. It loads the count from the data store when constructed,
 * awards one more when a score reaches the threshold, and spends one when triggered. The trigger
 * icon shows only while the count is above zero, and a label displays the count.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

class AwardablePowerUp
{
	private int awardingScore;
	private GameObject powerupNotification;
	private IDataStore dataStore;
	private GameObject powerUpTriggerIcon;
	private Text powerUpCount;
	private int numberOfPowerUps;
	private string powerUpName;

	public AwardablePowerUp(int awardingScore,
		GameObject powerupNotification,
	                        IDataStore dataStore,
	                        GameObject powerUpTriggerIcon,
	                        String powerUpName,
	                        Text powerUpCount)
	{
		this.awardingScore = awardingScore;
		this.powerupNotification = powerupNotification;
		this.dataStore = dataStore;
		this.powerUpTriggerIcon = powerUpTriggerIcon;
		this.powerUpName = powerUpName;
		this.powerUpCount = powerUpCount;

		Load();
	}

	/// <summary>
	/// Saves the count even when nothing is awarded, which also stores earlier decrements from
	/// TriggerPowerUp; e.g. threshold 100, score 120 and count 2 gives 3.
	/// </summary>
	public void DetermineAward(int score)
	{
		if (score >= awardingScore) {
			numberOfPowerUps ++;
			powerupNotification.SetActive (true);
		}

		dataStore.SetPlayerOption (powerUpName, numberOfPowerUps);
	}

	private void Load()
	{
		// The field, still zero at this point, is passed as the second argument.
		numberOfPowerUps = dataStore.GetPlayerOption (powerUpName, numberOfPowerUps);

		Debug.Log ("powerup " + powerUpName + " is " + numberOfPowerUps);

		powerUpTriggerIcon.SetActive (numberOfPowerUps > 0);

		UpdatePowerUpIconCount ();
	}

	private void UpdatePowerUpIconCount ()
	{
		powerUpCount.text = string.Format("{0}", numberOfPowerUps);
	}

	public void TriggerPowerUp ()
	{
		// Changes the in-memory count and the icon; the count is saved on the next DetermineAward.
		numberOfPowerUps --;

		powerUpTriggerIcon.SetActive (numberOfPowerUps > 0);

		UpdatePowerUpIconCount ();
	}
}
