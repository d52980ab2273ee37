/*
 * Drives the main menu through the Play helpers and checks what each screen shows and what ends up
 * in PlayerPrefs. Each test starts from a fresh launch, sometimes seeding prefs before the first
 * scene loads, then sends typed commands and inspects named objects. Panels are checked with
 * Shown, which is true only while GameObject.Find can reach the object. The tests cover the
 * mileage text, the options panel and its saving, the control-layout chooser, About, the Play
 * loading path, values kept across launches in a temp prefs file, the icon animation order, and
 * saving on focus.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class MenuTests
{
    [Fact]
    public void M1_MenuShowsTheSavedMileage()
    {
        Launch(() => PlayerPrefs.SetFloat("ml", 3.14159f));
        // The seeded 3.14159 is shown rounded to two decimals, 3.14.
        Assert.Equal("So far you have traveled 3.14 miles", Find<Text>("Mileage").text);
    }

    [Fact]
    public void M2_OptionsFillApplyLockAndSave()
    {
        Launch();
        Do("click Settings");
        Assert.Equal("Player", Find<InputField>("Name").text);
        // The default sensitivity appears on the slider as 40/270, compared to four decimal
        // places.
        Assert.Equal(40f / 270f, Find<Slider>("Sensitivity").value, 4);

        Do("set Sound 0.4", "set Music 0.2");
        // Setting Sound changes the ping volume at once and plays the click source as feedback.
        Assert.Equal(0.4f, Find<AudioSource>("Ping").volume);
        Assert.True(Find<AudioSource>("Click").isPlaying);
        Assert.Equal(0.2f, Find<AudioSource>("BgMusic").volume);

        // After tilt is turned off the slider is no longer interactable, so the final set to 1
        // does not take and the value stays at the 0.5 set while tilt was on.
        Do("set Tilt on", "set Sensitivity 0.5", "set Tilt off", "set Sensitivity 1");
        Assert.False(Find<Slider>("Sensitivity").interactable);
        Assert.Equal(0.5f, Find<Slider>("Sensitivity").value);

        // Escape closes options, and the short wait lets the panel switch finish before the checks
        // below.
        Do("set Name Ana", "key escape", "wait 0.02");
        Assert.False(Shown("OptionsPanel"));
        Assert.True(Shown("MainPanel"));
        Assert.Equal("Ana", PlayerPrefs.GetString("name"));
        Assert.Equal(0, PlayerPrefs.GetInt("tilt"));
        // The slider value 0.5 is stored as 145.
        Assert.Equal(145f, PlayerPrefs.GetFloat("tiltsens"));
        Assert.Equal(0.4f, PlayerPrefs.GetFloat("soundVol"));
    }

    /// <summary>
    /// Builds a digit string of the layouts whose image is enabled, for example "2" when only
    /// layout 2 shows, or "" when none do. It also asserts that each layout's preview matches its
    /// image.
    /// </summary>
    static string ShownLayouts()
    {
        string shown = "";
        for (int i = 0; i < 6; i++)
        {
            bool image = Find<Image>("Layout" + i + "Image").enabled, preview = Find<Image>("Layout" + i + "Preview").enabled;
            Assert.Equal(image, preview);
            if (image) shown += i;
        }
        return shown;
    }

    [Fact]
    public void M3_ControlLayoutShowsOnlyTheChosenOne()
    {
        Launch(() => PlayerPrefs.SetInt("ctrllayout", 2));
        Do("click Settings", "click Advanced");
        Assert.Equal("2", ShownLayouts());
        Do("click Layout4");
        Assert.Equal("4", ShownLayouts());
        // Index 6 is past the six layouts, so every layout is hidden.
        Menu.OnLayoutButtonClick(6);
        Assert.Equal("", ShownLayouts());

        Do("click CtrlLayoutOK");
        Assert.True(Shown("OptionsPanel"));
        // Escape from the layout panel goes back to options, not to the main panel.
        Do("click Advanced", "key escape", "wait 0.02");
        Assert.True(Shown("OptionsPanel"));
        Assert.False(Shown("CtrlLayoutPanel"));
    }

    [Fact]
    public void M4_AboutOpensAndCloses()
    {
        Launch();
        Do("click About");
        Assert.True(Shown("AboutPanel"));
        Assert.False(Shown("MainPanel"));
        Do("key escape", "wait 0.02");
        Assert.False(Shown("AboutPanel"));
        Do("click About", "click AboutOK");
        Assert.True(Shown("MainPanel"));
    }

    [Fact]
    public void M5_PlaySavesAndLoadsWithTheBar()
    {
        Launch();
        Do("click Play");
        // Play saves the default name before it starts loading.
        Assert.Equal("Player", PlayerPrefs.GetString("name"));
        Assert.False(Shown("IntroText"));
        Assert.True(Shown("LoadingImage"));
        // After the first short wait the loading bar is part filled, and after the second the
        // level is loaded.
        Do("wait 0.04");
        Assert.True(Find<Slider>("LoadingBar").value > 0);
        Do("wait 0.04");
        Assert.Equal("level1", Manager.instanca.levelFileName);
        Assert.True(Shown("Ball"));
    }

    [Fact]
    public void M6_QuitStopsTheMusicAndSavesForTheNextLaunch()
    {
        // A temp file backs PlayerPrefs so the second launch reads what the first one saved.
        string file = Path.GetTempFileName();
        try
        {
            Launch(() => PlayerPrefs.UseFile(file));
            // Drives for 17 seconds so some mileage builds up, then loads scene 0 to return to the
            // menu and quits there.
            Do("click Settings", "set Name Ana", "click OptionsOK", "click Play", "wait 17", "load 0", "click Quit");
            Assert.False(Find<AudioSource>("BgMusic").isPlaying);
            Assert.True(Application.hasQuit);
            string miles = Find<Text>("Mileage").text;
            Assert.NotEqual("So far you have traveled 0.00 miles", miles);

            // The relaunch must show the same mileage and the saved name read from the file.
            Launch(() => PlayerPrefs.UseFile(file));
            Assert.Equal(miles, Find<Text>("Mileage").text);
            Do("click Settings");
            Assert.Equal("Ana", Find<InputField>("Name").text);
        }
        finally { File.Delete(file); }
    }

    [Fact]
    public void M7_GeoOpensTheStoreAndMultiplayerPings()
    {
        Launch();
        // Output captures the console so the message written by the Geo button can be checked.
        Assert.Contains("Opening https://play.google.com/store/apps/details?id=com.example.geometry", Output(() => Do("click Geo")));
        Do("click Multiplayer");
        Assert.True(Find<AudioSource>("Ping").isPlaying);
    }

    [Fact]
    public void M8_IconsAnimateOnceASecondBackAndForth()
    {
        Launch();
        var order = new List<int>();
        // Runs eight periods of 51 frames plus ten spare frames. Each icon's last trigger is
        // cleared every frame so that each firing is counted exactly once. The recorded order runs
        // up 1 to 4, back down to 1, and starts up again.
        for (int frame = 0; frame < 8 * 51 + 10; frame++)
        {
            Engine.Frame();
            for (int i = 1; i <= 4; i++)
            {
                Animator icon = Find<Animator>("Icon" + i);
                if (icon.lastTrigger == "go") order.Add(i);
                icon.lastTrigger = null;
            }
        }
        Assert.Equal(new[] { 1, 2, 3, 4, 3, 2, 1, 2 }, order);
    }

    [Fact]
    public void M9_SettingsAreSavedWhenTheAppGainsFocus()
    {
        Launch();
        Do("click Settings", "click Advanced", "click Layout3");
        // Losing focus leaves the layout pref at 0, and regaining focus saves the chosen layout 3.
        Engine.Broadcast("OnApplicationFocus", false);
        Assert.Equal(0, PlayerPrefs.GetInt("ctrllayout"));
        Engine.Broadcast("OnApplicationFocus", true);
        Assert.Equal(3, PlayerPrefs.GetInt("ctrllayout"));
    }
}
