// Stands in for FreshMvvm's FreshIOC: one instance per registration, everything else built by constructor injection.
using System;
using System.Collections.Concurrent;
using System.Linq;

namespace FreshMvvm
{
    public class FreshIOC
    {
        public static FreshIOC Container { get; } = new FreshIOC();

        private readonly ConcurrentDictionary<Type, Lazy<object>> _registrations = new ConcurrentDictionary<Type, Lazy<object>>();

        private FreshIOC()
        {
        }

        /// <summary>The instance is made on first use; a later Register of the same interface replaces it.</summary>
        public void Register<TInterface, TImpl>() where TImpl : TInterface
        {
            _registrations[typeof(TInterface)] = new Lazy<object>(() => Build(typeof(TImpl)));
        }

        public T Resolve<T>()
        {
            return (T)Resolve(typeof(T));
        }

        private object Resolve(Type type)
        {
            return _registrations.TryGetValue(type, out var instance) ? instance.Value : Build(type);
        }

        /// <summary>Uses the public constructor with the most parameters, resolving each one.</summary>
        private object Build(Type type)
        {
            var constructor = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).FirstOrDefault()
                ?? throw new InvalidOperationException($"Nothing registered for {type.FullName}.");
            return constructor.Invoke(constructor.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray());
        }
    }
}
