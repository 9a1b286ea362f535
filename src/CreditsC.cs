/*
 * Returns to the menu scene on any key press, but only while the shared controls flag allows
 * input.
 */
using UnityEngine;

public class CreditsC : MonoBehaviour
{
	private void Update()
	{
		if (Main.ControlsEnabled)
		{
			ControlsTick();
		}
	}

	private void ControlsTick()
	{
		if (Input.anyKeyDown)
		{
			Main.Instance.LoadScene(SceneType.Menu);
		}
	}
}
