// Stands in for the JScript .NET runtime (Microsoft.JScript, Microsoft.JScript.Vsa): only the members that 001_part calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Microsoft.JScript.Vsa;

namespace Microsoft.JScript
{
    [Flags]
    public enum JSFunctionAttributeEnum
    {
        None = 0,
        HasThisObject = 1,
        HasEngine = 2,
    }

    public sealed class JSFunctionAttribute : Attribute
    {
        internal readonly JSFunctionAttributeEnum Flags;

        public JSFunctionAttribute(JSFunctionAttributeEnum flags) => Flags = flags;
    }

    public interface IActivationObject
    {
        GlobalScope GetGlobalScope();
    }

    public class ScriptObject
    {
    }

    public class GlobalScope : ScriptObject, IActivationObject
    {
        public VsaEngine engine;

        public GlobalScope(GlobalScope parent, VsaEngine engine) => this.engine = engine;

        public GlobalScope GetGlobalScope() => this;
    }

    public static class Import
    {
        public static void JScriptImport(string name, VsaEngine engine) => engine.Imports.Add(name);
    }

    public sealed class JSLocalField
    {
        public readonly string Name;
        public readonly Type FieldType;
        public readonly int Slot;

        public JSLocalField(string name, RuntimeTypeHandle handle, int slot)
        {
            Name = name;
            FieldType = Type.GetTypeFromHandle(handle);
            Slot = slot;
        }
    }

    // A function as a value, which LateBinding.CallValue calls.
    public abstract class ScriptFunction : ScriptObject
    {
        internal abstract object Call(object thisob, object[] args, VsaEngine engine);
    }

    // A compiled function: a static method that takes the this object and the engine first, as its JSFunctionAttribute asks.
    public class FunctionObject : ScriptFunction
    {
        private readonly MethodInfo method;

        internal FunctionObject(MethodInfo method) => this.method = method;

        internal override object Call(object thisob, object[] args, VsaEngine engine)
        {
            JSFunctionAttributeEnum flags = method.GetCustomAttribute<JSFunctionAttribute>()?.Flags ?? JSFunctionAttributeEnum.None;
            var values = new List<object>();
            if (flags.HasFlag(JSFunctionAttributeEnum.HasThisObject))
                values.Add(thisob);
            if (flags.HasFlag(JSFunctionAttributeEnum.HasEngine))
                values.Add(engine);
            values.AddRange(args);
            return method.Invoke(null, BindingFlags.DoNotWrapExceptions, null, values.ToArray(), null);
        }
    }

    public sealed class Closure : ScriptFunction
    {
        private readonly FunctionObject function;

        public Closure(FunctionObject function) => this.function = function;

        internal override object Call(object thisob, object[] args, VsaEngine engine) => function.Call(thisob, args, engine);
    }

    public static class FunctionExpression
    {
        public static FunctionObject JScriptFunctionExpression(RuntimeTypeHandle handle, string name, string methodName, string[] formalParameters,
            JSLocalField[] fields, bool flag1, bool flag2, string text, VsaEngine engine) =>
            new FunctionObject(Type.GetTypeFromHandle(handle).GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static));
    }

    public sealed class LateBinding
    {
        public object obj;
        private readonly string name;

        public LateBinding(string name) => this.name = name;

        // The member of obj: a public static method of its class that takes obj as its this object; null (undefined) where there is none.
        public object GetNonMissingValue()
        {
            MethodInfo method = obj.GetType().GetMethod(name, BindingFlags.Public | BindingFlags.Static);
            return method == null ? null : new FunctionObject(method);
        }

        /// <summary>
        /// The construct and brackets arguments are ignored, so a value is always called and never
        /// constructed, and a value that is not a ScriptFunction throws InvalidCastException;
        /// JScript constructs on construct and reports that a function was expected.
        /// </summary>
        public static object CallValue(object thisob, object val, object[] arguments, bool construct, bool brackets, VsaEngine engine) =>
            ((ScriptFunction)val).Call(thisob, arguments, engine);
    }

    public static class GlobalObject
    {
        public static readonly DateConstructor Date = new DateConstructor();
    }

    /// <summary>
    /// Two or more arguments still give the first as milliseconds here, unlike JScript, where new
    /// Date(year, month, ...) builds the date from its parts.
    /// </summary>
    public sealed class DateConstructor
    {
        // No arguments give now; one gives the milliseconds since 1970-01-01 UTC.
        public DateObject CreateInstance(params object[] args) =>
            new DateObject(args.Length == 0 ? DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() : Convert.ToNumber(args[0]));
    }

    public sealed class DateObject : ScriptObject
    {
        private readonly double time;

        internal DateObject(double time) => this.time = time;

        [JSFunction(JSFunctionAttributeEnum.HasThisObject)]
        public static double getTime(object thisob) => ((DateObject)thisob).time;
    }

    public sealed class NumericBinary
    {
        private readonly int operatorTok;

        public NumericBinary(int operatorTok) => this.operatorTok = operatorTok;

        public object EvaluateNumericBinary(object v1, object v2)
        {
            double x = Convert.ToNumber(v1), y = Convert.ToNumber(v2);
            // Only two operator tokens are handled; any other throws here, while the JScript
            // runtime evaluates every numeric binary operator.
            return operatorTok switch
            {
                47 => x - y,
                65 => x / y,
                _ => throw new NotSupportedException("operator " + operatorTok),
            };
        }
    }

    public static class Convert
    {
        internal static double ToNumber(object value) => System.Convert.ToDouble(value, CultureInfo.InvariantCulture);

        public static string ToString(object value) => ToString(value, true);

        public static string ToString(object value, bool explicitOK) => System.Convert.ToString(value, CultureInfo.InvariantCulture);
    }
}

namespace Microsoft.JScript.Vsa
{
    public sealed class VsaEngine
    {
        internal readonly List<string> Imports = new();
        private readonly Stack<ScriptObject> scriptObjects = new();

        public static GlobalScope CreateEngineAndGetGlobalScope()
        {
            var engine = new VsaEngine();
            var scope = new GlobalScope(null, engine);
            engine.scriptObjects.Push(scope);
            return scope;
        }

        public ScriptObject ScriptObjectStackTop() => scriptObjects.Peek();
    }
}
