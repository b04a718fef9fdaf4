/*
 * Sends errors to the console and to EventSignal subscribers, shows them in message boxes, and
 * writes trace lines. Each Log overload funnels into InternalSignalError(Exception), and text
 * messages are wrapped in a new Exception first. The static bInError flag is set while Log
 * signals. A Log, Show or ShowTrace call made from inside an EventSignal handler therefore returns
 * at once instead of recursing, and finally blocks clear the flag again.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Security.Cryptography;

namespace Obvivia.Interfaces.OrderProvider
{
/// <summary>
/// Error logging and display service.
/// </summary>
internal class ErrorService
{
	public static event ErrorServiceEventHandler EventSignal;
	public static event MessageEventHandler MessageShowing;
	private static Control		frmMessageOwner = null;

	private static bool			bInError = false;
	/// <summary>
	/// No member changes it, so TraceWrite always writes.
	/// </summary>
	private static bool			bTraceWrite = true;

	public static Control MessageFormOwner
	{
		get
		{
			return frmMessageOwner;
		}
		set
		{
			frmMessageOwner = value;
		}
	}

	public static void Show( Exception ex )
	{
		if ( bInError )
		    return;

		try
		{
			try
			{
				MessageBox.Show( string.Format( "An error has occurred: {0}", ex.Message ) );
			}
			catch
			{
				MessageBox.Show( string.Format( "An error has occurred: {0}", ex.Message ) );
			}
		}
		finally
		{
			bInError = false;
		}
	}

	public static void ShowTrace( Exception ex )
	{
		if ( bInError )
		    return;

		try
		{
		}
		finally
		{
		    bInError = false;
		}
	}

	public static void Log( Exception ex )
	{
		if ( bInError )
			return;

		try
		{
			bInError = true;
			InternalSignalError( ex );
		}
		catch
		{
		}
		finally
		{
			bInError = false;
		}
	}

	public static void Log( string Message )
	{
		if ( bInError )
			return;

		try
		{
			bInError = true;
			InternalSignalError( Message );
		}
		catch
		{
		}
		finally
		{
			bInError = false;
		}
	}

	public static void Log( string Message, params object [] Data )
	{
		if ( bInError )
			return;

		try
		{
			bInError = true;
			// If the placeholders in Message need more items than Data holds, string.Format throws
			// and the empty catch drops the message.
			InternalSignalError( string.Format( Message, Data ) );
		}
		catch
		{
		}
		finally
		{
			bInError = false;
		}
	}

	public static void TraceWrite( string sLocation, string sMsg, params object [] args )
	{
	    TraceWrite( sLocation, string.Format( sMsg, args ) );
	}

	public static void TraceWrite( string sLocation, string sMsg )
	{
	    if ( bTraceWrite )
	    {
		// Example: TraceWrite("Load", "bad {0}", 3) writes "Error at Load: bad 3", and Flush
		// pushes it to the listeners at once.
		Trace.WriteLine( string.Format( "Error at {0}: {1}", sLocation, sMsg ) );
		Trace.Flush();
	    }
	}

	private static void InternalSignalError( Exception ex )
	{
		try
		{
			Console.WriteLine( ex.Message );
			// A throwing handler ends the multicast call, so later subscribers miss that error.
			if ( EventSignal != null )
				EventSignal( ex );
		}
		catch
		{
			// Just in case an event handler thrown an exception
		}
	}

	private static void InternalSignalError( string sMsg )
	{
		// The wrapper is never thrown, so subscribers see it with no stack trace.
		InternalSignalError( new Exception( sMsg ) );
	}

	private static void SignalMessageShowing( string Message )
	{
		try
		{
			if ( MessageShowing != null )
				MessageShowing( Message );
		}
		catch
		{
			// Just in case an event handler thrown an exception
		}
	}
}
}
