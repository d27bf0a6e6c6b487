/*
 * Checks social login state and logs in with a callback.
 */
using System;

public interface ISocialPlatform
{
    bool IsLoggedIn();
    void Login(Action callback);
}
