/*
 * Something that draws a list of radar objects and can be cleared.
 */
using UnityEngine;
using System.Collections.Generic;

public interface IPlottable {
	void Clear();
	void Update(List<GameObject> radarItems);
}
