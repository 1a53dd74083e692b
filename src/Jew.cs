/*
 * Pulses the sprite with DOTween, shrinking it to 0.7 and back to full scale over one second and
 * repeating while zoom is on, and can hide it for 0.2 seconds.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class Jew : MonoBehaviour {

	SpriteRenderer sp;
	Sequence mySeq;
	bool isZoom=false;
	private bool stoped=true;
	// Use this for initialization
	void Start () {
		 
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// stoped blocks a second sequence while one runs; zoomOver clears it and starts again if
	/// isZoom is still set.
	/// </summary>
	public void playZoom() {
		if (stoped) {
			 mySeq = DOTween.Sequence();
			 mySeq.Append(transform.DOScale(new Vector3(0.7f,0.7f,1),0.5f).SetEase(Ease.Linear));
			 mySeq.Append(transform.DOScale(new Vector3(1f,1f,1),0.5f).SetEase(Ease.Linear).OnComplete(new TweenCallback(zoomOver)));
			
			stoped=false;
		}
		
	}
	
	void zoomOver() {
		stoped=true;
		if (isZoom) {
			playZoom();
		}
	}
	
	public void setZoom(bool _isZoom) {
		isZoom=_isZoom;
		if (mySeq!=null) {
			mySeq.Complete();
		}
		if (isZoom) {
			playZoom();
		}
	}
	
	public void delayShow() {
		setZoom(false);
		sp=GetComponent<SpriteRenderer>();
		sp.enabled=false;
		StartCoroutine("showme");
	}
	System.Collections.IEnumerator showme() {
		yield return new WaitForSeconds(0.2f);
		sp.enabled=true;
	}
}
