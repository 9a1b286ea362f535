/*
 * Base component that finds the AudioSourceC on this object or its children in Awake.
 */
using UnityEngine;

public class EntityC : MonoBehaviour
{
	public AudioSourceC AudioSource { get; private set; }

	protected void Awake()
	{
		AudioSource = GetComponentInChildren<AudioSourceC>();
	}
}
