/*
 * When the equipped power-up is active at start, this doubles the coffee power-up's duration,
 * shows its text in the GUI and gives the orbiting trails a new material.
 */
using UnityEngine;
using System.Collections.Generic;

public class DoubleShotPowerUp : EquippablePowerUpBehaviour {

	public PowerUp coffee;
	public Texture powerUpText;

	public GUIManager guiManager;

	public List<TrailRenderer> orbittingParticles;

	public Material newMaterial;

	public override void OnStartIfActive(){
		coffee.powerUpTimeSeconds *= 2;
		guiManager.powerUpText = powerUpText;

		foreach (TrailRenderer particle in orbittingParticles) {
			particle.renderer.material = newMaterial;
		}
	}

	void Update () {
	}
}
