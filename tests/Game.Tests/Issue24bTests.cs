using System;
using Xunit;

public class Issue24bTests
{
    [Fact]
    public void AStartWithNoServerRetriesOnceTheServerIsBack()
    {
        LocalGameServer.Down = true;
        try
        {
            using var user = new User();
            Assert.False(GameController.HasInstance && GameController.Instance.GameStarted);
            Assert.Contains("\"" + Language.Get("LostConnection.FirstLoad", "Popups") + "\"", user.Look());

            LocalGameServer.Down = false;
            Assert.True(user.Until(() => user.Host.Server.Listening));
            user.Tap("Retry");

            Assert.True(user.Until(() => GameController.HasInstance && GameController.Instance.GameStarted));
            user.Wait(1);
            Assert.DoesNotContain("[Retry]", user.Look());
            Assert.Empty(user.Exceptions);
        }
        finally
        {
            LocalGameServer.Down = false;
        }
    }
}
