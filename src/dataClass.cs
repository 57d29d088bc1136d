/*
 * Plain public-field records, each holding a numeric code and message; some add a token, a count
 * or a list of page items.
 */
using System.Collections.Generic;

public class Follow {
    public string msg;
    public int code;
}

public class GiftListData {
    public int code;
    public List<GiftPageData> data;
    public string msg;
}

public class LoginData {
    public int code;
    public string msg;
    public string token;
}

public class NoticeData {
    public int code;
    public string msg;
    public int count;
    public List<NoticePageData> data;
}
