/*
 * Turns a player between six facing positions arranged in a ring and keeps its Animator in step.
 * rotateLeft moves the position up by one and rotateRight moves it down by one, wrapping between 5
 * and 0. Each step goes through the helper for the current position, which fires a direction
 * trigger, updates FacePos and stores the new position.
 */
using UnityEngine;
using System.Collections;

public class PlayerScript : MonoBehaviour {

	public Animator swearBox;
	private Animator anim;
	public int facePos;
	public int currentPos;

	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator>();
		anim.SetInteger("FacePos", facePos);
	}

	public void swear (){
		StartCoroutine(swearDelay());
	}

	IEnumerator swearDelay (){
		// The float overload of Random.Range gives a delay of 0 to 0.3 seconds, which staggers
		// swear calls made together on several players.
		yield return new WaitForSeconds(Random.Range(0,0.3f));
		swearBox.SetTrigger("Swear");
	}
	
	public void rotateLeft () {
		// A currentPos outside 0 to 5 matches no case in either rotate method and leaves the state
		// unchanged.
		switch (currentPos){
		case 0:
			currentPos0(1);
			break;
		case 1:
			currentPos1(2);
			break;
		case 2:
			currentPos2(3);
			break;
		case 3:
			currentPos3(4);
			break;
		case 4:
			currentPos4(5);
			break;
		case 5:
			// Example: from position 5, rotateLeft calls currentPos5(0), which fires UpLeft and
			// sets both FacePos and currentPos to 0.
			currentPos5(0);
			break;
		}
	}

	public void rotateRight () {
		switch (currentPos){
		case 0:
			currentPos0(5);
			break;
		case 1:
			currentPos1(0);
			break;
		case 2:
			currentPos2(1);
			break;
		case 3:
			currentPos3(2);
			break;
		case 4:
			currentPos4(3);
			break;
		case 5:
			currentPos5(4);
			break;
		default:
			break;
		}
	}

	private void currentPos0 (int newPos){
		if (newPos == 1)
			anim.SetTrigger("DownLeft");
		else
			anim.SetTrigger("DownRight");
		anim.SetInteger("FacePos", newPos);
		currentPos = newPos;
	}

	private void currentPos1 (int newPos){
		if (newPos == 2)
			anim.SetTrigger("Down");
		else
			anim.SetTrigger("UpRight");
		anim.SetInteger("FacePos", newPos);
		currentPos = newPos;
	}

	private void currentPos2 (int newPos){
		if (newPos == 3)
			anim.SetTrigger("DownRight");
		else
			anim.SetTrigger("Up");
		anim.SetInteger("FacePos", newPos);
		currentPos = newPos;
	}

	private void currentPos3 (int newPos){
		if (newPos == 4)
			anim.SetTrigger("UpRight");
		else
			anim.SetTrigger("UpLeft");
		anim.SetInteger("FacePos", newPos);
		currentPos = newPos;
	}

	private void currentPos4 (int newPos){
		if (newPos == 5)
			anim.SetTrigger("Up");
		else
			anim.SetTrigger("DownLeft");
		anim.SetInteger("FacePos", newPos);
		currentPos = newPos;
	}

	private void currentPos5 (int newPos){
		if (newPos == 0)
			anim.SetTrigger("UpLeft");
		else
			anim.SetTrigger("Down");
		anim.SetInteger("FacePos", newPos);
		currentPos = newPos;
	}
}
