using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using BriviBex.EntityFrameworkCore.PostgreSql;
using System.Text.Json;

#nullable disable

namespace BriviBex.EntityFrameworkCore.PostgreSql.Migrations;

[DbContext(typeof(BriviBexDbContext))]
[Migration("20260629220716_InitialCreate")]
public partial class InitialCreate : Migration
{
}

#nullable enable
