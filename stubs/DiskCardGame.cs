// Stand-in for the card game: its save file, cards, rule book and ability pages, with just the
// content the plug-in and the example touch. The base card's portrait is a blank placeholder.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace DiskCardGame;

public class SaveFile { public List<CardModificationInfo> deathCardMods = new(); }
public static class SaveManager { public static SaveFile saveFile = new(); }

public class CardModificationInfo
{
    public string nameReplacement;
    public int attackAdjustment, healthAdjustment;
}

public class CardInfo
{
    public string name;
    public List<CardModificationInfo> Mods = new();
    public Sprite portraitTex;
}

public static class CardLoader
{
    static readonly Sprite blankPortrait = new() { texture = new() { name = "blank_portrait" } };
    public static CardInfo GetCardByName(string name) => new() { name = name, portraitTex = blankPortrait };
}

public class SelectableCard : MonoBehaviour
{
    public CardInfo Info;
    public void SetInfo(CardInfo info) => Info = info;
}

public class PaperRenderStatsLayer : MonoBehaviour { public Material Material = new(); }

public enum Ability { Flying, Sharp }

public class AbilityInfo { public string rulebookName, rulebookDescription; public Texture2D icon; }

public static class AbilitiesUtil
{
    public static AbilityInfo GetInfo(Ability ability) => new()
    {
        rulebookName = ability.ToString(),
        rulebookDescription = $"What a card with {ability} does.",
        icon = new() { name = "ability_" + ability },
    };
}

public class RuleBookPageInfo
{
    public bool abilityPage;
    public Ability ability;
    public string headerText, pageId;
    public GameObject pagePrefab;
    public List<GameObject> additivePrefabs;
    public List<int> fillerAbilityIds;
}

public class RuleBookController : MonoBehaviour
{
    public static RuleBookController Instance;
    public List<RuleBookPageInfo> PageData = new();

    // The book's own pages, an ability page each.
    void Awake()
    {
        Instance = this;
        foreach (Ability ability in new[] { Ability.Flying, Ability.Sharp })
        {
            GameObject pagePrefab = new("AbilityPage");
            pagePrefab.AddComponent<AbilityPage>();
            PageData.Add(new() { abilityPage = true, ability = ability, headerText = ability.ToString(), pagePrefab = pagePrefab, fillerAbilityIds = new() { (int)ability } });
        }
    }

    void Start() { }
}

public class RuleBookPage : MonoBehaviour
{
    // Not inlined, so that its patch runs wherever it is called; likewise ShowAbility.
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void FillPage(string headerText, params object[] otherArgs)
    {
        if (this is AbilityPage page)
            page.mainAbilityGroup.ShowAbility((Ability)otherArgs[0], false);
    }
}

public class AbilityPage : RuleBookPage { public AbilityPageContent mainAbilityGroup = new(); }

public class AbilityPageContent : MonoBehaviour
{
    public TextMesh nameTextMesh = new(), descriptionTextMesh = new();
    public Renderer iconRenderer = new();

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void ShowAbility(Ability ability, bool fillerAbility)
    {
        AbilityInfo info = AbilitiesUtil.GetInfo(ability);
        nameTextMesh.text = info.rulebookName;
        descriptionTextMesh.text = info.rulebookDescription;
        iconRenderer.material.mainTexture = info.icon;
    }
}
