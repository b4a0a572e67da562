/*
 * Runs the dress-up scene. Awake sizes the background and character from the screen, lays out one
 * change button per clothing slot in two columns, and loads the first texture of every slot. Each
 * change button sends a tk2d message by name to a BtnPressed_ method, which calls ChangeItem to
 * step that slot's index and load the matching texture from Resources. The photo button hides the
 * UI, starts a screenshot and a flash that Update fades, and coroutines later call
 * ScreenshotSaved, HideMess and ShowUI by name. The static screen values set by InitGameScreen are
 * also filled when the menu scene calls it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Clothing slots. Each value indexes currentIndex and DataController.strButtonSprites, its
/// ToString() names the Resources subfolder in ChangeItem, and Total is a count, not a slot.
/// </summary>
public enum eImageType
{
	accessories = 0,
	backgr,
	bags,
	dress,
	eyes,
	hair,
	mouth,
	shoes,
	skirts,
	top,
	body,
	Total
};

public class GameController : MonoBehaviour
{
    public Transform trBg;
    public Transform trCharacter;
    public Transform trAccessories;
    public Transform trBags;
    public Transform trBody;
    public Transform trDress;
    public Transform trHair;
    public Transform trEyes;
    public Transform trMouth;
    public Transform trShoes;
    public Transform trSkirts;
    public Transform trTops;

    /// <summary>
    /// Half the visible world width, set by InitGameScreen from the camera's orthographic size and
    /// the screen aspect.
    /// </summary>
    private static float camOrthoX;
    /// <summary>
    /// Width-to-height ratio of the art set picked by InitGameScreen, either 3/4 or 2/3.
    /// </summary>
    private static float ratioSelected;

    /// <summary>
    /// Position of the current texture within each slot's DataController file list, indexed by
    /// (int)eImageType.
    /// </summary>
    int[] currentIndex = new int[(int)eImageType.Total];
    /// <summary>
    /// indexImageSize picks one of these folder names: 0 Small, 1 Medium, 2 Large. InitGameScreen
    /// overwrites the default of 1.
    /// </summary>
    static public string[] imageSize = {"Small", "Medium", "Large"};
    static public int indexImageSize = 1;
    bool bSoundEnabled = true;
    float logoAdj = 2f;

    public Transform spriteBar;
    public Transform trButtonCam;
    public Transform trButtonSound;
    public Transform trButtonMoreGames;
    public Transform trButtonRefreash;

    public tk2dSprite spritePhotoSaveMsg;
    public Transform spriteLogo;

    public tk2dSprite spriteCamFlash;
    bool savingPhoto = false;
    /// <summary>
    /// Flash alpha in 0..1 and its direction, +1 rising and -1 falling, both driven by Update.
    /// </summary>
    float flashVal;
    int flashDir;

    public GameObject goGlitterList;
    UnityEngine.Object objGlitter;

    /// <summary>
    /// Filled in Awake with goGlitterList's children, which also include goGlitterList's own
    /// transform; both loops over it skip that entry.
    /// </summary>
    Transform[] trListGlitterPos;
    List<ParticleSystem> listGlitterParticles = new List<ParticleSystem>();

    int offBtnNo = 1;
    /// <summary>
    /// Every button that HideUI and ShowUI toggle: the four fixed buttons first, then the spawned
    /// change buttons in layout order.
    /// </summary>
    List<Transform> trButtons = new List<Transform>();
    string functionName = string.Empty;

    /// <summary>
    /// Layout order of the change buttons. Only the first btnCount entries get a button in Awake,
    /// so body at the end gets none.
    /// </summary>
    eImageType[] buttonOrders = {eImageType.accessories, eImageType.backgr, eImageType.bags, eImageType.dress, eImageType.eyes,
	    eImageType.hair, eImageType.mouth, eImageType.shoes, eImageType.skirts, eImageType.top, eImageType.body};

    Vector3 characterSize = new Vector3 (7.5f, 10f, 1f);
    void Awake()
    {
        Vector3 scrSize = InitGameScreen();
        // The character fills the screen width and takes its height from the chosen art ratio,
        // e.g. camOrthoX 3.75 with ratio 3/4 gives 7.5 by 10.
        characterSize = new Vector3(2f * camOrthoX, 2f* camOrthoX/ratioSelected, 1f);
        trBg.localScale = scrSize;
        trCharacter.localScale = characterSize;
        trAccessories.localScale = new Vector3(1f, 1f, 1f);
        trBags.localScale = new Vector3(1f, 1f, 1f);
        trBody.localScale = new Vector3(1f, 1f, 1f);
        trDress.localScale = new Vector3(1f, 1f, 1f);
        trHair.localScale = new Vector3(1f, 1f, 1f);
        trEyes.localScale = new Vector3(1f, 1f, 1f);
        trMouth.localScale = new Vector3(1f, 1f, 1f);
        trShoes.localScale = new Vector3(1f, 1f, 1f);
        trSkirts.localScale = new Vector3(1f, 1f, 1f);
        trTops.localScale = new Vector3(1f, 1f, 1f);

        // Camera button centred, sound button 0.7 in from the left edge, and the more-games button
        // placed so its right edge sits 0.15 past the right screen edge.
        trButtonCam.position = new Vector3(0, trButtonCam.position.y, trButtonCam.position.z);
        trButtonSound.position = new Vector3(-camOrthoX + 0.7f, trButtonSound.position.y, trButtonSound.position.z);
        trButtonMoreGames.position = new Vector3(camOrthoX - trButtonMoreGames.GetComponentInChildren<tk2dSlicedSprite>().GetBounds().size.x/2f + 0.15f, trButtonMoreGames.position.y, trButtonMoreGames.position.z);

        trButtons.Add(trButtonSound);
        trButtons.Add(trButtonCam);
        trButtons.Add(trButtonMoreGames);
        trButtons.Add(trButtonRefreash);

        // With 11 slot values and one left over, btnCount is 10, an even count, so oddButton is
        // false.
        int leftOver = 1;
        int btnCount = (int)eImageType.Total - leftOver;
        bool oddButton = (btnCount % 2) != 0;

        UnityEngine.Object prefButton = Resources.Load("ChangeButton");
        float ySpace = 1.25f;
        float ySpaceAuto = -2.7f;
        // Runs btnCount + 1 times; the extra pass places the refresh button. Even i goes to the
        // left column and odd i to the right at the same height, after which the row rises by
        // ySpace, e.g. i 0 and 1 sit at y -2.7, i 2 and 3 at -1.45.
        for (int i = 0; i <= btnCount; i++)
        {
            Vector3 v3Start = new Vector3(-camOrthoX + 0.7f, ySpaceAuto, -10f);
            if ((i + 1) % 2 == 0)
            {
                v3Start.x = camOrthoX - 0.7f;
                if(i != 0)
                    ySpaceAuto += ySpace;
            }
            else
            {
                v3Start.x = -camOrthoX + 0.7f;
            }

            // With an even count the last row would hold one button, so the final spawned button
            // moves up to the left slot of that row and refresh takes the right slot; with 10
            // buttons the top button moves from y 2.3 to the left at y 3.55, beside refresh.
            if (i == btnCount)
            {
                if (oddButton)
                {
                    trButtonRefreash.position = v3Start;
                }
                else
                {
                    trButtons[trButtons.Count - 1].position = v3Start;
                    v3Start.x = camOrthoX - 0.7f;
                    trButtonRefreash.position = v3Start;
                }
            }
            else
            {
                // Instantiate returns an Object, so the as cast yields the spawned GameObject.
                GameObject objButton = Instantiate(prefButton, v3Start, Quaternion.identity) as GameObject;
                objButton.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);

                int index = (int)buttonOrders[i];
                // The sprite name, ButtonID and click target all follow the same slot value;
                // sendMessageTarget is this object so the click reaches a method on this
                // component.
                objButton.GetComponentInChildren<tk2dSlicedSprite>().SetSprite(DataController.strButtonSprites[index]);
                objButton.GetComponentInChildren<ButtonID>().ID = buttonOrders[i];
                objButton.GetComponentInChildren<tk2dUIItem>().sendMessageTarget = this.gameObject;

                currentIndex[index] = 0;

                trButtons.Add(objButton.transform);

                // Picks which BtnPressed_ method the tk2d item calls by name on click. The strings
                // must match the method names below exactly, and the default case keeps the
                // previous button's functionName.
                switch (buttonOrders[i])
                {
                    case eImageType.accessories:
                        functionName = "BtnPressed_Accessories";
                        break;
                    case eImageType.backgr:
                        functionName = "BtnPressed_Background";
                        break;
                    case eImageType.bags:
                        functionName = "BtnPressed_Bags";
                        break;
                    case eImageType.body:
                        functionName = "BtnPressed_Body";
                        break;
                    case eImageType.dress:
                        functionName = "BtnPressed_Dress";
                        break;
                    case eImageType.hair:
                        functionName = "BtnPressed_Hair";
                        break;
                    case eImageType.eyes:
                        functionName = "BtnPressed_Eyes";
                        break;
                    case eImageType.mouth:
                        functionName = "BtnPressed_Mouth";
                        break;
                    case eImageType.shoes:
                        functionName = "BtnPressed_Shoes";
                        break;
                    case eImageType.skirts:
                        functionName = "BtnPressed_Skirts";
                        break;
                    case eImageType.top:
                        functionName = "BtnPressed_Tops";
                        break;
                    default:
                        break;
                }
                objButton.GetComponentInChildren<tk2dUIItem>().SendMessageOnClickMethodName = functionName;
            }
        }

        this.spritePhotoSaveMsg.gameObject.SetActive(false);
        this.spriteCamFlash.gameObject.SetActive(false);

        flashDir = 1;
        flashVal = 0;

        // Runs after InitGameScreen has set indexImageSize. Markers are nudged up by 0.25, and
        // left by 0.3 for the Small and Medium sets.
        trListGlitterPos = goGlitterList.GetComponentsInChildren<Transform>();
        foreach (Transform trEachGliterPos in trListGlitterPos)
        {
            if (trEachGliterPos != goGlitterList.transform)
            {
                Vector3 v3Curr = trEachGliterPos.position;
                if (indexImageSize < 2)
                    v3Curr.x -= 0.3f;
                v3Curr.y += 0.25f;
                trEachGliterPos.position = v3Curr;
            }
        }

        // Loads texture 0 for every slot without glitter. Order matters: dress (3) blanks skirts
        // and tops, then skirts (8) and top (9) each blank the dress, so the scene opens with a
        // skirt and top and no dress.
        for (int i = 0; i < (int)eImageType.Total; i++)
        {
            ChangeItem((eImageType)i, true);
        }
    }

    /// <summary>
    /// Click targets named in Awake; each advances its slot by one with glitter.
    /// </summary>
    void BtnPressed_Accessories()
    {
        ChangeItem(eImageType.accessories);
    }

    void BtnPressed_Background()
    {
        ChangeItem(eImageType.backgr);
    }

    void BtnPressed_Bags()
    {
        ChangeItem(eImageType.bags);
    }

    void BtnPressed_Body()
    {
        ChangeItem(eImageType.body);
    }

    void BtnPressed_Dress()
    {
        ChangeItem(eImageType.dress);
    }

    void BtnPressed_Hair()
    {
        ChangeItem(eImageType.hair);
    }

    void BtnPressed_Eyes()
    {
        ChangeItem(eImageType.eyes);
    }

    void BtnPressed_Mouth()
    {
        ChangeItem(eImageType.mouth);
    }

    void BtnPressed_Shoes()
    {
        ChangeItem(eImageType.shoes);
    }

    void BtnPressed_Skirts()
    {
        ChangeItem(eImageType.skirts);
    }

    void BtnPressed_Tops()
    {
        ChangeItem(eImageType.top);
    }

    /// <summary>
    /// Loads the Glitter prefab on first use, then spawns one copy at the x and y of each marker,
    /// keeping the prefab's own z, and destroys each copy after 1.5 seconds. listGlitterParticles
    /// holds only the particle systems from the latest call.
    /// </summary>
    public void ShowGlitter()
    {
        if (null == objGlitter)
        {
            objGlitter = Resources.Load("Glitter");
        }

        listGlitterParticles.Clear();

        foreach (Transform trEachGliterPos in trListGlitterPos)
        {
            if (trEachGliterPos != goGlitterList.transform)
            {
                Transform trEffect = (Instantiate(objGlitter) as GameObject).transform;
                Vector3 v3EffectPos = trEffect.position;
                v3EffectPos.x = trEachGliterPos.position.x;
                v3EffectPos.y = trEachGliterPos.position.y;
                trEffect.position = v3EffectPos;

                listGlitterParticles.Add(trEffect.GetComponentInChildren<ParticleSystem>());

                Destroy(trEffect.gameObject, 1.5f);
            }
        }
    }

    /// <summary>
    /// Computes the half-width, picks the art set whose aspect is nearest the screen's, and returns
    /// the background scale. With orthographic size 5 on 720 by 1024: camOrthoX is 3.52, ratio
    /// 0.703 is nearer 2/3 than 3/4, height over 480 gives Medium, and since 0.703 &gt; 2/3 the
    /// height grows from 10 to 7.03 / 0.667 = 10.55 so the background still covers the screen.
    /// </summary>
    public static Vector3 InitGameScreen()
    {
        camOrthoX = Screen.width * Camera.main.orthographicSize / Screen.height;

        float[] ratios = { (3f / 4f), (2f / 3f) };
        float screenRatio = (float)Screen.width / Screen.height;

        Vector3 scrSize = new Vector3(2f * camOrthoX, 2f * Camera.main.orthographicSize, 1);
        if (Mathf.Abs(ratios[0] - screenRatio) < Mathf.Abs(ratios[1] - screenRatio))
        {
            indexImageSize = 2;
            ratioSelected = ratios[0];
            if (screenRatio > ratios[0])
                scrSize.y = scrSize.x / ratios[0];
        }
        else
        {
            // Only the 2/3 set has two sizes: screens 480 pixels tall or less use Small.
            if (Screen.height <= 480)
                indexImageSize = 0;
            else
                indexImageSize = 1;
            ratioSelected = ratios[1];
        }

        if (screenRatio > ratioSelected)
            scrSize.y = scrSize.x / ratioSelected;

        return scrSize;
    }

    /// <summary>
    /// reset sets the slot to its first file; otherwise the index advances by one and wraps, e.g.
    /// with 4 files index 3 goes to 0. next only suppresses the glitter. The slot's list must not
    /// be empty, since a Length of 0 makes the modulo throw.
    /// </summary>
    void ChangeItem(eImageType imageType, bool reset = false, bool next = false)
    {
        Debug.Log("Changing " + imageType.ToString());

        if (!reset && !next)
        {
            ShowGlitter();
        }

        string size = "Japanese/" + imageSize[indexImageSize] + "/";
        string fileExtension = "~ipad";
        if (indexImageSize == 1)
            fileExtension = "@2x~iphone";
        else if (indexImageSize == 0)
            fileExtension = "~iphone";

        string emptyFile = "empty";
        string[] files = null;
        Material targetMaterial = null;
        // Each case picks the file list and the material to retexture. Dress and separates exclude
        // each other: a dress blanks skirts and tops, and a skirt or top blanks the dress, by
        // loading the empty texture.
        switch (imageType)
        {
            case eImageType.accessories:
                {
                    files = DataController.strAccessories;
                    targetMaterial = trAccessories.renderer.material;
                }
                break;
            case eImageType.backgr:
                {
                    files = DataController.strBgs;
                    targetMaterial = trBg.renderer.material;
                }
                break;
            case eImageType.bags:
                {
                    files = DataController.strBag;
                    targetMaterial = trBags.renderer.material;
                }
                break;
            case eImageType.body:
                {
                    files = DataController.strBody;
                    targetMaterial = trBody.renderer.material;

                }
                break;
            case eImageType.mouth:
                {
                    files = DataController.strMouth;
                    targetMaterial = trMouth.renderer.material;
                }
                break;
            case eImageType.dress:
                {
                    files = DataController.strDress;
                    targetMaterial = trDress.renderer.material;

                    trSkirts.renderer.material.mainTexture = Resources.Load(emptyFile) as Texture2D;
                    trTops.renderer.material.mainTexture = Resources.Load(emptyFile) as Texture2D;
                }
                break;
            case eImageType.hair:
                {
                    files = DataController.strHair;
                    targetMaterial = trHair.renderer.material;
                }
                break;
            case eImageType.eyes:
                {
                    files = DataController.strEyes;
                    targetMaterial = trEyes.renderer.material;
                }
                break;
            case eImageType.shoes:
                {
                    files = DataController.strShoes;
                    targetMaterial = trShoes.renderer.material;
                }
                break;
            case eImageType.skirts:
                {
                    files = DataController.strSkirts;
                    targetMaterial = trSkirts.renderer.material;

                    trDress.renderer.material.mainTexture = Resources.Load(emptyFile) as Texture2D;
                }
                break;
            case eImageType.top:
                {
                    files = DataController.strTops;
                    targetMaterial = trTops.renderer.material;

                    trDress.renderer.material.mainTexture = Resources.Load(emptyFile) as Texture2D;
                }
                break;
        }

        if (reset)
        {
            currentIndex[(int)imageType] = 0;
        }
        else
        {
            currentIndex[(int)imageType] = (currentIndex[(int)imageType] + 1) % files.Length;
        }

        string fileName = size + imageType.ToString() + "/japanesse-"  + files[currentIndex[(int)imageType]] + fileExtension;
        // Resources.Load returns null when nothing is at the path, and the material is then left
        // with no texture.
        targetMaterial.mainTexture = Resources.Load(fileName) as Texture2D;
    }

    /// <summary>
    /// Ignored while a photo is in progress. Starts the flash from alpha 0, hides the UI, starts
    /// the screenshot coroutine, and after 0.5 seconds calls ScreenshotSaved by name.
    /// </summary>
    void ButtonPressedCam()
    {
        if (savingPhoto)
            return;

        flashDir = 1;
        flashVal = 0;
        this.spriteCamFlash.color = new Color(1, 1, 1, flashVal);
        this.spriteCamFlash.gameObject.SetActive(true);

        savingPhoto = true;
        HideUI();
        // The cast keeps only the low 32 bits of the tick count, so the number in the name can be
        // negative.
        string imageName = "Japanese " + (int)DateTime.Now.Ticks;
        StartCoroutine(ScreenshotManager.Save(imageName, "DressUp", false));
        StartCoroutine(WaitForME(0.5f, "ScreenshotSaved"));
    }

    /// <summary>
    /// Restores the bar and logo depths that HideUI swapped and reactivates every button in
    /// trButtons.
    /// </summary>
    void ShowUI()
    {
        savingPhoto = false;

        spriteBar.position = new Vector3(spriteBar.position.x, spriteBar.position.y, -9.5f);
        spriteLogo.position = new Vector3(camOrthoX - logoAdj, spriteLogo.position.y, 20f);

        for (int i = 0; i < trButtons.Count; i++)
        {
            trButtons[i].gameObject.SetActive(true);
        }
    }

    void HideMess()
    {
        this.spritePhotoSaveMsg.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the saved message, hides it after 1 second and brings the UI back after 1.2 seconds.
    /// </summary>
    void ScreenshotSaved() 
    {
        savingPhoto = false;
        this.spritePhotoSaveMsg.gameObject.SetActive(true);
        StartCoroutine(WaitForME(1.2f, "ShowUI"));
        StartCoroutine(WaitForME(1f, "HideMess"));
    }

    /// <summary>
    /// callback is a method name on this component, called through Invoke after the wait, so the
    /// name is not checked at compile time.
    /// </summary>
    IEnumerator WaitForME(float sec, string callback)
    {
        yield return new WaitForSeconds(sec);
        Invoke(callback, 0f);
    }
    /// <summary>
    /// Toggles the component's AudioSource and swaps the button sprite to match the new state.
    /// </summary>
    void ButtonPressedSound()
    {
        bSoundEnabled = !bSoundEnabled;
        if (!bSoundEnabled)
        {
            audio.Stop();
            trButtonSound.GetComponentInChildren<tk2dSlicedSprite>().SetSprite("sound-off-ipad");
        }
        else
        {
            audio.Play();
            trButtonSound.GetComponentInChildren<tk2dSlicedSprite>().SetSprite("sound-on-ipad");
        }
    }

    /// <summary>
    /// Starts the ads SDK and sets the logo's first position; ShowUI later places the logo relative
    /// to the right edge.
    /// </summary>
    void Start() 
    {
        Chartboost.CBBinding.init("YOUR_CHARTBOOST_APP_ID", "YOUR_CHARTBOOST_APP_SIGNATURE");
        spriteLogo.position = new Vector3(1.4f, -4.4f, 20f);
    }

    void Update()
    {
        // Alpha rises at 6 per second, about 0.17 s to full, then falls at 3 per second, about
        // 0.33 s, after which the flash hides and its direction resets for the next photo.
        if (this.spriteCamFlash.gameObject.activeSelf)
        {
            if (flashDir == 1)
                flashVal += (Time.deltaTime * 6f * flashDir);
            else
                flashVal += (Time.deltaTime * 3f * flashDir);

            if (flashDir == 1 && flashVal >= 1)
            {
                flashVal = 1;
                flashDir = -1;
            }
            else if (flashDir == -1 && flashVal <= 0)
            {
                flashVal = 0f;
                flashDir = 1;
                this.spriteCamFlash.gameObject.SetActive(false);
            }

            this.spriteCamFlash.color = new Color(1, 1, 1, flashVal);
        }

        // On Android the back key is offered to the ads SDK first; if the SDK does not take it,
        // scene 0 loads.
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
        {
            if (Chartboost.CBBinding.onBackPressed())
            {
                return;
            }
            else
            {
                Application.LoadLevel(0);
                return;
            }
        }
    }

    /// <summary>
    /// Clears the screen for the photo: logo to z -20 and bar to z 20, the reverse of ShowUI, with
    /// every button deactivated.
    /// </summary>
    void HideUI()
    {
        spriteLogo.position = new Vector3(camOrthoX -logoAdj, spriteLogo.position.y, -20f);
        spriteBar.position = new Vector3(spriteBar.position.x, spriteBar.position.y, 20f);
        for (int i = 0; i < trButtons.Count; i++)
        {
            trButtons[i].gameObject.SetActive(false);
        }
    }

    void MoreAppsClicked()
    {
        Chartboost.CBBinding.showMoreApps();
    }

    /// <summary>
    /// Steps slots 0 to 9 without glitter, then body with glitter, so one burst plays. Because
    /// skirts and top come after dress, the result always shows a skirt and top with the dress
    /// blanked.
    /// </summary>
    void ButtonPressedRefreash()
    {
        for (int i = 0; i < (int)eImageType.Total - 1; i++)
        {
            ChangeItem((eImageType)i, false, true);
        }
        ChangeItem(eImageType.body);
    }
}
