/*
 * A pickup that checks each frame whether the assigned player is within pickupDistance. When it
 * is, the coin plays its acquire animation, freezes its physics and credits coinValue to the
 * CoinManager once. SetCoinDestroyTimer schedules the destroy animation after coinDestructionTime
 * seconds, SelfDestruct removes the object, and CloneAt lets spawners copy it at a given position
 * and rotation.
 */
using UnityEngine;

public class Coin : MonoBehaviour, Spawnable<Coin>
{
    private Animator coinAnimator;
    public GameObject player;
    public CoinManager coinManager;
    public float pickupDistance = .1f;
    public int coinValue = 1;
    public float coinDestructionTime = 3.0f;
    private bool isAcquired;

    void Start()
    {
        coinAnimator = GetComponent<Animator>();
    }

    void Update()
    {
        float distanceBetweenPlayerAndCoin = Vector3.Distance(player.transform.position, transform.position);
        if (distanceBetweenPlayerAndCoin < pickupDistance && !isAcquired)
        {
            // The flag stops later frames within range from crediting the coin again.
            isAcquired = true;
            coinAnimator.SetTrigger("Acquire");
            // Making the body kinematic and turning off the collider keep physics from moving the
            // coin while its animation plays.
            rigidbody.isKinematic = true;
            collider.enabled = false;

            coinManager.AddCoin(coinValue);
        }
        
    }

    public void SetCoinDestroyTimer()
    {
        // Invoke finds the method by this string, so the name must match
        // TriggerDestructionAnimation exactly.
        Invoke("TriggerDestructionAnimation", coinDestructionTime);
    }

    private void TriggerDestructionAnimation() {
        coinAnimator.SetTrigger("CoinDestroy");
        
    }

    public void SelfDestruct() {
        Destroy (this.gameObject);
    }

    public Coin CloneAt(Vector3 position, Quaternion rotation)
    {
      Coin instance = Instantiate(this) as Coin;
      instance.transform.position = position;
      instance.transform.rotation = rotation;
      return instance;
    }
}
