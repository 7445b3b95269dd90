/*
 * Drives an enemy's NavMeshAgent through a queue of checkpoints and then to a fixed destination.
 * Start turns the parallel inspector arrays into queue entries. When the agent arrives, Update
 * sets the checkpoint's animator flag and schedules SetNextDestination after the wait time; that
 * method moves the agent to the head entry and dequeues it. Once the queue is empty, a periodic
 * check sends the agent to destinationTransform.
 */
using UnityEngine;
using System.Collections.Generic;
using AssemblyCSharp;

public class DestinationChar : LevelAware {
	public Transform[] checkPoints;
	/// <summary>
	/// The wait-time and animator-parameter arrays may be shorter than checkPoints; entries past
	/// their ends keep the DestinationTime defaults.
	/// </summary>
	public float[] checkPointWaitTime;
	public string[] checkPointAnimStateParams;

	public List<DestinationTime> checkPointQueue;

	public Transform destinationTransform;

	private NavMeshAgent navMeshAgent;
	private Animator animator;
	private Vector3 lastPosition;

	private bool isNextDestinationTimerSet = false;

	private Quaternion _lookRotation;
	private Vector3 _direction;
	private bool isWaiting = false;
	private bool isGoingToCheckPoint = false;
	private int counter;

	public bool moveOnLevelStart = true;

	// Use this for initialization
	void Start () {
		lastPosition = transform.position;
		// An empty serialized list is replaced. A non-empty one is kept, and the checkpoints are
		// appended after its entries.
		if(checkPointQueue.Count == 0){
			checkPointQueue = new List<DestinationTime>();
		}
		for (int i = 0; i < checkPoints.Length; i++) {
			DestinationTime dt = new DestinationTime();
			dt.destination = checkPoints[i].position;
			if(checkPointWaitTime.Length > i){
				dt.time = checkPointWaitTime[i];
			}
			if(checkPointAnimStateParams.Length > i){
				dt.animStateParam = checkPointAnimStateParams[i];
			}
			checkPointQueue.Add(dt);
		}
		navMeshAgent = GetComponent<NavMeshAgent>();
		animator = GetComponent<Animator>();
		animator.SetFloat("Speed", navMeshAgent.speed);
		OnLevelStart ();
	}

	override public void OnLevelStart() {
		GoToDestination();
	}

	public void GoToDestination(){
		isGoingToCheckPoint = false;
		GoToDestination(destinationTransform.position);
	}

	private void GoToDestination(Vector3 dest){
		navMeshAgent = GetComponent<NavMeshAgent>();

		// A disabled agent, as after a catch, gets no new destination, but the waiting flag is
		// still cleared.
		if (navMeshAgent != null && navMeshAgent.enabled) {
			navMeshAgent.SetDestination(dest);
		}

		animator = GetComponent<Animator>();

		isWaiting = false;
	}

	private void UpdateRotation() {
		_direction = transform.position - lastPosition;

		// With no movement there is no direction to look along. Returning early avoids
		// LookRotation on a zero vector and keeps lastPosition, so the next movement is measured
		// from it.
		if (_direction.magnitude == 0) {
			return;
		}

		_lookRotation = Quaternion.LookRotation(_direction);
		// A factor of deltaTime turns only part of the way each frame: at 60 fps, about 1/60 of
		// the remaining angle.
		transform.rotation = Quaternion.Slerp(transform.rotation, _lookRotation, Time.deltaTime * 1.0f);
		lastPosition = transform.position;
	}

	// Update is called once per frame
	void Update () {
		// Every tenth frame the destination is reset to destinationTransform, once the checkpoint
		// queue is done and its last checkpoint, if any, reached.
		if (counter == 10) {
			counter = 0;
			if (checkPointQueue.Count == 0 && (!isGoingToCheckPoint || !navMeshAgent.pathPending && navMeshAgent.remainingDistance <= 0.1f)) {
				GoToDestination();
			}
		}

		counter++;

		// The timer flag stops Invoke from being scheduled again each frame while the agent stays
		// at the checkpoint. A path still pending may report the distance left to the last goal.
		if (navMeshAgent.enabled && !navMeshAgent.pathPending && navMeshAgent.pathStatus == NavMeshPathStatus.PathComplete && navMeshAgent.remainingDistance <= 0.1f && !isNextDestinationTimerSet){
			if (checkPointQueue.Count > 0){
				DestinationTime dt = checkPointQueue[0];
				animator.SetBool(dt.animStateParam, true); 

				Invoke("SetNextDestination", dt.time);
				isNextDestinationTimerSet = true;
				isWaiting = true;
			}

			animator.SetFloat("Speed", 0);
		}else{
			animator.SetFloat("Speed", navMeshAgent.speed);
		}

		// A waiting or disabled agent reports zero Speed, which overrides the value set just
		// above.
		if (navMeshAgent.enabled && !isWaiting) {
			UpdateRotation();
		}else{
			animator.SetFloat("Speed", 0);
		}
	}

	void SetNextDestination(){
		if (checkPointQueue.Count > 0){
			DestinationTime dt = checkPointQueue[0];
			GoToDestination(dt.destination);
			isGoingToCheckPoint = true;
			checkPointQueue.RemoveAt(0);
			isNextDestinationTimerSet = false;
			animator.SetFloat("Speed", 1f);
		}
	}

	void FaceMovementDirection(){
		transform.rotation = Quaternion.LookRotation (rigidbody.velocity);
	}
}
