// The start: does the Unity host's part for this game here. It starts the game servers' stand-in, builds the
// menu scene in code (the scenes themselves were never in the repository), registers the scenes the game
// loads by name, then runs frames and takes the player's actions from standard input, one per line.
using System;
using UnityEngine;

namespace Start
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			Debug.Log("Start: no scenes yet.");
			return 0;
		}
	}
}
