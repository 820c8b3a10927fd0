// Replacement for StrangeIoC's mediation extension (strange.extensions.mediation.api/impl: View, Mediator,
// MediationBinder): written from the game's callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using strange.framework.api;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.injector.api;

namespace strange.extensions.mediation.api
{
    public enum MediationEvent
    {
        AWAKE,
        ENABLED,
        DISABLED,
        DESTROYED
    }

    public interface IMediationBinding : IBinding
    {
        IMediationBinding To<T>();
    }

    public interface IMediationBinder : IBinder
    {
        IMediationBinding Bind<T>();
        void Unbind<T>();
        /// <summary>A view reached its context: AWAKE injects it (and its child views) and adds, injects and
        /// registers the bound mediators; ENABLED/DISABLED/DESTROYED reach those mediators.</summary>
        void Trigger(MediationEvent evt, object view);
    }
}

namespace strange.extensions.mediation.impl
{
    using strange.extensions.mediation.api;

    /// <summary>A MonoBehaviour that finds its context (the nearest ContextView above it, else the first context)
    /// on Awake/Start and tells it when it is enabled, disabled and destroyed.</summary>
    public class View : MonoBehaviour
    {
        private bool _requiresContext = true;
        [NonSerialized] private bool _registeredWithContext;

        /// <summary>The context the view registered with.</summary>
        [NonSerialized] internal IContext registeredContext;

        public bool registeredWithContext { get { return _registeredWithContext; } set { _registeredWithContext = value; } }
        public virtual bool autoRegisterWithContext { get { return true; } }
        public virtual bool requiresContext { get { return _requiresContext; } set { _requiresContext = value; } }

        protected virtual void Awake()
        {
            if (autoRegisterWithContext && !registeredWithContext)
            {
                bubbleToContext(this, true, false);
            }
        }

        protected virtual void Start()
        {
            if (autoRegisterWithContext && !registeredWithContext)
            {
                bubbleToContext(this, true, true);
                // registered late (it had no context above it on Awake): its mediators hear the enable they missed
                if (registeredWithContext && registeredContext != null)
                {
                    registeredContext.EnableView(this);
                }
            }
        }

        protected virtual void OnEnable()
        {
            if (registeredWithContext && registeredContext != null)
            {
                registeredContext.EnableView(this);
            }
        }

        protected virtual void OnDisable()
        {
            if (registeredWithContext && registeredContext != null)
            {
                registeredContext.DisableView(this);
            }
        }

        protected virtual void OnDestroy()
        {
            if (registeredWithContext && registeredContext != null)
            {
                registeredContext.RemoveView(this);
            }
        }

        /// <summary>Walks up the transform parents to a ContextView with a context; on the final try (Start) falls
        /// back to the first context.</summary>
        protected virtual void bubbleToContext(MonoBehaviour view, bool toAdd, bool finalTry)
        {
            Transform trans = view.transform;
            while (trans != null)
            {
                ContextView contextView = trans.GetComponent<ContextView>();
                if (contextView != null && contextView.context != null)
                {
                    contextView.context.AddView(view);
                    return;
                }
                trans = trans.parent;
            }
            if (requiresContext && finalTry && Context.firstContext != null)
            {
                Context.firstContext.AddView(view);
            }
        }
    }

    /// <summary>A MonoBehaviour added beside its view and injected (the view too, by its type) before OnRegister.</summary>
    public class Mediator : MonoBehaviour
    {
        public virtual void PreRegister()
        {
        }

        public virtual void OnRegister()
        {
        }

        public virtual void OnRemove()
        {
        }

        public virtual void OnEnabled()
        {
        }

        public virtual void OnDisabled()
        {
        }
    }

    public class MediationBinding : IMediationBinding
    {
        internal readonly List<Type> mediators = new List<Type>();

        public MediationBinding(Type key)
        {
            this.key = key;
        }

        public object key { get; private set; }
        public object name { get { return null; } }

        public IMediationBinding To<T>()
        {
            mediators.Add(typeof(T));
            return this;
        }
    }

    public class MediationBinder : IMediationBinder
    {
        private readonly Dictionary<Type, MediationBinding> _bindings = new Dictionary<Type, MediationBinding>();
        private readonly Dictionary<View, List<Mediator>> _mediators = new Dictionary<View, List<Mediator>>();

        [Inject]
        public IInjectionBinder injectionBinder { get; set; }

        /// <summary>The context whose binder this is: views mediated here register with it.</summary>
        [Inject]
        public IContext context { get; set; }

        public IMediationBinding Bind<T>()
        {
            if (!_bindings.TryGetValue(typeof(T), out var binding))
            {
                binding = new MediationBinding(typeof(T));
                _bindings[typeof(T)] = binding;
            }
            return binding;
        }

        public void Unbind<T>()
        {
            _bindings.Remove(typeof(T));
        }

        /// <summary>The context is removed (its scene unloaded): its views' mediators go with it, those of views that never
        /// woke too (they get no OnDestroy of their own).</summary>
        public void OnRemove()
        {
            foreach (List<Mediator> mediators in new List<List<Mediator>>(_mediators.Values))
            {
                foreach (Mediator mediator in mediators)
                {
                    mediator.OnRemove();
                    UnityEngine.Object.Destroy(mediator);
                }
            }
            _mediators.Clear();
        }

        public void Trigger(MediationEvent evt, object target)
        {
            var view = target as View;
            if (evt == MediationEvent.AWAKE)
            {
                // the view and every view under it, inactive ones too (they get no Awake of their own),
                // leaving those under another ContextView to that one's context
                foreach (View child in ((MonoBehaviour)target).GetComponentsInChildren<View>(true))
                {
                    if (!child.registeredWithContext && (child == view || BelongsHere(child)))
                    {
                        MapView(child);
                    }
                }
                return;
            }
            if (view == null || !_mediators.TryGetValue(view, out var mediators))
            {
                return;
            }
            foreach (Mediator mediator in mediators.ToArray())
            {
                if (evt == MediationEvent.ENABLED)
                {
                    mediator.OnEnabled();
                }
                else if (evt == MediationEvent.DISABLED)
                {
                    mediator.OnDisabled();
                }
                else
                {
                    mediator.OnRemove();
                    UnityEngine.Object.Destroy(mediator);
                }
            }
            if (evt == MediationEvent.DESTROYED)
            {
                _mediators.Remove(view);
            }
        }

        private bool BelongsHere(View view)
        {
            for (Transform trans = view.transform; trans != null; trans = trans.parent)
            {
                ContextView contextView = trans.GetComponent<ContextView>();
                if (contextView != null)
                {
                    return contextView.context == context || ReferenceEquals(contextView, context.GetContextView());
                }
            }
            return true;
        }

        private void MapView(View view)
        {
            view.registeredWithContext = true;
            view.registeredContext = context;
            injectionBinder.injector.Inject(view);
            if (!_bindings.TryGetValue(view.GetType(), out var binding))
            {
                return;
            }
            // the view is injectable into its mediators by its own type and the types it derives from below View
            var extras = new Dictionary<Type, object>();
            for (Type t = view.GetType(); t != null && t != typeof(View); t = t.BaseType)
            {
                extras[t] = view;
            }
            var mediators = new List<Mediator>();
            _mediators[view] = mediators;
            foreach (Type type in binding.mediators)
            {
                // a copy made by Instantiate already carries the mediator component: that one is registered
                var mediator = (Mediator)(view.gameObject.GetComponent(type) ?? view.gameObject.AddComponent(type));
                mediators.Add(mediator);
                mediator.PreRegister();
                injectionBinder.injector.Inject(mediator, extras);
                mediator.OnRegister();
            }
        }
    }
}
