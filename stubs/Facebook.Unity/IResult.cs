// Stand-in for the Facebook SDK for Unity (not the real SDK): results handed to callbacks.
using System.Collections.Generic;

namespace Facebook.Unity
{
    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public interface IGraphResult : IResult
    {
    }

    public interface IAppRequestResult : IResult
    {
        IEnumerable<string> To { get; }
    }

    public interface IShareResult : IResult
    {
    }

    public interface IPayResult : IResult
    {
        long ErrorCode { get; }
    }

    internal sealed class Result : ILoginResult, IGraphResult, IAppRequestResult, IShareResult, IPayResult
    {
        public string Error { get; private set; }
        public bool Cancelled { get; private set; }
        public string RawResult { get; private set; }
        public IDictionary<string, object> ResultDictionary { get; private set; }
        public AccessToken AccessToken { get { return null; } }
        public IEnumerable<string> To { get { return null; } }
        public long ErrorCode { get; private set; }

        public static Result Cancel()
        {
            return new Result { Cancelled = true, RawResult = "{\"cancelled\":true}", ResultDictionary = new Dictionary<string, object> { { "cancelled", true } } };
        }

        public static Result Fail(string error)
        {
            return new Result { Error = error, ErrorCode = 1, RawResult = "{\"error\":\"" + error + "\"}", ResultDictionary = new Dictionary<string, object> { { "error", error } } };
        }
    }
}
