using UnityEngine;
using System.Collections.Generic;

[RequireComponent (typeof (NavMeshAgent))]
public class LoopingNavMeshAgent : MonoBehaviour {
	public List<Transform> checkpoints;
	public int currentIndex = 0;
	private NavMeshAgent navMeshAgent;
	public bool updateRotation = true;

	void Start(){
		navMeshAgent = GetComponent<NavMeshAgent>();
		navMeshAgent.updateRotation = updateRotation;
		navMeshAgent.SetDestination(checkpoints[currentIndex].position);
	}
	void Update(){
		CheckNextPath();
	}
	
	private void CheckNextPath(){
		// The agent moves on only when its path is computed and complete and it is within 0.1 units
		// of the goal, so a distance left over from the previous goal skips no checkpoint. An empty
		// checkpoints list throws here and in Start.
		if(navMeshAgent.enabled && !navMeshAgent.pathPending && navMeshAgent.pathStatus == NavMeshPathStatus.PathComplete && navMeshAgent.remainingDistance <= 0.1f){
			// With 3 checkpoints the index runs 0, 1, 2, 0.
			currentIndex = (currentIndex < checkpoints.Count -1) ?  currentIndex + 1 : 0;
			navMeshAgent.SetDestination(checkpoints[currentIndex].position);
		}
	}
}
