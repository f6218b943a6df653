/*
 * Builds the host's scene anew for each test, drives the game with taps, water and frame waits,
 * and checks the board, labels, end panel and played sounds. The constructor sends console output
 * into a log, so each sound or music line the game writes can be counted exactly by Played. Solve
 * turns tiles in a depth-first search from tile 0 until water entering from the left reaches the
 * goal. Win and the level checks build on it and on the map strings.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// GridControl.level and the scene are static: one class, one collection
public class GameTests {
	/// <summary>
	/// Receives all console output, so Played matches whole lines such as sound: followed by the
	/// clip path.
	/// </summary>
	readonly StringWriter log = new StringWriter();
	readonly GridControl grid;

	public GameTests() {
		System.Console.SetOut(log);
		// The level is static and would otherwise carry over from a test that advanced it.
		GridControl.level = 0;
		Program.BuildScene();
		// One step runs the scripts' Start, which lays the board.
		Scene.Step(Program.frame);
		grid = Program.grid;
	}

	int Played(string line) {
		return log.ToString().Split('\n').Count(l => l == line);
	}

	// Turns the pipes from tile 0 to the goal, as a player reading the board would
	bool Solve(int tile, int side, HashSet<int> seen) {
		// Tries each of the four turns; the loop's increment taps the tile after each failed try,
		// so four failures bring it back to its first turn. The side is the one the water enters
		// by, and a result of 100 means the goal was reached.
		for(int turn = 0; turn < 4; turn++, grid.ClickItem(tile)){
			int next;
			int res = grid.itemList[tile].CallOutNextFlow(out next, side, 0);
			if(res == 100){
				return true;
			}
			// The seen set stops a path from looping back onto its own tiles, and it is undone
			// when a branch fails.
			if(res >= 0 && next >= 0 && seen.Add(next)){
				if(Solve(next, res, seen)){
					return true;
				}
				seen.Remove(next);
			}
		}
		return false;
	}

	void Solve() {
		// Water first enters tile 0 by side 3, the left.
		Assert.True(Solve(0, 3, new HashSet<int> { 0 }));
	}

	void Win() {
		Solve();
		grid.XaNuoc();
		Assert.True(grid.isWin);
	}

	void AssertMapLaid(int level) {
		string[] types = Map.MapLevel[level].Split(',');
		for(int i = 0; i < 48; i++){
			GridItem item = grid.itemList[i];
			// Each map row holds 11 comma-separated entries, of which the first 8 are board tiles;
			// tile 10 (row 1, column 2) reads entry 1 * 11 + 2 = 13.
			Assert.Equal(types[i / 8 * 11 + i % 8], item.pipeControl == null ? "0" : item.type + "");
			if(item.pipeControl != null){
				Assert.Equal(-90f * item.turn, item.myParentSprite.localEulerAngles.z);
			}
		}
	}

	[Fact]
	public void StartLaysTheMapWithMusicAndHud() {
		Assert.Equal(48, grid.itemList.Count);
		AssertMapLaid(0);
		Assert.Equal(1, Played("music: Sounds/sound 4 (theme)") + Played("music: Sounds/sound 2 (bgsnd)"));
		Assert.Equal(1, Played("sound: Sounds/sound 79"));
		// Level 1 opens at round 1, with 5:05 on the clock and a score of 0.
		Assert.Equal(new[] { "1", "5:05", "0" }, new[] { grid.lb_round.text, grid.lb_time.text, grid.lb_score.text });
	}

	[Fact]
	public void TapTurnsATileClockwiseUntilTheGameIsOver() {
		GridItem item = grid.itemList[0];
		int turn = item.turn;
		Program.Command("tap 0");
		Assert.Equal((turn + 1) % 4, item.turn);
		Assert.Equal(-90f * item.turn, item.myParentSprite.localEulerAngles.z);
		Assert.Equal(1, Played("sound: Sounds/sound 5 (swing)"));
		// Once the game is over, a tap leaves the turn as it was.
		grid.isGameOver = true;
		Program.Command("tap 0");
		Assert.Equal((turn + 1) % 4, item.turn);
	}

	[Fact]
	public void WaterAtTheGoalWinsTheTimeLeftTwiceAndStopsTheTaps() {
		Win();
		// A win right at the start leaves 5:05, which is 305 s, and 305 counted twice gives 610.
		Assert.Equal("610", grid.lb_score.text);
		int turn = grid.itemList[0].turn;
		grid.ClickItem(0);
		Assert.Equal(turn, grid.itemList[0].turn);
	}

	[Fact]
	public void WaterLostShowsThePanelCountStepsLater() {
		Solve();
		grid.ClickItem(44); // the goal, step 9 of the path, now faces away
		grid.XaNuoc();
		Assert.True(grid.isGameOver);
		Assert.Equal("Turning", grid.turningControl.state);
		Assert.Equal(1, Played("sound: Sounds/sound 3 (spin)"));
		// The panel is still hidden after 1 s and shown by 1.2 s.
		Program.Wait(1);
		Assert.False(grid.endPanel.gameObject.activeSelf);
		Program.Wait(0.2f);
		Assert.True(grid.endPanel.gameObject.activeSelf);
		Assert.Equal("The water is lost!", grid.endPanel.lb_message.text);
		// The clock stays at 5:05, so it stops once the water is lost.
		Assert.Equal("5:05", grid.lb_time.text);
	}

	[Fact]
	public void WaterOffTheBoardEndsTheGameOnce() {
		// Wanted turns: tile 0 turned once, tile 1 once, tile 2 three times.
		foreach(var want in new Dictionary<int, int> { { 0, 1 }, { 1, 1 }, { 2, 3 } }){
			while(grid.itemList[want.Key].turn != want.Value){
				grid.ClickItem(want.Key);
			}
		}
		grid.XaNuoc(); // the corner on tile 2 opens left and up, off the board
		Assert.True(grid.isGameOver);
		// A second opening of the tap must not end the game again.
		grid.XaNuoc();
		Assert.Equal(1, Played("game over"));
		Program.Wait(1);
		Assert.Equal("The water is lost!", grid.endPanel.lb_message.text);
	}

	[Fact]
	public void ClockRunsOutBelowZero() {
		Program.Wait(1);
		Assert.Equal("5:04", grid.lb_time.text);
		// 5:05 is 305 s; at 305 s the label reads zero but the game goes on, and it ends one
		// second later.
		Program.Wait(304);
		Assert.False(grid.isGameOver);
		Program.Wait(1);
		Assert.True(grid.isGameOver);
		Assert.Equal("Time is up!", grid.endPanel.lb_message.text);
		string shown = grid.lb_time.text;
		Program.Wait(2);
		// The time label freezes after the game ends.
		Assert.Equal(shown, grid.lb_time.text);
	}

	[Fact]
	public void DogTurnsAtTheEndsThenDrinksFromTheGoalAfterAWin() {
		// Within 9 s the dog reaches an end of its walk and flips, so its x scale becomes -1.
		Program.Wait(9);
		Assert.Equal(1, Played("sound: Sounds/sound 39"));
		Assert.Equal(-1f, grid.dog.transform.localScale.x);
		Win();
		// Gives the dog time to walk to the goal and drink, and gives the win panel time to
		// appear.
		Program.Wait(15);
		Assert.Equal(grid.desWinx, grid.dog.transform.localPosition.x);
		Assert.Equal("DogDrink", grid.dog.GetComponent<Animator>().state);
		Assert.Equal("WaterDrop", grid.itemList[44].pipeControl.GetComponent<Animator>().state);
		Assert.Equal(1, Played("sound: Sounds/sound 56"));
		Assert.Equal(1, Played("sound: Sounds/sound 412"));
		Assert.Equal("You win! Stars: 3", grid.endPanel.lb_message.text);
		Assert.Equal(3, UserInfo.Instance.mapStars[0]);
	}

	[Theory]
	[InlineData(61, 2)]
	[InlineData(122, 1)]
	[InlineData(244, 0)]
	public void StarsWeighTheTimeLeftAgainstTheRoundsStart(int seconds, int stars) {
		// Out of the round's 305 s, waiting 61 s gives 2 stars, 122 s gives 1 and 244 s gives 0.
		Program.Wait(seconds);
		Win();
		Program.Wait(15);
		Assert.Equal("You win! Stars: " + stars, grid.endPanel.lb_message.text);
	}

	[Fact]
	public void EachWonLevelLeadsToTheNextUntilTheLast() {
		// Each level starts 5 s shorter than the one before it.
		string[] times = { "5:05", "5:00", "4:55" };
		for(int level = 0; level < Map.MapLevel.Length; level++){
			AssertMapLaid(level);
			Assert.Equal(new[] { level + 1 + "", times[level] }, new[] { grid.lb_round.text, grid.lb_time.text });
			Assert.Equal("DogMove", grid.dog.GetComponent<Animator>().state);
			Win();
			Program.Wait(15);
			Program.Command("next");
		}
		// After the last level, next is refused, so the level stays at the last one.
		Assert.Equal(Map.MapLevel.Length - 1, GridControl.level);
	}

	[Fact]
	public void ReplayLaysTheSameLevelAnew() {
		Solve();
		grid.ClickItem(44);
		grid.XaNuoc();
		// Lets the panel appear, since replay is accepted only while the panel is shown.
		Program.Wait(2);
		Program.Command("replay");
		Assert.False(grid.isGameOver || grid.endPanel.gameObject.activeSelf);
		AssertMapLaid(0);
		Program.Wait(1);
		// The clock runs again from the level's start.
		Assert.Equal("5:04", grid.lb_time.text);
	}

	[Fact]
	public void GuideHidesOnItsCloseButton() {
		Program.Command("guide");
		Assert.False(Program.guide.gameObject.activeSelf);
	}

	[Fact]
	public void SoundsKeepTheirTimeAndLoopsRepeat() {
		STSound sound = STSound.Instance;
		// Two quick calls with argument 2 play sound 8 once, and a call 2.1 s later plays it
		// again; sound 9 plays on each call.
		Program.Wait(2.1f);
		sound.Play_sound_8(2);
		sound.Play_sound_8(2);
		Program.Wait(2.1f);
		sound.Play_sound_8(2);
		sound.Play_sound_9();
		sound.Play_sound_9();
		Assert.Equal(2, Played("sound: Sounds/sound 8"));
		Assert.Equal(2, Played("sound: Sounds/sound 9"));
		sound.playMusic(sound._sound_1__introbgm_);
		Assert.Equal(1, Played("music: Sounds/sound 1 (introbgm)"));
		sound.playLoopSingle(sound._sound_84, 1);
		Program.Wait(2.5f);
		// The loop with argument 1 plays three times within 2.5 s.
		Assert.Equal(3, Played("sound: Sounds/sound 84"));
	}

	/// <summary>
	/// Arguments are the id, type, turns, entry side, result and next tile. In the first case type
	/// 1 opens top and bottom: water entering the top of tile 9 leaves by the bottom to row 2,
	/// column 1, which is tile 17, and enters that tile by its top, side 0.
	/// </summary>
	[Theory]
	[InlineData(9, 1, 0, 0, 0, 17)]
	[InlineData(9, 1, 1, 3, 3, 10)]
	[InlineData(9, 2, 0, 0, 3, 10)]
	[InlineData(9, 2, 0, 1, 2, 1)]
	[InlineData(9, 2, 1, 2, 3, 10)]
	[InlineData(9, 3, 0, 1, 0, 17)]
	[InlineData(9, 4, 2, 3, 3, 10)]
	[InlineData(9, 5, 0, 0, 100, 9)]
	[InlineData(9, 5, 1, 0, -1, 9)]
	[InlineData(9, 1, 0, 3, -1, 9)]
	[InlineData(0, 1, 0, 2, 2, -1)]
	[InlineData(40, 1, 0, 0, 0, -1)]
	[InlineData(7, 1, 1, 3, 3, -1)]
	[InlineData(8, 1, 1, 1, 1, -1)]
	public void WaterFlowsThroughEachPipeAndTurn(int id, int type, int turn, int side, int result, int next) {
		// The tile stands alone, off the board; its own transform takes the rotation, and it needs
		// a pipe or no water enters.
		GridItem item = new GameObject().AddComponent<GridItem>();
		item.id = id;
		item.myParentSprite = item.transform;
		item.pipeControl = new GameObject().AddComponent<PipePrefab>();
		item.Settype(type);
		for(int i = 0; i < turn; i++){
			item.TurnMe();
		}
		int flowsTo;
		Assert.Equal(result, item.CallOutNextFlow(out flowsTo, side, 0));
		Assert.Equal(next, flowsTo);
	}

	[Fact]
	public void NoWaterEntersAKilledPipe() {
		GridItem item = grid.itemList[0];
		int next;
		// Taps until tile 0 takes water from the left, so the -1 that follows comes only from the
		// killed pipe.
		while(item.CallOutNextFlow(out next, 3, 0) == -1){
			grid.ClickItem(0);
		}
		item.pipeControl.KillMe();
		// The destroyed pipe now compares equal to null, so the tile refuses the water.
		Assert.Equal(-1, item.CallOutNextFlow(out next, 3, 0));
	}
}
