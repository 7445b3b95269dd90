/*
 * A pickup that checks its distance to the player every frame; once the player is within
 * pickupDistance it triggers OnAcquire and the "Acquired" animation, then schedules PowerDownSound
 * and OnPowerDown. OnPowerDown reports the end and destroys the object, while isAcquired stops the
 * pickup from firing again in the meantime.
 */
using UnityEngine;
using AssemblyCSharp;

public class PowerUp : MonoBehaviour, Spawnable<PowerUp>
{
    public GameEventListener gameEventListener;
    public GameObject player;
    public GUIManager guiManager;

    private Animator animator;
    public Animator particleAnimator;
    private bool isAcquired = false;

     public float pickupDistance = 2;
     public float powerUpTimeSeconds = 10;
    
    void Start()
    {
        animator = GetComponent<Animator>();
    }

    public PowerUp CloneAt(Vector3 position, Quaternion rotation)
    {
        return Instantiate(this, position, rotation) as PowerUp;
    }

    void Update()
    {
        float distance = Vector3.Distance(player.transform.position, transform.position);
        if (distance < pickupDistance && !isAcquired)
        {
            isAcquired = true;
            OnAcquire();
            animator.SetTrigger("Acquired");
            // Invoke finds methods by their string names, so renaming these methods silently
            // breaks the timers.
            Invoke("OnPowerDown", powerUpTimeSeconds);
            // Starts the fade sound early so it ends when the power ends, e.g. 10 s of power with
            // a 2 s clip plays at 8 s.
            Invoke("PowerDownSound", powerUpTimeSeconds - audio.clip.length);
        }
    }

    protected virtual void OnAcquire()
    {
        gameEventListener.OnPowerUp();
        tag = Constants.TAG_EMPTY;
        if (particleAnimator != null)
        {
            particleAnimator.SetBool("Powerup", true);
        }
    }

    protected virtual void PowerDownSound()
    {
        audio.Play();
        guiManager.OnPowerFading();

        if (particleAnimator != null)
        {
            particleAnimator.SetBool("Powerup", false);
        }
    }

    protected virtual void OnPowerDown()
    {
        gameEventListener.OnPowerDown();
        Destroy(this.gameObject);
    }
}
