using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Places copies of enemies and coins in the scene. Enemies appear at a random spawn pad.
/// </summary>
public class SpawnManager : MonoBehaviour {
	/// <summary>
	/// Radius of the circle that spawned coins are spread on.
	/// </summary>
	private const float COIN_SPREAD = 0.5f;

	public Transform[] spawnPads;
	public GUIManager guiManager;

	/// <summary>
	/// CloneAt puts the copy to sleep, so it waits for a waking slap of its own.
	/// </summary>
	public void Spawn(EnemyEventListener enemy) {
		Transform spawnPad = spawnPads[Random.Range(0, spawnPads.Length)];
		EnemyEventListener spawnedEnemy = enemy.CloneAt(spawnPad.position, spawnPad.rotation);

		guiManager.LastSpawnedEnemy = spawnedEnemy.gameObject;
		if (guiManager.SpawnedEnemies == null) {
			guiManager.SpawnedEnemies = new List<GameObject>();
		}
		guiManager.SpawnedEnemies.Add(spawnedEnemy.gameObject);
	}

	public void SpawnCoins(Vector3 position, Coin coin, int count) {
		for (int i = 0; i < count; i++) {
			float angle = i * 2f * Mathf.PI / count;
			Vector3 offset = new Vector3(Mathf.Cos(angle), 0f, Mathf.Sin(angle)) * COIN_SPREAD;
			Coin spawnedCoin = coin.CloneAt(position + offset, coin.transform.rotation);
			spawnedCoin.SetCoinDestroyTimer();
		}
	}
}
