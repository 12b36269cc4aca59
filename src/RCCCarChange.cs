/*
 * Runs the vehicle selection menu. Awake restores the sound state, shows the saved coin and high
 * score, and collects every RCCCarControllerV2 in the scene into a name-sorted array with driving
 * disabled. Update eases the main camera toward the vehicle at activeObjectIdx and shows that
 * index's speed image. The Next and Previous buttons move the index and toggle each other's
 * interactable state. Select stores the index in GlobalData.HorseNo before loading the next scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class RCCCarChange : MonoBehaviour
{
	public Text countCoinText;
	public Text HighScoreText;
	
	public GameObject H1Speed;
	public GameObject H2Speed;
	public GameObject H3Speed;
	public GameObject H4Speed;


	public GameObject loading;


	public Sprite imgSoundOff;
	public Sprite imgSoundOn;
	
	public GameObject btnSound;
	
	//Panel Select
	
	public AudioSource BtnSound;
	public AudioSource Horse;

	public AudioSource LS_BGRun;
	public AudioSource LS_BG;

	/// <summary>
	/// Gates the camera follow in Update; OnSelect clears it.
	/// </summary>
	private bool selectScreen = true;
	
	private UnityEngine.GameObject[] objects;

	public GameObject prev;
	public GameObject next;
	
	/// <summary>
	/// Indexes objects; it picks the camera target and the speed image, and becomes
	/// GlobalData.HorseNo.
	/// </summary>
	private int activeObjectIdx = 0;

	private Camera mainCamera;


	public Vector3 cameraOffset = new Vector3 (0f, 3f, 0f);


	void Awake ()
	{
		HimeImg();
		GlobalData.LateAdd = true;

		loading.SetActive (false);
		
		// Time.deltaTime is scaled, so with a zero time scale the camera Lerp in Update would
		// never move.
		Time.timeScale = 1f;

		if (GlobalData.isSound) {
			LS_BG.Play ();
			LS_BGRun.Play ();
			btnSound.GetComponent<Image> ().sprite = imgSoundOn;
		} else if (!GlobalData.isSound) {
			LS_BG.Stop ();
			LS_BGRun.Stop ();
			btnSound.GetComponent<Image> ().sprite = imgSoundOff;
		}

		// The stored floats are truncated toward zero, so 12.9 shows as "12".
		countCoinText.text = "" + ((int)(PlayerPrefs.GetFloat ("CS")));
		HighScoreText.text = "" + ((int)(PlayerPrefs.GetFloat ("HS")));

		// Selection starts at index 0, so there is nothing before it.
		prev.GetComponent<Button>().interactable = false;
		next.GetComponent<Button>().interactable = true;

		#region Find all RCC vehicles in the scene and keep them in an array.
		// Find all RCC vehicles.
		RCCCarControllerV2[] findObjects = UnityEngine.Object.FindObjectsOfType<RCCCarControllerV2>();
		// The engine returns them in no set order: sorted by name, each index keeps its vehicle.
		System.Array.Sort(findObjects, (a, b) => string.CompareOrdinal(a.gameObject.name, b.gameObject.name));

		// Resize the array.
		objects = new UnityEngine.GameObject[findObjects.Length];

		// Store them in the array.
		for (int i = 0; i < findObjects.Length; i++)
		{
			objects[i] = findObjects[i].gameObject;
		}
		
		#endregion
		
		#region Disable all RCC components because we do not need them in the menu.
		// Disable all components.
		foreach (UnityEngine.GameObject veh in objects)
		{
			// Menu vehicles stay still with engines off.
			veh.GetComponent<RCCCarControllerV2>().canControl = false;
			veh.GetComponent<RCCCarControllerV2>().runEngineAtAwake = false;
			veh.GetComponent<RCCCarControllerV2>().engineRunning = false;
		}
		#endregion

		// Find the main camera.
		mainCamera = Camera.main;
	}
	/// <summary>
	/// Each frame the camera covers Time.deltaTime * 5 of the remaining gap to a point 5 units back
	/// along its forward axis from the vehicle, raised by cameraOffset; at 60 fps that is about 8%
	/// per frame.
	/// </summary>
	void Update ()
	{
		
		// Lerp to car.
		if (selectScreen)
			mainCamera.transform.position = Vector3.Lerp(mainCamera.transform.position, objects[activeObjectIdx].transform.position - mainCamera.transform.forward * 5 + cameraOffset, Time.deltaTime * 5f);
		
		// Indices 0 to 3 each show exactly one image; any other index leaves the images as they
		// were.
		if(activeObjectIdx == 0)
		{
			H1Speed.SetActive(true);
			H2Speed.SetActive(false);
			H3Speed.SetActive(false);
			H4Speed.SetActive(false);
		}
		if (activeObjectIdx == 1)
		{
		   H2Speed.SetActive(true);
			H1Speed.SetActive(false);
			H3Speed.SetActive(false);
			H4Speed.SetActive(false);
		}
		if (activeObjectIdx == 2)
		{
			H3Speed.SetActive(true);
			H2Speed.SetActive(false);
			H1Speed.SetActive(false);
			H4Speed.SetActive(false);
		}

		
		if(activeObjectIdx == 3)
		{
			H4Speed.SetActive(true);
			H1Speed.SetActive(false);
			H3Speed.SetActive(false);
			H2Speed.SetActive(false);
		}


	}








	public void OnLike()
	{
		if (GlobalData.isSound) {
			BtnSound.Play ();
		}
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.racinggame");
	}


	public void OnSound ()
	{
		if (GlobalData.isSound) {

			LS_BG.Stop ();
			LS_BGRun.Stop ();
			GlobalData.isSound = false;
			btnSound.GetComponent<Image> ().sprite = imgSoundOff;

		} else {
			LS_BG.Play ();
			LS_BGRun.Play ();
			GlobalData.isSound = true;
			btnSound.GetComponent<Image> ().sprite = imgSoundOn;
		}
	}




	public void OnNext ()
	{
		if (GlobalData.isSound) {
			BtnSound.Play ();
		}

		activeObjectIdx++;
		
		// Past the last vehicle it wraps: with four vehicles, 3 goes to 4 and then to 0.
		if (activeObjectIdx >= objects.Length)
			activeObjectIdx = 0;

		prev.GetComponent<Button>().interactable = true;

		// Index 3 is treated as the end of the list.
		if(activeObjectIdx == 3)
		{
			next.GetComponent<Button>().interactable = false;
		}

		Debug.Log(activeObjectIdx);
		
	}

	public void OnPrevious()
	{
		if (GlobalData.isSound) {
			BtnSound.Play ();
		}

		activeObjectIdx--;
		
		// Below zero it wraps to the last vehicle.
		if (activeObjectIdx < 0)
			activeObjectIdx = objects.Length - 1;

		Debug.Log (activeObjectIdx);

		next.GetComponent<Button>().interactable = true;

		// Back at the first vehicle, Previous is disabled again.
		if(activeObjectIdx == 0)
		{
			prev.GetComponent<Button>().interactable = false;
		}
		
		
	}

	
	public void OnSelect ()
	{
		
		loading.SetActive (true);


		LS_BG.Stop ();
		LS_BGRun.Stop ();

		
		if (GlobalData.isSound) {
			BtnSound.Play ();
		}



		// The chosen index reaches the next scene through GlobalData; LoadLevel(1) loads build
		// index 1.
		GlobalData.HorseNo = activeObjectIdx;
		Application.LoadLevel (1);
		
		// No more select screen.
		selectScreen = false;
		
	}

	/// <summary>
	/// Hides all four speed images; Awake calls it before anything else.
	/// </summary>
	public void HimeImg()
	{
		H1Speed.SetActive(false);
		H2Speed.SetActive(false);
		H3Speed.SetActive(false);
		H4Speed.SetActive(false);
	}





	void OnGUI ()
	{
	}

}
