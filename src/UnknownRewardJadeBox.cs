/*
 * Defines a jade box and its logic for the sideloader. When the box is added, it raises the
 * upgraded-card chance of the run's first stages. While the box is in the current run, a Harmony
 * prefix replaces the card reward choice: one card goes into the deck automatically and that
 * reward widget is removed.
 */
using HarmonyLib;
using LBoL.Base;
using LBoL.Base.Extensions;
using LBoL.ConfigData;
using LBoL.Core;
using LBoL.Core.Cards;
using LBoL.Core.Stations;
using LBoL.Presentation;
using LBoL.Presentation.UI.Panels;
using LBoL.Presentation.UI.Widgets;
using LBoLEntitySideloader;
using LBoLEntitySideloader.Attributes;
using LBoLEntitySideloader.Entities;
using LBoLEntitySideloader.Resource;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UnknownReward
{
    public sealed class UnknownRewardJadeBoxDef : JadeBoxTemplate
    {
        public override IdContainer GetId()
        {
            return nameof(UnknownRewardJadeBox);
        }

        public override LocalizationOption LoadLocalization()
        {
            var text = new Dictionary<string, object>
            {
                { "Name", "Unknown Reward" },
                { "Description", "Card from reward is automatically selected.\nIncrease the chance to find Upgraded cards by 25%." }
            };
            return new DirectLocalization(text, Locale.En, Locale.En, false);
        }

        public override JadeBoxConfig MakeConfig()
        {
            return this.DefaultConfig();
        }
    }

    [EntityLogic(typeof(UnknownRewardJadeBoxDef))]
    public sealed class UnknownRewardJadeBox : JadeBox
    {
        protected override void OnAdded()
        {
            // Stages 0 to 3 each get +0.25, so a chance of 0.1 becomes 0.35. An index that yields
            // no stage is skipped.
            if (this.GameRun._stages.TryGetValue(0) != null) this.GameRun._stages.TryGetValue(0).CardUpgradedChance += 0.25f;
            if (this.GameRun._stages.TryGetValue(1) != null) this.GameRun._stages.TryGetValue(1).CardUpgradedChance += 0.25f;
            if (this.GameRun._stages.TryGetValue(2) != null) this.GameRun._stages.TryGetValue(2).CardUpgradedChance += 0.25f;
            if (this.GameRun._stages.TryGetValue(3) != null) this.GameRun._stages.TryGetValue(3).CardUpgradedChance += 0.25f;
        }

        [HarmonyPatch(typeof(RewardPanel), "ShowCardSelection")]
        class RewardPanel_ShowCardSelection_Patch
        {
            /// <summary>
            /// Returning false skips the game's own ShowCardSelection, so no choice is shown.
            /// Without the box, the original runs unchanged.
            /// </summary>
            static bool Prefix(RewardPanel __instance, Station station, RewardWidget rewardWidget)
            {
                if (Singleton<GameMaster>.Instance.CurrentGameRun.JadeBox.Any(jb => jb is UnknownRewardJadeBox))
                {
                    // Rare cards take priority: from two commons and one rare, the rare is always
                    // added. With no rare, any reward card may be picked.
                    List<Card> rareCards = rewardWidget.StationReward.Cards.Where(card => card.Config.Rarity == Rarity.Rare).ToList();
                    if (rareCards.Count > 0)
                    {
                        // Sampling with the run's CardRng ties the pick to the run's card
                        // randomness.
                        var addCard = rareCards.Sample(Singleton<GameMaster>.Instance.CurrentGameRun.CardRng);
                        Singleton<GameMaster>.Instance.CurrentGameRun.AddDeckCard(addCard, true, null);
                    }
                    else
                    {
                        var addCard = rewardWidget.StationReward.Cards.Sample(Singleton<GameMaster>.Instance.CurrentGameRun.CardRng);
                        Singleton<GameMaster>.Instance.CurrentGameRun.AddDeckCard(addCard, true, null);
                    }
                    // Since no selection screen follows, the claimed reward leaves the panel's
                    // widget list and its object is destroyed.
                    __instance._rewardWidgets.Remove(rewardWidget);
                    UnityEngine.Object.Destroy(rewardWidget.gameObject);
                    return false;
                }
                return true;
            }
        }
    }
}
