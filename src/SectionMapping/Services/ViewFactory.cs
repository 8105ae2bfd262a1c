/*
 * Maps data types to view types and builds a view for a given object. The view is resolved from
 * the service provider, given the data through LoadData, and its UserControl is returned. The
 * lookup first tries an exact type match and otherwise takes the most derived registered base type
 * or interface. A view type also has to be known to the service provider, or GetRequiredService
 * throws.
 */
using Microsoft.Extensions.DependencyInjection;
using RevitApiDLL.SectionMapping.Interfaces;
using System;
using System.Collections.Concurrent;
using System.Windows.Forms;

namespace RevitApiDLL.SectionMapping.Services;

public class ViewFactory(IServiceProvider serviceProvider) : IViewFactory
{
    private readonly ConcurrentDictionary<Type, Type> _viewRegistry = [];
    private readonly IServiceProvider _serviceProvider = serviceProvider ?? throw new ArgumentNullException(nameof(serviceProvider));

    public void RegisterView<TData, TView>() where TData : class where TView : IDataView<TData>
    {
        // Registering the same data type again replaces the earlier view type.
        _viewRegistry[typeof(TData)] = typeof(TView);
    }

    public UserControl? CreateViewDisplayingData(object data)
    {
        if (data == null)
            throw new ArgumentNullException(nameof(data));

        Type dataType = data.GetType();
        Type viewType = FindViewType(dataType);

        var viewInstance = _serviceProvider.GetRequiredService(viewType);

        // The resolved view must implement the non-generic IDataView to receive the data; if it
        // doesn't, this throws after the view was already created.
        if (viewInstance is IDataView view)
        {
            view.LoadData(data);
            return view.UserControl;
        }

        throw new InvalidOperationException($"Resolved view type '{viewType.Name}' does not implement IDataView.");
    }

    private Type FindViewType(Type dataType)
    {
        if (_viewRegistry.TryGetValue(dataType, out var viewType))
            return viewType;

        Type? assignableDataType = null;
        // For example, with object and Shape registered and a Circle derived from Shape as the
        // data, Shape wins because object is assignable from Shape. When two unrelated matches
        // exist, such as two interfaces, the one kept depends on the dictionary's enumeration
        // order.
        foreach (var registeredType in _viewRegistry.Keys)
        {
            if (registeredType.IsAssignableFrom(dataType))
            {
                if (assignableDataType == null)
                {
                    assignableDataType = registeredType;
                    continue;
                }

                // A candidate replaces the current pick only when it is more derived than that
                // pick.
                if (assignableDataType.IsAssignableFrom(registeredType))
                    assignableDataType = registeredType;
            }
        }

        if (assignableDataType != null)
            return _viewRegistry[assignableDataType];

        throw new InvalidOperationException(
            $"No viewInstance registered for type '{dataType.FullName}'. " +
            $"Register a viewInstance using factory.RegisterView<TData, TView>().");
    }
}
