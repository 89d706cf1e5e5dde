// Stand-in for TinyIoC's container as Nancy ships it (Nancy.TinyIoc), which NuGet does not serve
// here: only the members that the app calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Nancy.TinyIoc
{
    /// <summary>
    /// Builds registered types through their public constructor, resolving each parameter in turn.
    /// </summary>
    public sealed class TinyIoCContainer
    {
        private readonly Dictionary<Type, Func<object>> _factories = new Dictionary<Type, Func<object>>();

        public static TinyIoCContainer Current { get; } = new TinyIoCContainer();

        /// <summary>
        /// Every resolve of TRegister answers this instance.
        /// </summary>
        public RegisterOptions Register<TRegister>(TRegister instance) where TRegister : class
        {
            return Add(typeof(TRegister), () => instance);
        }

        public RegisterOptions Register<TRegister>() where TRegister : class
        {
            return Register<TRegister, TRegister>();
        }

        /// <summary>
        /// Every resolve of TRegister builds a new TImplementation, until AsSingleton is called.
        /// </summary>
        public RegisterOptions Register<TRegister, TImplementation>()
            where TRegister : class
            where TImplementation : class, TRegister
        {
            return Add(typeof(TRegister), () => Build(typeof(TImplementation)));
        }

        public TResolve Resolve<TResolve>() where TResolve : class
        {
            return (TResolve)Resolve(typeof(TResolve));
        }

        private RegisterOptions Add(Type type, Func<object> factory)
        {
            // A later registration of the same type replaces the earlier one.
            _factories[type] = factory;
            return new RegisterOptions(this, type, factory);
        }

        private object Resolve(Type type)
        {
            if (!_factories.TryGetValue(type, out var factory))
                throw new InvalidOperationException($"Unable to resolve type: {type.FullName} is not registered.");
            return factory();
        }

        private object Build(Type type)
        {
            var constructor = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).First();
            return constructor.Invoke(constructor.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray());
        }

        /// <summary>
        /// Returned by Register, to change how the registration builds its instance.
        /// </summary>
        public sealed class RegisterOptions
        {
            private readonly TinyIoCContainer _container;
            private readonly Type _type;
            private readonly Func<object> _factory;

            internal RegisterOptions(TinyIoCContainer container, Type type, Func<object> factory)
            {
                _container = container;
                _type = type;
                _factory = factory;
            }

            /// <summary>
            /// Builds one instance on the first resolve and answers it from then on.
            /// </summary>
            public RegisterOptions AsSingleton()
            {
                var instance = new Lazy<object>(_factory);
                _container._factories[_type] = () => instance.Value;
                return this;
            }
        }
    }
}
