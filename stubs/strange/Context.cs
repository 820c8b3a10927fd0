// Replacement for StrangeIoC's context extension (strange.extensions.context.api/impl: Context, CrossContext,
// MVCSContext, ContextView): written from the game's callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using strange.framework.api;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;

namespace strange.extensions.context.api
{
    /// <summary>MANUAL_MAPPING: the constructor doesn't Start; MANUAL_LAUNCH: Start doesn't Launch.</summary>
    [Flags]
    public enum ContextStartupFlags
    {
        AUTOMATIC = 0,
        MANUAL_MAPPING = 1,
        MANUAL_LAUNCH = 2
    }

    public interface IContext : IBinder
    {
        IContext Start();
        void Launch();
        object GetContextView();
        void AddView(object view);
        void RemoveView(object view);
        void EnableView(object view);
        void DisableView(object view);
        void OnRemove();
    }

    public interface ICrossContextCapable
    {
        ICrossContextInjectionBinder injectionBinder { get; set; }
    }
}

namespace strange.extensions.context.impl
{
    using strange.extensions.context.api;

    public class Context : IContext
    {
        /// <summary>The first context made; contexts made later share its cross-context bindings.</summary>
        public static IContext firstContext;

        protected ContextStartupFlags autoStartup;

        public Context()
        {
        }

        public Context(object view) : this(view, ContextStartupFlags.AUTOMATIC)
        {
        }

        /// <summary>Either way the caller calls Start(); with true that Start also launches.</summary>
        public Context(object view, bool autoMapping)
            : this(view, autoMapping ? ContextStartupFlags.MANUAL_MAPPING : ContextStartupFlags.MANUAL_MAPPING | ContextStartupFlags.MANUAL_LAUNCH)
        {
        }

        public Context(object view, ContextStartupFlags flags)
        {
            if (firstContext == null)
            {
                firstContext = this;
            }
            contextView = view;
            addCoreComponents();
            autoStartup = flags;
            if ((flags & ContextStartupFlags.MANUAL_MAPPING) != ContextStartupFlags.MANUAL_MAPPING)
            {
                Start();
            }
        }

        public object contextView { get; set; }

        public object GetContextView()
        {
            return contextView;
        }

        public virtual IContext Start()
        {
            instantiateCoreComponents();
            mapBindings();
            postBindings();
            if ((autoStartup & ContextStartupFlags.MANUAL_LAUNCH) != ContextStartupFlags.MANUAL_LAUNCH)
            {
                Launch();
            }
            return this;
        }

        /// <summary>
        /// Launch does nothing here, and MVCSContext does not override it, so no start event is
        /// ever dispatched. In StrangeIoC, MVCSContext's Launch dispatches ContextEvent.START.
        /// </summary>
        public virtual void Launch()
        {
        }

        protected virtual void addCoreComponents()
        {
        }

        protected virtual void instantiateCoreComponents()
        {
        }

        protected virtual void mapBindings()
        {
        }

        protected virtual void postBindings()
        {
        }

        public virtual void AddView(object view)
        {
        }

        public virtual void RemoveView(object view)
        {
        }

        public virtual void EnableView(object view)
        {
        }

        public virtual void DisableView(object view)
        {
        }

        /// <summary>The context view went away; when it was the first context, the next context made becomes first.</summary>
        public virtual void OnRemove()
        {
            if (firstContext == this)
            {
                firstContext = null;
            }
        }
    }

    /// <summary>A context whose injection binder also sees the cross-context binder owned by the first context.</summary>
    public class CrossContext : Context, ICrossContextCapable
    {
        private ICrossContextInjectionBinder _injectionBinder;

        public CrossContext()
        {
        }

        public CrossContext(object view) : base(view)
        {
        }

        public CrossContext(object view, bool autoMapping) : base(view, autoMapping)
        {
        }

        public CrossContext(object view, ContextStartupFlags flags) : base(view, flags)
        {
        }

        public ICrossContextInjectionBinder injectionBinder
        {
            get { return _injectionBinder ?? (_injectionBinder = new InjectionBinder()); }
            set { _injectionBinder = value; }
        }

        protected override void addCoreComponents()
        {
            base.addCoreComponents();
            var first = firstContext as ICrossContextCapable;
            injectionBinder.CrossContextBinder = first == null || first == this || first.injectionBinder.CrossContextBinder == null
                ? new InjectionBinder()
                : first.injectionBinder.CrossContextBinder;
        }
    }

    /// <summary>The context of a ContextView: injection, signal/command, mediation binders; its views get mediated.</summary>
    public class MVCSContext : CrossContext
    {
        private readonly List<object> _viewCache = new List<object>();

        public MVCSContext()
        {
        }

        public MVCSContext(MonoBehaviour view) : base(view)
        {
        }

        public MVCSContext(MonoBehaviour view, bool autoMapping) : base(view, autoMapping)
        {
        }

        public MVCSContext(MonoBehaviour view, ContextStartupFlags flags) : base(view, flags)
        {
        }

        public ICommandBinder commandBinder { get; set; }
        public IMediationBinder mediationBinder { get; set; }
        public IEventDispatcher dispatcher { get; set; }

        protected override void addCoreComponents()
        {
            base.addCoreComponents();
            injectionBinder.Bind<IInjectionBinder>().ToValue(injectionBinder);
            injectionBinder.Bind<ICrossContextInjectionBinder>().ToValue(injectionBinder);
            injectionBinder.Bind<IContext>().ToValue(this);
            // ICommandBinder maps to the plain CommandBinder here, and no binding names the
            // context view. StrangeIoC's MVCSContext maps ICommandBinder to EventCommandBinder and
            // binds the context view under ContextKeys.CONTEXT_VIEW.
            injectionBinder.Bind<ICommandBinder>().To<CommandBinder>().ToSingleton();
            injectionBinder.Bind<IMediationBinder>().To<MediationBinder>().ToSingleton();
            injectionBinder.Bind<IEventDispatcher>().To<EventDispatcher>().ToSingleton();
        }

        protected override void instantiateCoreComponents()
        {
            base.instantiateCoreComponents();
            commandBinder = injectionBinder.GetInstance<ICommandBinder>();
            mediationBinder = injectionBinder.GetInstance<IMediationBinder>();
            dispatcher = injectionBinder.GetInstance<IEventDispatcher>();
        }

        /// <summary>Mediates the views that reached the context before it started, then every view under the context view.</summary>
        protected override void postBindings()
        {
            base.postBindings();
            foreach (object view in _viewCache.ToArray())
            {
                mediationBinder.Trigger(MediationEvent.AWAKE, view);
            }
            _viewCache.Clear();
            if (contextView is MonoBehaviour mono && mono != null)
            {
                mediationBinder.Trigger(MediationEvent.AWAKE, mono);
            }
        }

        public override void AddView(object view)
        {
            if (mediationBinder != null)
            {
                mediationBinder.Trigger(MediationEvent.AWAKE, view);
            }
            else
            {
                _viewCache.Add(view);
            }
        }

        public override void RemoveView(object view)
        {
            mediationBinder?.Trigger(MediationEvent.DESTROYED, view);
        }

        public override void EnableView(object view)
        {
            mediationBinder?.Trigger(MediationEvent.ENABLED, view);
        }

        public override void DisableView(object view)
        {
            mediationBinder?.Trigger(MediationEvent.DISABLED, view);
        }

        public override void OnRemove()
        {
            commandBinder?.OnRemove();
            (mediationBinder as strange.extensions.mediation.impl.MediationBinder)?.OnRemove();
            base.OnRemove();
        }
    }

    /// <summary>The MonoBehaviour holding a context; views under it register with that context.</summary>
    public class ContextView : MonoBehaviour
    {
        [NonSerialized] public IContext context;

        protected virtual void OnDestroy()
        {
            if (context != null)
            {
                context.OnRemove();
            }
        }
    }
}
