/*
 * Holds a result code and message around a list of AreaCooperatorsPageData entries, each a name
 * with logo and link URLs.
 */
using System.Collections.Generic;

public class AreaRageCooperatorsListData
{
	public int code;
	public List<AreaCooperatorsPageData> data;
	public string msg;
}
public class AreaCooperatorsPageData
{
    public string linkUrl;
    public string logoUrl;
    public string name;
}
