// Each test runs as a new start of the program: its body runs in a fresh load of the game, the stand-ins,
// the Player and these tests, so no static state carries over from another test, and with a new data folder.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	public static class Fresh
	{
		static readonly string[] Own = { "Game", "Stubs", "Player", "Game.Tests" };

		sealed class Context : AssemblyLoadContext
		{
			readonly string dir;
			public Context(string dir) : base("fresh start", true) { this.dir = dir; }
			protected override Assembly Load(AssemblyName name)
			{
				return Array.IndexOf(Own, name.Name) >= 0 ? LoadFromAssemblyPath(Path.Combine(dir, name.Name + ".dll")) : null;
			}
		}

		/// <summary>Runs a lambda that captures nothing in a fresh load of the program.</summary>
		public static void Run(Action body) { Invoke(body.Method, null); }

		/// <summary>The same, handing the lambda a text (a data folder, say) from the test.</summary>
		public static void Run(Action<string> body, string arg) { Invoke(body.Method, new object[] { arg }); }

		static void Invoke(MethodInfo m, object[] args)
		{
			Context ctx = new Context(Path.GetDirectoryName(typeof(Fresh).Assembly.Location));
			try
			{
				Assembly tests = ctx.LoadFromAssemblyName(new AssemblyName("Game.Tests"));
				MethodBase copy = tests.ManifestModule.ResolveMethod(m.MetadataToken);
				object target = null;
				if (!copy.IsStatic)
				{
					FieldInfo single = copy.DeclaringType.GetField("<>9", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
					target = single != null ? single.GetValue(null) : Activator.CreateInstance(copy.DeclaringType, true);
				}
				copy.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
			finally
			{
				ctx.Unload();
			}
		}

		/// <summary>A new, empty data folder.</summary>
		public static string DataDir()
		{
			string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			return dir;
		}
	}
}
