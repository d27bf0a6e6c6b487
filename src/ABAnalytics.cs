/*
 * Sends A/B test analytics to a configured endpoint as HTTP POST requests. The private OnPayment
 * fills an ABPaymentDTO with the user, level, order, price and prefixed group name, then passes it
 * to Post. Post starts PostCoroutine on this component. The coroutine appends the method name to
 * the base URL, serializes the payload to UTF-8, and sends it with the shared _headers. In debug
 * mode it also logs the URL and then the response or error.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class ABAnalytics : MonoBehaviour
{
    private readonly Dictionary<string, string> _headers = new Dictionary<string, string>();

    public void Init(string abTestId)
    {
    }

    public void OnLevelEnd(int levelId, bool won, LevelEndAnalyticsData data, ABLevelData abData)
    {
    }

    public void OnPayment(string txnId, string itemName, float itemPrice, ABSavesData abSavesData)
    {
    }

    private int GetUserIdInt()
    {
        int result;
        // If the id is not a valid int, TryParse leaves result at 0, so such users are reported as
        // user 0.
        int.TryParse(AppUtils.GetActualUserId(), out result);
        return result;
    }

    private string AppendGroupNamePrefix(string abGroupName)
    {
        return ResourceManager.GetAnalyticsSettings().GetABTestingPrefix() + abGroupName;
    }

    private void OnPayment(int userId, string txnId, string itemName, float itemPrice, int levelId, string abGroupName, int abv)
    {
        var post = new ABPaymentDTO();
        post.userId = userId;
        post.levelId = levelId;
        post.orderId = txnId;
        post.itemName = itemName;
        post.itemPrice = itemPrice;
        // The group name goes out with the prefix from the analytics settings in front of it.
        post.ab = AppendGroupNamePrefix(abGroupName);
        post.ab_v = abv;

        Post("OnPayment ", post);
    }

    private void Post<T>(string methodName, T postData)
    {
        StartCoroutine(PostCoroutine(methodName, postData));
    }

    private IEnumerator PostCoroutine<T>(string methodName, T postData)
    {
        string url = string.Format(ResourceManager.GetAnalyticsSettings().GetABAnalyticsURL() + methodName);
        var body = Encoding.UTF8.GetBytes(SerializationUtils.SerializeIfNotString(postData));

        if (ResourceManager.GetGeneralSettings().DebugMode)
            Debug.Log("AB Analytics request: " + url);

        // Supplying a body makes WWW send a POST rather than a GET.
        var www = new WWW(url, body, _headers);
        yield return www;

        if (ResourceManager.GetGeneralSettings().DebugMode)
            Debug.Log(string.Format("ABAnalytics response = {0}", (null != www.error) ? www.error : www.text));
    }
}
