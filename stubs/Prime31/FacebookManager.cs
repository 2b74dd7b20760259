// Stands in for FacebookManager (Prime31 Facebook plugin for Android): the events through which
// the Facebook SDK tells the game about its session. FacebookUserController listens to
// sessionOpenedEvent and the reauthorization events, Leaderboard to graphRequestCompletedEvent
// (it logs the answer as a string, so the stand-in hands over the answer's JSON text). The
// stand-in's session (FacebookSession) and Facebook raise them on the frame after the call.
using System;
using Prime31;

public class FacebookManager
{
	public static event Action sessionOpenedEvent;
	public static event Action reauthorizationSucceededEvent;
	public static event Action<P31Error> reauthorizationFailedEvent;
	public static event Action<object> graphRequestCompletedEvent;

	internal static void RaiseSessionOpened()
	{
		Action handler = sessionOpenedEvent;
		if(handler != null){
			handler();
		}
	}

	internal static void RaiseReauthorizationSucceeded()
	{
		Action handler = reauthorizationSucceededEvent;
		if(handler != null){
			handler();
		}
	}

	internal static void RaiseReauthorizationFailed(P31Error error)
	{
		Action<P31Error> handler = reauthorizationFailedEvent;
		if(handler != null){
			handler(error);
		}
	}

	internal static void RaiseGraphRequestCompleted(object result)
	{
		Action<object> handler = graphRequestCompletedEvent;
		if(handler != null){
			handler(result);
		}
	}
}
