/*
 * Slows every active EnemyEventListener to tempSpeed whenever this object is enabled, and shows a
 * clock animation and a timed banner while the slowdown lasts. After duration seconds, Revert
 * deactivates the object, which runs OnDisable to hide the clock and restore originalSpeed.
 */
using UnityEngine;

public class EnemySpeedChanger : MonoBehaviour
{
    public Animator clock;
    public float originalSpeed = 3.0f;
    public float tempSpeed = 1.0f;
    public float duration = 10.0f;
    public float bannerDuration = 2.0f;
    public EquippablePowerUpBehaviour equippablePowerUpBehaviour;
    public GameObject banner, expireSound;

    public void OnEnable()
    {
        ChangeEnemySpeed(tempSpeed);
        Invoke("Revert", duration);
        // OnDisable hid the clock at the end of the last use.
        clock.gameObject.SetActive(true);
        clock.SetTrigger("TriggerClock");
        equippablePowerUpBehaviour.OnTrigger();
        banner.SetActive(true);
        Invoke("DisableBanner", bannerDuration);
    }

    private void DisableBanner()
    {
        banner.SetActive(false);
    }

    void Update ()
    {
    
    }

    public void Revert()
    {
        // Deactivating triggers OnDisable, which restores the enemy speeds.
        gameObject.SetActive(false);
        expireSound.SetActive(true);
    }

    public void OnDisable()
    {
        clock.gameObject.SetActive(false);
        ChangeEnemySpeed(originalSpeed);
    }

    public void ChangeEnemySpeed(float speed)
    {
        // Only enemies active at this moment are changed.
        EnemyEventListener[] enemies = (EnemyEventListener[])FindObjectsOfType(typeof(EnemyEventListener));
        foreach (EnemyEventListener e in enemies)
        {
            // Animation rate is scaled so that a speed of 3 plays at normal rate and a speed of 1
            // plays at about 0.33.
            float animationSpeed = speed / 3.0f;
            e.navMeshAgent.speed = speed;
            e.animator.speed = animationSpeed; 
        }
    }
}
