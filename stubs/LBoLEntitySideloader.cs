// Stand-in for the entity sideloader.
using System.Reflection;
using System.Runtime.CompilerServices;
using LBoL.ConfigData;
using LBoL.Core;
using LBoLEntitySideloader.Attributes;
using LBoLEntitySideloader.Entities;
using LBoLEntitySideloader.Resource;

namespace LBoLEntitySideloader
{
    public record IdContainer(string Id)
    {
        public static implicit operator IdContainer(string id) => new(id);
    }

    public record TemplateSequenceTable(int StartId);

    public record Entity(Type LogicType, JadeBoxConfig Config, string Name, string Description);

    public static class EntityManager
    {
        public static Dictionary<string, Entity> Registry = new();

        // Registers the calling plug-in's entity logic classes.
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void RegisterSelf()
        {
            foreach (var type in Assembly.GetCallingAssembly().GetTypes())
            {
                if (type.GetCustomAttribute<EntityLogic>() is not { } logic) continue;
                // Every definition is treated as a jade box, while the real sideloader also takes
                // card and exhibit templates.
                var definition = (JadeBoxTemplate)Activator.CreateInstance(logic.DefinitionType);
                var text = ((DirectLocalization)definition.LoadLocalization()).Text;
                Registry[definition.GetId().Id] = new(type, definition.MakeConfig(), (string)text["Name"], (string)text["Description"]);
            }
        }
    }
}

namespace LBoLEntitySideloader.Attributes
{
    public class EntityLogic(Type definitionType) : Attribute { public Type DefinitionType = definitionType; }
}

namespace LBoLEntitySideloader.Entities
{
    public abstract class JadeBoxTemplate
    {
        public abstract IdContainer GetId();
        public abstract LocalizationOption LoadLocalization();
        public abstract JadeBoxConfig MakeConfig();
        public JadeBoxConfig DefaultConfig() => new() { Id = this.GetId().Id };
    }
}

namespace LBoLEntitySideloader.Resource
{
    public interface IResourceSource { }
    public record EmbeddedSource(Assembly Assembly) : IResourceSource;
    public record DirectorySource(string PluginGuid, string Path) : IResourceSource;
    public abstract record LocalizationOption;
    public record DirectLocalization(Dictionary<string, object> Text, Locale Locale, Locale FallbackLocale, bool MergeTerms) : LocalizationOption;
}
