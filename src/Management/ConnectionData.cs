/*
 * Groups four string fields, one of them a password, into a plain internal value type.
 */
namespace Selnotor.Harvest.Management
{
    struct ConnectionData
    {
        public string webServiceUrl;
        public string spreadSheetId;
        public string workSheetName;
        public string password;
    }
}
