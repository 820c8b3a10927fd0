// Replacement for StrangeIoC's command extension (strange.extensions.command.api/impl: Command, CommandBinder,
// SignalCommandBinder, sequences, Retain/Release/Fail): written from the game's callers.
using System;
using System.Collections.Generic;
using strange.framework.api;
using strange.extensions.injector.api;
using strange.extensions.signal.api;

namespace strange.extensions.command.api
{
    public interface ICommand
    {
        bool retain { get; }
        void Execute();
        void Retain();
        void Release();
        void Fail();
    }

    public interface ICommandBinding : IBinding
    {
        ICommandBinding To<T>();
        ICommandBinding InSequence();
        ICommandBinding Once();
    }

    public interface ICommandBinder : IBinder
    {
        ICommandBinding Bind<T>();
        void Unbind<T>();
        /// <summary>Runs the commands bound to key, with data injectable by the given types.</summary>
        void ReactTo(object key, object[] data, IList<Type> types);
        /// <summary>The context is going away: stop listening to anything.</summary>
        void OnRemove();
    }
}

namespace strange.extensions.command.impl
{
    using strange.extensions.command.api;

    public class Command : ICommand
    {
        internal CommandBinder.Run run;
        internal bool finished;

        public bool retain { get; private set; }

        /// <summary>
        /// The default Execute throws NotImplementedException in this stub, while StrangeIoC throws
        /// its own CommandException asking for an override.
        /// </summary>
        public virtual void Execute()
        {
            throw new NotImplementedException("A Command must override Execute: " + GetType());
        }

        /// <summary>Keeps a sequence waiting on this command until Release or Fail.</summary>
        public void Retain()
        {
            retain = true;
        }

        public virtual void Release()
        {
            retain = false;
            run?.Done(this, false);
        }

        /// <summary>Ends this command and stops the rest of its sequence.</summary>
        public virtual void Fail()
        {
            retain = false;
            run?.Done(this, true);
        }
    }

    public class CommandBinding : ICommandBinding
    {
        internal readonly List<Type> commands = new List<Type>();
        internal bool isSequence;
        internal bool isOnce;

        public CommandBinding(object key)
        {
            this.key = key;
        }

        public object key { get; private set; }
        public object name { get { return null; } }

        public ICommandBinding To<T>()
        {
            commands.Add(typeof(T));
            return this;
        }

        public ICommandBinding InSequence()
        {
            isSequence = true;
            return this;
        }

        public ICommandBinding Once()
        {
            isOnce = true;
            return this;
        }
    }

    /// <summary>Binds keys (types) to commands; ReactTo runs them. The context's default command binder.</summary>
    public class CommandBinder : ICommandBinder
    {
        /// <summary>One firing of a binding: its payload and, for a sequence, how far it got.</summary>
        internal class Run
        {
            private readonly CommandBinder _binder;
            private readonly CommandBinding _binding;
            private readonly Dictionary<Type, object> _payload;
            private int _next;
            private bool _stopped;

            public Run(CommandBinder binder, CommandBinding binding, Dictionary<Type, object> payload)
            {
                _binder = binder;
                _binding = binding;
                _payload = payload;
            }

            public void Start()
            {
                if (_binding.isSequence)
                {
                    Next();
                    return;
                }
                foreach (Type type in _binding.commands.ToArray())
                {
                    Execute(type);
                }
            }

            private void Next()
            {
                if (!_stopped && _next < _binding.commands.Count)
                {
                    Execute(_binding.commands[_next++]);
                }
            }

            private void Execute(Type type)
            {
                var command = (Command)_binder.injectionBinder.injector.Instantiate(type, _payload);
                command.run = this;
                command.Execute();
                if (!command.retain)
                {
                    Done(command, false);
                }
            }

            public void Done(Command command, bool failed)
            {
                if (command.finished)
                {
                    return;
                }
                command.finished = true;
                if (failed)
                {
                    _stopped = true;
                }
                else if (_binding.isSequence)
                {
                    Next();
                }
            }
        }

        protected readonly Dictionary<object, CommandBinding> bindings = new Dictionary<object, CommandBinding>();

        [Inject]
        public IInjectionBinder injectionBinder { get; set; }

        public virtual ICommandBinding Bind<T>()
        {
            return Bind(typeof(T));
        }

        protected CommandBinding Bind(object key)
        {
            if (!bindings.TryGetValue(key, out var binding))
            {
                binding = new CommandBinding(key);
                bindings[key] = binding;
            }
            return binding;
        }

        public virtual void Unbind<T>()
        {
            bindings.Remove(typeof(T));
        }

        public void ReactTo(object key, object[] data, IList<Type> types)
        {
            if (!bindings.TryGetValue(key, out var binding))
            {
                return;
            }
            if (binding.isOnce)
            {
                bindings.Remove(key);
            }
            // the payload is injectable by its declared types into each command of the run
            var payload = new Dictionary<Type, object>();
            for (int i = 0; data != null && types != null && i < data.Length && i < types.Count; i++)
            {
                if (!payload.ContainsKey(types[i]))
                {
                    payload[types[i]] = data[i];
                }
            }
            new Run(this, binding, payload).Start();
        }

        public virtual void OnRemove()
        {
            bindings.Clear();
        }
    }

    /// <summary>Command binder keyed by signals: binding a signal type binds it as a singleton (unless bound already)
    /// and runs the commands on each Dispatch, with the payload.</summary>
    public class SignalCommandBinder : CommandBinder
    {
        public override ICommandBinding Bind<T>()
        {
            if (injectionBinder.GetBinding<T>() == null)
            {
                injectionBinder.Bind<T>().ToSingleton();
            }
            var signal = (IBaseSignal)injectionBinder.GetInstance<T>();
            if (!bindings.ContainsKey(signal))
            {
                signal.AddListener(ReactToSignal);
            }
            return Bind((object)signal);
        }

        public override void Unbind<T>()
        {
            if (injectionBinder.GetBinding<T>() == null)
            {
                return;
            }
            var signal = (IBaseSignal)injectionBinder.GetInstance<T>();
            signal.RemoveListener(ReactToSignal);
            bindings.Remove(signal);
        }

        private void ReactToSignal(IBaseSignal signal, object[] data)
        {
            ReactTo(signal, data, signal.GetTypes());
        }

        public override void OnRemove()
        {
            foreach (object key in bindings.Keys)
            {
                ((IBaseSignal)key).RemoveListener(ReactToSignal);
            }
            base.OnRemove();
        }
    }
}
