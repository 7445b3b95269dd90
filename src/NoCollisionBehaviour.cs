/*
 * Does nothing on collision or update, so an enemy given this behaviour no longer interacts with
 * the player.
 */
using UnityEngine;

public class NoCollisionBehaviour : IPlayerCollisionBehaviour{
	public NoCollisionBehaviour(){
	}

	public void OnUpdate(){
	}

	public void OnCollision(){
	}
}
