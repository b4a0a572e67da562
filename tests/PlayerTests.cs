using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the example player as a user does and drives it with the player's own commands.
public class PlayerTests
{
    /// <summary>
    /// Each test instance has its own writer, so log.ToString() holds only that test's output from
    /// its Start onwards.
    /// </summary>
    readonly StringWriter log = new StringWriter();

    public PlayerTests()
    {
        Console.SetOut(log);
        Player.Start(640, 960);
    }

    static void Run(params string[] lines)
    {
        foreach (var line in lines)
            Player.Run(line);
    }

    /// <summary>
    /// Searches all objects, inactive ones too, unlike the player's Find, so a hidden object's
    /// activeSelf can still be asserted. A name that is not found throws.
    /// </summary>
    static GameObject Find(string name) => Application.objects.First(o => o.name == name);
    static string Texture(string name) => Find(name).GetComponent<Renderer>().material.mainTexture.name;
    static tk2dBaseSprite Sprite(string name) => Find(name).GetComponent<tk2dBaseSprite>();
    /// <summary>
    /// Finds an object by the sprite it shows, for category buttons whose objects are all named
    /// ChangeButton(Clone).
    /// </summary>
    static tk2dBaseSprite Button(string sprite) =>
        Application.objects.Select(o => o.GetComponent<tk2dBaseSprite>()).First(s => s?.spriteName == sprite);
    /// <summary>
    /// Instantiate names each copy after the original plus (Clone), so this counts the live copies
    /// of the Glitter prefab. Destroyed ones have already left the list.
    /// </summary>
    static int Glitters() => Application.objects.Count(o => o.name == "Glitter(Clone)");

    /// <summary>
    /// Escape stays held for the given number of frames, but GetKeyDown is true only in the first,
    /// so however long the hold, the key may act only once. One release frame follows.
    /// </summary>
    static void HoldBack(int frames)
    {
        Input.held.Add(KeyCode.Escape);
        for (int i = 0; i < frames; i++)
            Application.Frame();
        Input.held.Remove(KeyCode.Escape);
        Application.Frame();
    }

    [Fact]
    public void MenuOpensWithMovieThenChimeMusicAndDollsSlidingUp()
    {
        var camera = Find("Main Camera");
        Assert.Equal(-8f, Find("Doll1").transform.position.y);
        Assert.Equal(3.33f - 0.5f + 0.15f, Find("MoreGames").transform.position.x, 2);
        // 0.14 seconds is 4.2 frames, rounded to 4.
        Run("wait 0.14");
        Assert.Contains("Playing movie croped.mp4", log.ToString());
        Assert.True(camera.GetComponentsInChildren<AudioSource>().All(a => a.isPlaying));
        Assert.True(camera.GetComponent<AudioSource>().loop);
        Assert.Equal(-20f, Find("Cover").transform.position.z);
        // 0.2 seconds is 6 frames.
        Run("wait 0.2");
        Assert.Equal(20f, Find("Cover").transform.position.z);
        Run("wait 1");
        Assert.All(new[] { "DollCenter", "Doll1", "Doll2", "Doll3", "Doll4" }, d => Assert.Equal(0f, Find(d).transform.position.y));
    }

    [Fact]
    public void PlayButtonShowsHoverThenLoadsDressUpAndBackOnTheMenuQuits()
    {
        Run("press Play");
        Assert.Equal("play_hover", Sprite("Play").spriteName);
        Run("release Play");
        Assert.Equal(1, Application.loadedLevel);
        // Back on the menu quits, which Main's loop would see through isPlaying.
        Run("level 0", "back");
        Assert.False(Application.isPlaying);
    }

    [Fact]
    public void DressUpOpensWithTenButtonsAndTheFirstItemOfEachCategory()
    {
        Run("level 1");
        Assert.Equal(10, Application.objects.Count(o => o.name == "ChangeButton(Clone)"));
        Assert.Equal("japanesse-hair-1a@2x~iphone", Texture("Hair"));
        Assert.Equal("japanesse-skin-1@2x~iphone", Texture("Body"));
        Assert.Equal("japanesse-tops-1a@2x~iphone", Texture("Tops"));
        Assert.Equal(10f, Find("Character").transform.localScale.y, 3);
    }

    [Fact]
    public void CategoryButtonMovesToTheNextItemWithAGlitterBurst()
    {
        Run("level 1", "tap Hair");
        Assert.Equal("japanesse-hair-1b@2x~iphone", Texture("Hair"));
        Assert.Equal(3, Glitters());
        Run("wait 1.55");
        Assert.Equal(0, Glitters());
    }

    [Fact]
    public void RefreshMovesEveryCategoryOnWithOneBurst()
    {
        Run("level 1", "tap Refresh");
        Assert.Equal("japanesse-bg-2@2x~iphone", Texture("Background"));
        Assert.Equal("japanesse-lips-2@2x~iphone", Texture("Mouth"));
        Assert.Equal("japanesse-skirts-1b@2x~iphone", Texture("Skirts"));
        Assert.Equal("japanesse-skin-1@2x~iphone", Texture("Body"));
        Assert.Equal(3, Glitters());
    }

    [Fact]
    public void CameraFlashesHidesTheUiSavesAndShowsTheMessage()
    {
        Run("level 1", "tap Cam");
        Assert.True(Find("CamFlash").activeSelf);
        // The hidden Cam button is still found, because this file's Find ignores whether an object
        // is active.
        Assert.False(Find("Cam").activeSelf);
        Assert.Contains(" to album DressUp", log.ToString());
        Run("wait 0.5");
        Assert.True(Find("PhotoSaveMsg").activeSelf);
        Run("wait 1.05");
        Assert.False(Find("PhotoSaveMsg").activeSelf);
        Assert.False(Find("Refresh").activeSelf);
        Run("wait 0.2");
        Assert.True(Find("Refresh").activeSelf);
        Assert.False(Find("CamFlash").activeSelf);
    }

    [Fact]
    public void SoundButtonStopsAndRestartsTheMusic()
    {
        Run("level 1", "tap Sound");
        Assert.False(Find("Main Camera").GetComponent<AudioSource>().isPlaying);
        Assert.Equal("sound-off-ipad", Sprite("Sound").spriteName);
        Run("tap Sound");
        Assert.True(Find("Main Camera").GetComponent<AudioSource>().isPlaying);
        Assert.Equal("sound-on-ipad", Sprite("Sound").spriteName);
    }

    [Fact]
    public void MoreGamesOpensTheAdViewThatTheBackKeyClosesBeforeLeavingDressUp()
    {
        Run("tap MoreGames");
        Assert.Contains("more apps shown", log.ToString());
        Run("level 1", "back");
        Assert.Equal(1, Application.loadedLevel);
        Run("back");
        Assert.Equal(0, Application.loadedLevel);
        Assert.True(Application.isPlaying);
        // Held over frames, the key still acts once: it closes the view, then leaves for the menu without quitting it.
        Run("level 1", "tap MoreGames");
        HoldBack(3);
        Assert.Equal(1, Application.loadedLevel);
        HoldBack(3);
        Assert.Equal(0, Application.loadedLevel);
        Assert.True(Application.isPlaying);
    }

    [Fact]
    public void PressedCategoryButtonFades()
    {
        Run("level 1", "press Dress");
        Assert.Equal(0.7f, Button("Dress").color.a);
        Run("release Dress");
        Assert.Equal(1f, Button("Dress").color.a);
    }

    [Fact]
    public void DemoSpinsLeftRightStopsAndReloads()
    {
        Run("level 2", "tap SpinLeft", "wait 1");
        // SpinLeft starts on the release, after which one frame of tap and 30 of wait run. That
        // makes 31 frames at the 4/30 degree a frame this expects, 4 + 4/30 in all.
        Assert.Equal(4f + 4f / 30f, Find("Spinner").transform.eulerAngles.y, 2);
        Run("tap SpinRight", "wait 1", "tap Stop");
        Assert.Equal(0f, Find("Spinner").transform.eulerAngles.y, 2);
        Run("wait 1");
        Assert.Equal(0f, Find("Spinner").transform.eulerAngles.y, 2);
        Run("tap Reload");
        Assert.Equal(0f, Find("Spinner").transform.eulerAngles.y);
    }

    [Theory]
    [InlineData(320, 480, "Small", "~iphone", 6.67f, 10f)]
    [InlineData(900, 1000, "Large", "~ipad", 9f, 12f)]
    public void ScreenSizePicksTheArtAndTheScales(int width, int height, string size, string suffix, float characterWidth, float screenHeight)
    {
        // Start runs again over the constructor's 640 by 960 start, rebuilding the level list and
        // reloading the menu at the new size.
        Player.Start(width, height);
        Run("level 1");
        Assert.Equal(size, GameController.imageSize[GameController.indexImageSize]);
        Assert.Equal("japanesse-hair-1a" + suffix, Texture("Hair"));
        Assert.Equal(characterWidth, Find("Character").transform.localScale.x, 2);
        Assert.Equal(screenHeight, Find("Background").transform.localScale.y, 2);
    }

    [Fact]
    public void CategoryWrapsRoundAndADressTakesSkirtAndTopOffAndTheyTakeItOff()
    {
        Run("level 1");
        // Tapping Eyes once per entry of strEyes brings it back round to the first.
        for (int i = 0; i < DataController.strEyes.Length; i++)
            Run("tap Eyes");
        Assert.Equal("japanesse-eyes-1@2x~iphone", Texture("Eyes"));
        Run("tap Dress");
        Assert.Equal("empty", Texture("Skirts"));
        Assert.Equal("empty", Texture("Tops"));
        Run("tap Tops");
        Assert.Equal("empty", Texture("Dress"));
        Run("tap Dress", "tap Skirts");
        Assert.Equal("empty", Texture("Dress"));
        Assert.Equal("japanesse-skirts-1b@2x~iphone", Texture("Skirts"));
    }

    [Fact]
    public void CameraPressWhileAPhotoIsSavingDoesNothing()
    {
        Run("level 1", "tap Cam", "wait 0.2");
        // While the photo saves, the Cam button is hidden, so the player's tap, which needs an
        // active button, could not reach it. The message goes straight to the camera's scripts
        // instead.
        Find("Main Camera").SendMessage("ButtonPressedCam");
        Run("wait 2");
        // Exactly one save line means the second press started no capture.
        Assert.Single(Regex.Matches(log.ToString(), "to album DressUp"));
        Assert.True(Find("Cam").activeSelf);
    }
}
