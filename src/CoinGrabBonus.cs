/*
 * Grants a bonus coin drop at most once a day, and only on the configured weekday. On any other
 * day the object deactivates itself. On the reward day it reads the last grant time from the
 * encrypted store and either returns or records the current time, spawns coinsPerSpawnPad bonus
 * coins at every spawn pad and shows the banner.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CoinGrabBonus : MonoBehaviour
{
    public Coin bonusCoin;
    public int coinsPerSpawnPad = 4;
    public DayOfWeek rewardDay;
    public SpawnManager spawnManager;
    public Image banner;

    private IDataStore dataStore;
    public string coinGrabBonusName = "FridayPayDay";

    void Start()
    {
        dataStore = EncryptedDataStore.Instance();
        if (DateTime.Now.DayOfWeek != rewardDay) {
            gameObject.SetActive(false);
            return;
        }

        string lastBonusTime = string.Empty;
        // The key joins the bonus name, "_" and the enum name. The empty default means no grant
        // has been stored yet.
        lastBonusTime = dataStore.GetPlayerOption<string>(coinGrabBonusName + "_" + PlayerData.LastCoinGrabTime.ToString(), lastBonusTime);
        DateTime currentDateTime = DateTime.Now;

        if (lastBonusTime != string.Empty) {
            DateTime timeToCheck = DateTime.Parse (lastBonusTime);
            // Day, year and month are compared separately. A grant from 5 Feb checked on 5 Feb
            // matches all three and returns. One from 31 Jan checked on 7 Feb passes the day test
            // but fails the month test, so the bonus is granted.
            if (timeToCheck.Day >= DateTime.Now.Day)
            {
                if (timeToCheck.Year >= DateTime.Now.Year) 
                {
                    if (timeToCheck.Month >= DateTime.Now.Month) 
                    {
                        return;
                    }
                }
            }
        }
            
        // The time is stored before the coins spawn, so a later Start on the same day returns
        // early.
        dataStore.SetPlayerOption<string>(coinGrabBonusName + "_"  + PlayerData.LastCoinGrabTime.ToString(), currentDateTime.ToString());
            
        foreach (Transform spawnPad in spawnManager.spawnPads)
        {
            spawnManager.SpawnCoins(spawnPad.position, bonusCoin, coinsPerSpawnPad);
        }

        if (banner != null) {
            banner.gameObject.SetActive(true);
        }
    }

    void Update()
    {
    }
}
