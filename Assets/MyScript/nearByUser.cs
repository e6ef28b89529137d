/// <summary>
/// Holds one nearby user's location, distance and latest moment, with every field stored as a
/// string.
/// </summary>
public class nearByUser
{
    public string distance;
    public string nickName;
    public string userId;
    public string userMomentURL;
    public string address;
    public string momentId;
    public string latitude;
    public string longitude;
}
