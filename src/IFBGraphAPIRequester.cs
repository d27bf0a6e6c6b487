/*
 * Sends a Facebook Graph API query with a method, optional callback and form data.
 */
using System.Collections.Generic;
using Facebook.Unity;

public interface IFBGraphAPIRequester
{
    void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null);
}
