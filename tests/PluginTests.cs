/*
 * Tests the loaded plug-in by playing the game's part. xUnit builds a new instance for each test,
 * so the field initializer loads a fresh plug-in and Dispose destroys it afterwards.
 * PlayCardReward sets a new run with the given jade boxes as the GameMaster's current run. It then
 * shows a card selection through one widget and keeps the panel and widget in fields for the
 * assertions. The tests cover registration and the watermark, the raised stage chances, the card
 * taken from a reward, and the selection shown without the jade box or after unloading.
 */
using AddWatermark;
using BepInEx.Bootstrap;
using LBoL.Base;
using LBoL.Core;
using LBoL.Core.Cards;
using LBoL.Presentation.UI.Panels;
using LBoL.Presentation.UI.Widgets;
using UnityEngine;
using UnknownReward;
using Xunit;
using Object = UnityEngine.Object;

// One class, as Harmony's patches are global.
public class PluginTests : IDisposable
{
    GameObject plugin = Load();
    RewardPanel panel;
    RewardWidget widget;

    public void Dispose() => Object.Destroy(this.plugin);

    static GameObject Load()
    {
        // The watermark flag is static and nothing else resets it, so each load starts from false.
        API.Active = false;
        // AddComponent runs Awake at once. The GameObject is returned so that destroying it also
        // destroys the plug-in component.
        return new GameObject().AddComponent<BepinexPlugin>().gameObject;
    }

    static Card NewCard(Rarity rarity) => new() { Config = new() { Rarity = rarity } };

    GameRunController PlayCardReward(JadeBox[] jadeBoxes, params Card[] cards)
    {
        // The run uses seed 1 and has no stages. Its constructor calls OnAdded on each jade box
        // before the reward is shown.
        var run = Singleton<LBoL.Presentation.GameMaster>.Instance.CurrentGameRun = new(1, new(), jadeBoxes);
        this.panel = new();
        this.widget = new GameObject().AddComponent<RewardWidget>();
        this.widget.StationReward = new() { Cards = new(cards) };
        this.panel._rewardWidgets.Add(this.widget);
        this.panel.ShowCardSelection(new(), this.widget);
        return run;
    }

    [Fact]
    public void LoadingRegistersTheJadeBoxAndTheWatermark()
    {
        var entity = LBoLEntitySideloader.EntityManager.Registry["UnknownRewardJadeBox"];
        Assert.Equal(typeof(UnknownRewardJadeBox), entity.LogicType);
        Assert.Equal(("UnknownRewardJadeBox", "Unknown Reward"), (entity.Config.Id, entity.Name));
        Assert.StartsWith("Card from reward", entity.Description);
        // Without the watermark plug-in installed, the plug-in is expected to hide its GameObject
        // and leave the watermark off.
        Assert.Equal(HideFlags.HideAndDontSave, this.plugin.hideFlags);
        Assert.False(API.Active);

        Object.Destroy(this.plugin);
        // The watermark GUID is present only for this load. It is cleared right after, so later
        // tests see it absent.
        Chainloader.PluginInfos["neo.lbol.tools.watermark"] = new();
        // The field is reassigned so that Dispose destroys the new plug-in and not the one already
        // destroyed.
        this.plugin = Load();
        Chainloader.PluginInfos.Clear();
        Assert.True(API.Active);
    }

    [Fact]
    public void JadeBoxRaisesEachStageThatExists()
    {
        var stages = new[] { 0.1f, 0.2f, 0.3f }.Select(chance => new Stage { CardUpgradedChance = chance }).ToList();
        new GameRunController(1, stages, new UnknownRewardJadeBox());
        // Each chance rises by 0.25, so 0.1 becomes 0.35, 0.2 becomes 0.45 and 0.3 becomes 0.55.
        Assert.Equal([0.35f, 0.45f, 0.55f], stages.Select(stage => stage.CardUpgradedChance));
    }

    [Fact]
    public void CardRewardAddsARareCardElseAnyOffered()
    {
        var rare = NewCard(Rarity.Rare);
        // The rare card sits between two commons, and the deck must then hold exactly that card.
        var run = this.PlayCardReward([new UnknownRewardJadeBox()], NewCard(Rarity.Common), rare, NewCard(Rarity.Common));
        Assert.Same(rare, run.BaseDeck.Single());
        // Taking the card is expected to remove the widget from the panel, destroy it, and never
        // set the selection.
        Assert.Empty(this.panel._rewardWidgets);
        Assert.True(this.widget.destroyed);
        Assert.Null(this.panel.CardSelection);

        // With no rare card offered, any offered card is accepted.
        Card[] cards = [NewCard(Rarity.Common), NewCard(Rarity.Uncommon)];
        Assert.Contains(this.PlayCardReward([new UnknownRewardJadeBox()], cards).BaseDeck.Single(), cards);
    }

    [Fact]
    public void SelectionShowsWithoutJadeBoxAndAfterUnloading()
    {
        // With no jade box, nothing joins the deck and the selection shows its one card.
        Assert.Empty(this.PlayCardReward([], NewCard(Rarity.Rare)).BaseDeck);
        Assert.Single(this.panel.CardSelection);

        // Once the plug-in is unloaded, the selection shows even with the jade box in the run.
        Object.Destroy(this.plugin);
        this.PlayCardReward([new UnknownRewardJadeBox()], NewCard(Rarity.Rare));
        Assert.Single(this.panel.CardSelection);
    }
}
