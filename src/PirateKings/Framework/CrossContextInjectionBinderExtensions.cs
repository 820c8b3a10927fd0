/*
 * Each overload binds a type as a singleton marked CrossContext, so one instance is shared across
 * the strange contexts. The overloads differ only in binding the type to itself, to an
 * implementation type, or to a given instance.
 */
using strange.extensions.injector.api;

namespace PirateKings.Framework
{
	/// <summary>
	/// Shorthands for binding a service once for every context (cross-context singleton).
	/// </summary>
	public static class CrossContextInjectionBinderExtensions
	{
		public static IInjectionBinding RegisterCrossContextSingleton<T>(this ICrossContextInjectionBinder injectionBinder)
		{
			return injectionBinder.Bind<T>().ToSingleton().CrossContext();
		}

		public static IInjectionBinding RegisterCrossContextSingleton<T>(this ICrossContextInjectionBinder injectionBinder, T instance)
		{
			return injectionBinder.Bind<T>().ToValue(instance).ToSingleton().CrossContext();
		}

		public static IInjectionBinding RegisterCrossContextSingleton<TInterface, TImplementation>(this ICrossContextInjectionBinder injectionBinder)
			where TImplementation : TInterface
		{
			return injectionBinder.Bind<TInterface>().To<TImplementation>().ToSingleton().CrossContext();
		}

		/// <summary>
		/// The instance is bound under TInterface, so injection points must ask for the interface,
		/// not for TImplementation.
		/// </summary>
		public static IInjectionBinding RegisterCrossContextSingleton<TInterface, TImplementation>(this ICrossContextInjectionBinder injectionBinder, TImplementation instance)
			where TImplementation : TInterface
		{
			return injectionBinder.Bind<TInterface>().ToValue(instance).ToSingleton().CrossContext();
		}
	}
}
