using Xunit;

public class SmokeTest {
    [Fact]
    public void Starts() {
        string folder = Play.NewFolder();
        string output = Play.Run(folder, "show");
        Assert.Contains("Lemonade Stand", output);
        Assert.Equal(1, Play.Save(folder).currentState);
    }
}
