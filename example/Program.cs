// The host's part: puts the death cards given as NAME ATTACK HEALTH triples into the save, loads the
// plug-in as the loader does, starts the rule book and opens each of its pages.
using System;
using DiskCardGame;
using UnityEngine;

for (int i = 0; i + 2 < args.Length; i += 3)
    SaveManager.saveFile.deathCardMods.Add(new CardModificationInfo { nameReplacement = args[i], attackAdjustment = int.Parse(args[i + 1]), healthAdjustment = int.Parse(args[i + 2]) });
new GameObject("BepInEx_Manager").AddComponent<adventurersbook.Plugin>();
new GameObject("RuleBook").AddComponent<RuleBookController>();
foreach (RuleBookPageInfo info in RuleBookController.Instance.PageData)
{
    AbilityPage page = info.pagePrefab.GetComponent<AbilityPage>();
    page.FillPage(info.headerText, info.ability);
    AbilityPageContent content = page.mainAbilityGroup;
    Console.WriteLine($"{info.headerText}: {content.nameTextMesh.text} | {content.descriptionTextMesh.text} | {content.iconRenderer.material.mainTexture.name}");
}
