/*
 * Holds one game server reply: status, error message and code, raw response text, a data type
 * value, and parsed JSON as an object or an array.
 */
using SimpleJSON;

public class GameServerResponse
{
    public GameServerResponseStatus status;
    public string gameErrorMessage;
    public int errorCode;
    public string responseString;

    public GameServerResponseDataType dataType;
    public JSONClass data;
    public JSONArray arrayData;
}
