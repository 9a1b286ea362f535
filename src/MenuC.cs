/*
 * Clears the intro flag so the next game scene plays its intro, then starts the game on any key
 * once controls are enabled.
 */
using TMPro;
using UnityEngine;

public class MenuC : MonoBehaviour
{
    private void Awake()
    {
        Main.IntroShown = false;
    }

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
			Main.Instance.LoadScene(SceneType.Game);
		}
	}
}
