// The start that the JScript .NET compiler adds: it makes the engine with its global scope and runs the script.
public class JScriptMain
{
    public static void Main(string[] args) => new LoopBenchmark(Microsoft.JScript.Vsa.VsaEngine.CreateEngineAndGetGlobalScope()).Run();
}
