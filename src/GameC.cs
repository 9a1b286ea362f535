/*
 * Runs the game scene. It registers itself as Main.Game, then either plays a scripted intro
 * (camera pans, sprite swaps, a prepared video, screen fades) or skips straight to the gameplay
 * setup. Each frame it reads input and makes the camera follow the player, and each physics step
 * it moves the player. Interactables report entering and leaving through EnterInteractable and
 * ExitInteractable, and pressing E starts the active one's interaction coroutine. Subtitles show
 * either a timed line from DisplaySubtitles or a prompt for the active interactable, and the timed
 * line wins. Defeat and Victory freeze time and run real-time sequences that end by loading
 * another scene.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class GameC : MonoBehaviour
{
	[SerializeField]
	private Transform cameraAnchorTransform = null;
	[SerializeField]
	private CharacterC player = null;
	[SerializeField]
	private TextMeshProUGUI subtitlesText = null;
	[SerializeField]
	private AudioClip defaultMusic = null;
	[SerializeField]
	private List<float> floorHeights = null;

	[SerializeField]
	private VideoPlayer videoPlayer = null;
	[SerializeField]
	private AudioSourceC audioSource = null;
	[SerializeField]
	private AudioClipC ticketRipSound = null;
	[SerializeField]
	private AudioClipC conductorTicketsSound = null;
	[SerializeField]
	private AudioClipC ticketRippingVoice = null;
	[SerializeField]
	private GameObject phase1Objects = null;
	[SerializeField]
	private GameObject phase2Objects = null;
	[SerializeField]
	private AudioSourceC conductorAudioSource = null;
	[SerializeField]
	private SpriteRenderer passenger0renderer = null;
	[SerializeField]
	private Sprite passenger0normal = null;
	[SerializeField]
	private Sprite passenger0ticket = null;
	[SerializeField]
	private SpriteRenderer passenger1renderer = null;
	[SerializeField]
	private Sprite passenger1normal = null;
	[SerializeField]
	private Sprite passenger1ticket = null;
	[SerializeField]
	private SpriteRenderer jaskaRenderer = null;
	[SerializeField]
	private Sprite jaskaNormal = null;
	[SerializeField]
	private Sprite jaskaTicket = null;
	[SerializeField]
	private Image ticketImage = null;
	[SerializeField]
	private List<Sprite> ticketSprites = null;

	[SerializeField]
	private GameObject victoryScreenEntity = null;
	[SerializeField]
	private AudioClipC presentTicketVoice = null;
	[SerializeField]
	private AudioClipC inspectTicketVoice = null;

	[SerializeField]
	private GameObject defeatScreenEntity = null;
	[SerializeField]
	private AudioClipC playerDefeatVoice = null;
	[SerializeField]
	private AudioClipC conductorPlayerDefeatVoice = null;

	private bool victory;
	private bool defeat;
	private InteractableC activeInteractable;
	private Coroutine subtitlesCoroutine;

	public CharacterC PlayerCharacter
	{
		get
		{
			return player;
		}
	}

	public Camera Camera { get; private set; }
	public int TicketState { get; private set; }

	public float FloorHeight(int index)
	{
		// Out-of-range indices clamp to the nearest listed height: with three heights, index 5
		// reads index 2 and -1 reads index 0. The list needs at least one entry.
		index = Mathf.Clamp(index, 0, floorHeights.Count - 1);
		return floorHeights[index];
	}

	private void Awake()
	{
		// Registering in Awake, before any Start in the scene, lets other components reach this
		// instance through Main.Game from their own Start.
		Main.Game = this;
		subtitlesText.text = "";
		Camera = Camera.main;
	}

	private void Start()
	{
		// The menu clears Main.IntroShown and IntroEndTask sets it, so the intro plays once after
		// each menu visit. Reloading the scene after a defeat skips it.
		if (!Main.IntroShown)
		{
			StartCoroutine(IntroTask());
		}
		else
		{
			StartCoroutine(IntroEndTask());
		}
	}

	/// <summary>
	/// Only x changes: the target's y and z are replaced with the anchor's own.
	/// </summary>
	private IEnumerator CameraPanTask(Vector3 target, float duration)
	{
		Vector3 start = cameraAnchorTransform.position;
		target.y = start.y;
		target.z = start.z;

		for (float t = 0f; t <= duration; t += Time.deltaTime)
		{
			cameraAnchorTransform.position = Vector3.Lerp(start, target, t / duration);
			yield return 0;
		}

		cameraAnchorTransform.position = target;
	}

	private IEnumerator IntroTask()
	{
		phase2Objects.SetActive(false);

		// The intro uses a close-up view; IntroEndTask later switches to size 7.
		Camera.orthographicSize = 2.5f;
		videoPlayer.enabled = true;
		// Preparation starts here so the video is usually ready by the time of the WaitUntil
		// further down.
		videoPlayer.Prepare();
		yield return new WaitForSeconds(1f);

		yield return conductorAudioSource.PlayTask(conductorTicketsSound);
		yield return CameraPanTask(passenger0renderer.transform.position, 1.5f);
		yield return new WaitForSeconds(1f);
		passenger0renderer.sprite = passenger0ticket;
		yield return new WaitForSeconds(0.5f);

		// This is not awaited, so the 5-second pan runs alongside the next two waits, which also
		// add up to 5 seconds.
		StartCoroutine(CameraPanTask(jaskaRenderer.transform.position, 5f));
		yield return new WaitForSeconds(2.5f);
		passenger1renderer.sprite = passenger1ticket;
		yield return new WaitForSeconds(2.5f);

		// The rip sound runs alongside the sprite swap 0.25 s later.
		StartCoroutine(TicketRipTask());
		yield return new WaitForSeconds(0.25f);
		jaskaRenderer.sprite = jaskaTicket;
		yield return new WaitForSeconds(1f);
		yield return Main.Instance.FadeToBlackTask(0.25f);
		yield return new WaitForSeconds(0.5f);

		// Blocks until the video has finished preparing, however long that takes.
		yield return new WaitUntil(() => videoPlayer.isPrepared);
		videoPlayer.Play();
		yield return Main.Instance.FadeFromBlackTask(1f);
		yield return audioSource.PlayTask(ticketRippingVoice);
		// Waits out the rest of the video, minus the voice already played and 1.5 s for the 1 s
		// fade-in and 0.5 s fade-out. For example, a 10 s video with a 2 s voice waits 6.5 s, so
		// the total is 1 + 2 + 6.5 + 0.5 = 10.
		yield return new WaitForSeconds((float)videoPlayer.clip.length - 1.5f - ticketRippingVoice.Clip.length);
		yield return Main.Instance.FadeToBlackTask(0.5f);
		yield return IntroEndTask();
	}
	
	private IEnumerator TicketRipTask()
	{
		// Pitch 2 applies only for this clip and goes back to 1 once PlayTask's wait is over.
		audioSource.AudioSource.pitch = 2f;
		yield return audioSource.PlayTask(ticketRipSound);
		audioSource.AudioSource.pitch = 1f;
	}

	private IEnumerator IntroEndTask()
	{
		// Reached at the end of the intro or straight from Start. It puts the scene into its
		// gameplay state either way.
		PlayDefaultMusic();
		videoPlayer.enabled = false;
		phase1Objects.SetActive(false);
		phase2Objects.SetActive(true);
		passenger0renderer.sprite = passenger0normal;
		passenger1renderer.sprite = passenger1normal;
		jaskaRenderer.gameObject.SetActive(false);
		ticketImage.enabled = true;
		UpdateCamera();
		Camera.orthographicSize = 7f;

		// After a skipped intro, Main's scene-load fade already reveals the scene, so this fade
		// runs only at the end of the intro.
		if (!Main.IntroShown)
		{
			yield return Main.Instance.FadeFromBlackTask(1f);
		}

		Main.IntroShown = true;
	}

	private void Update()
	{
		ControlsTick();
		UpdateCamera();
	}

	private void UpdateCamera()
	{
		// While the player object is inactive, for example hidden in a toilet, the camera stays
		// where it was.
		if (!player.gameObject.activeInHierarchy)
		{
			return;
		}

		Vector3 position = player.Transform.position;
		// The camera's y sits halfway between 0 and the player's y: a player at y 4 puts the
		// anchor at y 2.
		position.y = Mathf.Lerp(0f, position.y, 0.5f);
		cameraAnchorTransform.position = position;
	}

	private void FixedUpdate()
	{
		MovementTick();
	}

	private void ControlsTick()
	{
		// Escape is checked before the controls flag, so it returns to the menu even during
		// scripted sequences.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Main.Instance.LoadScene(SceneType.Menu);
		}
		else if (Main.ControlsEnabled)
		{
			if (Input.GetKeyDown(KeyCode.E))
			{
				InteractWithInteractable();
			}
		}
	}

	private void MovementTick()
	{
		if (!player.gameObject.activeInHierarchy)
		{
			return;
		}

		// With controls off the axis reads 0, so every physics step calls Decelerate and the
		// player stays still.
		float horizontal = Main.ControlsEnabled ? Input.GetAxis("Horizontal") : 0f;

		if (horizontal != 0f)
		{
			player.Accelerate(horizontal, 1f);
		}
		else
		{
			player.Decelerate();
		}
	}

	public void EnterInteractable(InteractableC interactable)
	{
		// The latest entry wins when interactables overlap.
		activeInteractable = interactable;
		RefreshSubtitles();
	}

	public void ExitInteractable(InteractableC interactable)
	{
		// The slot is cleared only if the leaving one is the active one, so leaving an older
		// overlap keeps the newer prompt.
		if (activeInteractable == interactable)
		{
			activeInteractable = null;
		}

		RefreshSubtitles();
	}

	private void InteractWithInteractable()
	{
		if (activeInteractable == null)
		{
			return;
		}

		StartCoroutine(activeInteractable.InteractionTask(player));
	}

	private void RefreshSubtitles()
	{
		// While a timed line is showing, prompts are not written; ClearSubtitlesTask calls this
		// again once the line expires.
		if (subtitlesCoroutine != null) { return; }

		if (activeInteractable != null)
		{
			subtitlesText.text = "(E) " + activeInteractable.Description;
		}
		else
		{
			subtitlesText.text = "";
		}
	}

	public void DisplaySubtitles(string text, float duration)
	{
		// A new line replaces the current one and restarts the clear timer.
		if (subtitlesCoroutine != null)
		{
			StopCoroutine(subtitlesCoroutine);
		}

		subtitlesText.text = text;
		subtitlesCoroutine = StartCoroutine(ClearSubtitlesTask(duration));
	}

	private IEnumerator ClearSubtitlesTask(float duration)
	{
		// Scaled time: while Time.timeScale is 0 this wait does not finish.
		yield return new WaitForSeconds(duration);
		subtitlesCoroutine = null;
		RefreshSubtitles();
	}

	public void PlayDefaultMusic()
	{
		Main.Instance.PlayMusic(defaultMusic, 0f);
	}

	public void Defeat()
	{
		defeat = true;
		// With controls disabled and timeScale at 0, physics and scaled waits stop. DefeatTask
		// therefore relies on Main's unscaled fades and real-time waits.
		Main.ControlsEnabled = false;
		Time.timeScale = 0f;
		StartCoroutine(DefeatTask());
	}

	private IEnumerator DefeatTask()
	{
		Main.Instance.StopMusic(0.25f);
		yield return Main.Instance.FadeToBlackTask(0.25f);
		defeatScreenEntity.SetActive(true);
		ClearUI();

		// The fade-in is not awaited, so it runs while the first voice plays.
		StartCoroutine(Main.Instance.FadeFromBlackTask(0.5f));
		yield return audioSource.PlayTask(conductorPlayerDefeatVoice);
		yield return new WaitForSecondsRealtime(0.25f);
		yield return audioSource.PlayTask(playerDefeatVoice);
		yield return Main.Instance.FadeToBlackTask(0.5f);

		yield return new WaitForSecondsRealtime(0.1f);
		// Reloads this scene; Main.IntroShown is still true, so Start skips the intro.
		Main.Instance.LoadScene(SceneType.Game);
	}

	public void Victory()
	{
		victory = true;
		Main.ControlsEnabled = false;
		Time.timeScale = 0f;
		StartCoroutine(VictoryTask());
	}

	private IEnumerator VictoryTask()
	{
		Main.Instance.StopMusic(0.25f);
		yield return Main.Instance.FadeToBlackTask(0.25f);
		victoryScreenEntity.SetActive(true);
		ClearUI();

		// The voice plays alongside the fade-in instead of before it.
		StartCoroutine(audioSource.PlayTask(presentTicketVoice));
		yield return Main.Instance.FadeFromBlackTask(1f);
		yield return new WaitForSecondsRealtime(2f);
		yield return Main.Instance.FadeToBlackTask(1f);

		yield return new WaitForSecondsRealtime(0.25f);
		yield return audioSource.PlayTask(inspectTicketVoice);

		yield return new WaitForSecondsRealtime(1f);
		Main.Instance.LoadScene(SceneType.Credits);
	}

	public void FixTicket()
	{
		// The sprite is read before the increment: the first call shows ticketSprites[0] and
		// leaves TicketState at 1. The list needs at least as many sprites as the number of calls.
		ticketImage.sprite = ticketSprites[TicketState];
		TicketState++;
	}

	private void ClearUI()
	{
		// Hides the ticket and subtitles behind the end screens.
		ticketImage.enabled = false;
		subtitlesText.text = "";
	}
}
