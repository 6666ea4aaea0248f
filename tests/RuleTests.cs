using Xunit;
using Xunit.Abstractions;
public class RuleTests : GameTest
{
    readonly ITestOutputHelper o;
    public RuleTests(ITestOutputHelper o) { this.o = o; }
    [Fact]
    public void Probe()
    {
        string e = Cryptography.DES.DESEncrypt("12");
        o.WriteLine("enc=" + (e ?? "NULL"));
        o.WriteLine("dec abcd=" + (Cryptography.DES.DESDecrypt("abcd") ?? "NULL"));
        o.WriteLine("cwd=" + System.IO.Directory.GetCurrentDirectory() + " data=" + UnityEngine.Application.dataPath);
    }
}
