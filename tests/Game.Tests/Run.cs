// A start of the program as the Player does it, with what it printed.
using System;
using System.Collections.Generic;
using GamePlayer;
using UnityEngine;

namespace Game.Tests
{
	public sealed class Run : IDisposable
	{
		public readonly Session S;
		public readonly List<string> Printed = new List<string>();
		public readonly string Data;

		public Run(string scene = null, string data = null)
		{
			Data = data ?? Fresh.DataDir();
			// The web stand-in prints from its own thread.
			S = Session.Start(scene, Data, 1, line => { lock (Printed) Printed.Add(line); });
		}

		public Run Do(params string[] commands)
		{
			foreach (string c in commands)
				if (!S.Command(c)) throw new ArgumentException("not a Player command: " + c);
			return this;
		}

		/// <summary>Taps the centre of the visible sprite of that object name.</summary>
		public Run TapOn(string objectName)
		{
			Vector2 p = S.Where(objectName);
			S.Tap(p.x, p.y);
			return this;
		}

		public bool Saw(string line) { lock (Printed) return Printed.Contains(line); }

		public void Dispose() { S.Dispose(); }
	}
}
