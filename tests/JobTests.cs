using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    [Fact]
    public void TimedRemovalTakesTheObjectAfterItsLifetime()
    {
        PlayerLoop.Clear();
        var splash = new GameObject("Splash");
        splash.AddComponent<Destroy>().lifetime = 1;
        PlayerLoop.Run(50);
        Assert.Contains(splash, PlayerLoop.objects);
        PlayerLoop.Run(1);
        Assert.DoesNotContain(splash, PlayerLoop.objects);
    }
}
