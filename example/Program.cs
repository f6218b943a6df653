// The host's part: builds the scene that the game's Unity scene file would hold,
// runs the frames of the engine stand-in, and turns typed commands into a player's taps.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program {
	/// <summary>
	/// Length of one engine frame in seconds; Wait and the first step in Main advance the scene in
	/// steps of this size.
	/// </summary>
	public const float frame = 1f / 64;
	public static GridControl grid;
	public static Direct guide;

	/// <summary>
	/// Creates a named object, which the GameObject constructor adds to the scene, and attaches one
	/// new component.
	/// </summary>
	static T Make<T>(string name) where T : Component, new() {
		return new GameObject(name).AddComponent<T>();
	}

	public static void BuildScene() {
		// Clears objects left from an earlier build, so the tests can call this once each; objects
		// marked to be kept on load survive.
		Scene.Load();
		grid = Make<GridControl>("board");
		grid.itemPinpe = new GameObject("itemPinpe");
		grid.itemPinpe.AddComponent<RectTransform>();
		grid.itemPinpe.AddComponent<GridItem>();
		// Inactive templates are skipped by the scene's frame steps.
		grid.itemPinpe.SetActive(false);
		grid.itemPipeSprite = new GameObject("itemPipeSprite");
		grid.itemPipeSprite.SetActive(false);
		grid.spriteGridParent = new GameObject("spriteGrid").transform;
		for(int type = 1; type <= 5; type++){
			GameObject pipe = Make<PipePrefab>("pipe" + type).gameObject;
			pipe.AddComponent<Animator>();
			pipe.SetActive(false);
			grid.pipeListObject.Add(pipe);
		}
		grid.dog = Make<Dog>("dog");
		grid.dog.transform.SetParent(grid.spriteGridParent);
		Animator dogAnimator = grid.dog.gameObject.AddComponent<Animator>();
		// When the dog's animator enters DogDrink, its scripts' StartDrink method is called on the
		// next frame step.
		dogAnimator.events["DogDrink"] = "StartDrink";
		dogAnimator.Play("DogMove");
		grid.turningControl = Make<Animator>("tap");
		grid.lb_score = Make<Text>("lb_score");
		grid.lb_time = Make<Text>("lb_time");
		grid.lb_round = Make<Text>("lb_round");
		grid.endPanel = Make<EndPanel>("endPanel");
		grid.endPanel.lb_message = Make<Text>("lb_message");
		grid.endPanel.gameObject.SetActive(false);
		guide = Make<Direct>("guide");
	}

	public static void Wait(float seconds) {
		// Rounds to whole frames: 0.2 s is 12.8 frames, so 13 steps, and a negative or tiny time
		// steps none.
		for(int i = (int)Math.Round(seconds / frame); i > 0; i--){
			Scene.Step(frame);
		}
	}

	public static void Command(string line) {
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// Read before the command runs, so next and replay answer only to a panel already on
		// screen.
		bool panel = grid.endPanel.gameObject.activeSelf;
		int tile;
		float seconds;
		// Tiles 0 to 47 are the 6 by 8 board.
		if(words.Length == 2 && words[0] == "tap" && int.TryParse(words[1], out tile) && tile >= 0 && tile < 48){
			grid.ClickItem(tile);
		}else if(words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], out seconds) && seconds >= 0){
			Wait(seconds);
		}else if(line == "water"){
			grid.XaNuoc();
		}else if(line == "next" && panel && grid.isWin && GridControl.level + 1 < Map.MapLevel.Length){
			grid.LoadNextLevel();
			grid.endPanel.gameObject.SetActive(false);
		}else if(line == "replay" && panel){
			grid.Replay();
			grid.endPanel.gameObject.SetActive(false);
		}else if(line == "guide"){
			guide.HideMe();
		}else{
			Console.WriteLine("usage: tap N (0-47) | water | wait S | next (win panel) | replay (end panel) | guide | quit");
		}
	}

	static void Show() {
		Console.WriteLine("round " + grid.lb_round.text + "  time " + grid.lb_time.text + "  score " + grid.lb_score.text);
		for(int row = 0; row < 6; row++){
			// Each row shows 8 tiles: .. for no pipe, else the type and then the turn, so 31 is a
			// type 3 pipe turned once.
			var cells = grid.itemList.Skip(row * 8).Take(8).Select(item => item.pipeControl == null ? ".." : item.type + "" + item.turn);
			Console.WriteLine((row * 8).ToString().PadLeft(2) + " | " + string.Join(" ", cells));
		}
		Console.WriteLine("dog x " + grid.dog.transform.localPosition.x.ToString("0.00") + " " + grid.dog.GetComponent<Animator>().state);
		if(grid.endPanel.gameObject.activeSelf){
			Console.WriteLine("panel: " + grid.endPanel.lb_message.text);
		}
		if(guide.gameObject.activeSelf){
			Console.WriteLine("guide: turn the pipes with tap N, open the tap with water; guide closes it");
		}
	}

	public static void Main() {
		BuildScene();
		// One step runs every active script's Start before the board is first printed.
		Scene.Step(frame);
		Show();
		string line;
		// Ends at the end of input or on quit.
		while((line = Console.ReadLine()) != null && line.Trim() != "quit"){
			Command(line.Trim());
			Show();
		}
	}
}
