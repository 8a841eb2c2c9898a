// Stands in for the plumbing of the Android plugin managers: a plugin call answers through its
// manager's events on a later frame, as the device's plugins do, never from inside the call.
using System;
using System.Collections.Generic;
using UnityEngine;

public class PluginManager : MonoBehaviour
{
	static Queue<Action> s_answers = new Queue<Action>();

	public static void Later(Action answer)
	{
		s_answers.Enqueue(answer);
	}

	// Delivers the answers queued before this frame; the ones they queue wait for the next frame.
	public void Update()
	{
		for (int n = s_answers.Count; n > 0; n--)
			s_answers.Dequeue()();
	}

	public void OnDestroy()
	{
		s_answers.Clear();
	}
}
