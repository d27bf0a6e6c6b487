using System.Collections.Generic;
using Assets.Scripts.Core;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class Issue15bTests
{
    private readonly ITestOutputHelper _out;

    public Issue15bTests(ITestOutputHelper output)
    {
        _out = output;
    }

    private static void WaitForPasser(User user)
    {
        for (int i = 0; i < 50 && GameController.Instance.Characters.GetCharacterByName("Neighbour") == null; i++)
        {
            user.Wait(0.5f);
        }
    }

    [Fact]
    public void APasserWalksThroughTheGardenAndComesBack()
    {
        using var user = new User();
        CharactersController characters = GameController.Instance.Characters;
        // The passers' first spawn comes 10 to 20 s after the garden loads.
        WaitForPasser(user);
        var passer = characters.GetCharacterByName("Neighbour");
        Assert.NotNull(passer);
        Assert.True(passer.CharacterAI.isOutsideCharacter);
        var seen = new HashSet<Vector3>();
        for (int i = 0; i < 8 && passer != null; i++)
        {
            seen.Add(passer.transform.position);
            user.Wait(1);
        }
        _out.WriteLine(string.Join(" ", seen));
        Assert.True(seen.Count > 3);
        // At the house the passer leaves the garden, and another comes later.
        Assert.True(passer == null);
        WaitForPasser(user);
        Assert.NotNull(characters.GetCharacterByName("Neighbour"));
        _out.WriteLine(string.Join("\n", user.Exceptions));
        Assert.Empty(user.Exceptions);
    }
}
