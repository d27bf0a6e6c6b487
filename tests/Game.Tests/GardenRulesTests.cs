/*
 * Checks how action stages run their steps and how quests, buildings, waypoints and skins follow
 * quest progress. Passing the same data folder to StartGarden twice restarts on the same save.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Assets.Scripts.Actions;
using Assets.Scripts.Cutscene;
using Assets.Scripts.Quests;
using UnityEngine;
using Xunit;

// The rules the garden's jobs rest on; the garden is started as in GardenTests.
public class GardenRulesTests
{
    [Theory]
    [InlineData(false, ScActionBase.State.Waiting)]
    [InlineData(true, ScActionBase.State.Running)]
    public void ActionMarkedDoNotWaitForFinishLetsTheNextStartButTheStageWaitsForIt(bool doNotWait, ScActionBase.State nextAtStart)
    {
        EngineLoop.Reset();
        // CreateInstance is needed because PauseAction is a ScriptableObject, which cannot be
        // created with new.
        var slow = ScriptableObject.CreateInstance<PauseAction>();
        slow.Duration = 1f;
        slow.DoNotWaitForFinish = doNotWait;
        var next = ScriptableObject.CreateInstance<PauseAction>();
        next.Duration = 0.1f;
        var stage = new ActionStage();
        stage.ReadActions(new ActionNode { isActive = true, actions = { slow, next } }, null, "stage");
        Assert.True(stage.Start());

        stage.Update();
        // After one update, next is still waiting unless slow was marked not to wait; in that case
        // both run at once.
        Assert.Equal(nextAtStart, next.CurrentState);
        float time = 0f;
        while (!stage.IsFinished && time < 3f)
        {
            EngineLoop.Step(0.1f);
            time += 0.1f;
            stage.Update();
        }
        // Either way the stage ends only after the one-second action, so the time lands between 1
        // and 1.8 seconds in 0.1 steps.
        Assert.InRange(time, 1f, 1.8f);
    }

    [Fact]
    public void TimedQuestWaitsForItsBuildingBeforeItCompletesAndUnlocksWhatFollows()
    {
        GardenTests.StartGarden();
        Quest quest = QuestSystem.Instance.GetQuestByName("Training_FirstBuilding");
        Quest next = QuestSystem.Instance.GetQuestByName("Training_Decorate");
        Building gazebo = GameController.Instance.Locations.GetBuildingByName("Gazebo");
        // Two seconds keeps the real-clock wait below short.
        quest.Duration = 2;

        GardenTests.PlayQuest("Training_FirstBuilding");
        Assert.Equal(Quest.State.Building, quest.Status);
        Assert.Equal(Building.State.Building, gazebo.CurrentState);
        Assert.Equal(Quest.State.Locked, next.Status);

        // The timer runs on the clock; when it is out the building waits for the player's tap.
        while (quest.GetRemainingTime() > 0)
        {
            Thread.Sleep(100);
        }
        // The quest timer follows wall time, so engine steps cannot advance it; once it runs out,
        // one frame moves the gazebo to wait for its tap.
        EngineLoop.Run(1);
        Assert.Equal(Building.State.WaitingForButton, gazebo.CurrentState);
        Assert.Equal(Quest.State.Building, quest.Status);

        gazebo.Object.OnBuildingClick(null);
        // The tap completes the quest, finishes the building and makes the next quest available.
        Assert.Equal(Quest.State.Complete, quest.Status);
        Assert.Equal(Building.State.Built, gazebo.CurrentState);
        Assert.Equal(Quest.State.Available, next.Status);
    }

    [Fact]
    public void CompletingTheLockingQuestOpensItsWaypointForTheNextPath()
    {
        GardenTests.StartGarden();
        GardenTests.PlayQuest("Training_FirstBuilding");
        List<IPathPoint> path = null;

        GameController.Instance.WayPoints.WaypointSystem.FindPath(WaypointsZone.Garden, new PathFindingTask
        {
            startPosition = new Vector3(-1f, 0f, 0f),
            endPosition = new Vector3(10f, 0f, 0f),
            storeRef = p => path = p
        });

        // The path passes through the opened waypoint at the origin and the one at x=5; the end
        // point appears twice.
        Assert.Equal(new[] { new Vector3(-1f, 0f, 0f), Vector3.zero, new Vector3(5f, 0f, 0f), new Vector3(10f, 0f, 0f), new Vector3(10f, 0f, 0f) },
            path.Select(p => p.Position));
    }

    [Theory]
    [InlineData(1, Quest.State.Available, Building.State.Default, "gazebo_ruin")]
    [InlineData(2, Quest.State.Complete, Building.State.Customizeable, "gazebo_white")]
    public void QuestAndBuildingStatesComeBackAfterARestart(int questsPlayed, Quest.State second, Building.State state, string skin)
    {
        string data = System.IO.Directory.CreateTempSubdirectory().FullName;
        GardenTests.StartGarden(data);
        // With one quest played, only the welcome quest, which the start runs itself, is complete.
        if (questsPlayed > 1)
        {
            GardenTests.PlayQuest("Training_FirstBuilding");
        }

        GardenTests.StartGarden(data);

        Assert.Equal(Quest.State.Complete, QuestSystem.Instance.GetQuestByName("Training_Welcome").Status);
        Assert.Equal(second, QuestSystem.Instance.GetQuestByName("Training_FirstBuilding").Status);
        Building gazebo = GameController.Instance.Locations.GetBuildingByName("Gazebo");
        Assert.Equal(state, gazebo.CurrentState);
        // Exactly one skin object is active, and it matches the building's state.
        Assert.Equal(new[] { skin }, gazebo.Object.buildingSkins.Where(x => x.activeSelf).Select(x => x.name));
    }
}
