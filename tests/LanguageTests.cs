/*
 * Checks how the Main scene picks its language. The Russian and English buttons and a dropdown
 * switch texts, fonts, clips and textures. Auto mode follows the system language and falls back to
 * English, Manual mode uses the "UserLanguage" preference, and a missing translation gives a
 * placeholder. StartIn restarts Main under a chosen system language and change type, with an
 * optional action run before the scene's objects start.
 */
using GameToolkit.Localization;
using Pet;
using UnityEngine;
using Xunit;

public class LanguageTests
{
    static string Word(string key) { return LocalizationManager.Instance.GetLocalizedString(key); }

    static void StartIn(SystemLanguage system, LanguageChangeType type, string saved = null, System.Action beforeStart = null)
    {
        // Main runs once to create data. The saved language is written and saved, then the host is
        // set up with the chosen system language and Main is loaded again.
        Play.Start("Main", 0);
        if (saved != null) PlayerPrefs.SetString("UserLanguage", saved);
        PlayerPrefs.Save();
        Host.Setup(Play.Data, Play.Data, 1, system);
        UnityEngine.SceneManagement.SceneManager.LoadScene("Main");
        // LoadScene completes on a later frame, so the change type and beforeStart are in place
        // before the manager's Start runs.
        LocalizationManager.Instance.lngChangeType = type;
        beforeStart?.Invoke();
        Engine.Frames(5);
    }

    [Fact]
    public void RussianButtonSwitchesTextsFontsClipsAndTextures()
    {
        Play.Start("Main", 5);
        Assert.Equal("Play", Word("Play"));
        Play.Do("click UI Root/Main/MenuBtn");
        Play.Do("click UI Root/Menu/Language/Ru");
        Assert.Equal(SystemLanguage.Russian, Localization.Instance.CurrentLanguage);
        Assert.Equal("Играть", Word("Play"));
        Assert.Equal("Russian", PlayerPrefs.GetString("UserLanguage"));
        Assert.Equal("logo_ru", Play.Get<LocalizedMaterialBehaviour>("UI Root/Menu/Language/Logo").Material.mainTexture.name);
        Assert.Equal("cyrillic", Play.Get<TextMesh>("UI Root/Menu/Language/Logo").font.name);
        Assert.Equal("cyrillic", Play.Get<UILabel>("UI Root/Menu/Language/Label").bitmapFont.name);
        Assert.Equal("hello_ru", Play.Get<AudioSource>("UI Root/Menu/Language/Voice").clip.name);
        Play.Do("click UI Root/Menu/Language/En");
        Assert.Equal("Play", Word("Play"));
        // Item 1 of the dropdown selects Russian again.
        Play.Do("pick UI Root/Menu/Language/Dropdown 1");
        Assert.Equal("Играть", Word("Play"));
        Play.NoErrors();
    }

    [Theory]
    [InlineData(SystemLanguage.English, "Play")]
    [InlineData(SystemLanguage.Russian, "Играть")]
    [InlineData(SystemLanguage.German, "Play")]
    public void AutoFollowsTheSystemLanguageOrFallsBackToEnglish(SystemLanguage system, string play)
    {
        // Auto ignores the saved Russian. German has no texts, so it falls back to English.
        StartIn(system, LanguageChangeType.Auto, "Russian");
        Assert.Equal(play, Word("Play"));
        Play.NoErrors();
    }

    [Theory]
    [InlineData("Russian", SystemLanguage.Russian, "Играть")]
    [InlineData("", SystemLanguage.English, "Play")]
    public void ManualTakesTheSavedLanguageOrEnglish(string saved, SystemLanguage expected, string play)
    {
        StartIn(SystemLanguage.English, LanguageChangeType.Manual, saved);
        Assert.Equal(expected, Localization.Instance.CurrentLanguage);
        Assert.Equal(play, Word("Play"));
        Play.NoErrors();
    }

    [Fact]
    public void MissingLanguageGivesThePlaceholderAndAssetsFallBackToTheFirstItem()
    {
        StartIn(SystemLanguage.Russian, LanguageChangeType.Auto);
        // Rate has no Russian item. The manager returns the placeholder, while the asset's own
        // Value falls back to its first item.
        Assert.Equal("{EmptyString}", Word("Rate"));
        var rate = (LocalizedText)System.Array.Find(LocalizationManager.Instance.localeTextAssets, a => a.name == "Rate");
        Assert.Equal("Rate us", rate.Value);
    }

    [Fact]
    public void CodeExamplesBuildTheirTextsOnALocaleChangeDuringTheManagersStart()
    {
        // The saved Russian changes the locale in the manager's Start, before a later object's Start;
        // its assets have no Russian item, so both texts are the placeholder.
        StartIn(SystemLanguage.English, LanguageChangeType.Manual, "Russian", () =>
        {
            // Both fields get the Rate asset, so building texts from it during the locale change
            // must log no error.
            var rate = System.Array.Find(LocalizationManager.Instance.localeTextAssets, a => a.name == "Rate");
            var late = Kit.Node("LateExamples").AddComponent<CodeExamples>();
            late.textAsset1With1Param = late.textAsset2NoParams = rate;
        });
        Play.NoErrors();
    }
}
