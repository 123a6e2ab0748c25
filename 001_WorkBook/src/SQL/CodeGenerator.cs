/*
 * Builds T-SQL script text. ScriptTableCreate turns a schema table, where each row describes one
 * column in the shape returned by GetSchemaTable, into a CREATE TABLE statement. It maps each
 * column's .NET type to a SQL Server type and adds NULL or NOT NULL. TableCreate simply forwards
 * to it. ScriptObjectCreate uses a caller-supplied open SqlCommand to read a stored object's
 * definition from sysobjects and syscomments, then puts an existence-guarded drop and a GO line in
 * front of it. It replaces the command's text and parameters.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

namespace WorkBook.SQL
{
    public class CodeGenerator
    {
        /// <summary>
        /// Creates a create table script from the result of SQLTABLE.GetSchemaFromTable
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        [Obsolete("Use ScriptTableCreate In Stead")]
        public static string TableCreate(DataTable table, string NewTableName)
        {
           // Forwards both arguments unchanged, so the output is identical to ScriptTableCreate.
           return ScriptTableCreate(table, NewTableName);
        }

        /// <summary>
        /// Creates a create table script from the result of SQLTABLE.GetSchemaFromTable
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        public static string ScriptTableCreate(DataTable table, string NewTableName)
        {
            StringBuilder sb = new StringBuilder();
            // An explicit NewTableName wins; null or empty falls back to the schema table's own
            // TableName. The name goes in without brackets, so NewTableName "Orders" gives "CREATE
            // TABLE Orders (" followed by a line break.
            sb.AppendLine(string.Format( "CREATE TABLE {0} (", string.IsNullOrEmpty(NewTableName) ? table.TableName : NewTableName));

            // Counts the columns written so far, so the last column can close the parenthesis
            // instead of adding a comma.
            int i = 0;
            // Each schema row is one column. With no rows, only the CREATE TABLE line is returned,
            // with no closing parenthesis.
            foreach (DataRow row in table.Rows)
            {
                // The column name is wrapped in square brackets, so names with spaces or reserved
                // words still parse.
                sb.Append(string.Format("[{0}]", row[SchemaTableColumn.ColumnName]));
                sb.Append(" ");

                // Matches on the full .NET type name. A type not listed falls to default, which
                // writes no type, so only the bracketed name and the nullability follow.
                switch (((Type)row[SchemaTableColumn.DataType]).FullName)
                {
                    // Int16 and Byte are both widened to int, the same as Int32.
                    case "System.Int16":
                        sb.Append("int");
                        break;
                    case "System.Int64":
                        sb.Append("bigint");
                        break;
                    case "System.Int32":
                        sb.Append("int");
                        break;
                    case "System.String":

                        // ColumnSize is unboxed as an int. Only this exact value becomes
                        // nvarchar(MAX).
                        if ((int)row[SchemaTableColumn.ColumnSize] == 536870910)
                        {
                            sb.Append(string.Format("nvarchar({0})", "MAX"));
                        }
                        else
                        {
                            // Any other size is used as the length, e.g. a ColumnSize of 50 gives
                            // nvarchar(50).
                            sb.Append(string.Format("nvarchar({0})", row[SchemaTableColumn.ColumnSize]));
                        }
                        break;
                    case "System.DateTime":
                        sb.Append("datetime");
                        break;
                    case "System.Boolean":
                        sb.Append("bit");
                        break;
                    case "System.Decimal":
                        // A currency column has no scale of its own (255) and keeps its four
                        // decimals as money.
                        if (Convert.ToInt32(row[SchemaTableColumn.NumericScale]) == 255)
                        {
                            sb.Append("money");
                        }
                        else
                        {
                            // Precision and scale are copied as they are, e.g. precision 18 and
                            // scale 2 give decimal(18,2).
                            sb.Append(string.Format("decimal({0},{1})", row[SchemaTableColumn.NumericPrecision], row[SchemaTableColumn.NumericScale]));
                        }
                        break;
                    case "System.Double":
                        sb.Append("float");
                        break;
                    case "System.Single":
                        sb.Append("real");
                        break;
                    case "System.Guid":
                        sb.Append("uniqueidentifier");
                        break;
                    case "System.Byte[]":
                        // Byte arrays always become varbinary(MAX), whatever their reported size.
                        sb.Append("varbinary(MAX)");
                        break;
                    case "System.Byte":
                        sb.Append("int");
                        break;
                    default:
                        break;
                }

                // AllowDBNull is unboxed as bool and decides between NULL and NOT NULL.
                if ((bool)row[SchemaTableColumn.AllowDBNull])
                {
                    sb.Append(" NULL");
                }
                else
                {
                    sb.Append(" NOT NULL");
                }

                i++;
                // With three rows, the first two end with a comma and a line break and the third
                // ends with ")".
                if (i == table.Rows.Count)
                {
                    sb.Append(")");
                }
                else
                {
                    sb.Append("," + Environment.NewLine);
                }

            }

            // The statement ends at the closing parenthesis, with no semicolon or GO.
            return sb.ToString();        
        }



        /// <summary>
        /// Defines types of SQL objects
        /// </summary>
        public enum ObjectType
        {
            /// <summary>
            /// Stored procedure
            /// </summary>
            P,
            /// <summary>
            /// Function
            /// </summary>
            FN,
            /// <summary>
            /// Table Valued Function
            /// </summary>
            TF,
            /// <summary>
            /// View
            /// </summary>
            V,
            /// <summary>
            /// Trigger
            /// </summary>
            TR
        }

        /// <summary>
        /// Creates drop and create SQL for a given stored procedure. 
        /// <example>
        /// To get the SQL for the StoredProcedure named: StoredProceduteSample_1
        /// <code>
        /// string script = CodeGenerator.ScriptObjectCreate("StoredProceduteSample_1", CodeGenerator.ObjectType.P, cmd);
        /// </code>
        /// </example>
        /// </summary>
        /// <param name="objectName"></param>
        /// <param name="objectType"></param>
        /// <param name="sqlCommand"></param>
        /// <returns></returns>
        public static string ScriptObjectCreate(string objectName, ObjectType objectType, SqlCommand sqlCommand)
        {
            // The enum member's name (P, FN, TF, V or TR) is placed straight into the query as the
            // xtype to match. The object name goes through a parameter instead. Ordering by colid
            // puts the definition chunks back together in sequence when a long definition spans
            // several rows.
            sqlCommand.CommandText = string.Format(@"SELECT dbo.syscomments.text AS ObjectCode
                                                     FROM dbo.sysobjects 
                                                     INNER JOIN dbo.syscomments ON dbo.sysobjects.id = dbo.syscomments.id
                                                     WHERE dbo.sysobjects.xtype = '{0}' AND dbo.sysobjects.name = @objectName
                                                     ORDER BY dbo.syscomments.colid", Enum.GetName(typeof(ObjectType), objectType));
            // Clearing the parameters lets the same command be reused across calls without an
            // earlier @objectName clashing. A null name becomes an empty string.
            sqlCommand.Parameters.Clear();
            sqlCommand.Parameters.AddWithValue("@objectName", objectName ?? string.Empty);
            // If nothing matches, this stays empty, and the result is just the drop statement and
            // the GO line.
            string creatScript = string.Empty;
            using (SqlDataReader reader = sqlCommand.ExecuteReader())
            {
                while (reader.Read())
                {
                    // Chunks are appended in the order read, which is the colid order.
                    creatScript += reader.GetString(0);
                }
            }

            // Each type gets a drop guarded by an existence check on the dbo-qualified name. GO
            // splits that drop from the definition into separate batches. GO is read by script
            // tools, not by the server, so the result is meant to be run as a script.
            switch (objectType)
            {
                case ObjectType.P:
                    creatScript = string.Format(@"if exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[{0}]') and OBJECTPROPERTY(id, N'IsProcedure') = 1) drop procedure [dbo].[{0}]
GO
{1}", objectName, creatScript);
                    break;
                case ObjectType.FN:
                    // FN and TF write the same guard, which matches any of the FN, IF and TF
                    // xtypes.
                    creatScript = string.Format(@"if exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[{0}]') and xtype in (N'FN', N'IF', N'TF')) drop function [dbo].[{0}]
GO
{1}", objectName, creatScript);
                    break;
                case ObjectType.TF:
                    creatScript = string.Format(@"if exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[{0}]') and xtype in (N'FN', N'IF', N'TF')) drop function [dbo].[{0}]
GO
{1}", objectName, creatScript);
                    break;
                case ObjectType.V:
                    creatScript = string.Format(@"if exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[{0}]') and OBJECTPROPERTY(id, N'IsView') = 1) drop view [dbo].[{0}]
GO
{1}", objectName, creatScript);
                    break;
                case ObjectType.TR:
                    creatScript = string.Format(@"if exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[{0}]') and OBJECTPROPERTY(id, N'IsTrigger') = 1) drop trigger [dbo].[{0}]
GO
{1}", objectName, creatScript);
                    break;
                default:
                    // Reached only by a value outside the five named members, such as a cast
                    // integer.
                    throw new Exception("Not valid type");
            }

            return creatScript;
        }
    }
}
