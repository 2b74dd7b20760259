/*
 * Runs a win sequence: HidePlayer starts a coroutine that spawns twenty random fireworks under
 * this object at random short intervals, then waits two seconds and tells the scene's ComboBar the
 * winner animation finished.
 */
using UnityEngine;
using System.Collections;

public class WinnerObjectController : MonoBehaviour {
	
	[SerializeField] private GameObject[] fireworks;
	private void PlayAnimation(){
		animation.Play("WinnerAnimation");
		
	}
	
	private void MovePlayerToPosition(){
		GameObject hero = GameObject.Find("Monster");
		hero.transform.localPosition = Vector3.zero;
	}
	private void HidePlayer(){
		StartCoroutine(DoHidePlayer());
	}
	
	private IEnumerator DoHidePlayer(){
		for(int i = 0;i<20;i++){
			Vector3 pos = new Vector3(Random.Range(-100f,100f),Random.Range(0f,100f),10);
			// The integer Random.Range excludes its maximum, so the index always falls inside
			// fireworks.
			GameObject newFirework = Instantiate(fireworks[Random.Range(0,fireworks.Length)],pos,Quaternion.Euler(-90,0,0)) as GameObject;
			newFirework.transform.parent = transform;
			yield return new WaitForSeconds(Random.Range(0.01f,0.6f));
		}
		yield return new WaitForSeconds(2);
		ComboBar cb = (ComboBar)FindObjectOfType(typeof(ComboBar));
		cb.WinnerAnimationFinished();
	}
}
