/*
 * Moves the object named "Player" toward the point under the cursor while the left mouse button is
 * held, turns it toward its own motion and passes its speed to the animator. Start looks up the
 * player and its CharacterController and Animator. Update tracks the button state, raycasts on
 * each frame the button is held, and calls UpdateRotation after each move. Caught plays the caught
 * animation and disables the component, so Update stops running and movement input ends.
 */
using UnityEngine;
[RequireComponent(typeof(CharacterController))]
public class ClickNavigation : MonoBehaviour
{
    const string playerName = "Player";

    public float maximumPlayerVelocity = 3.5f;

    private GameObject player;
    private CharacterController controller;
    private Animator animator;

    private bool mouseDown;

    private Vector3 _direction;
    private Vector3 lastPosition;
    private Quaternion _lookRotation;
    private bool caught;

    void Start()
    {
        player = GameObject.Find(playerName);
        controller = player.gameObject.GetComponent<CharacterController>();
        animator = player.gameObject.GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetMouseButtonDown(0))
        {
            mouseDown = true;
        }

        if(Input.GetMouseButtonUp(0))
        {
            mouseDown = false;
        }

        if(mouseDown)
        {
            Ray ray  = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit = new RaycastHit();
            bool hasHitSomething = Physics.Raycast(ray, out hit);

            // Hits on objects tagged "UI" are skipped, so pressing an interface element does not
            // move the player.
            if(hasHitSomething && hit.transform != null && hit.transform.tag != "UI")
            {
                Vector3 playerPosition = this.transform.position;
                Vector3 destination = hit.point;
                // Zeroing both heights keeps the motion flat: from (0,0,0) toward a hit at (3,2,4)
                // the direction is (3,0,4)/5 = (0.6,0,0.8), which the speed of 3.5 scales to
                // (2.1,0,2.8).
                playerPosition.y = 0;
                destination.y = 0;
                Vector3 velocity = destination - playerPosition;
                velocity.Normalize();
                // SimpleMove takes a speed per second and applies gravity itself, so no deltaTime
                // is needed here.
                controller.SimpleMove(velocity * maximumPlayerVelocity);

                UpdateRotation ();
            }
        }

        // update the animation state
        animator.SetFloat("Speed", Mathf.Abs(controller.velocity.magnitude));
    }

    private void UpdateRotation ()
    {
        _direction = player.transform.position - lastPosition;
        
        // A zero vector has no facing for LookRotation, so the method returns early and leaves
        // lastPosition unchanged until the player actually moves.
        if (_direction.magnitude == 0)
        {
            return;
        }
        
        _lookRotation = Quaternion.LookRotation (_direction);
        // Slerp moves only a deltaTime*2 fraction of the way each frame, so the turn eases in
        // rather than snapping.
        player.transform.rotation = Quaternion.Slerp (player.transform.rotation, _lookRotation, Time.deltaTime * 2f);

        lastPosition = player.transform.position;
    }

    public void Caught ()
    {
        if (!caught && enabled)
        {
            animator.SetBool("Caught", true);
            enabled = false;
        }
    }
}
