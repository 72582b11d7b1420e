/*
 * Checks how the UI culture picks a language, which keys each language's table holds, and that a
 * LocalizationText label shows its key's value once its scene runs.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LocalizationTests
{
    [Fact]
    public void SystemCultureChoosesTheLanguage()
    {
        var culture = CultureInfo.CurrentUICulture;
        try
        {
            // Only zh-CN maps to Chinese and ja-JP to Japanese; zh-TW and any other culture fall
            // back to English.
            foreach (var (name, language) in new[] { ("zh-CN", "Chinese"), ("zh-TW", "English"), ("ja-JP", "Japanese"), ("fr-FR", "English") })
            {
                CultureInfo.CurrentUICulture = new CultureInfo(name);
                Assert.Equal(language, LocalizationManager.GetLanguage());
            }
        }
        finally
        {
            // CurrentUICulture is shared by the whole process, so it is restored even if an assert
            // fails.
            CultureInfo.CurrentUICulture = culture;
        }
    }

    [Fact]
    public void EachFileHoldsTheKeysTheGameAsks()
    {
        string language = LocalizationManager.language;
        try
        {
            foreach (var name in new[] { "Chinese", "English", "Japanese" })
            {
                LocalizationManager.language = name;
                var texts = new LocalizationManager();
                foreach (var key in new[] { "Level", "Score", "Best" })
                {
                    // Each value is a single word followed by exactly one trailing space.
                    Assert.Matches(@"^\S+ $", texts.GetValue(key));
                }
                // A key missing from the table gives null, not an empty string.
                Assert.Null(texts.GetValue("Coin"));
            }
        }
        finally
        {
            LocalizationManager.language = language;
        }
    }

    [Fact]
    public void LabelShowsItsKeysValue()
    {
        Play.Anew();
        // This builder becomes build index 0, a scene holding only one text label keyed "Best".
        SceneManager.builders.Add(() =>
        {
            var label = new GameObject("label");
            label.AddComponent<Text>();
            label.AddComponent<LocalizationText>().key = "Best";
        });
        SceneManager.LoadScene(0);
        // The label is only filled after one frame has run in the loaded scene.
        Engine.Frame(1f / 60);
        Assert.Equal(LocalizationManager.GetInstance.GetValue("Best"), Object.FindObjectOfType<Text>().text);
    }
}
