// Plays the loader's and the game's part.
#:project ../src/UnknownReward.csproj
#:property PublishAot=false
using LBoL.Base;
using LBoL.Core;
using LBoL.Presentation.UI.Panels;
using LBoL.Presentation.UI.Widgets;
using UnityEngine;

// Each argument that parses as a float becomes a stage with that card upgrade chance. Other
// arguments give null and OfType drops them, so the args 0.1 Foo:Rare give one stage at 0.1.
var stages = args.Select(arg => float.TryParse(arg, out var chance) ? new Stage { CardUpgradedChance = chance } : null).OfType<Stage>().ToList();
// Arguments with exactly one colon become offered cards. Enum.Parse throws on any second part that
// is not a Rarity name, which ends the program.
var cards = args.Select(arg => arg.Split(':')).Where(parts => parts.Length == 2)
    .Select(parts => new LBoL.Core.Cards.Card { Config = new() { Id = parts[0], Rarity = Enum.Parse<Rarity>(parts[1]) } }).ToList();
// The GUID has to be present before the plug-in component is added below, because the tests expect
// the watermark to be decided at load.
if (args.Contains("--watermark")) BepInEx.Bootstrap.Chainloader.PluginInfos["neo.lbol.tools.watermark"] = new();

var plugin = new GameObject();
// AddComponent runs Awake at once, so the jade box is registered before the lookup below. That
// lookup throws KeyNotFoundException if the jade box is missing.
plugin.AddComponent<UnknownReward.BepinexPlugin>();
var jadeBox = LBoLEntitySideloader.EntityManager.Registry["UnknownRewardJadeBox"];
Console.WriteLine($"Watermark on: {AddWatermark.API.Active}\n{jadeBox.Name}: {jadeBox.Description}");
// The run's constructor calls OnAdded on the jade box made from the registered logic type.
var run = Singleton<LBoL.Presentation.GameMaster>.Instance.CurrentGameRun =
    new(Environment.TickCount, stages, (JadeBox)Activator.CreateInstance(jadeBox.LogicType)!);
// This is printed after the run exists, so it shows any change the jade box made to the stages.
Console.WriteLine($"Card upgrade chances: {string.Join(", ", stages.Select(stage => stage.CardUpgradedChance))}");
var widget = ShowCardReward();
Console.WriteLine($"Deck: {string.Join(", ", run.BaseDeck.Select(card => card.Config.Id))}\nWidget destroyed: {widget.destroyed}");
// Destroying the GameObject sends OnDestroy to its components and so unloads the plug-in. The
// second reward then runs without it.
UnityEngine.Object.Destroy(plugin);
Console.Write("Unloaded. ");
ShowCardReward();

RewardWidget ShowCardReward()
{
    var panel = new RewardPanel();
    var widget = new GameObject().AddComponent<RewardWidget>();
    widget.StationReward = new() { Cards = cards };
    panel._rewardWidgets.Add(widget);
    panel.ShowCardSelection(new(), widget);
    // CardSelection can be null once the plug-in has taken the card, so an empty list stands in.
    Console.WriteLine($"To choose from: {string.Join(", ", panel.CardSelection?.Select(card => card.Config.Id) ?? [])}");
    return widget;
}
