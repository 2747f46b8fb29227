using System;
using UnityEngine;

/// <summary>
/// Does the engine's part for one level: lays out the level scene and feeds the real scripts the
/// player's clicks, touches and waits, one typed command a line.
/// </summary>
public static class Level
{
	public const float frame = 0.125f;
	public static VehicleUI ui;
	public static rotateSteer wheel;
	public static VehicleControl vehicle;
	public static GameObject backCam;
	public static GameObject frontCam;

	public static void Main(string[] args)
	{
		Load(args.Length > 0 ? int.Parse(args[0]) : 1);
		Console.WriteLine(Status());
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (!Command(line))
			{
				Console.WriteLine("loaded " + Application.loadedLevelName);
				return;
			}
			Console.WriteLine(Status());
		}
	}

	// Ends any running scene, lays out the level as it starts, and runs its first frame.
	public static void Load(int levelNo)
	{
		Application.LoadLevel("level");
		GameConstant.levelNo = levelNo;
		ui = new GameObject("levelUI").AddComponent<VehicleUI>();
		ui.currentvehicle = Add("vehicle", true);
		vehicle = ui.currentvehicle.AddComponent<VehicleControl>();
		ui.currentvehicle.AddComponent<Rigidbody>();
		backCam = Add("backCam", true);
		frontCam = Add("frontCam", true);
		frontCam.transform.parent = ui.currentvehicle.transform;

		ui.gearBtn = Add("garebase", true);
		ui.front = Add("front", true);
		ui.backBtn = Add("back", false);
		ui.playBtn = Add("playBtn", false);
		ui.pauseBtn = Add("pauseBtn", true);
		ui.camChangeBtn = Add("cameraBtn", true);
		ui.pauseCollider = Add("pauseCollider", false);
		ui.homeBtn = Add("mainMenu", true);
		ui.topLeftBtn = Add("close", true);
		ui.moreGameBtn = Add("moregame", true);
		ui.tryAgainBtn = Add("tryAgain", true);
		ui.NextLvlBtn = Add("nextBtn", false);
		ui.sndOnBtn = Add("sndOn", true);
		ui.sndOffBtn = Add("sndOff", false);
		ui.mapUiroot = Add("mapUI", true);
		ui.scrPanel = Add("screenPanel", false);
		ui.winnerScr = Add("winnerScreen", false);
		ui.timeOutScr = Add("timeOutScreen", false);

		ui.music = Sound("music");
		ui.engineSnd = Sound("engine");
		ui.crashSnd = Sound("crash");
		ui.timeOutSnd = Sound("timeOut");
		ui.levelUpSnd = Sound("levelUp");
		ui.gameFinishSnd = Sound("finish");

		ui.timerTxt = Add("timer", true);
		ui.timerTxt.AddComponent<UILabel>();
		ui.lvlTxt = Add("levelText", true).AddComponent<UILabel>();
		ui.popUpLvlTxt = Add("popUpText", true).AddComponent<UILabel>();
		ui.obsArr = new GameObject[GameConstant.numberOfLevel];
		for (int i = 0; i < ui.obsArr.Length; i++)
			ui.obsArr[i] = Add("obstacles" + (i + 1), false);
		ui.leftPivat = Add("leftPivot", true).transform;
		ui.leftPivat.localPosition = new Vector3(-500, 600, 0);
		ui.rightPivat = Add("rightPivot", true).transform;
		ui.rightPivat.localPosition = new Vector3(500, -600, 0);

		wheel = Add("steerWheel", true).AddComponent<rotateSteer>();
		wheel.transform.position = new Vector3(200, 200, 0);
		wheel.camera = Add("uiCamera", true).AddComponent<Camera>();
		wheel.vhCont = vehicle;
		Engine.RunFrame(frame);
	}

	static GameObject Add(string name, bool active)
	{
		GameObject go = new GameObject(name);
		go.SetActive(active);
		return go;
	}

	static GameObject Sound(string name)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<AudioSource>();
		return go;
	}

	// Carries out one command and runs one frame; false once the level has loaded another scene.
	public static bool Command(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		Vector2 touch = UICamera.lastTouchPosition;
		GameObject button = GameObject.Find(line);
		switch (words.Length > 0 ? words[0] : "")
		{
			case "wait":
				for (float t = 0; t < float.Parse(words[1]); t += frame)
					Engine.RunFrame(frame);
				break;
			case "win":
				GameConstant.winner = true;
				break;
			case "press":
				Touch(words);
				wheel.gameObject.SendMessage("OnPress", true);
				break;
			case "drag":
				Touch(words);
				wheel.gameObject.SendMessage("OnDrag", new Vector2(UICamera.lastTouchPosition.x - touch.x, UICamera.lastTouchPosition.y - touch.y));
				break;
			case "release":
				wheel.gameObject.SendMessage("OnPress", false);
				break;
			case "reset":
				wheel.reset();
				break;
			case "brake":
				ui.gameObject.SendMessage("BreakBtnPress");
				break;
			case "background":
			case "foreground":
				ui.gameObject.SendMessage("OnApplicationPause", line == "background");
				break;
			default:
				if (button != null && button.GetComponent<UIEventListener>() != null)
					button.SendMessage("OnClick");
				else
					Console.WriteLine("'" + line + "' is not a command or a button on screen");
				break;
		}
		if (Application.loadedLevelName != "level")
			return false;
		Engine.RunFrame(frame);
		return true;
	}

	static void Touch(string[] words)
	{
		UICamera.lastTouchPosition = new Vector2(float.Parse(words[1]), float.Parse(words[2]));
	}

	public static string Status()
	{
		string shown = "";
		foreach (GameObject go in new[] { ui.playBtn, ui.pauseBtn, ui.pauseCollider, ui.scrPanel, ui.winnerScr, ui.timeOutScr, ui.NextLvlBtn, ui.tryAgainBtn })
			shown += go.activeSelf ? " " + go.name : "";
		string sounds = "";
		foreach (GameObject go in new[] { ui.music, ui.engineSnd, ui.crashSnd, ui.timeOutSnd, ui.levelUpSnd, ui.gameFinishSnd })
			sounds += " " + go.name + (go.audio.enabled ? " on" : " off") + (go.audio.isPlaying ? " playing" : "");
		return "timer " + ui.timerTxt.GetComponent<UILabel>().text + " | " + ui.lvlTxt.text + " | popup '" + ui.popUpLvlTxt.text + "' | shown:" + shown
			+ " | camera " + (backCam.activeSelf ? "back" : "") + (frontCam.activeSelf ? "front" : "")
			+ " | gear " + (ui.front.activeSelf ? "front" : "back") + " moveDic " + GameConstant.moveDic + " |" + sounds
			+ " | volume " + AudioListener.volume + " timeScale " + Time.timeScale
			+ " | wheel " + wheel.transform.rotation.eulerAngles.z
			+ " | steer " + vehicle.steer + " throttle " + vehicle.throttle + " brake " + vehicle.brake;
	}
}
