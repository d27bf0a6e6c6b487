using Assets.Scripts.Quests;
using UnityEngine;
using Xunit;

public class Issue20Tests
{
    [Fact]
    public void TheWelcomeQuestPlaysByItselfOnceTheGardenShows()
    {
        using var user = new User();

        user.Wait(3);

        Assert.Equal(Quest.State.Complete, QuestSystem.Instance.GetQuestByName("Training_Welcome").Status);
        Assert.Equal(Quest.State.Available, QuestSystem.Instance.GetQuestByName("Training_FirstBuilding").Status);
        Assert.Empty(user.Exceptions);
    }
}
