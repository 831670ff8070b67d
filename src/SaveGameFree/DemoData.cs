/*
 * A serializable sample record holding a click count and a name, which ToString prints.
 */
using System;

namespace SaveGameFree {
	[Serializable]
	public class DemoData {
		public int clickCount;
		public string yourName = "Enter Your Name";

		public override string ToString () {
			return string.Format ("[DemoData] Click Count: {0}, Your Name: {1}", clickCount, yourName);
		}
	}
}
