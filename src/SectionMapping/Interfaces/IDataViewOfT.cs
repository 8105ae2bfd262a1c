using System;

namespace RevitApiDLL.SectionMapping.Interfaces
{
    /// <summary>
    /// Generic data view interface for displaying specific data types.
    /// Inherits from IDataView to provide backward compatibility,
    /// but adds compile-time type safety for known data types.
    /// </summary>
    /// <typeparam name="TData">The data type this view can display</typeparam>
    /// <remarks>
    /// <para>
    /// <strong>Use this interface when:</strong>
    /// </para>
    /// <list type="bullet">
    /// <item>Implementing a view that only works with one specific data type</item>
    /// <item>You want compile-time type safety</item>
    /// </list>
    /// </remarks>
    public interface IDataView<TData> : IDataView
        where TData : class
    {
        /// <summary>
        /// Displays the specified data with compile-time type safety.
        /// </summary>
        /// <param name="data">The data to display (guaranteed to be of type TData)</param>
        /// <remarks>
        /// This method is called after LoadData() has cast the data to TData,
        /// so you have compile-time type safety here.
        /// </remarks>
        void Display(TData data);

        /// <summary>
        /// Default implementation of IDataView.LoadData that performs type checking
        /// and casts to TData before calling Display.
        /// </summary>
        void IDataView.LoadData(object data)
        {
            // Type validation
            if (data == null)
                throw new ArgumentNullException(nameof(data));

            // A pattern match also accepts subclasses and implementing types, so a view for an
            // interface TData takes any object implementing it. The message names the exact
            // runtime type that was rejected.
            if (data is not TData typedData)
                throw new ArgumentException(
                    $"View expected '{typeof(TData).Name}', got '{data.GetType().Name}'.");

            // Call the strongly-typed Display method
            Display(typedData);
        }
    }
}
