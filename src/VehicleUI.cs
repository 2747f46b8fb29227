/*
 * Runs the HUD and the flow of one timed vehicle level. Start applies the saved music and sound
 * settings, places the gear button by game mode and sends every button to OnBtnClick. It also
 * works out the level's time budget and starts a countdown coroutine that ticks once per second.
 * The countdown and LateUpdate share static GameConstant flags, and whichever sets gameFinish
 * first ends the run. A time-out shows the time-out screen and an interstitial ad. A win saves
 * stars and level progress, then shows the winner screen.
 */
using UnityEngine;
using System.Collections;

public class VehicleUI : MonoBehaviour
{
	public GameObject currentvehicle;
	public GameObject gearBtn;
	public GameObject front;
	public GameObject backBtn;
	public GameObject playBtn;
	public GameObject pauseBtn;
	public GameObject camChangeBtn;	
	public GameObject pauseCollider;
	public GameObject timerTxt;
	/// <summary>
	/// Seconds left in the level. Start recomputes it from the level number and timeIEnum counts it
	/// down, so this initializer only matters before Start runs.
	/// </summary>
	private int baseTime = GameConstant.default_time;
	
	private RaycastHit hit;
	
	public Camera cm;
	private VehicleControl vhCtr;
	public UILabel dlog;
	
	private GameObject firstCam;
	private GameObject secondCam;
	public GameObject music;
	public GameObject soundAcc;
	public GameObject breaksnd;
	public GameObject engineSnd;
	
	public GameObject crashSnd;
	public GameObject timeOutSnd;
	public GameObject levelUpSnd;
	public GameObject gameFinishSnd;
	
	public GameObject scrPanel;
	public GameObject crashScr;
	public GameObject winnerScr;
	public GameObject timeOutScr;
	public GameObject loading;
	public GameObject homeBtn;
	public GameObject moreGameBtn;
	public GameObject mapUiroot;
	
	public GameObject tryAgainBtn;
	public GameObject NextLvlBtn;
	
	public GameObject[] obsArr;
	
	public UILabel lvlTxt;
	public UILabel popUpLvlTxt;
	
	
	public ArrowDirection arrowObj;
	public GameObject[] lightArr;
	public Transform rightPivat;
	public Transform leftPivat;
	public GameObject sndOffBtn;
	public GameObject sndOnBtn;
	
	public GameObject topLeftBtn;
	
	private float angle;
	/// <summary>
	/// Latches the win so LateUpdate runs its win handling once, even though GameConstant.winner
	/// stays true.
	/// </summary>
	private bool winSt;
	
	private bool mouseIsUp = true;
	private int acciFingId = -1;
	private int steerFingId = -1;
	private int brkFingId = -1;
 
	private GoogleMobileAds.Api.InterstitialAd interstitial;
	
	
	private void RequestAdmobInterstitial() {
		// Initialize an InterstitialAd.
		interstitial = new GoogleMobileAds.Api.InterstitialAd("ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX");
		// Load an interstitial ad.
		interstitial.LoadAd(createAdRequest());
	}
	
	private GoogleMobileAds.Api.AdRequest createAdRequest() {
		return new GoogleMobileAds.Api.AdRequest.Builder().AddTestDevice("SIMULATOR").Build();
	}
	/// <summary>
	/// The ad shows only if it has finished loading, and any exception from the ad calls is
	/// swallowed, so the time-out screen stays up either way.
	/// </summary>
	private void ShowAdmobInterstitial() {
		try{
			if (interstitial.IsLoaded()) {
				interstitial.Show();
				print("Show Admob");
			}
		}catch{
		}
	}
	
	
	/// <summary>
	/// Rewrites the "|"-separated starData preference. The entry at index levelNo-1 gets a star
	/// count for remTime, and every other entry is copied unchanged.
	/// </summary>
	private void postStarData(int remTime){
		string starStr = string.Empty;
		string[] arr = null;
		
		starStr = PlayerPrefs.GetString("starData");
		if(starStr != string.Empty){
	
			arr = starStr.Split("|".ToCharArray());
			
			Debug.Log(arr.Length);
		}
	
		
		int _basetime = 0;
		int tVal = 10;
				
		// Levels below 10 cost 10 seconds each and levels 10 to 20 cost 7. For example, level 5
		// gets default_time - 40 and level 12 gets default_time - 77.
		if(GameConstant.levelNo >= 10 && GameConstant.levelNo <= 15){
			tVal = 7;
		}
		
		if(GameConstant.levelNo > 15 && GameConstant.levelNo <= 20){
			tVal = 7;
		}	
		
		_basetime = GameConstant.default_time - ((GameConstant.levelNo-1) * tVal);
		
		// The thresholds are thirds of the level's budget. If _basetime is 90, starTime is 30, so
		// remTime 20 gives "1", 45 gives "2" and 80 gives "3". A remTime above 90 leaves the entry
		// empty.
		int starTime = Mathf.RoundToInt(_basetime/3);
		
		string starNmbr = string.Empty;
		if(starTime >= remTime ){
			starNmbr = "1";
		}else if(starTime*2 >= remTime && starTime<remTime ){
			starNmbr = "2";
		}else if(starTime*3 >= remTime && starTime*2<remTime){
			starNmbr = "3";
		}
		
		string resultStr = string.Empty; 
		
		
		// The rebuilt string has exactly as many entries as the stored one, so a level index past
		// the stored entries is not added.
		for(int t=0; t<arr.Length; t++){
			if(t == GameConstant.levelNo-1){
				resultStr += starNmbr;
			}else{
				resultStr += (arr[t]);
			}
			
			if(t<arr.Length-1){
				resultStr += "|";
			}
					
		}
		Debug.Log("result" + resultStr);

		PlayerPrefs.SetString("starData",resultStr);

	}

	
	void Start ()
	{
		
		
		RequestAdmobInterstitial();
		
		// Game mode 1 anchors the gear button to the left pivot and every other mode to the right
		// pivot, with offsets in the UI's local units.
		if(PlayerPrefs.GetInt("gameMode") == 1){
			gearBtn.transform.localPosition = new Vector3(leftPivat.transform.localPosition.x+100, leftPivat.transform.localPosition.y-1250, leftPivat.transform.localPosition.z);
		}else{
			gearBtn.transform.localPosition = new Vector3(rightPivat.transform.localPosition.x-300, rightPivat.transform.localPosition.y+800, rightPivat.transform.localPosition.z);
		}
		
				
		// Static fields survive scene loads, so without this reset a previous run's winner or
		// gameFinish flag would end this run at once.
		GameConstant.winner = false;
		GameConstant.wl1 = false;
		GameConstant.wl2 = false;
		GameConstant.wl3 = false;
		GameConstant.wl4 = false;
		GameConstant.gameFinish = false;
		
		
		UIEventListener.Get(topLeftBtn).onClick += OnBtnClick;
		
		UIEventListener.Get(playBtn).onClick += OnBtnClick;
		UIEventListener.Get(pauseBtn).onClick += OnBtnClick;
		UIEventListener.Get(camChangeBtn).onClick += OnBtnClick;
		UIEventListener.Get(gearBtn).onClick += OnBtnClick;
		UIEventListener.Get(homeBtn).onClick += OnBtnClick;
		
		
		UIEventListener.Get(NextLvlBtn).onClick += OnBtnClick;
		UIEventListener.Get(tryAgainBtn).onClick += OnBtnClick;
		
		UIEventListener.Get(moreGameBtn).onClick += OnBtnClick;
		UIEventListener.Get(sndOnBtn).onClick += OnBtnClick;
		UIEventListener.Get(sndOffBtn).onClick += OnBtnClick;
		
		if(PlayerPrefs.GetInt("music") == 0){
			music.GetComponent<AudioSource>().enabled = false;
		}else{
			music.GetComponent<AudioSource>().enabled = true;
		}
		
		
		if(PlayerPrefs.GetInt("snd") == 0){
			engineSnd.GetComponent<AudioSource>().enabled = false;
			crashSnd.GetComponent<AudioSource>().enabled = false;
			timeOutSnd.GetComponent<AudioSource>().enabled = false;
			levelUpSnd.GetComponent<AudioSource>().enabled = false;
			gameFinishSnd.GetComponent<AudioSource>().enabled = false;
		}else{
			engineSnd.GetComponent<AudioSource>().enabled = true;
			crashSnd.GetComponent<AudioSource>().enabled = true;
			timeOutSnd.GetComponent<AudioSource>().enabled = true;
			levelUpSnd.GetComponent<AudioSource>().enabled = true;
			gameFinishSnd.GetComponent<AudioSource>().enabled = true;
		}
		
		
		// 0 while playing. LateUpdate sets 2 for a win and timeIEnum sets 3 for a time-out.
		GameConstant.finishType = 0;
		firstCam = GameObject.Find("backCam");
		// The front camera is found by a path under the vehicle's name and switched off, so the
		// back camera is active first and cameraBtn swaps the two.
		secondCam = GameObject.Find(currentvehicle.name + "/frontCam");
		secondCam.SetActive(false);
		
		vhCtr = currentvehicle.gameObject.GetComponent<VehicleControl>();	

	
		int tVal = 10;
				
		if(GameConstant.levelNo >= 10 && GameConstant.levelNo <= 15){
			tVal = 7;
		}
		
		if(GameConstant.levelNo > 15 && GameConstant.levelNo <= 20){
			tVal = 7;
		}	
		
		// Same budget formula as in postStarData, so the stars and the countdown use one time
		// scale.
		baseTime = GameConstant.default_time - ((GameConstant.levelNo-1) * tVal);
		
		// Enables the obstacle set for this level, so obsArr needs at least as many entries as
		// there are levels.
		obsArr[GameConstant.levelNo-1].SetActive(true);
		lvlTxt.text = "Level  "  + GameConstant.levelNo.ToString();
		
		// Started by name. Each tick starts the next one itself.
		StartCoroutine("timeIEnum");
	}
	
	
	/// <summary>
	/// Applies full brake, and ResetBreakBtn releases it 0.2 seconds later through Invoke.
	/// </summary>
	void BreakBtnPress(){
		vhCtr.updateBrake(1);	
		Invoke("ResetBreakBtn", 0.2f);
	}
	
	void ResetBreakBtn(){
		vhCtr.updateBrake(0.0f);
		Debug.Log("ResetBreakBtn ......");
	}
	
	void OnBtnClick(GameObject obj){
		Debug.Log(obj.gameObject.name);
		// Buttons are matched by GameObject name, so renaming a button in the scene quietly drops
		// its case.
		switch(obj.gameObject.name){
			case "moregame":
				Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
			break;
		
			// Flips moveDic between 1 and -1, showing either the front indicator or the back
			// button to match.
			case "garebase":
				if(front.activeSelf){
					front.SetActive(false);
					GameConstant.moveDic = -1;
					backBtn.SetActive(true);
				}else{
					front.SetActive(true);
					GameConstant.moveDic = 1;
					backBtn.SetActive(false);
				}
			break;

			case "cameraBtn":
				if(firstCam.activeSelf){
					firstCam.SetActive(false);
					secondCam.SetActive(true);
				}else{
					firstCam.SetActive(true);
					secondCam.SetActive(false);
				}
			break;
			
			case "playBtn":
				playBtn.SetActive(false);
				pauseBtn.SetActive(true);
				// Resuming restores time scale. The volume is restored only when sound is enabled,
				// so a muted setting stays muted.
				Time.timeScale = 1.0f;
				pauseCollider.SetActive(false);
				if(PlayerPrefs.GetInt("snd") == 1){
					AudioListener.volume = 1.0f;
				}
			break;
			
			case "pauseBtn":
				playBtn.SetActive(true);
				pauseCollider.SetActive(true);
				pauseBtn.SetActive(false);
				// A time scale of 0 also stalls the WaitForSeconds in timeIEnum, so the countdown
				// freezes while paused.
				Time.timeScale = 0.0f;
				if(PlayerPrefs.GetInt("snd") == 1){
					AudioListener.volume = 0.0f;
				}
			break;
			
			case "tryAgain":
				// After a time-out levelNo is unchanged, so LoadingPage reloads the same level.
				// After a win LateUpdate has already advanced it, which is what makes nextBtn load
				// the next level.
				StartCoroutine("loadScene", "LoadingPage");
			break;
			
			case "nextBtn":
				StartCoroutine("loadScene", "LoadingPage");
			break;
			
			
			case "mainMenu":
				StartCoroutine("loadScene", "menuPage");
			break;
			
			
			case "close":
				StartCoroutine("loadScene", "menuPage");
			break;
			
			// The sndOn button is the one shown while sound is on. Pressing it mutes, saves snd=0
			// and disables the effect sources, and sndOff does the reverse.
			case "sndOn":
				sndOnBtn.SetActive(false);
				sndOffBtn.SetActive(true);
				AudioListener.volume = 0.0f;
				PlayerPrefs.SetInt("snd", 0);
				engineSnd.GetComponent<AudioSource>().enabled = false;
				crashSnd.GetComponent<AudioSource>().enabled = false;
				timeOutSnd.GetComponent<AudioSource>().enabled = false;
				levelUpSnd.GetComponent<AudioSource>().enabled = false;
				gameFinishSnd.GetComponent<AudioSource>().enabled = false;
			break;
			
			case "sndOff":
				sndOnBtn.SetActive(true);
				sndOffBtn.SetActive(false);
				AudioListener.volume = 1.0f;
				PlayerPrefs.SetInt("snd", 1);
				engineSnd.GetComponent<AudioSource>().enabled = true;
				crashSnd.GetComponent<AudioSource>().enabled = true;
				timeOutSnd.GetComponent<AudioSource>().enabled = true;
				levelUpSnd.GetComponent<AudioSource>().enabled = true;
				gameFinishSnd.GetComponent<AudioSource>().enabled = true;
			break;
			
		}
	}
	
	
	void LateUpdate ()
	{
		
		
		// GameConstant.winner is raised elsewhere. Checking in LateUpdate reacts in the same
		// frame, after that frame's Update calls.
		if(GameConstant.winner && !winSt){
			winSt = true;
			mapUiroot.SetActive(false);
			// Making the body kinematic stops the vehicle's physics, so it cannot keep moving
			// behind the result screen.
			currentvehicle.gameObject.rigidbody.isKinematic = true;
			GameConstant.gameFinish = true;
			GameConstant.finishType = 2;
			GameConstant.wl1 = false;
			GameConstant.wl2 = false;
			GameConstant.wl3 = false;
			GameConstant.wl4 = false;
			
			// Passes the seconds still left on the countdown as the value that earns stars.
			postStarData(baseTime);
			
			popUpLvlTxt.text = "Level " + GameConstant.levelNo + " Complete";
			engineSnd.GetComponent<AudioSource>().enabled = false;
			
			
			// The next level is unlocked only when this level was the highest unlocked. Replaying
			// an earlier level leaves the saved progress alone, and finishing the last level sets
			// levelNo back to 1.
			if(GameConstant.levelNo < GameConstant.numberOfLevel){
				
				if(PlayerPrefs.GetInt("level") == GameConstant.levelNo)
					PlayerPrefs.SetInt("level", GameConstant.levelNo+1);
				levelUpSnd.audio.Play();
				GameConstant.levelNo ++;	
				NextLvlBtn.SetActive(true);
				tryAgainBtn.SetActive(false);
			}else if(GameConstant.levelNo == GameConstant.numberOfLevel){
				gameFinishSnd.audio.Play();
				GameConstant.levelNo = 1;	
			}else{
				levelUpSnd.audio.Play();
			}
			scrPanel.SetActive(true);
			winnerScr.SetActive(true);
			
			
		}
	}	
	
	
	/// <summary>
	/// The counter decrements before it waits. With baseTime 1 the label shows 0, and one second
	/// later the time-out fires. Once gameFinish is set, for example by a win, the chain stops
	/// restarting.
	/// </summary>
	IEnumerator timeIEnum(){
		baseTime--;
		timerTxt.GetComponent<UILabel>().text = baseTime.ToString();
			
		yield return new WaitForSeconds(1);
		if(!GameConstant.gameFinish){		
			if(baseTime == 0){
				mapUiroot.SetActive(false);
				engineSnd.GetComponent<AudioSource>().enabled = false;
				timeOutSnd.GetComponent<AudioSource>().Play();
				currentvehicle.gameObject.rigidbody.isKinematic = true;
				GameConstant.gameFinish = true;
				GameConstant.finishType = 3;
				scrPanel.SetActive(true);
				timeOutScr.SetActive(true);
				
				// The interstitial appears one second after the time-out screen. Invoke counts
				// scaled time, so this delay also waits while paused.
				Invoke("ShowAdmobInterstitial",1);
				
			}else{
				StartCoroutine("timeIEnum");
			}
		}	
	}
	
	void loadScene(string loadscene){
		Application.LoadLevel(loadscene);
	}	
	
	
	/// <summary>
	/// When the app is sent to the background, throttle drops to zero, full brake is applied and
	/// finger ids are cleared, so touches after resuming start fresh.
	/// </summary>
	void OnApplicationPause(bool pause){
		if(pause){
		vhCtr.updateVert(0f);
		acciFingId = -1;
		vhCtr.updateBrake(1);
		brkFingId=-1;
		}else{
			
		}
			
	}	
}
