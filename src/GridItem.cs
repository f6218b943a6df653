using UnityEngine;

public class GridItem : MonoBehaviour {
	public int id;
	public Transform myParentSprite;
	public PipePrefab pipeControl;
	public int type;
	public int turn;

	// Sides clockwise: 0 top, 1 right, 2 bottom, 3 left; a bit a side open with no turn, by type
	static readonly int[] openSides = { 0, 5, 3, 7, 15, 1 };
	static readonly int[] rowStep = { -1, 0, 1, 0 };
	static readonly int[] columnStep = { 0, 1, 0, -1 };

	public void Settype(int type) {
		this.type = type;
	}

	public void RandomDirect() {
		turn = Random.Range(0, 4);
		ShowTurn();
	}

	public void TurnMe() {
		turn = (turn + 1) % 4;
		ShowTurn();
	}

	void ShowTurn() {
		myParentSprite.localEulerAngles = new Vector3(0, 0, -90 * turn);
	}

	bool IsOpen(int side) {
		// The side is turned back by the pipe's turn before the bit is read: type 2 (top and
		// right) at turn 1 opens right and bottom.
		return (openSides[type] >> ((side - turn + 4) % 4) & 1) == 1;
	}

	// The water enters by side; returns the side it enters next by, 100 at the goal, -1 where it is lost
	public int CallOutNextFlow(out int next, int side, int count) {
		next = id;
		if(pipeControl == null || !IsOpen(side)){
			return -1;
		}
		if(type == 5){
			return 100;
		}
		int outSide = (side + 2) % 4;
		if(!IsOpen(outSide)){
			outSide = IsOpen((side + 1) % 4) ? (side + 1) % 4 : (side + 3) % 4;
		}
		int row = id / 8 + rowStep[outSide];
		int column = id % 8 + columnStep[outSide];
		next = row < 0 || row > 5 || column < 0 || column > 7 ? -1 : row * 8 + column;
		// This is the side the neighbour is entered by, opposite the way out; off the board, next
		// is -1 but the side is still returned.
		return (outSide + 2) % 4;
	}
}
