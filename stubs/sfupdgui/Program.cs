// Stands in for the firmware updater (sfupdgui.exe) that the snap-in's "Manage firmware" starts with
// "/noprompt [/pm <shared memory>] [/computer "<host>"]". It reads the shared memory the snap-in made
// (Velnedor.Efx.SharedMemory: a file-backed map holding the user name, a NUL, the password and a
// NUL, UTF-16LE), prints what it got and exits 0. It updates no firmware.
using System;
using System.IO;
using System.Text;

namespace Sfupdgui
{
	internal static class Program
	{
		private static int Main (string[] args)
		{
			bool noPrompt = false;
			string sharedMemory = null, computer = null;
			for (int i = 0; i < args.Length; i++) {
				if (args[i] == "/noprompt")
					noPrompt = true;
				else if (args[i] == "/pm" && i + 1 < args.Length)
					sharedMemory = args[++i];
				else if (args[i] == "/computer" && i + 1 < args.Length)
					computer = args[++i];
			}
			Console.WriteLine ("noprompt: {0}", noPrompt);
			Console.WriteLine ("computer: {0}", computer ?? "(this computer)");
			if (sharedMemory == null) {
				Console.WriteLine ("shared memory: none");
				return 0;
			}
			// The snap-in keeps the map open while this runs, so the file is shared for reading.
			byte[] data;
			using (FileStream fs = new FileStream (sharedMemory, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)) {
				data = new byte[fs.Length];
				fs.Read (data, 0, data.Length);
			}
			string[] parts = Encoding.Unicode.GetString (data).Split ('\0');
			Console.WriteLine ("shared memory: {0}", sharedMemory);
			Console.WriteLine ("user: {0}", parts[0]);
			// The password is not printed, only its length.
			Console.WriteLine ("password: {0} characters", parts.Length > 1 ? parts[1].Length : 0);
			return 0;
		}
	}
}
