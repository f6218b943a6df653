/*
 * Runs one round of a pipe puzzle on a grid of 6 rows by 8 columns. Start reads the positions of
 * the two templates, builds 48 UI GridItems and 48 matching world sprites, then places pipes from
 * the level string and resets the labels and the timer. LoadMap must run after InitPipe because it
 * indexes both lists by cell id. XaNuoc traces the water through itemList until it wins, loses or
 * takes 200 steps. After a win the Dog walks to the outlet and calls TurnOutWaterNow, which shows
 * the drop and then the star result.
 */
using UnityEngine.UI;

using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class GridControl : Singleton<GridControl> {

	
	public GameObject itemPinpe;
	float x0;
	float y0;


	float x1;
	float y1;
	public List<GridItem> itemList = new List<GridItem>();
	public List<GameObject> pipeListObject = new List<GameObject>();
	private List<GameObject> itemParent = new List<GameObject>();
	float limitRight;
	// Use this for initialization
	void Start () {
		x0 = itemPinpe.GetComponent<RectTransform>().localPosition.x;
		y0 = itemPinpe.GetComponent<RectTransform>().localPosition.y;

		x1 = itemPipeSprite.transform.localPosition.x;
		y1 = itemPipeSprite.transform.localPosition.y;
		InitPipe();
		LoadMap();
		UpdateInfo();
	}
	
	public bool isWin;
	public bool isGameOver;
	public Dog dog;
	public Text lb_score;
	public Text lb_time;
	public Text lb_round;
	int nCount_Time;
	int nStart_Time;
	int nCount_Score;
	public static int level = 0;

	public float GetLeftLimitX() {
		return itemParent[0].transform.localPosition.x;
	}
	public float GetRightLimitX() {
		return itemParent[maxRightIndex].transform.localPosition.x;
	}
	
	public void InitPipe(){
		
		for(int i = 0 ; i < 6*8 ; i++){
		
			GameObject item =  Instantiate(itemPinpe);
			item.name = "pipe"+i;
			item.transform.SetParent(transform);
			item.transform.localScale = Vector3.one;
			item.SetActive(true);
			
			// Cell i sits at column i%8 and row i/8, 107 UI units apart, so i = 13 lands at
			// (x0+535, y0-107). The sprite below uses the same column and row with world spacing
			// of 1.35 by 1.33.
			item.GetComponent<RectTransform>().localPosition = new Vector3(x0 + (i%8)*107 , y0 - (i/8) *107  , 0);
			GridItem gridItem = item.GetComponent<GridItem>();
			gridItem.id = i;
			itemList.Add(gridItem);

			GameObject spri =  Instantiate(itemPipeSprite);
			
			spri.transform.parent = spriteGridParent;
			spri.transform.localScale = Vector3.one;
			spri.SetActive(true);
			spri.transform.localPosition = new Vector3(x1 + (i%8)*1.35f , y1 - (i/8) *1.33f  , 0);
		
			itemParent.Add(spri);
			
			gridItem.myParentSprite = spri.transform;
		}
		
	}
	
	
	int flow = 0;
	public float desWinx;
	int myDesId;
	public GameObject itemPipeSprite;
	public Transform spriteGridParent;
	
	public Animator turningControl;
	int maxRightIndex;
	public EndPanel endPanel;

	float countTimer = 0;
	/// <summary>
	/// Counts whole seconds from accumulated frame time. The round is lost only once the counter
	/// drops below zero, so one more second passes after 0:00. Any XaNuoc run stops the count until
	/// Reset.
	/// </summary>
	void FixedUpdate(){
		if(!stopCountTime){
		countTimer += Time.deltaTime;
		if(countTimer >= 1 ){
			nCount_Time -= 1;
			countTimer = 0;
			ShowTime();
			if(nCount_Time < 0 ){
				endPanel.Endgame(0);
				isGameOver = true;
				stopCountTime = true;
			}
		}
		}
	}

	bool stopCountTime = false;
	public void Reset(){
		isWin = false;	
		stopCountTime = false;
		isGameOver = false;
		for(int i = 0 ; i < itemParent.Count ; i++){
			itemParent[i].transform.localEulerAngles = Vector3.zero;
		}
		
		for(int i = 0 ; i < itemList.Count ; i++){
			if( itemList[i].pipeControl != null ){
				itemList[i].pipeControl.KillMe();
			}
		}
	}

	public void LoadNextLevel(){
		Reset();
		level++;
		LoadMap();
		UpdateInfo();
		dog.ResetMe();
	}
	
	public void UpdateInfo(){
		lb_round.text = (level+1)+"";
		// Level 0 gives 305 seconds, level 1 gives 300 and level 2 gives 295, which ShowTime
		// displays as 5:05, 5:00 and 4:55.
		nCount_Time = 300-(level-1)*5;
		nStart_Time = nCount_Time;
		ShowTime();
		lb_score.text = nCount_Score+"";
	}
	public void ShowTime(){
		int minutes = nCount_Time/60;
		int seconds = nCount_Time%60;
		lb_time.text = minutes+":"+(seconds>9?seconds+"":("0"+seconds));
	}
	public void Replay(){
		Reset();
		LoadMap();
		UpdateInfo();
		dog.ResetMe();
	}
	public void XaNuoc(){
		if(!isWin && !isGameOver){
		
		STSound.Instance.Play_sound_3__spin_();
		
		stopCountTime = true;
		turningControl.Play("Turning");
		bool end = false;
		int count = 0;
		int res = 3;
		int myFlow = 0;
			while(!end) {
				// Each step asks the current cell for the next cell id. res carries the result
				// from step to step, starting at 3, and count is the step index. A result of 100
				// ends as a win and -1 as a loss.
				res = itemList[myFlow].CallOutNextFlow( out myFlow , res , count);
				if( res == -1 ){
					end = true;
					isGameOver = true;
					// The loss panel waits 0.12 seconds for each traced step.
					StartCoroutine(LateShowLose(count));	
					Debug.Log("game over");
				}else if( res == 100 ){
					end = true;
					isWin = true;
					
					// Each remaining second adds 2 points, so 90 seconds left adds 180.
					nCount_Score += nCount_Time*2;
					lb_score.text = nCount_Score+"";
				}
				if( !end && (myFlow < 0 || myFlow >= itemList.Count) ){
					end = true;
					isGameOver = true;
					StartCoroutine(LateShowLose(count));
					Debug.Log("game over");
				}

				count ++ ;
				if(count>200 ){
					end = true;
				}
			} 
		}
	}
	IEnumerator LateShowWin(){
		yield return new WaitForSeconds(1);
		int numstar = 0;
		// With 300 starting seconds, integer arithmetic gives thresholds of 240, 180 and 60. More
		// than 240 seconds left earns 3 stars, 181 to 240 earns 2, 61 to 180 earns 1, and 60 or
		// less earns none.
		if(nCount_Time > nStart_Time*8/10){
			numstar = 3;
		}else if(nCount_Time > nStart_Time*6/10){
			numstar = 2;
		}else if(nCount_Time > nStart_Time*2/10){
			numstar = 1;
		}
		
		STSound.Instance.Play_sound_412();
		endPanel.ShowWin(numstar);
		UserInfo.Instance.SetMapInfo(level , numstar);
		Debug.Log("WINNNNNNNN"); 
	}
    IEnumerator LateShowLose(int count ){
		yield return new WaitForSeconds(count*0.12f);
		endPanel.Endgame(1);
		Debug.Log("GameOver"); 
	}

	public void TurnOutWaterNow() {
		STSound.Instance.Play_sound_56();
		itemList[myDesId].pipeControl.ShowWaterDrop();
		StartCoroutine(LateShowWin());
	}

	
	public void LoadMap(){
		if(Random.Range(0 , 2  ) > 0 ){
			STSound.Instance.playMusic(STSound.Instance._sound_4__theme_);
		}else{
			STSound.Instance.playMusic(STSound.Instance._sound_2__bgsnd_);
		}
		STSound.Instance.Play_sound_79();
		string map = Map.MapLevel[level];
		Debug.Log(level);
		string[] tokens = map.Split(new[] { "," }, System.StringSplitOptions.None);
		// Each map row has 11 comma-separated tokens, and a trailing partial row is ignored. A
		// nonzero token at row 2, index 3 goes to cell 2*8+3 = 19.
		int lines = tokens.Length/11;
		for(int line = 0 ; line < lines ; line ++ ){
			for(int index = 0  ; index < 11 ; index ++ ){
				int type = int.Parse( tokens[line*11+index] );
				if(type != 0 ){
					// maxRightIndex is never lowered, so across levels it keeps the widest index
					// seen.
					if(index > maxRightIndex){
						maxRightIndex = index;
					}
					CreatePipeType(type , line*8 + index );
				}
				
			}
		}
	}
	
	public GameObject CreatePipeType(int type , int idParent) {
		// Pipe type n uses prefab n-1. Type 5 also records the outlet cell, whose x the Dog walks
		// to and whose pipe shows the water drop.
		GameObject g =  Instantiate(pipeListObject[type-1]);
		g.transform.parent = itemParent[idParent].transform;
		g.transform.localScale = Vector3.one;
		g.transform.localPosition = pipeListObject[type-1].transform.localPosition;
		itemList[idParent].Settype(type);
		itemList[idParent].RandomDirect();
		itemList[idParent].pipeControl = g.GetComponent<PipePrefab>();
		if(type == 5){
			desWinx = itemParent[idParent].transform.localPosition.x;
			myDesId = idParent;
		}
			g.SetActive(true);
		return g;
	}

	public void ClickItem(int id) {
		if(!isWin && !isGameOver){
			itemList[id].TurnMe();			
			STSound.Instance.Play_sound_5__swing_();
		}
	}
}
