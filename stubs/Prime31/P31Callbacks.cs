// Part of the Prime31 plugins' stand-in (no Prime31 type of its own): the native plugins answer
// the game through UnitySendMessage, so their answers arrive on a later frame, never inside the
// call that asked. The callers rely on that: Game.PurchaseProduct calls GoogleIAB.queryInventory
// and only then subscribes to the answer's events. This runner keeps the answers and delivers
// them from its Update on the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	internal class P31Callbacks : MonoBehaviour
	{
		static P31Callbacks runner;
		static readonly List<Action> pending = new List<Action>();

		internal static void Post(Action answer)
		{
			// The runner may be gone with its scene (a test empties the scene between cases): then the
			// answers still queued belong to that scene and are dropped, and a new runner is made.
			if(runner == null || FindObjectOfType<P31Callbacks>() != runner){
				bool hadRunner = !ReferenceEquals(runner, null);
				runner = FindObjectOfType<P31Callbacks>();
				if(runner == null){
					if(hadRunner){
						lock(pending){
							pending.Clear();
						}
					}
					GameObject host = new GameObject("Prime31 Plugin Callbacks");
					DontDestroyOnLoad(host);
					runner = host.AddComponent<P31Callbacks>();
				}
			}
			lock(pending){
				pending.Add(answer);
			}
		}

		void Update()
		{
			List<Action> due;
			lock(pending){
				if(pending.Count == 0){
					return;
				}
				due = new List<Action>(pending);
				pending.Clear();
			}
			foreach(Action answer in due){
				try{
					answer();
				}catch(Exception e){
					// One failing handler must not swallow the other answers.
					Debug.LogError(e.ToString());
				}
			}
		}
	}
}
