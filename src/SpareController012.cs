/*
 * Plays a looping sequence of fades over three images once a boolean in the save data turns true.
 * Update checks the flag each frame. When no sequence is running, it schedules seven delayed
 * actions with coroutines; each starts an iTween fade-in whose completion triggers a fade-out. The
 * last action clears animationFlag and hides all three images, so the next Update starts the
 * sequence again for as long as the flag stays true.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using SaveGameFree;
using System;

public class SpareController012 : MonoBehaviour {
	public GameObject first;
	public GameObject second;
	public GameObject third;

	private bool firstFlag;
	/// <summary>
	/// True while a scheduled sequence is still pending; it keeps Update from scheduling another on
	/// top of it.
	/// </summary>
	private bool animationFlag;

	void Awake() {
	}

	// Use this for initialization
	void Start () {
		//gameobjectを作ってimageをアタッチしておいて、
		//コンポーネントアタッチされたimageのアルファ値を操作する
		ResetAnimationAll();

		firstFlag = false;
	}

	//アニメーションの初期化を行う
	private void ResetAnimationAll() {
		// Alpha 0 hides each image while keeping it white, the same tint the SetValue methods use.
		ResetAnimation1();
		ResetAnimation2();
		ResetAnimation3();
	}

	private void ResetAnimation1() {
		first.GetComponent<Image> ().color = new Color(1f, 1f, 1f, 0f);;
	}

	private void ResetAnimation2() {
		second.GetComponent<Image> ().color = new Color(1f, 1f, 1f, 0f);;
	}

	private void ResetAnimation3() {
		third.GetComponent<Image> ().color = new Color(1f, 1f, 1f, 0f);;
	}

	//アニメーションを開始する
	private void StartAnimation1() {
		FadeIn1();
	}

	//アニメーションを開始する
	private void StartAnimation2() {
		FadeIn2();
	}

	//アニメーションを開始する
	private void StartAnimation3() {
		FadeIn3();
	}

	// Update is called once per frame
	void Update () {


		// Reads the save flag under key ke007 with false as the fallback; until it is true,
		// nothing is shown.
		bool bValue = SingletonMonoBehaviour<GameManager>.Instance.saveData.gameBoolDatas.TryGetValueEx("ke007", false);
		if (!bValue) {
			return;
		}


		//ここで開始処理
		if (!firstFlag || !animationFlag) {
			//表示されたときだけさうどうして、次の呼び出しではさどうさせないようにする
			if (!firstFlag) {
				firstFlag = true;
			}
			animationFlag = true;

			//明示していればウエイトとコールバック同時でもOKみたいなので、直接記述する(この記述のほうがよいかもアニメーションの状態もちやすそう)

			StartCoroutine(DelayMethod(0.5f, () => {
				StartAnimation2 ();
			}));

			StartCoroutine(DelayMethod(1.3f, () => {
				StartAnimation1 ();
			}));

			StartCoroutine(DelayMethod(2.1f, () => {
				StartAnimation3 ();
			}));

			StartCoroutine(DelayMethod(2.9f, () => {
				StartAnimation1 ();
			}));

			StartCoroutine(DelayMethod(3.7f, () => {
				StartAnimation2 ();
			}));

			StartCoroutine(DelayMethod(4.5f, () => {
				StartAnimation3 ();
			}));

			StartCoroutine(DelayMethod(6.3f, () => {
				animationFlag = false;
				ResetAnimationAll ();
			}));
		}
	}

	/// <summary>
	/// Waits in scaled game time, then runs the action; Unity stops coroutines when this object is
	/// deactivated.
	/// </summary>
	IEnumerator DelayMethod(float waitTime, Action action) {
		yield return new WaitForSeconds(waitTime);
		action();
	}

	//画像イメージがイン完了したときに通知される
	private void OnCompleteHandlerIn1 ()
	{
		// iTween calls these by their oncomplete name, so renaming one breaks the fade chain
		// unless the strings in FadeIn and FadeOut change too.
		FadeOut1 ();
	}

	//画像イメージがイン完了したときに通知される
	private void OnCompleteHandlerIn2 ()
	{
		FadeOut2 ();
	}

	//画像イメージがイン完了したときに通知される
	private void OnCompleteHandlerIn3 ()
	{
		FadeOut3 ();
	}

	//画像イメージがアウト完了したときに通知される
	private void OnCompleteHandlerOut1 ()
	{
	}

	//画像イメージがアウト完了したときに通知される
	private void OnCompleteHandlerOut2 ()
	{
	}

	//画像イメージがアウト完了したときに通知される
	private void OnCompleteHandlerOut3 ()
	{
	}

	//フェードインさせるメソッドです
	public void FadeIn1 () {
		// iTween tweens a plain float from 0 to 1 over 0.2 s and passes each value to SetValue1 by
		// message name.
		iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", 0.2f, "delay", 0.0f,
			"onupdate", "SetValue1", "oncomplete", "OnCompleteHandlerIn1", "oncompletetarget", gameObject));
	}

	public void FadeIn2 () {
		iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", 0.2f, "delay", 0.0f,
			"onupdate", "SetValue2", "oncomplete", "OnCompleteHandlerIn2", "oncompletetarget", gameObject));
	}

	public void FadeIn3 () {
		iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", 0.2f, "delay", 0.0f,
			"onupdate", "SetValue3", "oncomplete", "OnCompleteHandlerIn3", "oncompletetarget", gameObject));
	}

	//フェードアウトさせるメソッドです
	public void FadeOut1 () {
		// The fade-out runs over 0.7 s, more slowly than the fade-in.
		iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "time", 0.7f, "delay", 0.0f,
			"onupdate", "SetValue1", "oncomplete", "OnCompleteHandlerOut1", "oncompletetarget", gameObject));
	}

	public void FadeOut2 () {
		iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "time", 0.7f, "delay", 0.0f,
			"onupdate", "SetValue2", "oncomplete", "OnCompleteHandlerOut2", "oncompletetarget", gameObject));
	}

	public void FadeOut3 () {
		iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "time", 0.7f, "delay", 0.0f,
			"onupdate", "SetValue3", "oncomplete", "OnCompleteHandlerOut3", "oncompletetarget", gameObject));
	}

	//フェードアウトさせる、フェードインさせるときのイメージのアルファを設定するメソッドです
	void SetValue1 (float alpha)
	{
		// Only alpha changes; the colour is always white.
		first.GetComponent<Image> ().color = new Color(1f, 1f, 1f, alpha);
	}

	//フェードアウトさせる、フェードインさせるときのイメージのアルファを設定するメソッドです
	void SetValue2 (float alpha)
	{
		second.GetComponent<Image> ().color = new Color(1f, 1f, 1f, alpha);
	}

	//フェードアウトさせる、フェードインさせるときのイメージのアルファを設定するメソッドです
	void SetValue3 (float alpha)
	{
		third.GetComponent<Image> ().color = new Color(1f, 1f, 1f, alpha);
	}
}
