using Microsoft.EntityFrameworkCore;

namespace BriviBex;

/// <summary>
/// The content-management system's database context; the migrations in this assembly hold its schema.
/// </summary>
public class BriviBexDbContext : DbContext
{
    #region Constructors

    public BriviBexDbContext(DbContextOptions<BriviBexDbContext> options)
        : base(options)
    {
    }

    #endregion
}
