/*
 * Scrolls a RawImage's texture sideways by shifting the x offset of its uvRect every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackgroundHelper : MonoBehaviour
{
	private const float SpeedMultiplier = -0.5f;

	[SerializeField]
	private float speed = 0f;

	private RawImage image;
	private float pos = 0f;

	private void Start()
	{
		image = GetComponent<RawImage>();
	}

	private void Update()
	{
		// With speed 2 the offset changes by -1 UV unit per second, one full texture width.
		pos += speed * SpeedMultiplier * Time.deltaTime;
		if (pos > 1f) { pos--; }
		image.uvRect = new Rect(pos, 0f, 1f, 1f);
	}
}
