/*
 * Checks that SqlConnectionString parses the SqlClient and ODBC forms into the same fields. It
 * also checks that the SqlClient form comes back unchanged after a round trip through
 * AccessHelper's Access form, and that empty or unfinished input gives empty output.
 */
using WorkBook.Access;
using WorkBook.SQL;
using Xunit;

namespace WorkBook.Tests
{
    public class SqlConnectionStringTests
    {
        private static void AssertFields(SqlConnectionString cs, string server, string database, string user, string password, bool authentication)
        {
            Assert.Equal(server, cs.Server);
            Assert.Equal(database, cs.Database);
            Assert.Equal(user, cs.UserID);
            Assert.Equal(password, cs.Password);
            Assert.Equal(authentication, cs.Authentication);
        }

        [Fact]
        public void SqlClientAndOdbcFormsGiveTheSameFields()
        {
            // Keyword pairs map to the same fields: Data Source and Server, Initial Catalog and
            // Database, User ID and UID, Password and PWD; the password keeps its space and the
            // server name its backslash.
            AssertFields(new SqlConnectionString("Data Source=srv\\SQL;Initial Catalog=wbdemo;User ID=sa;Password=p w"), "srv\\SQL", "wbdemo", "sa", "p w", false);
            AssertFields(new SqlConnectionString("Driver={SQL server};Persist Security Info=False;UID=sa;PWD=p w;Database=wbdemo;Server=srv\\SQL;AnsiNPW=No"), "srv\\SQL", "wbdemo", "sa", "p w", false);
            // Integrated Security=SSPI sets Authentication and leaves user and password as empty
            // strings.
            AssertFields(new SqlConnectionString("Server=srv;Database=wbdemo;Integrated Security=SSPI"), "srv", "wbdemo", "", "", true);
        }

        [Fact]
        public void RoundTripThroughTheAccessForm()
        {
            foreach (string original in new string[] { "Data Source=srv;Initial Catalog=wbdemo;User ID=sa;Password=secret", "Data Source=srv;Initial Catalog=wbdemo;Integrated Security=True" })
            {
                SqlConnectionString cs = new SqlConnectionString(original);
                string access = AccessHelper.SQLConnectionStringToAccess(cs.ConnectionString);
                // Both the reparsed Access form and the original object must give back the input
                // exactly, key order included.
                Assert.Equal(original, new SqlConnectionString(access).ConnectionString);
                Assert.Equal(original, cs.ConnectionString);
            }
        }

        [Fact]
        public void EmptyGivesEmpty()
        {
            Assert.Equal(string.Empty, new SqlConnectionString(string.Empty).ConnectionString);
        }

        [Fact]
        public void HalfTypedGivesEmpty()
        {
            // Partly typed keys must not throw, and every field stays empty.
            foreach (string typed in new string[] { "Se", "Server=srv;Datab" })
            {
                SqlConnectionString cs = new SqlConnectionString(typed);
                Assert.Equal(string.Empty, cs.ConnectionString);
                AssertFields(cs, "", "", "", "", false);
            }
        }
    }
}
