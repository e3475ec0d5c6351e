namespace Velnedor.Efx {
	using System;
	using System.Text;

	public class Utils {

		////////////////////////////////////////////////////////////////
		/// <summary>
		///   Split an escaped path with a "\\" delimiter into an array.
		/// </summary>
		/// <param name="path">
		///   Escaped path string.
		/// </param>
		/// <returns>
		///   String array of tokens from the escaped path.
		/// </returns>
		////////////////////////////////////////////////////////////////
		public static string[] GetPathTokens(string path) {
			if (path == null) {
				throw new System.NullReferenceException("Path must be valid");
			}

			// An empty string gives one empty token. Leading, trailing or doubled backslashes give
			// empty tokens, which are kept.
			return path.Split(new char[] { '\\' });
		}

		////////////////////////////////////////////////////////////////
		/// <summary>
		///   Escape a path to allow direct use in a CIM query.
		/// </summary>
		/// <param name="path">
		///   Path string to be appropriately escaped.
		/// </param>
		/// <returns>
		///   The escaped path string.
		/// </returns>
		////////////////////////////////////////////////////////////////
		public static string EscapePath(string path) {
			if (path == null) {
				throw new System.NullReferenceException("Path must be valid");
			}

			return EscapePath(GetPathTokens(path));
		}

		////////////////////////////////////////////////////////////////
		/// <summary>
		///   Escape a path in array form to allow direct use in a CIM query.
		/// </summary>
		/// <param name="toks">
		///   Array of path components to be escaped.
		/// </param>
		/// <returns>
		///   The escaped path string.
		/// </returns>
		////////////////////////////////////////////////////////////////
		public static string EscapePath(string[] toks) {
			StringBuilder sb = new StringBuilder();

			if (toks == null) {
				throw new System.NullReferenceException("Token array must be valid");
			}

			if (toks.Length > 0) {
				sb.Append(toks[0]);
			}

			if (toks.Length > 1) {
				for (int i = 1; i < toks.Length; i++) {
					// Each single backslash between tokens becomes two, so a\b becomes a\\b, as
					// the query string needs.
					sb.Append("\\\\" + toks[i]);
				}
			}
			return sb.ToString();
		}

		////////////////////////////////////////////////////////////////
		/// <summary>
		///   Math works a treat on statistics counters that don't wrap, e.g.
		///   NDIS driver counters. On Windows 2003 Server, performance counters
		///   return 32-bit unsigned values, which can "wrap" around. 
		/// </summary>
		/// <param name="previous">
		///   Previous "wrapped" 32-bit unsigned value
		/// </param>
		/// <param name="current">
		///   Current wrapped 32-bit unsigned value
		/// </param>
		/// <returns>
		///   Integer diff between current and previous values, corrected for wrapping.
		/// </returns>
		/// <remarks>
		///   Tested against "real world" Server 2003 64-bit counters and cannot fathom how there are
		///   circumstances (garbage?) in which their values go down. So "main usage" will be to compare
		///   against 32-bit unsigned values.
		/// </remarks>
		////////////////////////////////////////////////////////////////
		public static ulong WrappedDiff(ulong previous, ulong current) {
			ulong diff = 0;
			// When nothing wrapped, equal values give zero.
			if (current < previous) {
				// A previous value below 2^32 is treated as a 32-bit counter that wrapped. For
				// example, previous 0xFFFFFFF0 and current 0x10 give 0x20.
				if (previous < 0x100000000) {
								// Assume 32-bit "wrapping"
					diff = 0x100000000 - previous + current;
				} else {
					// For larger values this is a full 64-bit wrap. UInt64.MaxValue - previous + 1
					// + current equals 2^64 - previous + current within ulong.
					diff = UInt64.MaxValue - previous + 1 + current;
				}
			} else {		// No wrapping occurred
				diff = current - previous;
			}

			return diff;
		}

		////////////////////////////////////////////////////////////////
		/// <summary>
		///   Converts a 64-bit unsigned int to signed if not too large;
		/// if >= 2^63 converts it to Int64.MaxValue.
		/// </summary>
		/// <param name="val">
		///   Integer value.
		/// </param>
		/// <returns>
		///   The value converted to a signed type, if this value not too large,
		///   and Int64.MaxValue otherwise.
		/// </returns>
		////////////////////////////////////////////////////////////////
		internal static Int64 ToLong(UInt64 val) {
// The following will throw an overflow exception if {val} is too large.
			try {
				// Values of 2^63 or more do not fit in Int64 and are clamped to Int64.MaxValue
				// instead of wrapping to a negative number.
				return checked((Int64)val);

			} catch (ArithmeticException) {
				return Int64.MaxValue;
			}
		}
	}
}
