// Stand-in for the game.
using System.Runtime.CompilerServices;
using LBoL.Base;
using LBoL.ConfigData;
using LBoL.Core;
using LBoL.Core.Cards;
using LBoL.Core.Stations;
using LBoL.Presentation.UI.Widgets;

namespace LBoL.Base
{
    public enum Rarity { Common, Uncommon, Rare }
    public class RandomGen(int seed) : System.Random(seed);
    public static class Singleton<T> where T : new() { public static T Instance = new(); }
}

namespace LBoL.Base.Extensions
{
    public static class CollectionsExtensions
    {
        public static T TryGetValue<T>(this IList<T> list, int index) => index >= 0 && index < list.Count ? list[index] : default;
        public static T Sample<T>(this IList<T> list, RandomGen rng) => list[rng.Next(list.Count)];
    }
}

namespace LBoL.ConfigData
{
    public class JadeBoxConfig { public string Id; }
    public class CardConfig { public string Id; public Rarity Rarity; }
}

namespace LBoL.Core
{
    public enum Locale { En }
    public class Stage { public float CardUpgradedChance; }
    public abstract class JadeBox { public GameRunController GameRun; protected internal virtual void OnAdded() { } }

    public class GameRunController
    {
        public List<Stage> _stages;
        public List<JadeBox> JadeBox = new();
        public RandomGen CardRng;
        public List<Card> BaseDeck = new();

        // Starts a run with its jade boxes.
        public GameRunController(int seed, List<Stage> stages, params JadeBox[] jadeBoxes)
        {
            (this.CardRng, this._stages) = (new(seed), stages);
            foreach (var jadeBox in jadeBoxes)
            {
                this.JadeBox.Add(jadeBox);
                jadeBox.GameRun = this;
                jadeBox.OnAdded();
            }
        }

        public void AddDeckCard(Card card, bool triggerVisual, object sourceData) => this.BaseDeck.Add(card);
    }
}

namespace LBoL.Core.Cards
{
    public class Card { public CardConfig Config; }
}

namespace LBoL.Core.Stations
{
    public class Station { }
    public class StationReward { public List<Card> Cards; }
}

namespace LBoL.Presentation
{
    public class GameMaster { public GameRunController CurrentGameRun; }
}

namespace LBoL.Presentation.UI.Widgets
{
    public class RewardWidget : UnityEngine.MonoBehaviour { public StationReward StationReward; }
}

namespace LBoL.Presentation.UI.Panels
{
    public class RewardPanel
    {
        public List<RewardWidget> _rewardWidgets = new();
        public List<Card> CardSelection;

        // Shows the player the cards to choose from.
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowCardSelection(Station station, RewardWidget rewardWidget) => this.CardSelection = rewardWidget.StationReward.Cards;
    }
}
