/// <summary>
/// Holds one decoded app request: request id, sender ids, data kind and item id.
/// </summary>
public class FacebookRequestData
{
	public string RequestId
	{
	    get;set;
	}
	
	public string FromFBId
	{
	    get;set;
	}
	
	public string FromUserId
	{
	    get;set;
	}
	
	public int DataKind
	{
		get;set;
	}
	
	public int ItemId
	{
		get;set;
	}
}
