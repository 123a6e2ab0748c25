// Stand-in for the ADOX interop assembly (Microsoft ADO Extensions for DDL and Security), which no
// registry serves here. Only the members AccessHelper calls. There is no Jet engine on this
// machine, so Create fails the way ADOX does where the Jet OLE DB provider is not installed.
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ADOX
{
    public enum DataTypeEnum
    {
        adSmallInt = 2,
        adInteger = 3,
        adUnsignedTinyInt = 17,
        adUnsignedSmallInt = 18,
        adUnsignedInt = 19,
        adBigInt = 20
    }

    public class Catalog
    {
        private readonly Tables tables = new Tables();

        public object ActiveConnection { get; set; }

        public Tables Tables
        {
            get { return tables; }
        }

        public object Create(string ConnectString)
        {
            throw new COMException(ADODB.Connection.ProviderNotFound, ADODB.Connection.adErrProviderNotFound);
        }
    }

    public class Tables : IEnumerable
    {
        private readonly List<Table> items = new List<Table>();

        public Table this[object Item]
        {
            // A missing name gives null here, whereas ADOX raises an error.
            get { return items.Find(t => t.Name == (string)Item); }
        }

        public void Append(object Item)
        {
            items.Add((Table)Item);
        }

        public void Delete(object Item)
        {
            items.Remove(this[Item]);
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }

    public class Table
    {
        private readonly Properties properties = new Properties();
        private readonly Columns columns = new Columns();

        public string Name { get; set; }
        public Catalog ParentCatalog { get; set; }
        public string Type { get; set; } = "TABLE";

        public Properties Properties
        {
            get { return properties; }
        }

        public Columns Columns
        {
            get { return columns; }
        }
    }

    public class Columns : IEnumerable
    {
        private readonly List<Column> items = new List<Column>();

        /// <summary>
        /// Refresh does nothing, and nothing ever adds a column, so a table here always enumerates
        /// no columns.
        /// </summary>
        public void Refresh()
        {
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }

    public class Column
    {
        public string Name { get; set; }
        public DataTypeEnum Type { get; set; }
    }

    public class Properties
    {
        private readonly Dictionary<string, Property> items = new Dictionary<string, Property>();

        public Property this[object Item]
        {
            get
            {
                Property property;
                // An unknown name adds an empty property here; ADOX raises an error instead.
                if (!items.TryGetValue((string)Item, out property))
                    items[(string)Item] = property = new Property();
                return property;
            }
        }
    }

    public class Property
    {
        public object Value { get; set; }
    }
}
