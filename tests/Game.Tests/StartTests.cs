using KLib;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void TheGameStartsWithItsLanguagePackUIRootAndMasksHidden()
    {
        Assert.Equal("光", I18NTextManager.GetText("attr_1"));
        Assert.Same(Object.FindObjectOfType<UIRoot>(), UINavigation.GetUIRoot());
        Assert.Same(GameObject.Find("UIEffectLayer"), GlobalValues.UIEffectLayer);
        Assert.False(GlobalValues.ServerUIMask.activeSelf);
        Assert.False(GlobalValues.UIGlobalMask.activeSelf);

        var screen = Run("show");
        Assert.Contains("UI Root\n  Camera\n    UIEffectLayer\n", screen);
        Assert.DoesNotContain("UIGlobalMask", screen);
    }

    [Fact]
    public void TheSoundLayersAreMutedAsTheSettingsSay()
    {
        GameData.SettingData.disableMusic = true;
        GameData.SettingData.disableSound = false;
        UnityPlayer.Player.Boot();

        Assert.True(GameObject.Find("Sound_BackgroundMusic").GetComponent<AudioSource>().mute);
        Assert.False(GameObject.Find("Sound_UI").GetComponent<AudioSource>().mute);
        Assert.False(GameObject.Find("Sound_Effect").GetComponent<AudioSource>().mute);
    }

    [Fact]
    public void GoingToTheBackgroundPausesTheMusicAndComingBackResumesIt()
    {
        var music = GameObject.Find("Sound_BackgroundMusic").GetComponent<AudioSource>();
        music.clip = new AudioClip();
        music.Play();

        Run("pause on");
        Assert.False(music.isPlaying);
        Run("pause off");
        Assert.True(music.isPlaying);
    }
}
