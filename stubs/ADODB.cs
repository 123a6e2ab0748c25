// Stand-in for the ADODB interop assembly (Microsoft ActiveX Data Objects), which no registry
// serves here. Only the members AccessHelper calls. There is no OLE DB provider on this machine,
// so Open fails the way ADO does where the Jet provider is not installed.
using System.Runtime.InteropServices;

namespace ADODB
{
    public class Connection
    {
        internal const string ProviderNotFound = "Provider cannot be found. It may not be properly installed.";
        internal const int adErrProviderNotFound = unchecked((int)0x800A0E7A);

        public void Open(string ConnectionString, string UserID, string Password, int Options)
        {
            throw new COMException(ProviderNotFound, adErrProviderNotFound);
        }

        public object Execute(string CommandText, out object RecordsAffected, int Options)
        {
            throw new COMException("Operation is not allowed when the object is closed.", unchecked((int)0x800A0E78));
        }

        public void Close()
        {
        }
    }
}
