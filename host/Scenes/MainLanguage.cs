// The Main scene's language objects: the manager and its text assets, the language buttons and dropdown, and the
// localized font, NGUI font, clip and material texture.
using System;
using System.Linq;
using System.Reflection;
using GameToolkit.Localization;
using Pet;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>A localized asset as the asset inspector makes one: one locale item per language.</summary>
    public static T Localized<T>(string name, params object[] languageValuePairs) where T : LocalizedAssetBase
    {
        var asset = ScriptableObject.CreateInstance<T>();
        asset.name = name;
        // Fills the asset's private m_LocaleItems array by reflection. The element type comes from
        // the field's array type, and items are built with their non-public constructor allowed.
        FieldInfo field = typeof(T).GetField("m_LocaleItems", BindingFlags.Instance | BindingFlags.NonPublic);
        Type itemType = field.FieldType.GetElementType();
        // Arguments are read two at a time as language then value, and integer division drops an
        // odd last argument. Five arguments give two items; ("Play", en, "Play", ru, "Играть")
        // gives an English and a Russian item.
        Array items = Array.CreateInstance(itemType, languageValuePairs.Length / 2);
        for (int i = 0; i < items.Length; i++)
        {
            var item = (LocaleItemBase)Activator.CreateInstance(itemType, true);
            item.Language = (SystemLanguage)languageValuePairs[2 * i];
            item.ObjectValue = languageValuePairs[2 * i + 1];
            items.SetValue(item, i);
        }
        field.SetValue(asset, items);
        return asset;
    }

    static partial void MainLanguage(MainRefs m)
    {
        var languages = LocalizationSettings.Instance.AvailableLanguages;
        // When the shared settings list no languages, English and Russian are added to that same
        // list.
        if (languages.Count == 0) languages.AddRange(new[] { SystemLanguage.English, SystemLanguage.Russian });
        const SystemLanguage en = SystemLanguage.English, ru = SystemLanguage.Russian;

        // The examples and the manager are built on nodes made with the false argument and
        // activated only after their assets are assigned.
        var examples = Kit.Node("CodeExamples", null, false).AddComponent<CodeExamples>();
        var go = Kit.Node("Localization", null, false);
        var manager = go.AddComponent<LocalizationManager>();
        manager.lngChangeType = LanguageChangeType.Auto;
        manager.currentLocalization = new LocalizationStrings();
        var time = Localized<LocalizedText>("TimeFormat", en, "Time - {0:F1} hour.", ru, "Время - {0:F1} ч.");
        var play = Localized<LocalizedText>("Play", en, "Play", ru, "Играть");
        // Rate has only an English item.
        var rate = Localized<LocalizedText>("Rate", en, "Rate us");
        manager.localeTextAssets = new LocalizedAssetBase[] { time, play, rate };
        examples.textAsset1With1Param = time;
        examples.textAsset2NoParams = play;
        examples.gameObject.SetActive(true);

        var panel = Kit.Node("Language", m.menu);
        var set = panel.AddComponent<SetLanguage>();
        set.enFader = Kit.Button(panel, "En", set, "En");
        set.ruFader = Kit.Button(panel, "Ru", set, "Ru");
        var dropdown = Kit.Node("Dropdown", panel, false);
        dropdown.AddComponent<Dropdown>();
        var ld = dropdown.AddComponent<LocalizationDropdown>();
        // The dropdown's private m_Languages is set by reflection to a text asset that holds each
        // language's own name.
        typeof(LocalizationDropdown).GetField("m_Languages", BindingFlags.Instance | BindingFlags.NonPublic)
            .SetValue(ld, Localized<LocalizedText>("Languages", en, "English", ru, "Русский"));
        dropdown.SetActive(true);

        var logo = Kit.Node("Logo", panel);
        var material = logo.AddComponent<LocalizedMaterialBehaviour>();
        material.Material = Kit.Material("Logo");
        // The logo's material texture, the title's font, the label's NGUI font and the voice clip
        // each follow the language through a pair of en and ru assets. PropertyName names the
        // member of the given component that receives the asset.
        material.LocalizedTexture = Localized<LocalizedTexture>("LogoTexture", en, Kit.Texture("logo_en"), ru, Kit.Texture("logo_ru"));
        var title = logo.AddComponent<TextMesh>();
        var font = logo.AddComponent<LocalizedFontBehaviour>();
        font.Component = title;
        font.PropertyName = "font";
        font.Asset = Localized<LocalizedFont>("TitleFont", en, new Font { name = "latin" }, ru, new Font { name = "cyrillic" });
        var label = Kit.Label(panel, "Label", "Play");
        var nguiFont = label.gameObject.AddComponent<LocalizedFontNGUIBehaviour>();
        nguiFont.Component = label;
        nguiFont.PropertyName = "bitmapFont";
        nguiFont.Asset = Localized<LocalizedFontNGUI>("LabelFont", en, Kit.Prefab("latin").AddComponent<UIFont>(), ru, Kit.Prefab("cyrillic").AddComponent<UIFont>());
        var voice = Kit.Add<AudioSource>(panel, "Voice");
        var clip = voice.gameObject.AddComponent<LocalizedAudioClipBehaviour>();
        clip.Component = voice;
        clip.PropertyName = "clip";
        clip.Asset = Localized<LocalizedAudioClip>("Hello", en, Kit.Clip("hello_en"), ru, Kit.Clip("hello_ru"));
        // Activated last, once all the text assets above are in place.
        go.SetActive(true);
    }
}
