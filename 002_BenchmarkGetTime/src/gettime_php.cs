/*
 * Times a PHP-style loop that counts to one hundred million, prints the count and the elapsed
 * seconds, then reads one line from standard input. Main passes RunScript to the PHP.Core runtime
 * together with the script name and the entry assembly's directory. RunScript first registers
 * "main" in the context and then calls main(ScriptContext) directly.
 */
using PHP.Core;
using PHP.Core.Reflection;

internal sealed class Program
{
    internal Program()
    {
    }
    static Program()
    {
    }
    [System.STAThread]
    public static void Main(string[] args) => PHP.Core.ScriptContext.RunApplication(new PHP.Core.MainRoutineDelegate(Benchmark.GetTime.GetTimeScript.RunScript), "gettime_php.php", System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location));
}
namespace Benchmark.GetTime
{
    [System.Runtime.CompilerServices.SpecialName]
    [ScriptAttribute(635409725964062299L, "gettime_php.php")]
    public sealed class GetTimeScript : IPhpScript
    {
        private static PhpRoutineDesc mainRoutineDesc;
        internal GetTimeScript()
        {
        }

        [System.Runtime.CompilerServices.SpecialName]
        public static object RunScript(ScriptContext context, System.Collections.Generic.Dictionary<string, object> variables, DObject self, DTypeDesc includer, bool isMain)
        {
            DeclareFunctions(context);
            main(context);
            return 1;
        }

        [System.Runtime.CompilerServices.SpecialName]
        private static void DeclareFunctions(ScriptContext context)
        {
            // The descriptor is built only once per process and then reused. The function is still
            // declared on every call, so each context that runs the script gets "main".
            if (mainRoutineDesc == null)
            {
                mainRoutineDesc = new PhpRoutineDesc(PhpMemberAttributes.Static, new RoutineDelegate(main), true);
                new PurePhpFunction(mainRoutineDesc, "main", new System.Func<ScriptContext, object>(main).Method);
            }
            context.DeclareFunction(mainRoutineDesc, "main");
        }

        [System.Runtime.CompilerServices.SpecialName]
        public static object main(object instance, PhpStack stack)
        {
            // This is the stack-based calling form. It records the callee name and drops the frame
            // before delegating, because main takes no arguments.
            stack.CalleeName = "main";
            ScriptContext context = stack.Context;
            stack.RemoveFrame();
            return main(context);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static object main(ScriptContext context)
        {
            PhpResource stdinResource = null;
            ScriptContext.Echo("【PHP】\n", context);
            object startTime = PHP.Library.PhpDateTime.MicroTime(true);
            object loopCount = 0;
            object index;
            // The values are boxed objects, so the comparison and the increment go through runtime
            // operators rather than native ints. loopCount ends at 100000000.
            for (index = 0; PhpComparer.CompareOp(index, 100000000, false) < 0; index = Operators.Increment(index))
                loopCount = Operators.Increment(loopCount);
            object endTime = PHP.Library.PhpDateTime.MicroTime(true);
            ScriptContext.Echo("Loop:", context);
            ScriptContext.Echo(loopCount, context);
            ScriptContext.Echo("\n", context);
            ScriptContext.Echo("Time:", context);
            // The difference of the two microtime(true) floats is converted to double and shown
            // with three decimals, e.g. 1.23456 seconds prints as 1.235.
            ScriptContext.Echo(PHP.Library.PhpStrings.FormatNumber(PHP.Core.Convert.ObjectToDouble(Operators.Subtract(endTime, startTime)), 3), context);
            ScriptContext.Echo("[s]\n", context);
            object stdin = context.GetConstantValue("STDIN", null);
            PhpArray scanResult;
            // When STDIN is defined but is not a resource, an invalid-cast warning is raised.
            // Otherwise one line is read with an empty format, and the result is never used.
            if (stdin != null && (stdinResource = stdin as PhpResource) == null)
            {
                PhpException.InvalidImplicitCast(stdin, "resource", "fscanf");
                scanResult = null;
            }
            else
            {
                scanResult = PHP.Library.PhpFile.ReadLineFormat(stdinResource, "");
            }
            return null;
        }
    }
}
