// Stands in for Phalanger's PHP runtime (PHP.Core, PHP.Core.Reflection, PHP.Library): only the members that
// 002_BenchmarkGetTime calls. The script's output goes to the console.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using PHP.Core.Reflection;

namespace PHP.Core
{
    public delegate object MainRoutineDelegate(ScriptContext context, Dictionary<string, object> variables, DObject self, DTypeDesc includer, bool isMain);

    public delegate object RoutineDelegate(object instance, PhpStack stack);

    public interface IPhpScript
    {
    }

    public sealed class ScriptAttribute : Attribute
    {
        public ScriptAttribute(long sourceTimestamp, string relativePath)
        {
        }
    }

    public sealed class ScriptContext
    {
        private readonly Dictionary<string, PhpRoutineDesc> functions = new(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, object> constants = new();

        public static void RunApplication(Delegate mainRoutine, string relativeSourcePath, string sourceRoot)
        {
            var context = new ScriptContext();
            context.constants["STDIN"] = new PhpResource(Console.In);
            ((MainRoutineDelegate)mainRoutine)(context, new Dictionary<string, object>(), null, null, true);
            Console.Out.Flush();
        }

        /// <summary>
        /// Values are written as .NET invariant text, so true gives True and false gives False,
        /// where PHP's echo writes 1 and an empty string.
        /// </summary>
        public static void Echo(object value, ScriptContext context) => Console.Out.Write(System.Convert.ToString(value, CultureInfo.InvariantCulture));

        /// <summary>
        /// A second declaration of a name, compared without case, silently replaces the first here,
        /// where PHP stops with a fatal error on redeclaring a function.
        /// </summary>
        public void DeclareFunction(PhpRoutineDesc desc, string fullName) => functions[fullName] = desc;

        public object GetConstantValue(string name, string fallbackName) => constants.TryGetValue(name, out object value) ? value : null;
    }

    // No routine here takes arguments, so the stack holds no frames.
    public sealed class PhpStack
    {
        public string CalleeName;

        public PhpStack(ScriptContext context) => Context = context;

        public ScriptContext Context { get; }

        public void RemoveFrame()
        {
        }
    }

    public class PhpResource
    {
        internal readonly TextReader Reader;

        internal PhpResource(TextReader reader) => Reader = reader;
    }

    public sealed class PhpArray : List<object>
    {
    }

    public static class PhpException
    {
        public static void InvalidImplicitCast(object value, string targetType, string functionName) =>
            Warning($"{functionName}(): {value.GetType().Name} cannot be converted to {targetType}");

        internal static void Warning(string message) => Console.Out.Write("\nWarning: " + message + "\n");
    }

    public static class PhpComparer
    {
        public static int CompareOp(object x, object y, bool flag) =>
            x is int a && y is int b ? a.CompareTo(b) : Convert.ObjectToDouble(x).CompareTo(Convert.ObjectToDouble(y));
    }

    public static class Operators
    {
        public static object Increment(object x) => x is int i ? i + 1 : x == null ? 1 : (object)(Convert.ObjectToDouble(x) + 1);

        public static object Subtract(object x, object y) => x is int a && y is int b ? a - b : (object)(Convert.ObjectToDouble(x) - Convert.ObjectToDouble(y));
    }

    public static class Convert
    {
        public static double ObjectToDouble(object x) => System.Convert.ToDouble(x, CultureInfo.InvariantCulture);
    }
}

namespace PHP.Core.Reflection
{
    public enum PhpMemberAttributes
    {
        None,
        Static,
    }

    public class DObject
    {
    }

    public class DTypeDesc
    {
    }

    public sealed class PhpRoutineDesc
    {
        public readonly PhpMemberAttributes MemberAttributes;
        public readonly RoutineDelegate ArglessStub;
        public PurePhpFunction Member;

        public PhpRoutineDesc(PhpMemberAttributes memberAttributes, RoutineDelegate arglessStub, bool flag)
        {
            MemberAttributes = memberAttributes;
            ArglessStub = arglessStub;
        }
    }

    public sealed class PurePhpFunction
    {
        public readonly string Name;
        public readonly MethodInfo ArgFullInfo;

        public PurePhpFunction(PhpRoutineDesc desc, string name, MethodInfo argFullInfo)
        {
            Name = name;
            ArgFullInfo = argFullInfo;
            desc.Member = this;
        }
    }
}

namespace PHP.Library
{
    using PHP.Core;

    public static class PhpDateTime
    {
        public static object MicroTime(bool getAsFloat)
        {
            double now = (DateTime.UtcNow - DateTime.UnixEpoch).TotalSeconds;
            return getAsFloat ? now : string.Format(CultureInfo.InvariantCulture, "{0:F8} {1}", now % 1, Math.Floor(now));
        }
    }

    public static class PhpStrings
    {
        public static string FormatNumber(double number, int decimals) =>
            Math.Round(number, decimals, MidpointRounding.AwayFromZero).ToString("N" + decimals, CultureInfo.InvariantCulture);
    }

    public static class PhpFile
    {
        // fscanf: scans one line by the format's %d, %f and %s; white space in the format matches any run of it.
        public static PhpArray ReadLineFormat(PhpResource handle, string format)
        {
            if (handle == null)
            {
                PhpException.Warning("fscanf(): supplied argument is not a valid stream resource");
                return null;
            }
            string line = handle.Reader.ReadLine();
            if (line == null)
                return null;
            var kinds = new List<char>();
            string pattern = Regex.Replace(format, @"%[dfs]|\s+|[^%\s]", m =>
            {
                if (m.Value[0] == '%')
                    kinds.Add(m.Value[1]);
                return m.Value switch
                {
                    "%d" => @"\s*([-+]?\d+)",
                    "%f" => @"\s*([-+]?\d*\.?\d+(?:[eE][-+]?\d+)?)",
                    "%s" => @"\s*(\S+)",
                    _ => m.Value.Trim() == "" ? @"\s*" : Regex.Escape(m.Value),
                };
            });
            Match match = Regex.Match(line, "^" + pattern);
            var values = new PhpArray();
            for (int i = 0; i < kinds.Count; i++)
            {
                string text = match.Groups[i + 1].Value;
                values.Add(!match.Success ? null : kinds[i] == 'd' ? int.Parse(text) : kinds[i] == 'f' ? double.Parse(text, CultureInfo.InvariantCulture) : (object)text);
            }
            return values;
        }
    }
}
