/*
 * Harmony patches, applied at load, add one rule book page per death card modification in the save
 * file and fill those pages with the card's name, stats and portrait. On rule book start, a page
 * is appended for each modification, copying layout fields from an existing page and attaching a
 * hidden card object built from the base death card plus that modification. When a page is filled,
 * its header is matched against the modification names and the lowercase match is stored in the
 * static lastloadedability. The ShowAbility prefix reads that value, so it depends on the FillPage
 * prefix running first.
 */
using BepInEx;
using HarmonyLib;
using DiskCardGame;
using System.Collections.Generic;
using UnityEngine;
using BepInEx.Logging;

namespace adventurersbook
{
    [BepInPlugin(PluginGuid, PluginName, PluginVersion)]
    public class Plugin : BaseUnityPlugin
    {
        private const string PluginGuid = "talmerel.inscryption.adventurersbook";
        private const string PluginName = "adventurersbook";
        private const string PluginVersion = "1.0.0";
        internal static ManualLogSource Log;
        public static string staticpath;
        /// <summary>
        /// Lowercase name of the death card whose page is being filled, or empty when the page
        /// belongs to none.
        /// </summary>
        public static string lastloadedability;
        /// <summary>
        /// PatchAll applies every HarmonyPatch class in this assembly, so the patches below only
        /// work after this runs, and Log must be set before any of them logs.
        /// </summary>
        private void Awake()
        {
            staticpath = Info.Location;
            Plugin.Log = base.Logger;
            Harmony harmony = new Harmony(PluginGuid);
            harmony.PatchAll();
        }
        [HarmonyPatch(typeof(RuleBookController), "Start")]
        public class dotherulebookforenvs
        {
            // Destroyed at the next start, so they don't pile up.
            private static List<GameObject> cardsoflaststart = new List<GameObject>();
            //This adds info for the page of the book this is added to
            private static void Postfix(ref RuleBookController __instance)
            {
                // Counts pages made in this call so each card object gets its own name, e.g. the
                // third modification gives "deathcardinbook3".
                int booktimes = 0;
                cardsoflaststart.ForEach(Object.Destroy);
                // Clearing after destroying leaves the list holding only the cards made in this
                // call.
                cardsoflaststart.Clear();
                foreach (CardModificationInfo mod in SaveManager.saveFile.deathCardMods)
                {
                    booktimes++;
                    CardInfo deathcard = CardLoader.GetCardByName("!DEATHCARD_BASE");
                    deathcard.Mods.Add(mod);
                    Plugin.Log.LogInfo("page of " + mod.nameReplacement + " created");
                    RuleBookPageInfo finished = new RuleBookPageInfo();
                    // Layout fields come from the second existing page, so PageData must already
                    // hold at least two entries.
                    finished.abilityPage = RuleBookController.Instance.PageData[1].abilityPage;
                    finished.ability = RuleBookController.Instance.PageData[1].ability;
                    finished.headerText = mod.nameReplacement;
                    // The header set here is the text the FillPage prefix compares against
                    // modification names.
                    finished.pageId = mod.nameReplacement;
                    GameObject card = (GameObject)Object.Instantiate(Resources.Load("prefabs\\cards\\SelectableCard"));
                    card.name = "deathcardinbook" + booktimes.ToString();
                    // The card survives scene loads and stays inactive, and it is only referenced
                    // through the page's additivePrefabs.
                    Object.DontDestroyOnLoad(card);
                    cardsoflaststart.Add(card);
                    card.SetActive(false);
                    card.GetComponent<SelectableCard>().SetInfo(deathcard);
                    card.GetComponentInChildren<PaperRenderStatsLayer>().Material.color = new Color(20, 20, 20, 20);
                    card.GetComponentInChildren<SkinnedMeshRenderer>().gameObject.AddComponent<Light>().intensity = 10;
                    // Moves the mesh 2.2 units further along z than the card's root position.
                    card.GetComponentInChildren<SkinnedMeshRenderer>().gameObject.transform.position = new Vector3(card.transform.position.x, card.transform.position.y, card.transform.position.z + 2.2f);
                    card.GetComponentInChildren<SkinnedMeshRenderer>().gameObject.layer = 10;
                    finished.additivePrefabs = new List<GameObject>() { card };
                    finished.pagePrefab = RuleBookController.Instance.PageData[1].pagePrefab;
                    finished.fillerAbilityIds = RuleBookController.Instance.PageData[1].fillerAbilityIds;
                    __instance.PageData.Add(finished);
                }
            }
        }
        [HarmonyPatch(typeof(RuleBookPage), "FillPage")]
        public class descriptionforkindauniquepages2
        {
            //This adds the description 2
            private static bool Prefix(ref AbilityPage __instance, string headerText, params object[] otherArgs)
            {
                foreach (CardModificationInfo mod in SaveManager.saveFile.deathCardMods)
                {
                    // The match ignores case, so the header "Bob" matches the modification name
                    // "bob".
                    if (mod.nameReplacement.ToLowerInvariant() == headerText.ToLowerInvariant())
                    {
                        Plugin.lastloadedability = mod.nameReplacement.ToLowerInvariant();
                        // The first extra argument is cast to Ability, so otherArgs must not be
                        // empty; returning false skips the original FillPage.
                        __instance.mainAbilityGroup.ShowAbility((Ability)otherArgs[0], false);
                        return false;
                    }
                }
                // Clearing the name keeps the ShowAbility prefix from overwriting ordinary pages.
                Plugin.lastloadedability = "";
                return true;
            }
        }
        [HarmonyPatch(typeof(AbilityPageContent), "ShowAbility")]
        public class descriptionforkindauniquepages
        {
            //This adds the description 1
            private static bool Prefix(ref AbilityPageContent __instance, Ability ability, bool fillerAbility)
            {
                foreach (CardModificationInfo mod in SaveManager.saveFile.deathCardMods)
                {
                    CardInfo deathcard = CardLoader.GetCardByName("!DEATHCARD_BASE");
                    deathcard.Mods.Add(mod);
                    // The first modification whose lowercase name equals lastloadedability
                    // supplies the page's name, stats and portrait.
                    if (Plugin.lastloadedability == mod.nameReplacement.ToLowerInvariant())
                    {
                        __instance.nameTextMesh.text = mod.nameReplacement;
                        // Shows the attack and health adjustments, e.g. attack 2 and health 3 give
                        // "2/3".
                        string stats = mod.attackAdjustment.ToString() + "/" + mod.healthAdjustment.ToString();
                        __instance.descriptionTextMesh.text = stats;
                        __instance.iconRenderer.material.mainTexture = deathcard.portraitTex.texture;
                        return false;
                    }
                }
                // When nothing matched, the original ShowAbility runs unchanged.
                return true;
            }
        }
    }
}
