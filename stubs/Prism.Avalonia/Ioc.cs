// Stand-in for Prism's dependency-injection container (Prism.Avalonia is not served): a small
// container that registers types, singletons and instances and builds a type through its widest
// public constructor, resolving each parameter.

namespace Prism.Ioc;

public interface IContainerProvider
{
    object Resolve(Type type);
}

public interface IContainerRegistry
{
    IContainerRegistry Register(Type from, Type to, bool singleton);
    IContainerRegistry RegisterInstance(Type type, object instance);
}

public static class ContainerExtensions
{
    public static T Resolve<T>(this IContainerProvider provider) => (T)provider.Resolve(typeof(T));

    public static IContainerRegistry Register<T>(this IContainerRegistry registry) =>
        registry.Register(typeof(T), typeof(T), false);

    public static IContainerRegistry RegisterSingleton<T>(this IContainerRegistry registry) =>
        registry.Register(typeof(T), typeof(T), true);

    public static IContainerRegistry RegisterSingleton<TFrom, TTo>(this IContainerRegistry registry) where TTo : TFrom =>
        registry.Register(typeof(TFrom), typeof(TTo), true);

    public static IContainerRegistry RegisterInstance<T>(this IContainerRegistry registry, T instance) where T : notnull =>
        registry.RegisterInstance(typeof(T), instance);
}

public class Container : IContainerRegistry, IContainerProvider
{
    private readonly Dictionary<Type, (Type To, bool Singleton)> _types = new();
    private readonly Dictionary<Type, object> _instances = new();

    public Container() => RegisterInstance(typeof(IContainerProvider), this);

    public IContainerRegistry Register(Type from, Type to, bool singleton)
    {
        _types[from] = (to, singleton);
        if (singleton && from != to) _types.TryAdd(to, (to, true));
        return this;
    }

    public IContainerRegistry RegisterInstance(Type type, object instance)
    {
        _instances[type] = instance;
        return this;
    }

    public object Resolve(Type type)
    {
        if (_instances.TryGetValue(type, out var instance)) return instance;
        var (to, singleton) = _types.TryGetValue(type, out var entry) ? entry : (type, false);
        if (to != type && singleton) return _instances[type] = Resolve(to);
        // An unregistered interface or abstract type throws InvalidOperationException in this
        // stub, whereas Prism's containers throw their ContainerResolutionException.
        if (to.IsAbstract) throw new InvalidOperationException($"{type} is not registered");
        var constructor = to.GetConstructors().OrderByDescending(c => c.GetParameters().Length).First();
        var created = constructor.Invoke(constructor.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray());
        if (singleton) _instances[type] = created;
        return created;
    }
}

public static class ContainerLocator
{
    public static IContainerProvider Container { get; private set; } = null!;

    public static void SetContainerExtension(IContainerProvider container) => Container = container;
}
