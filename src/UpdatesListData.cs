/// <summary>
/// Wraps a code and message around one UpdateaPageData client record: ids, client and source
/// fields, version name, integer versionCode, upgrade address, details and date, status and create
/// and modify times.
/// </summary>
public class UpdatesListData
{
    public int code;
    public UpdateaPageData client;
    public string msg;
}
public class UpdateaPageData
{
    public int id;
    public int clientType;
    public int sourceId;
    public string sourceName;
    public string versionName;
    public int versionCode;
    public string upgradeAddress;
    public string upgradeDetails;
    public string upgradeDate;
    public int status;
    public string gmtCreate;
    public string gmtModified;
}
