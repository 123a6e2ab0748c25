/*
 * xUnit tests of DatabaseHelper, run against databases whose connection strings and data folder
 * come from the shared StandIns fixture. Each test opens its own helper and disposes it. Tests
 * that change the wbdemo sample write the old value back at the end, so later tests still see its
 * starting state.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using WorkBook.SQL;
using Xunit;

namespace WorkBook.Tests
{
    /// <summary>
    /// The collection hands every test here the same StandIns instance that the constructor
    /// receives.
    /// </summary>
    [Collection("StandIns")]
    public class DatabaseHelperTests
    {
        private readonly StandIns standIns;

        public DatabaseHelperTests(StandIns standIns)
        {
            this.standIns = standIns;
        }

        private DatabaseHelper Sample()
        {
            return new DatabaseHelper(standIns.ConnectionString("wbdemo"));
        }

        [Fact]
        public void BuildPatchIsReadAndSet()
        {
            using (DatabaseHelper helper = Sample())
            {
                // The wbdemo sample starts at build 7040, patch 3. The last call restores patch 3,
                // which other tests rely on.
                Assert.Equal(7040, helper.GetDatabaseBuildNo());
                Assert.Equal(3, helper.GetDatabaseBuildPatchNo());
                helper.SetBuildPatch(7040, 4);
                Assert.Equal(4, helper.GetDatabaseBuildPatchNo());
                helper.SetBuildPatch(7040, 3);
            }
        }

        [Fact]
        public void BitValuesOfTheBackend()
        {
            using (DatabaseHelper helper = Sample())
            {
                Assert.False(helper.IsProcutionDatabase());
                helper.CloseSystem = true;
                Assert.True(helper.CloseSystem);
                helper.CloseSystem = false;
                Assert.False(helper.CloseSystem);
            }
        }

        [Fact]
        public void SysVariableIsSetThenRead()
        {
            using (DatabaseHelper helper = Sample())
            {
                string old = helper.GetSysVariable("205");
                // The apostrophe checks that the value survives being put into SQL text.
                helper.SetSysVariable("205", "/srv/it's web");
                Assert.Equal("/srv/it's web", helper.GetSysVariable("205"));
                helper.SetSysVariable("205", old);
            }
        }

        [Fact]
        public void BackupWritesTheFile()
        {
            using (DatabaseHelper helper = Sample())
            {
                string file = helper.BackupDatabase();
                // BackupDatabase returns only the file name, which starts with the database name.
                // The file itself lies in the backup folder under DataDir.
                Assert.StartsWith("wbdemo", file);
                Assert.True(File.Exists(Path.Combine(standIns.DataDir, "backup", file)));
            }
        }

        [Fact]
        public void CreateDatabaseThenRunBatches()
        {
            using (DatabaseHelper master = new DatabaseHelper(standIns.ConnectionString("master")))
            {
                // The first call creates the database and gives true; the second finds it already
                // there and gives false.
                Assert.True(master.CreateDatabase("wbbatches"));
                Assert.False(master.CreateDatabase("wbbatches"));
            }
            using (DatabaseHelper helper = new DatabaseHelper(standIns.ConnectionString("wbbatches")))
            {
                // GO on its own line splits the text into separate batches.
                helper.RunSQLCode("CREATE TABLE Items (Name nvarchar(50))\r\nGO\r\nINSERT INTO Items VALUES (N'a')\r\nINSERT INTO Items VALUES (N'b')");
                // The scalar comes from the last batch: after 'c' is inserted, the rows other than
                // 'c' are a and b, so the count is 2.
                Assert.Equal(2, helper.RunSQLCodeScalar("INSERT INTO Items VALUES (N'c')\r\nGO\r\nSELECT COUNT(*) FROM Items WHERE Name <> 'c'"));
                helper.RunSQLCode("INSERT INTO Items VALUES (N'd')\r\nGO\r\n");
                // A trailing GO leaves an empty last batch. The count still comes from the SELECT:
                // a, b and d give 3.
                Assert.Equal(3, helper.RunSQLCodeScalar("SELECT COUNT(*) FROM Items WHERE Name <> 'c'\r\nGO\r\n"));
                // The generic overload returns the scalar as the given type; all four rows
                // counted.
                Assert.Equal(4, helper.RunSQLCodeScalar<int>("SELECT COUNT(*) FROM Items\r\nGO\r\n"));
            }
        }

        [Fact]
        public void SQLObjectExistByNameAndType()
        {
            using (DatabaseHelper helper = Sample())
            {
                // The type must match as well as the name, and a name given with or without the
                // dbo prefix is found.
                Assert.True(helper.SQLObjectExist("dbo.GetSysVal", "FN"));
                Assert.False(helper.SQLObjectExist("GetSysVal", "P"));
                Assert.False(helper.SQLObjectExist("NoSuchObject", "FN"));
            }
        }

        [Fact]
        public void FailingStatementRaisesSqlException()
        {
            using (DatabaseHelper helper = Sample())
            {
                SqlException e = Assert.Throws<SqlException>(() => helper.RunSQLCode("SELECT * FROM NoSuchTable"));
                Assert.Contains("NoSuchTable", e.Message);
                // After the failure, the same helper still answers queries.
                Assert.Equal(7040, helper.GetDatabaseBuildNo());
            }
        }

        [Fact]
        public void ScriptObjectCreateOfAFunction()
        {
            string create = "CREATE FUNCTION dbo.Twice(@n int) RETURNS int AS\r\nBEGIN\r\n\tRETURN (@n * 2)\r\nEND";
            using (DatabaseHelper helper = Sample())
            {
                helper.RunSQLCode(create);
                Assert.Equal(42, helper.RunSQLCodeScalar("SELECT dbo.Twice(21)"));
                string script = CodeGenerator.ScriptObjectCreate("Twice", CodeGenerator.ObjectType.FN, helper.CreateSQLCommand());
                // The script first drops the function if any object of the three function types
                // has that name, then ends with GO and the original CREATE text unchanged.
                Assert.StartsWith("if exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[Twice]') and xtype in (N'FN', N'IF', N'TF')) drop function [dbo].[Twice]", script);
                Assert.EndsWith("GO" + Environment.NewLine + create, script);
                Assert.True(helper.SQLObjectExist("Twice", "FN"));
            }
        }
    }
}
