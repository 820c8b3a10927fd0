using PirateKings.Assets.Scripts.Framework.Services;
using PirateKings.Framework.Services;

namespace PirateKings.Framework.BinderHelpers
{
    /// <summary>
    /// Binds the pirate quests feature in the gameplay context: the quests manager (started here) and the quest
    /// list items' mediator.
    /// </summary>
    public static class PirateQuestsBindingHelper
    {
        public static void BindPirateQuestsFeature(BaseMvcsContext context)
        {
            var injectionBinder = context.InjectionBinder;

            var questsManager = new FakePirateQuestsManager(injectionBinder.GetInstance<ICoroutineService>(), injectionBinder.GetInstance<CKMClient>());

            injectionBinder.Unbind<IPirateQuestsManager>();
            injectionBinder.Bind<IPirateQuestsManager>().ToValue(questsManager).ToSingleton();
            context.AddToDisposablesList<IPirateQuestsManager>();

            context.MediationBinder.Bind<QuestItemView>().To<QuestItemMediator>();

            questsManager.Initialize();
        }
    }
}
