/// <summary>
/// Plain data objects: a gift with a user and a long date, and a flag for requests.
/// </summary>
public class GiftsDTO
{
    public string user;
    public long date;
}

public class GiftsRequestDTO
{
    public bool requests;
}
