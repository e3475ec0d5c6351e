/*
 * Provides debug-only tracing helpers; the compiler drops their calls unless the DEBUG symbol is
 * defined. Severity and verbosity thresholds start from static defaults, and the SAM_DEBUG or
 * SAM_VERBOSE environment variable overrides them when it holds an integer. WriteLine builds a
 * line from a prefix, an optional time, an optional thread id, the first calling method outside
 * this class, and the message. The halt variants break into an attached debugger.
 */
using System;
using System.Text;
using System.Diagnostics;
using System.Reflection;

namespace Velnedor.Sam
{

	#region Gasket

	internal class Debugging
	{
		/// <summary>
		/// Severity runs Always=0 to Debug=6. Verbosity restarts at 0, so NoVerbose equals Always
		/// and Verbose to VVVerbose share 1 to 3 with Critical to Minor.
		/// </summary>
		public enum Level
		{
			Always = 0,
			Critical,
			Major,
			Minor,
			Warning,
			Info,
			Debug,
			NoVerbose = 0,
			Verbose,
			VVerbose,
			VVVerbose,
		};

		/// <summary>
		/// StackTrace(1) skips this method's own frame. It returns the first method whose declaring
		/// type's full name differs case-sensitively from this class, or "&lt;unknown&gt;" if every
		/// frame belongs here.
		/// </summary>
		private static string GetCaller()
		{
			StackTrace	stackTrace	= new StackTrace( 1 );

			for (int i = 0; i < stackTrace.FrameCount; ++ i)
			{
				StackFrame	frame	= stackTrace.GetFrame( i );

				if (String.Compare( frame.GetMethod().DeclaringType.FullName, typeof(Debugging).FullName, false ) != 0)
				{
					return frame.GetMethod().Name;
				}
			}

			return "<unknown>";
		}

		/// <summary>
		/// With these defaults, TestLevel passes only Always through Warning (0 to 4), and
		/// TestVerbose passes only NoVerbose.
		/// </summary>
		private static Level  _level    = Level.Warning;
		private static Level  _verbose  = Level.Always;

		// Options.
		private static bool		showTime	= true;
		private static bool		showThread	= true;
		private static string	pfx			= "[SAM]       ";

		/// <summary>
		/// SAM_DEBUG is read on every call, and a value Convert.ToInt32 rejects is ignored. For
		/// example, SAM_DEBUG=5 gives Info, so Warning (4) passes and Debug (6) fails.
		/// </summary>
		private static bool TestLevel( Level required )
		{
			Level	level	= _level;
			var		env		= System.Environment.GetEnvironmentVariable( "SAM_DEBUG" );

			if (!String.IsNullOrEmpty( env ))
			{
				try
				{
					level	= (Level)Convert.ToInt32( env );
				}
				catch
				{
				}
			}

			return level >= required;
		}

		/// <summary>
		/// Works like TestLevel, but SAM_VERBOSE=2 passes Verbose and VVerbose while VVVerbose
		/// fails.
		/// </summary>
		private static bool TestVerbose( Level required )
		{
			Level	verbose	= _verbose;
			var		env		= System.Environment.GetEnvironmentVariable( "SAM_VERBOSE" );

			if (!String.IsNullOrEmpty( env ))
			{
				try
				{
					verbose	= (Level)Convert.ToInt32( env );
				}
				catch
				{
				}
			}

			return verbose >= required;
		}

		[Conditional( "DEBUG" )]
		public static void Output( Exception ex, string message, params object [] p )
		{
			String.Format( message, p );
		}

		/// <summary>
		/// Pauses an attached debugger here.
		/// </summary>
		[Conditional( "DEBUG" )]
		public static void OutputHalt( Exception ex, string message, params object [] p )
		{
			Debugger.Break();
		}


		[Conditional( "DEBUG" )]
		public static void WriteLineHalt( string message, params object [] p )
		{
			Debugger.Break();
		}

		[Conditional( "DEBUG" )]
		public static void WriteLine( string message, params object [] p )
		{
		}

		[Conditional( "DEBUG" )]
		public static void WriteLine( string message )
		{
			var sb = new StringBuilder( pfx );

			if (showTime)
			{
				// "hh" is the 12-hour clock hour and "ffffff" gives millionths of a second.
				sb.Append( DateTime.Now.ToString( "hh:mm:ss.ffffff " ) );
			}
			
			if (showThread)
			{
				// Right-aligns the thread id in four characters, so id 7 becomes "   7 ".
				sb.AppendFormat( string.Format( "{0, 4} ", System.Threading.Thread.CurrentThread.ManagedThreadId ) );
			}

			// Calls from here resolve to the method that called WriteLine, because WriteLine's own
			// frame is skipped.
			sb.Append( GetCaller() );
			sb.Append( " : " );
			sb.Append( message );
			sb.AppendLine();
		}

		[Conditional( "DEBUG" )]
		public static void WriteLineIf( bool cond, string message, params object [] p )
		{

		}

		[Conditional( "DEBUG" )]
		public static void WriteLineIf( bool cond, string message )
		{

		}

		[Conditional( "DEBUG" )]
		public static void Write( string message, params object [] p )
		{

		}

		[Conditional( "DEBUG" )]
		public static void Write( string message )
		{

		}

		[Conditional( "DEBUG" )]
		public static void WriteIf( bool cond, string message, params object [] p )
		{

		}

		[Conditional( "DEBUG" )]
		public static void DebugLine( string message, params object [] p )
		{

		}

		[Conditional( "DEBUG" )]
		public static void DebugLine( string message )
		{

		}
		
		[Conditional( "DEBUG" )]
		public static void InfoLine( string message, params object [] p )
		{

		}

		[Conditional( "DEBUG" )]
		public static void InfoLine( string message )
		{

		}

		[Conditional( "DEBUG" )]
		public static void WarningLine( string message, params object [] p )
		{

		}

		[Conditional( "DEBUG" )]
		public static void WarningLine( string message )
		{

		}

		[Conditional( "DEBUG" )]
		public static void MinorLine( string message, params object [] p )
		{

		}

		[Conditional( "DEBUG" )]
		public static void MinorLine( string message )
		{


		}

		[Conditional( "DEBUG" )]
		public static void MajorLine( string message, params object [] p )
		{

		}

		[Conditional( "DEBUG" )]
		public static void MajorLine( string message )
		{

		}

		[Conditional( "DEBUG" )]
		public static void CriticalLine( string message, params object [] p )
		{

		}

		[Conditional( "DEBUG" )]
		public static void CriticalLine( string message )
		{

		}

		[Conditional( "DEBUG" )]
		public static void VerboseLine( string message, params object [] p )
		{

		}

		[Conditional( "DEBUG" )]
		public static void VVerboseLine( string message, params object [] p )
		{

		}

		[Conditional( "DEBUG" )]
		public static void VVVerboseLine( string message, params object [] p )
		{

		}

		[Conditional( "DEBUG" )]
		public static void Enter()
		{

		}

		[Conditional( "DEBUG" )]
		public static void Exit()
		{

		}
	}

	#endregion

}
