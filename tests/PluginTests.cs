/*
 * Checks the plug-in through the stubs: loading keeps its assembly path and logger and patches
 * three game methods, starting the rule book appends one page per death card in the save, and a
 * death-card page shows that card yet gives way to an ability's own text when a normal page is
 * filled next. Only the plug-in, loaded once in the static constructor, is shared between tests.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using adventurersbook;
using BepInEx;
using DiskCardGame;
using HarmonyLib;
using UnityEngine;
using Xunit;

public class PluginTests
{
    // Harmony patches are process-wide, so the plug-in is loaded once, as the loader does.
    static readonly Plugin plugin;
    static PluginTests() => plugin = new GameObject("BepInEx_Manager").AddComponent<Plugin>();

    static CardModificationInfo Mod(string name, int attack, int health) =>
        new() { nameReplacement = name, attackAdjustment = attack, healthAdjustment = health };

    static RuleBookController StartBook(params CardModificationInfo[] mods)
    {
        // Replaces the list rather than adding to it, so earlier tests' death cards leave no
        // pages; AddComponent then runs Awake and the patched Start.
        SaveManager.saveFile.deathCardMods = mods.ToList();
        return new GameObject("RuleBook").AddComponent<RuleBookController>();
    }

    [Fact]
    public void LoadKeepsLocationLoggerAndAppliesPatches()
    {
        Assert.Equal(typeof(Plugin).Assembly.Location, Plugin.staticpath);
        Assert.Same(plugin.Logger, Plugin.Log);
        string guid = typeof(Plugin).GetCustomAttribute<BepInPlugin>().GUID;
        foreach (var (type, name) in new[] { (typeof(RuleBookController), "Start"), (typeof(RuleBookPage), "FillPage"), (typeof(AbilityPageContent), "ShowAbility") })
            Assert.Contains(guid, Harmony.GetPatchInfo(AccessTools.Method(type, name)).Owners);
    }

    [Fact]
    public void StartAppendsAPagePerDeathCard()
    {
        CardModificationInfo[] mods = { Mod("Ada", 2, 1), Mod("Old Tom", 1, 3) };
        StringWriter log = new();
        Console.SetOut(log);
        var pages = StartBook(mods).PageData;
        // The two built-in pages (Flying, Sharp) plus one per death card: 2 + 2 = 4.
        Assert.Equal(4, pages.Count);
        for (int i = 0; i < 2; i++)
        {
            RuleBookPageInfo page = pages[2 + i];
            Assert.Contains($"page of {mods[i].nameReplacement} created", log.ToString());
            Assert.Equal((mods[i].nameReplacement, mods[i].nameReplacement), (page.headerText, page.pageId));
            // Each death-card page reuses the last built-in page's prefab, ability and filler ids,
            // so only its header, id and added card differ.
            Assert.Equal((pages[1].abilityPage, pages[1].ability, pages[1].pagePrefab, pages[1].fillerAbilityIds), (page.abilityPage, page.ability, page.pagePrefab, page.fillerAbilityIds));
            GameObject card = Assert.Single(page.additivePrefabs);
            Assert.Equal(("deathcardinbook" + (i + 1), false), (card.name, card.activeSelf));
            CardInfo info = card.GetComponent<SelectableCard>().Info;
            Assert.Equal("!DEATHCARD_BASE", info.name);
            Assert.Same(mods[i], Assert.Single(info.Mods));
            Assert.Equal(new Color(20, 20, 20, 20), card.GetComponentInChildren<PaperRenderStatsLayer>().Material.color);
            GameObject mesh = card.GetComponentInChildren<SkinnedMeshRenderer>().gameObject;
            // The light must sit on the object holding the card's mesh renderer, 2.2 past the card
            // in z.
            Assert.Equal((10f, card.transform.position.z + 2.2f, 10), (mesh.GetComponent<Light>().intensity, mesh.transform.position.z, mesh.layer));
        }
        Assert.Equal(2, StartBook().PageData.Count);
    }

    [Fact]
    public void DeathCardPageShowsTheCardAndOwnPageAfterItShowsItsAbility()
    {
        var pages = StartBook(Mod("Ada", 2, 1)).PageData;
        AbilityPage page = pages[2].pagePrefab.GetComponent<AbilityPage>();
        AbilityPageContent content = page.mainAbilityGroup;
        // The ability is the built-in page's Sharp, yet the content must show the death card: its
        // name, attack/health as "2/1" and the base card's portrait.
        page.FillPage("ADA", pages[2].ability);
        Assert.Equal(("Ada", "2/1"), (content.nameTextMesh.text, content.descriptionTextMesh.text));
        Assert.Same(CardLoader.GetCardByName("!DEATHCARD_BASE").portraitTex.texture, content.iconRenderer.material.mainTexture);
        // Filling a built-in page next on the same content must bring back that ability's own
        // name, text and icon.
        page.FillPage(pages[0].headerText, pages[0].ability);
        AbilityInfo own = AbilitiesUtil.GetInfo(pages[0].ability);
        Assert.Equal((own.rulebookName, own.rulebookDescription, own.icon.name), (content.nameTextMesh.text, content.descriptionTextMesh.text, content.iconRenderer.material.mainTexture.name));
    }
}
