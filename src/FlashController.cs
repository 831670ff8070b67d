/*
 * Plays a repeating flash sequence over the sprites in imageList while the saved flag "gimmick006"
 * is true. Update schedules six timed fades and a final reset through DelayMethod coroutines. Each
 * fade-in is an iTween value tween that, on completion, chains into a matching fade-out, and the
 * SetValue methods write the tweened value into the alpha of their group of sprites. animationFlag
 * is the shared state that keeps a cycle from being scheduled twice, and the last coroutine clears
 * it so the next Update begins a new cycle. Restart cancels both the coroutines and the tweens and
 * returns everything to the hidden state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlashController : MonoBehaviour
{
    /// <summary>
    /// Sprites driven by this component. Each entry needs a SpriteRenderer, and the SetValue
    /// methods index entries 0 to 13, so the list must hold at least fourteen.
    /// </summary>
    public List<GameObject> imageList;

    /// <summary>
    /// Set on the first cycle and cleared only by Start and Restart; once it is true, Update's
    /// start check depends on animationFlag alone.
    /// </summary>
    bool firstFlag;
    /// <summary>
    /// True from the moment a cycle is scheduled until its final coroutine runs at 6.3 seconds,
    /// which stops Update from scheduling a new cycle every frame.
    /// </summary>
    bool animationFlag;

	void Awake () {
	}

	// Use this for initialization
	void Start () {
        // Hides every sprite before the first Update, so nothing shows until a cycle fades it in.
        ResetAnimationAll();
        firstFlag = false;
        animationFlag = false;
    }

    // Restart as needed
    public void Restart()
    {
        // Stops the running cycle, hides the sprites and clears both flags, so the next Update
        // with the flag set starts a cycle from the beginning.
        StopAllCoroutines();
        // Stopping the tweens matters as well as the coroutines, because a fade already running,
        // or the fade-out it chains into, would otherwise keep writing alpha after the reset
        // below.
        iTween.Stop(gameObject);
        ResetAnimationAll();
        firstFlag = false;
        animationFlag = false;
    }

    // All reset animation
    void ResetAnimationAll()
    {
        for (int i = 0; i < imageList.Count; i++)
        {
            // White with zero alpha is the same color the SetValue methods write, so only alpha
            // changes during a cycle.
            imageList[i].GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        }
    }

    // Start Animation 1
    void StartAnimation1()
    {
        // Each StartAnimation method only forwards to its FadeIn; they are called by the timed
        // delegates in Update.
        FadeIn1();
    }

    // Start Animation 2
    void StartAnimation2()
    {
        FadeIn2();
    }

    // Start Animation 3
    void StartAnimation3()
    {
        FadeIn3();
    }

    // Start Animation 4
    void StartAnimation4()
    {
        FadeIn4();
    }

    // Start Animation 5
    void StartAnimation5()
    {
        FadeIn5();
    }

    // Start Animation 6
    void StartAnimation6()
    {
        FadeIn6();
    }

    // Update is called once per frame
    void Update () {
        // Reads the saved gimmick flag, treating a missing key as false. While it is false nothing
        // new is scheduled, but a cycle that was already scheduled still runs to its end.
        var val = GameManager.Instance.saveData.gameBoolDatas.TryGetValueEx("gimmick006", false);
        if (!val)
            return;
        if (!firstFlag || !animationFlag)
        {
            if (firstFlag == false)
            {
                firstFlag = true;
            }
            animationFlag = true;
            // Starts are 0.8 s apart, and each group fades in for 0.2 s and out for 0.7 s. So
            // group 1 is visible from 0.5 s to 1.4 s and overlaps group 2's start at 1.3 s by 0.1
            // s. Group 6 ends at 4.5 + 0.9 = 5.4 s, leaving 0.9 s dark before the reset at 6.3 s.
            StartCoroutine(DelayMethod(0.5f, delegate () { StartAnimation1(); }));
            StartCoroutine(DelayMethod(1.3f, delegate () { StartAnimation2(); }));
            StartCoroutine(DelayMethod(2.1f, delegate () { StartAnimation3(); }));
            StartCoroutine(DelayMethod(2.9f, delegate () { StartAnimation4(); }));
            StartCoroutine(DelayMethod(3.7f, delegate () { StartAnimation5(); }));
            StartCoroutine(DelayMethod(4.5f, delegate () { StartAnimation6(); }));
            // Clearing animationFlag here lets the next Update, with the save flag still true,
            // start another cycle, so the sequence loops roughly every 6.3 s.
            StartCoroutine(DelayMethod(6.3f, delegate () { animationFlag = false; ResetAnimationAll(); }));
        }
	}

    /// <summary>
    /// Waits the given seconds of scaled time, then runs the action. The coroutine belongs to this
    /// component, so Restart's StopAllCoroutines cancels any that have not fired yet.
    /// </summary>
    IEnumerator DelayMethod(float waitTime, System.Action action)
    {
        yield return new WaitForSeconds(waitTime);
        action();
    }

    /// <summary>
    /// iTween invokes this by the name given in "oncomplete", so renaming it, or the SetValue
    /// methods named in "onupdate", breaks the chain from fade-in to fade-out without a compile
    /// error.
    /// </summary>
    void OnCompleteHandlerIn1()
    {
        FadeOut1();
    }

    void OnCompleteHandlerIn2()
    {
        FadeOut2();
    }

    void OnCompleteHandlerIn3()
    {
        FadeOut3();
    }

    void OnCompleteHandlerIn4()
    {
        FadeOut4();
    }

    void OnCompleteHandlerIn5()
    {
        FadeOut5();
    }

    void OnCompleteHandlerIn6()
    {
        FadeOut6();
    }

    void OnCompleteHandlerOut1()
    {
    }

    void OnCompleteHandlerOut2()
    {
    }

    void OnCompleteHandlerOut3()
    {
    }

    void OnCompleteHandlerOut4()
    {
    }

    void OnCompleteHandlerOut5()
    {
    }

    void OnCompleteHandlerOut6()
    {
    }

    /*
     * Fade In
     */
    public void FadeIn1()
    {
        // Tweens a float from 0 to 1 over 0.2 s on this GameObject and passes each step to
        // SetValue1. FadeIn2 to FadeIn6 repeat the pattern with their own SetValue and completion
        // handler.
        iTween.ValueTo(
            gameObject,
            iTween.Hash(
                "from",0.0f,
                "to",1.0f,
                "time",0.2f, 
                "delay",0.0f,
                "onupdate", "SetValue1",
                "oncomplete", "OnCompleteHandlerIn1",
                "oncompletetarget", gameObject

            )
        );

    }

    public void FadeIn2()
    {
        iTween.ValueTo(
            gameObject,
            iTween.Hash(
                "from", 0.0f,
                "to", 1.0f,
                "time", 0.2f,
                "delay", 0.0f,
                "onupdate", "SetValue2",
                "oncomplete", "OnCompleteHandlerIn2",
                "oncompletetarget", gameObject

            )
        );

    }

    public void FadeIn3()
    {
        iTween.ValueTo(
            gameObject,
            iTween.Hash(
                "from", 0.0f,
                "to", 1.0f,
                "time", 0.2f,
                "delay", 0.0f,
                "onupdate", "SetValue3",
                "oncomplete", "OnCompleteHandlerIn3",
                "oncompletetarget", gameObject

            )
        );

    }

    public void FadeIn4()
    {
        iTween.ValueTo(
            gameObject,
            iTween.Hash(
                "from", 0.0f,
                "to", 1.0f,
                "time", 0.2f,
                "delay", 0.0f,
                "onupdate", "SetValue4",
                "oncomplete", "OnCompleteHandlerIn4",
                "oncompletetarget", gameObject

            )
        );

    }

    public void FadeIn5()
    {
        iTween.ValueTo(
            gameObject,
            iTween.Hash(
                "from", 0.0f,
                "to", 1.0f,
                "time", 0.2f,
                "delay", 0.0f,
                "onupdate", "SetValue5",
                "oncomplete", "OnCompleteHandlerIn5",
                "oncompletetarget", gameObject

            )
        );

    }

    public void FadeIn6()
    {
        iTween.ValueTo(
            gameObject,
            iTween.Hash(
                "from", 0.0f,
                "to", 1.0f,
                "time", 0.2f,
                "delay", 0.0f,
                "onupdate", "SetValue6",
                "oncomplete", "OnCompleteHandlerIn6",
                "oncompletetarget", gameObject

            )
        );

    }

    /*
	 * Fade Out
	 */
    public void FadeOut1()
    {
        // Runs from 1 to 0 over 0.7 s, three and a half times the fade-in, so each flash rises
        // quickly and decays slowly.
        iTween.ValueTo(
            gameObject,
            iTween.Hash(
                "from", 1.0f,
                "to", 0.0f,
                "time", 0.7f,
                "delay", 0.0f,
                "onupdate", "SetValue1",
                "oncomplete", "OnCompleteHandlerOut1",
                "oncompletetarget", gameObject

            )
        );
    }

    public void FadeOut2()
    {
        iTween.ValueTo(
            gameObject,
            iTween.Hash(
                "from", 1.0f,
                "to", 0.0f,
                "time", 0.7f,
                "delay", 0.0f,
                "onupdate", "SetValue2",
                "oncomplete", "OnCompleteHandlerOut2",
                "oncompletetarget", gameObject

            )
        );
    }

    public void FadeOut3()
    {
        iTween.ValueTo(
            gameObject,
            iTween.Hash(
                "from", 1.0f,
                "to", 0.0f,
                "time", 0.7f,
                "delay", 0.0f,
                "onupdate", "SetValue3",
                "oncomplete", "OnCompleteHandlerOut3",
                "oncompletetarget", gameObject

            )
        );
    }

    public void FadeOut4()
    {
        iTween.ValueTo(
            gameObject,
            iTween.Hash(
                "from", 1.0f,
                "to", 0.0f,
                "time", 0.7f,
                "delay", 0.0f,
                "onupdate", "SetValue4",
                "oncomplete", "OnCompleteHandlerOut4",
                "oncompletetarget", gameObject

            )
        );
    }

    public void FadeOut5()
    {
        iTween.ValueTo(
            gameObject,
            iTween.Hash(
                "from", 1.0f,
                "to", 0.0f,
                "time", 0.7f,
                "delay", 0.0f,
                "onupdate", "SetValue5",
                "oncomplete", "OnCompleteHandlerOut5",
                "oncompletetarget", gameObject

            )
        );
    }

    public void FadeOut6()
    {
        iTween.ValueTo(
            gameObject,
            iTween.Hash(
                "from", 1.0f,
                "to", 0.0f,
                "time", 0.7f,
                "delay", 0.0f,
                "onupdate", "SetValue6",
                "oncomplete", "OnCompleteHandlerOut6",
                "oncompletetarget", gameObject

            )
        );
    }


    /*
     * iTween Update Method
     */
    void SetValue1(float alpha)
    {
        // Groups are fixed: SetValue1 drives entries 0–1, SetValue2 2–3, SetValue3 4–6, SetValue4
        // 7–8, SetValue5 9–11 and SetValue6 12–13. Changing which sprites a flash uses means
        // editing these index lists.
        imageList[0].GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, alpha);
        imageList[1].GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, alpha);
    }

    void SetValue2(float alpha)
    {
        imageList[2].GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, alpha);
        imageList[3].GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, alpha);
    }

    void SetValue3(float alpha)
    {
        imageList[4].GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, alpha);
        imageList[5].GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, alpha);
        imageList[6].GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, alpha);
    }

    void SetValue4(float alpha)
    {
        imageList[7].GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, alpha);
        imageList[8].GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, alpha);
    }

    void SetValue5(float alpha)
    {
        imageList[9].GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, alpha);
        imageList[10].GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, alpha);
        imageList[11].GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, alpha);
    }

    void SetValue6(float alpha)
    {
        imageList[12].GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, alpha);
        imageList[13].GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, alpha);
    }
}
