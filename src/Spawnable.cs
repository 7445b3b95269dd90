/*
 * Gives a copy of an object placed at a position and rotation.
 */
using UnityEngine;

public interface Spawnable<T> {
	T CloneAt(Vector3 position, Quaternion rotation);
}
