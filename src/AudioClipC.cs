/*
 * Pairs an audio clip with optional subtitle text, both set in the inspector and exposed
 * read-only.
 */
using UnityEngine;

public class AudioClipC : MonoBehaviour
{
	[SerializeField]
	private AudioClip clip = null;

	[SerializeField]
	private string text = "";

	public AudioClip Clip
	{
		get
		{
			return clip;
		}
	}

	public string Text
	{
		get
		{
			return text;
		}
	}
}
