/*
 * Creates each context's tables without migrations. For every context it diffs an empty model
 * against the design-time model and keeps only the create-table, create-index and add-foreign-key
 * steps whose table is not in the current schema. It then executes those steps, and afterwards
 * runs the embedded scripts on AcsampleDbContext's connection. A table that already exists is
 * never altered, so a property added to an existing entity gets no column here.
 */
using System.Reflection;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Migrations.Operations;
using Microsoft.EntityFrameworkCore.Storage;
using Microsoft.Extensions.DependencyInjection;

namespace Database.Data
{
    // Makes the database ready at every start: creates the tables of each context that are missing, then runs
    // Database/Sql/*.sql (procedures, views, seed rows; embedded in this assembly) in name order.
    public static class DatabaseSetup
    {
        public static void Run(IServiceProvider services)
        {
            AcsampleDbContext context = services.GetRequiredService<AcsampleDbContext>();
            CreateMissingTables(context);
            CreateMissingTables(services.GetRequiredService<SelsatraTestDbContext>());
            CreateMissingTables(services.GetRequiredService<ApplicationIdentityDbContext>());

            Assembly assembly = typeof(DatabaseSetup).Assembly;
            // Ordering by full resource name fixes the script order, so a script needing another's
            // view or procedure must sort after it. Since every script runs at each start, each
            // must succeed when run again.
            foreach (string name in assembly.GetManifestResourceNames().Where(i => i.EndsWith(".sql")).OrderBy(i => i))
            {
                using StreamReader reader = new StreamReader(assembly.GetManifestResourceStream(name));
                // Each script goes as one command. A failing script throws out of Run, and the
                // scripts after it do not run.
                context.Database.ExecuteSqlRaw(reader.ReadToEnd());
            }
        }

        private static void CreateMissingTables(DbContext context)
        {
            List<string> existing = context.Database.SqlQueryRaw<string>(
                "select table_name as \"Value\" from information_schema.tables where table_schema = current_schema()").ToList();
            // GetDifferences(null, model) describes building the whole model from nothing. The
            // filter drops operations tied to no table and those for tables already present, so an
            // index or foreign key is created only along with its new table.
            List<MigrationOperation> operations = context.GetService<IMigrationsModelDiffer>()
                .GetDifferences(null, context.GetService<IDesignTimeModel>().Model.GetRelationalModel())
                .Where(i => TableOf(i) != null && !existing.Contains(TableOf(i))).ToList();
            if (operations.Count == 0)
                return;
            context.GetService<IMigrationCommandExecutor>().ExecuteNonQuery(
                context.GetService<IMigrationsSqlGenerator>().Generate(operations, context.Model), context.GetService<IRelationalConnection>());
        }

        /// <summary>
        /// Any operation kind not listed yields null and is dropped, so adding a case here widens
        /// what gets created at start.
        /// </summary>
        private static string TableOf(MigrationOperation operation) => operation switch
        {
            CreateTableOperation i => i.Name,
            CreateIndexOperation i => i.Table,
            AddForeignKeyOperation i => i.Table,
            _ => null
        };
    }
}
