/*
 * Adds three columns to ncms_users: a non-nullable integer AccessFailedCount, a nullable
 * LockoutEnd timestamp, and a non-nullable boolean PasswordChangeRequired. Down drops all three.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace BriviBex.EntityFrameworkCore.PostgreSql.Migrations;

/// <summary>
/// PostgreSQL 유저 보안 컬럼 추가 마이그레이션입니다.
/// </summary>
[DbContext(typeof(BriviBexDbContext))]
[Migration("20260705090000_UserSecurity")]
public class UserSecurity : Migration
{
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        // Existing users get 0 through the default, which NOT NULL requires here.
        migrationBuilder.AddColumn<int>(
            name: "AccessFailedCount",
            table: "ncms_users",
            type: "integer",
            nullable: false,
            defaultValue: 0);

        // DateTimeOffset maps to timestamp with time zone; because the column is nullable with no
        // default, existing users hold null.
        migrationBuilder.AddColumn<DateTimeOffset>(
            name: "LockoutEnd",
            table: "ncms_users",
            type: "timestamp with time zone",
            nullable: true);

        // Every existing user starts with false.
        migrationBuilder.AddColumn<bool>(
            name: "PasswordChangeRequired",
            table: "ncms_users",
            type: "boolean",
            nullable: false,
            defaultValue: false);
    }

    /// <summary>
    /// Each drop discards that column's stored values, so reapplying Up resets users to 0, null and
    /// false.
    /// </summary>
    protected override void Down(MigrationBuilder migrationBuilder)
    {
        migrationBuilder.DropColumn(
            name: "AccessFailedCount",
            table: "ncms_users");

        migrationBuilder.DropColumn(
            name: "LockoutEnd",
            table: "ncms_users");

        migrationBuilder.DropColumn(
            name: "PasswordChangeRequired",
            table: "ncms_users");
    }
}
