/*
 * While enabled, shows the five latest Unity log messages, each prefixed with Time.time, in a
 * 140-pixel strip at the screen bottom.
 */
using UnityEngine;
using System.Collections.Generic;

public class Logger : MonoBehaviour
{
    static Queue<string> queue = new Queue<string>(6);

	void OnEnable()
	{
		Application.RegisterLogCallback(HandleLog);
    }

	void OnDisable()
	{
		Application.RegisterLogCallback(null);
    }

	void OnGUI()
	{
		GUILayout.BeginArea(new Rect(0, Screen.height - 140, Screen.width, 140));
		foreach (string s in queue)
			GUILayout.Label(s);
		GUILayout.EndArea();

	}

	void HandleLog(string message, string stackTrace, LogType type)
	{
        queue.Enqueue(Time.time + " - " + message);

		// Trimming caps the queue at five; 6 is only initial capacity.
		if (queue.Count > 5)
			queue.Dequeue();
	}
}
