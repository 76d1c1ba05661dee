using Xunit;
public class Smoke { [Fact] public void Runs() { Assert.True(System.Type.GetType("Mono.Runtime") != null); } }
