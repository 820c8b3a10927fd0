/*
 * A StrangeIoC context that also acts as a binder and exposes its command, event, mediation and
 * cross-context injection binders. GetInstance returns a bound T, either unnamed or looked up by a
 * name object.
 */
using strange.extensions.command.api;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.injector.api;
using strange.extensions.mediation.api;
using strange.framework.api;

namespace PirateKings.Framework
{
    public interface IStrangeBaseContext : IContext, IBinder
    {
        ICommandBinder CommandBinder { get; }
        IEventDispatcher EventDispatcher { get; }
        IMediationBinder MediationBinder { get; }
        ICrossContextInjectionBinder InjectionBinder { get; }

        T GetInstance<T>();
        T GetInstance<T>(object name);
    }
}
