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
	}
	void Update(){
		CheckNextPath();
	}
	
	private void CheckNextPath(){
		// The agent moves on only when its path is complete and it is within 0.1 units of the
		// goal. An empty checkpoints list throws here.
		if(navMeshAgent.enabled && navMeshAgent.pathStatus == NavMeshPathStatus.PathComplete && navMeshAgent.remainingDistance <= 0.1f){
			// With 3 checkpoints the index runs 0, 1, 2, 0.
			currentIndex = (currentIndex < checkpoints.Count -1) ?  currentIndex + 1 : 0;
			navMeshAgent.SetDestination(checkpoints[currentIndex].position);
		}
	}
}
