/*
 * Walks a dog sprite along the grid and, after a win, to the water outlet. Update runs in stages:
 * a one-second wait, then one read of the walk limits and the target x from GridControl, then
 * pacing, where a positive localScale.x means facing and moving right. Once isWin is set, the dog
 * runs at double speed to desWinx, snaps there when within 0.04 units and plays DogDrink.
 * StartDrink passes control back to GridControl.TurnOutWaterNow.
 */
using UnityEngine;

public class Dog : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}

	float leftLimit;
	float rightLimit;
	bool startRun;
	float waitTime = 1f;
	/// <summary>
	/// Clears inited so the limits and the target are read again for the new map. startRun stays
	/// true, so the one-second wait is not repeated.
	/// </summary>
	public void ResetMe(){
		inited = false;
		speed = 1;
		shouldStop = false;
		GetComponent<Animator>().Play("DogMove");
		GetComponent<Animator>().speed = 1f;
	}
	
	float speed = 1f;
	bool inited = false;
	float desWinx ;
	bool shouldStop = false;
	// Update is called once per frame
	void Update () {
		if(!startRun){
			waitTime-=Time.deltaTime;
			if(waitTime < 0 ){
				startRun = true;
			}
		}else if(!inited){
			leftLimit = Singleton<GridControl>.Instance.GetLeftLimitX();
			rightLimit = Singleton<GridControl>.Instance.GetRightLimitX();
			desWinx = Singleton<GridControl>.Instance.desWinx;
			Debug.Log(desWinx);
			Debug.Log(leftLimit+" "+rightLimit);
			inited = true;
		}else if(!shouldStop){
			if(Singleton<GridControl>.Instance.isWin){
				// speed stays at 1 until a win, so this doubles the speed and the animation rate
				// only once.
				if(speed <= 1){
					speed = 2;
					GetComponent<Animator>().speed *= 2f;
				}
				if(transform.localPosition.x > desWinx){
					if(transform.localScale.x > 0 ){
						transform.localScale = new Vector3(-1 , 1,1);
					}
					transform.Translate(-speed*Time.deltaTime,0 , 0);
				}else{
					if(transform.localScale.x < 0 ){
						transform.localScale = new Vector3(1 , 1,1);
					}
					transform.Translate(speed*Time.deltaTime,0 , 0);
				}
				if(Mathf.Abs(transform.localPosition.x - desWinx) < 0.04f){
					transform.localPosition = new Vector3(desWinx , transform.localPosition.y , transform.localPosition.z);
					shouldStop = true;
					GetComponent<Animator>().Play("DogDrink");
				}
			}else if(transform.localScale.x > 0 ){
				transform.Translate(speed*Time.deltaTime,0 , 0);
				if(transform.localPosition.x >=rightLimit ){
					STSound.Instance.Play_sound_39();
					transform.localScale = new Vector3(-1 , 1,1);
				}
			}else{
				transform.Translate(-speed*Time.deltaTime,0 , 0);
				if(transform.localPosition.x <=leftLimit ){
					STSound.Instance.Play_sound_39();
					transform.localScale = new Vector3(1 , 1,1);
				}		
			}

		}
	}

	public void StartDrink() {
		Singleton<GridControl>.Instance.TurnOutWaterNow();
	}
}
