/*
 * Runs a counting benchmark through the JScript .NET runtime. Run imports System, builds a
 * FunctionObject for main with four typed local slots and its source text, stores its Closure in
 * MainClosure, and calls it late-bound on the global scope taken from the engine's script object
 * stack. main prints a header and reads getTime from a new Date before and after a double-typed
 * loop. It then prints the count and a derived time, and waits for input.
 */
using System;
using System.Runtime.CompilerServices;
using Microsoft.JScript;
using Microsoft.JScript.Vsa;


[CompilerGlobalScopeAttribute] 
public class LoopBenchmark : Microsoft.JScript.GlobalScope {
   /// <summary>
   /// Each Run call overwrites this with the closure it is about to invoke.
   /// </summary>
   public static object MainClosure;

   /// <summary>
   /// The base call reads parent.engine, so parent must not be null.
   /// </summary>
   public LoopBenchmark(Microsoft.JScript.GlobalScope parent) :
       base(parent, parent.engine) {
   }

   public object Run() {
      // Registers System with the engine before main is created and called.
      Microsoft.JScript.Import.JScriptImport("System", this.engine);
      // The local list assigns slots 0 to 3 to atime, sum, i and ztime, with sum and i typed
      // double and the two time values typed object.
      Microsoft.JScript.FunctionObject mainFunction =
          Microsoft.JScript.FunctionExpression.JScriptFunctionExpression(typeof(LoopBenchmark)
          .TypeHandle, "main", "main", new string[] { }, new Microsoft.JScript.JSLocalField[] { 
             new Microsoft.JScript.JSLocalField("atime", typeof(object).TypeHandle, 0),
             new Microsoft.JScript.JSLocalField("sum", typeof(double).TypeHandle, 1),
             new Microsoft.JScript.JSLocalField("i", typeof(double).TypeHandle, 2),
             new Microsoft.JScript.JSLocalField("ztime", typeof(object).TypeHandle, 3) }
          , false, false, "function main(){\r\n\tConsole.WriteLine(\"【JScript.NET】\");\r\n\tvar atime=new Date().getTime();\r\n\tvar sum=0;\r\n\tfor(var i=0;i<100000000;i++){\r\n\t\tsum++;\r\n\t}\r\n\tvar ztime=new Date().getTime();\r\n\tConsole.WriteLine(\"Loop:\"+sum);\r\n\tConsole.WriteLine(\"Time:\"+((ztime-atime)/1000)+\"[s]\");\r\n\tConsole.ReadLine();\r\n}", this.engine);
      // Uses the global scope from the activation object on top of the engine's stack, which need
      // not be this instance.
      Microsoft.JScript.GlobalScope globalScope = ((Microsoft.JScript.IActivationObject)this.engine.ScriptObjectStackTop()).
             GetGlobalScope();
      Microsoft.JScript.Closure closure = new Microsoft.JScript.Closure(mainFunction);
      MainClosure = closure;
      Microsoft.JScript.LateBinding.CallValue(globalScope, closure, new object[] {
             }, false, false, this.engine);
      // Run returns null whatever main produces.
      return null;
   }

   [JSFunctionAttribute(JSFunctionAttributeEnum.HasThisObject | JSFunctionAttributeEnum.HasEngine)] 
   public static void main(Object @this, VsaEngine engine) {
      // There are two bindings because each is pointed at its own Date through obj before
      // GetNonMissingValue resolves getTime on it.
      Microsoft.JScript.LateBinding startGetTime = new Microsoft.JScript.LateBinding("getTime");
      Microsoft.JScript.LateBinding endGetTime = new Microsoft.JScript.LateBinding("getTime");
      Microsoft.JScript.NumericBinary divide = new Microsoft.JScript.NumericBinary(65);
      Microsoft.JScript.NumericBinary subtract = new Microsoft.JScript.NumericBinary(47);


      System.Console.WriteLine("【JScript.NET】");
      Microsoft.JScript.DateObject startDate = Microsoft.JScript.GlobalObject.Date.CreateInstance(new object[] {
             });
      startGetTime.obj = startDate;
      object atime = Microsoft.JScript.LateBinding.CallValue(startDate, startGetTime.GetNonMissingValue(), new object[] {
             }, false, false, engine);
      double sum = 0;
      double i = 0;
      // The loop runs 100000000 times. Doubles hold integers this size exactly, so sum ends at
      // 100000000.
      for (;;) {
         if (!(i < 100000000)) {
            break;
         }
         sum = sum + 1;
         i = i + 1;
      }
      Microsoft.JScript.DateObject endDate = Microsoft.JScript.GlobalObject.Date.CreateInstance(new object[] {
             });
      endGetTime.obj = endDate;
      object ztime = Microsoft.JScript.LateBinding.CallValue(endDate, endGetTime.GetNonMissingValue(), new object[] {
             }, false, false, engine);
      System.Console.WriteLine("Loop:" + Microsoft.JScript.Convert.ToString(sum));
      // The printed time comes from applying subtract to ztime and atime, then applying divide to
      // that result and 1000.
      System.Console.WriteLine("Time:" + Microsoft.JScript.Convert.ToString(divide.EvaluateNumericBinary(
             subtract.EvaluateNumericBinary(ztime, atime), 1000), true) + "[s]");
      // Blocks until a line of input arrives, so main does not return before then.
      System.Console.ReadLine();

   }
}
