/// <summary>
/// Times a loop that counts to one hundred million and prints the count and elapsed seconds to the
/// Small Basic text window. Main wraps main between the application's begin and end calls. The
/// static fields hold the state main shares: the clock readings taken before and after the loop,
/// the running sum and the loop counter.
/// </summary>
internal sealed class _SmallBasicProgram {
    private static Microsoft.SmallBasic.Library.Primitive atime;
    private static Microsoft.SmallBasic.Library.Primitive sum;
    private static Microsoft.SmallBasic.Library.Primitive i;
    private static Microsoft.SmallBasic.Library.Primitive ztime;
    internal static void Main() {
        Microsoft.SmallBasic.Library.Internal.SmallBasicApplication.BeginProgram();
        main();
        Microsoft.SmallBasic.Library.TextWindow.PauseIfVisible();
        Microsoft.SmallBasic.Library.Internal.SmallBasicApplication.EndProgram();
    }
    internal static void main() {
        Microsoft.SmallBasic.Library.TextWindow.WriteLine((Microsoft.SmallBasic.Library.Primitive)"【SmallBasic】");
        atime = Microsoft.SmallBasic.Library.Clock.ElapsedMilliseconds;
        sum = (Microsoft.SmallBasic.Library.Primitive)0d;
        i = (Microsoft.SmallBasic.Library.Primitive)0d;
        while (true) {
            // The loop runs while i <= 1e8 - 1, so i takes 0 through 99,999,999: 100,000,000
            // passes, leaving sum at 100000000.
            if (!Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean((i <= (Microsoft.SmallBasic.Library.Primitive)1e+08 - (Microsoft.SmallBasic.Library.Primitive)1d))) {
                break;
            }
            sum = sum + (Microsoft.SmallBasic.Library.Primitive)1d;
            i = i + (Microsoft.SmallBasic.Library.Primitive)1d;
        }
        // Reading the clock right after the loop keeps the output calls out of the measured time.
        ztime = Microsoft.SmallBasic.Library.Clock.ElapsedMilliseconds;
        Microsoft.SmallBasic.Library.TextWindow.WriteLine((Microsoft.SmallBasic.Library.Primitive)"Loop:" + sum);
        // The millisecond difference is rounded before dividing by 1000, so 1234 ms prints as
        // Time:1.234[s].
        Microsoft.SmallBasic.Library.TextWindow.WriteLine((Microsoft.SmallBasic.Library.Primitive)"Time:" + Microsoft.SmallBasic.Library.Math.Round(ztime - atime) / (Microsoft.SmallBasic.Library.Primitive)1000d + (Microsoft.SmallBasic.Library.Primitive)"[s]");
    }
    public _SmallBasicProgram() {
    }
}
