using UnityEngine;
using Xunit;

public class HomeTests : Play
{
    [Fact]
    public void ConsentIsAskedOnceAndItsAnswerInitializesAdsOnLaterStarts()
    {
        Start();
        Assert.True(Shown("Privacy"));
        Do("click MainMenu SetUserConsent 0");
        Assert.Contains("initialize, user consent True", Printed);
        Assert.False(Shown("Privacy"));

        Start(firstStart: false);
        Assert.False(Shown("Privacy"));
        Assert.Equal(2, Printed.Split("user consent True").Length - 1);
        Do("click MainMenu SetUserConsent 1");
        Start(firstStart: false);
        Assert.Contains("user consent False", Printed);
    }
}
