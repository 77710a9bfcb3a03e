using System;
using Microsoft.Extensions.DependencyInjection;

namespace BriviBex;

/// <summary>
/// The database provider that the host selects: its name, its connection string and the service
/// registration that the host runs on its <see cref="IServiceCollection"/>.
/// </summary>
public sealed class BriviBexDatabaseOptions
{
    #region Properties

    /// <summary>
    /// The selected provider's name, or null before a provider is selected.
    /// </summary>
    public string? ProviderName { get; private set; }

    /// <summary>
    /// The selected provider's connection string, or null before a provider is selected.
    /// </summary>
    public string? ConnectionString { get; private set; }

    /// <summary>
    /// Registers the selected provider's services, or null before a provider is selected.
    /// </summary>
    public Action<IServiceCollection>? ConfigureServices { get; private set; }

    #endregion

    #region Methods

    /// <summary>
    /// Selects an Entity Framework Core provider, replacing any earlier selection.
    /// </summary>
    public BriviBexDatabaseOptions UseEntityFrameworkCore(
        string providerName,
        string connectionString,
        Action<IServiceCollection> configureServices)
    {
        ProviderName = providerName;
        ConnectionString = connectionString;
        ConfigureServices = configureServices;

        return this;
    }

    #endregion
}
