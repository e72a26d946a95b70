/*
 * Finds the accessible object under a screen point through ManagedWinapi and keeps it in a shared
 * static field, so that later calls can read its name without the point. AccFromPoint must run
 * first; until it finds something, AccName and AccBack return an empty string. AccClass looks up
 * its own point and leaves the stored object alone.
 */
using System.Windows;
using System.Windows.Automation;
using ManagedWinapi;
using ManagedWinapi.Windows;
using ManagedWinapi.Accessibility;

namespace UITools

{
	internal static partial class AccNav
	{
		static SystemAccessibleObject AO;   // what AccFromPoint found last

		/// <summary>
		/// Returns 1 when an object was found, else 0; a failed lookup also sets AO to null, which
		/// empties later name reads.
		/// </summary>
		public static int AccFromPoint(int x, int y) {
			int res=0;
			AO = SystemAccessibleObject.FromPoint(x, y);
			if (AO != null) { res = 1; }
			return res;
		}

		public static string AccClass(int x, int y) {
			string Tres = "";
			SystemAccessibleObject Ao = SystemAccessibleObject.FromPoint(x, y);
			if (Ao != null) {Tres  = Ao.Window.ClassName;}
			return (Tres);
		}

		public static string AccName() {
			string Tres = "";
			if (AO != null) {
				// Any exception from reading Name is swallowed, so the caller gets an empty
				// string.
				try {
					Tres = AO.Name;
				}
			catch { }
			}
			return (Tres);
		}

		/// <summary>
		/// Returns the same stored name as AccName.
		/// </summary>
		public static string AccBack() {
			string Tres = "";
			if (AO != null) {
				try {
					Tres = AO.Name;
				}
				catch { }
			}
			return (Tres);
		}

	}
}
