/*
 * Runs the title scene. Awake scales the background through GameController.InitGameScreen, drops
 * five dolls below the screen and spreads the outer four on wider screens. Start plays a
 * full-screen intro movie, and Update, 0.1 seconds in, plays the chime and looping music once and
 * tweens the dolls up to y 0. The play button swaps sprites on press and release, and LoadGame
 * opens scene 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MenuController : MonoBehaviour
{
    /// <summary>
    /// World width the doll row needs; any screen width beyond it is split between the two sides.
    /// </summary>
    float dollWidth = 6.66f;

    public Transform trBg;
    public Transform trButtonCam;
    public tk2dSlicedSprite spriteButtonPlay;
    public Transform trButtonMoreGames;
    public Transform trCover;
    public Transform trDollCenter;
    public Transform trDoll1;
    public Transform trDoll2;
    public Transform trDoll3;
    public Transform trDoll4;

    static float camOrthoX;
    
    float timePassed = 0;
    bool chimePlayed = false;

    public AudioSource asChime;
    public AudioClip acBg;
    public Color pink;

    void Awake()
    {
        camOrthoX = Screen.width * Camera.main.orthographicSize / Screen.height;
        trButtonMoreGames.position = new Vector3(camOrthoX - trButtonMoreGames.GetComponentInChildren<tk2dSlicedSprite>().GetBounds().size.x/2f + 0.15f, trButtonMoreGames.position.y, trButtonMoreGames.position.z);

        // Also sets GameController's static screen values, including indexImageSize, which stay
        // set when the game scene loads.
        Vector3 scrSize = GameController.InitGameScreen();
        trBg.localScale = scrSize;

        ResetDoll(trDollCenter);
        ResetDoll(trDoll1);
        ResetDoll(trDoll2);
        ResetDoll(trDoll3);
        ResetDoll(trDoll4);

        // Outer dolls move out by half the spare width, never inward: camOrthoX 3.75 gives (7.5 -
        // 6.66) / 2 = 0.42, and a screen narrower than the row gives 0.
        Vector3 v3ProDollStart = trDoll1.position;
        v3ProDollStart.x = v3ProDollStart.x - Mathf.Max((camOrthoX * 2f - dollWidth)/2f, 0f);
        trDoll1.position = v3ProDollStart;

        Vector3 v3IntroDollStart = trDoll2.position;
        v3IntroDollStart.x = v3IntroDollStart.x - Mathf.Max((camOrthoX * 2f - dollWidth) / 2f, 0f);
        trDoll2.position = v3IntroDollStart;

        Vector3 v3ProDollEnd = trDoll3.position;
        v3ProDollEnd.x = v3ProDollEnd.x + Mathf.Max((camOrthoX * 2f - dollWidth) / 2f, 0f);
        trDoll3.position = v3ProDollEnd;

        Vector3 v3IntroDollEnd = trDoll4.position;
        v3IntroDollEnd.x = v3IntroDollEnd.x + Mathf.Max((camOrthoX * 2f - dollWidth) / 2f, 0f);
        trDoll4.position = v3IntroDollEnd;
    }

    void ResetDoll(Transform trDoll)
    {
        Vector3 v3DollStart = trDoll.position;
        v3DollStart.y = -8f;
        trDoll.position = v3DollStart;
    }

    void Start() 
    {
        Chartboost.CBBinding.init("YOUR_CHARTBOOST_APP_ID", "YOUR_CHARTBOOST_APP_SIGNATURE");

        timePassed = 0;

        StartCoroutine(CoroutinePlayMovie());
    }

    /// <summary>
    /// The cover moves back to z 20 0.2 seconds after the movie call.
    /// </summary>
    protected IEnumerator CoroutinePlayMovie()
    {
		Handheld.PlayFullScreenMovie("croped.mp4", pink, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFit);
        yield return new WaitForSeconds(0.2f);
        trCover.position = new Vector3(trCover.position.x, trCover.position.y, 20f);
    } 

    void Update()
    {
        timePassed += Time.deltaTime;

        // chimePlayed makes this run once; the dolls rise over 0.3 to 0.6 seconds.
        if (!chimePlayed && timePassed > 0.1f)
        {
            chimePlayed = true;

            asChime.Play();
            audio.clip = acBg;
            audio.loop = true;
            audio.Play();
            LeanTween.moveY(trDoll1.gameObject, 0f, 0.4f);
            LeanTween.moveY(trDoll2.gameObject, 0f, 0.5f);
            LeanTween.moveY(trDoll3.gameObject, 0f, 0.3f);
            LeanTween.moveY(trDoll4.gameObject, 0f, 0.4f);
            LeanTween.moveY(trDollCenter.gameObject, 0f, 0.6f);
        }

        // On Android the back key quits the app from the menu.
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
            return;
        }
    }

    void PlayButtonDown()
    {
        spriteButtonPlay.SetSprite("play_hover");
    }

    void PlayButtonUp()
    {
        spriteButtonPlay.SetSprite("Play");
    }

    void LoadGame()
    {
        Application.LoadLevel(1);
    }

    void MoreAppsClicked()
    {
        Chartboost.CBBinding.showMoreApps();
    }
}
