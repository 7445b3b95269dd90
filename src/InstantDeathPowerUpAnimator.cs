/*
 * Runs a finishing-attack sequence for as long as this component stays enabled. Enabling it
 * destroys every slapped enemy, hides uiLayer and logs an analytics event. Outside callers then
 * step the sequence through SlowMotion, NextChar, ActivateEnemyDropping, EndAnimation and
 * Deactivate, while Update shows the current character of flashingText. Disabling it undoes the
 * setup.
 */
using UnityEngine;

public class InstantDeathPowerUpAnimator : MonoBehaviour {
	private int currentCharacter = -1;
	public string flashingText;
	public TextMesh flashingTextMesh;
	public GameObject uiLayer;
	public GameObject enemy;
	public GameObject playerCrouching;
	public AnalyticsProxy analyticsProxy;
	private Vector3 originalEnemyPosition;
	private bool animationEnded = false;
	private GameObject clonedEnemy;
	
	// Use this for initialization
	public void OnEnable () {

		DestroyActiveEnemies ();
		animationEnded = false;
		uiLayer.SetActive (false);
		if (analyticsProxy != null) {
			analyticsProxy.SaveSingleEvent(AnalyticsProxy.AnalyticsEvent.ThousandSlapFinalAttackUsed.ToString());
		}
	}

	private void DestroyActiveEnemies() {
		EnemyEventListener[]  enemyEventListeners =  (EnemyEventListener[])FindObjectsOfType (typeof(EnemyEventListener));
		foreach (EnemyEventListener enemy in enemyEventListeners) {
			if (enemy.slapped) {
				Destroy(enemy.gameObject);
			}
		}
	}

	public void EndAnimation() {
		animationEnded = true;
	}

	public bool AnimationEnded {
		get {
			return animationEnded;
		}
	}
	public void ActivateEnemyDropping() {
		// OnDisable destroys only this clone and merely deactivates the enemy template.
		clonedEnemy = (GameObject) Instantiate (enemy, enemy.transform.position, enemy.transform.rotation);
		clonedEnemy.SetActive(true);
	}

	public void Deactivate() {
		enabled = false;
	}
	public void OnDisable() {
		// Time.timeScale is global, so a 0.1 left by SlowMotion would otherwise slow the whole
		// game.
		RestoreTime ();
		uiLayer.SetActive (true);
		currentCharacter = -1;
		enemy.SetActive (false);
		playerCrouching.SetActive (false);
		Destroy(clonedEnemy);
	}

	public void NextChar() {
		// Steps through flashingText and wraps to -1, which Update treats as hidden; with "AB" the
		// index goes -1, 0, 1, -1.
		currentCharacter = currentCharacter < flashingText.Length - 1 ? currentCharacter + 1 : -1;
	}

	public void SlowMotion() {
		Time.timeScale = 0.1f;
	}

	public void RestoreTime() {
		Time.timeScale = 1;
	}
	
	void Update () {
		if (currentCharacter >= 0) {
			
			flashingTextMesh.gameObject.SetActive(true);
			flashingTextMesh.text = flashingText [currentCharacter] + string.Empty;
		} else {
			flashingTextMesh.gameObject.SetActive(false);
		}	
	}
}
