// Stands in for the Small Basic library (Microsoft.SmallBasic.Library): only the members that 003_part calls.
using System;
using System.Diagnostics;
using System.Globalization;

namespace Microsoft.SmallBasic.Library
{
    // A Small Basic value: a number, or a text that counts as a number where it reads as one.
    public struct Primitive
    {
        private readonly string text;
        private readonly double number;

        private Primitive(string text, double number)
        {
            this.text = text;
            this.number = number;
        }

        public static implicit operator Primitive(string text) => new Primitive(text ?? "", 0);
        public static implicit operator Primitive(double number) => new Primitive(null, number);

        public static Primitive operator +(Primitive a, Primitive b) =>
            a.IsNumber(out double x) && b.IsNumber(out double y) ? x + y : (Primitive)(a.ToString() + b.ToString());
        public static Primitive operator -(Primitive a, Primitive b) => a.ToNumber() - b.ToNumber();
        public static Primitive operator /(Primitive a, Primitive b) => a.ToNumber() / b.ToNumber();
        public static Primitive operator <=(Primitive a, Primitive b) => a.ToNumber() <= b.ToNumber() ? "True" : "False";
        public static Primitive operator >=(Primitive a, Primitive b) => a.ToNumber() >= b.ToNumber() ? "True" : "False";

        public static bool ConvertToBoolean(Primitive value) => string.Equals(value.text, "True", StringComparison.OrdinalIgnoreCase);

        internal double ToNumber() => IsNumber(out double value) ? value : 0;

        private bool IsNumber(out double value)
        {
            value = number;
            return text == null || double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }

        public override string ToString() => text ?? number.ToString(CultureInfo.InvariantCulture);
    }

    public static class Clock
    {
        public static Primitive ElapsedMilliseconds => Stopwatch.GetTimestamp() * 1000.0 / Stopwatch.Frequency;
    }

    public static class Math
    {
        public static Primitive Round(Primitive number) => System.Math.Round(number.ToNumber());
    }

    // The console shows the text window.
    public static class TextWindow
    {
        private static bool visible;

        public static void WriteLine(Primitive data)
        {
            visible = true;
            Console.WriteLine(data.ToString());
        }

        /// <summary>
        /// Nothing is written before the wait here, where Small Basic's text window first asks the
        /// user to press any key.
        /// </summary>
        public static void PauseIfVisible()
        {
            if (!visible)
                return;
            if (Console.IsInputRedirected)
                Console.Read();
            else
                Console.ReadKey(true);
        }
    }
}

namespace Microsoft.SmallBasic.Library.Internal
{
    // A plain stand-in: the console needs no setup around the program.
    public static class SmallBasicApplication
    {
        public static void BeginProgram()
        {
        }

        public static void EndProgram() => Console.Out.Flush();
    }
}
