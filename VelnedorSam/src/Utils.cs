/*
 * Static helpers for backslash-separated paths, for the difference between counter readings that
 * may have wrapped, for saturating numeric conversions, and for turning a flag into a localized
 * enabled or disabled string. Both EscapePath overloads end in the token version, which rejoins
 * the tokens from GetPathTokens with doubled separators.
 */
using Velnedor.Sam.Properties;

namespace Velnedor.Sam
{
    public class Utils
    {
        public static string[] GetPathTokens(string path)
        {
            if (null == path)
                throw new System.NullReferenceException("Path must be valid");

            // Repeated backslashes produce empty tokens, and an empty path yields a single empty
            // token.
            return path.Split('\\');
        }

        public static string EscapePath(string path)
        {
            if (null == path)
                throw new System.NullReferenceException("Path must be valid");

            return EscapePath(GetPathTokens(path));
        }

        public static string EscapePath(string[] toks)
        {
            if (null == toks)
                throw new System.NullReferenceException("Token array must be valid");

            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            if (toks.Length > 0)
                sb.Append(toks[0]);
            if (toks.Length > 1)
            {
                for (int i = 1; i < toks.Length; ++i)
                    sb.Append(@"\\" + toks[i]);
            }
            return sb.ToString();
        }

        public static ulong WrappedDiff(ulong previous, ulong current)
        {
            ulong res = 0;
            if (current < previous)
            {
                // A previous reading below 2^32 is taken to come from a 32-bit counter that
                // wrapped: previous 4294967290 and current 5 give 6 + 5 = 11. Otherwise the wrap
                // is treated as 64-bit.
                if (previous < 4294967296)
                {
                    res = 4294967296 - previous + current;
                }
                else
                {
                    // Subtracting previous from ulong.MaxValue first keeps every step in range,
                    // because current is below previous.
                    res = 18446744073709551615 - previous + 0x1 + current;
                }
            }
            else
            {
                res = current - previous;
            }
            return res;
        }

        internal static long ToLong(ulong val)
        {
            long ret;

            try
            {
                ret = checked((long)val);
            }
            catch (System.ArithmeticException)
            {
                ret = System.Int64.MaxValue; // the nearest we can get to a value to bigger than the original
            }

            return ret;
        }

        internal static ulong ToUlong(long val)
        {
            ulong ret;

            try
            {
                ret = checked((ulong)val);
            }
            catch (System.ArithmeticException)
            {
                ret = 0; // the nearest we can get to a value to smaller than the original
            }

            return ret;
        }

        internal static ulong ToUlong(float val)
        {
            ulong ret;

            try
            {
                ret = checked((ulong)val);
            }
            catch (System.ArithmeticException)
            {
                // Values above ulong.MaxValue saturate to the maximum. Negatives and NaN, for
                // which this comparison is false, become 0.
                if(val > ulong.MaxValue)
                    ret = ulong.MaxValue;
                else
                    ret = 0; // the nearest we can get to a value to smaller than the original (except negatives which are impossible)
            }

            return ret;
        }

        public static string BoolAsEnDis(bool b)
        {
            return (b ? Resources.strEnabled : Resources.strDisabled);
        }
    }
}
