/*
 * Generic holder for a callback field whose type is chosen by the user.
 */
using UnityEngine;

public class GenericAcquirableAsset<T, Callback>{

	public delegate void Action(T obj);

	public Callback actionCallback;
}
