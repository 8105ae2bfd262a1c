/*
 * Registers the section library repository, its file reader and its JSON deserializer with a
 * service collection, so the container can build the repository with the reader and deserializer
 * its constructor takes.
 */
using Microsoft.Extensions.DependencyInjection;
using RevitApiDLL.AxisvmSectionLibrary.Interfaces;
using RevitApiDLL.AxisvmSectionLibrary.Services;

namespace RevitApiDLL.AxisvmSectionLibrary.Infrastructure.DependencyInjection
{
    /// <summary>
    /// Class that holds the initialization of the dependency injection services.
    /// </summary>
    public static class AxisvmSectionLibraryServiceExtensions
    {
        public static IServiceCollection AddAxisvmSectionLibraryServices(this IServiceCollection services)
        {
            // With a transient lifetime, each resolution builds a new repository, which reads and
            // validates the library file again.
            services.AddTransient<ISectionLibraryRepository, SectionLibraryRepository>();
            services.AddTransient<IFileReader, FileReader>();
            services.AddTransient<IJsonDeserializer, NewtonsoftJsonDeserializer>();
            return services;
        }
    }
}
