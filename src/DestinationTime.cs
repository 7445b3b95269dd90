/*
 * A serializable record that pairs a target position with a time and an optional animator
 * parameter name.
 */
using System;
using UnityEngine;


[Serializable]
public class DestinationTime {

    public Vector3 destination;
    public float time;
    public string animStateParam = string.Empty;

}
