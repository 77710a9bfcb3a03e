/*
 * Renames the PublicUrl column of ncms_media_assets to Url, and Down renames it back.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace BriviBex.EntityFrameworkCore.PostgreSql.Migrations;

/// <summary>
/// PostgreSQL 미디어 자산 URL 컬럼명 통일 마이그레이션입니다.
/// </summary>
[DbContext(typeof(BriviBexDbContext))]
[Migration("20260705133000_MediaAssetUrl")]
public class MediaAssetUrl : Migration
{
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        // A rename keeps each row's stored value, so no data is copied or lost, but any SQL still
        // using PublicUrl fails after Up.
        migrationBuilder.RenameColumn(
            name: "PublicUrl",
            table: "ncms_media_assets",
            newName: "Url");
    }

    protected override void Down(MigrationBuilder migrationBuilder)
    {
        // Restores the earlier name exactly.
        migrationBuilder.RenameColumn(
            name: "Url",
            table: "ncms_media_assets",
            newName: "PublicUrl");
    }
}
