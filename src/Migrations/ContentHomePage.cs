/*
 * Adds a non-nullable boolean IsHome column to ncms_contents; Down removes it.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace BriviBex.EntityFrameworkCore.PostgreSql.Migrations;

/// <summary>
/// PostgreSQL 컨텐츠 홈 문서 라우팅 컬럼 추가 마이그레이션입니다.
/// </summary>
[DbContext(typeof(BriviBexDbContext))]
[Migration("20260705123000_ContentHomePage")]
public class ContentHomePage : Migration
{
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        // Existing rows get false from the default, so after Up no content has IsHome set until
        // the application writes it.
        migrationBuilder.AddColumn<bool>(
            name: "IsHome",
            table: "ncms_contents",
            type: "boolean",
            nullable: false,
            defaultValue: false);
    }

    protected override void Down(MigrationBuilder migrationBuilder)
    {
        // Dropping the column discards which rows were marked, and reapplying Up resets all of
        // them to false.
        migrationBuilder.DropColumn(
            name: "IsHome",
            table: "ncms_contents");
    }
}
