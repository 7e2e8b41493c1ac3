using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Windows.Forms;
using DralaDor;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Security.Tests
{
	/// <summary>
	/// One Mono certificate store, registry and folder for the whole run, filled by tests/certs.sh.
	/// </summary>
	public static class TestEnv
	{
		public static readonly string Dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "testrun") + Path.DirectorySeparatorChar;
		public static readonly string Certs = Dir + "certs" + Path.DirectorySeparatorChar;
		public static readonly int CrlPort = FreePort();

		static TestEnv()
		{
			if (Directory.Exists(Dir)) Directory.Delete(Dir, true);
			Directory.CreateDirectory(Dir);
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Dir + ".config");
			Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Dir + "registry");
			string script = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../certs.sh"));
			Process p = Process.Start(new ProcessStartInfo("bash", "\"" + script + "\" \"" + Certs + "\" " + CrlPort) { UseShellExecute = false });
			p.WaitForExit();
			if (p.ExitCode != 0) throw new Exception("certs.sh failed");
			Vars.Sys.ProgPath = Dir;
			Vars.Sys.ProgName = "Security.exe";
			Vars.Sys.TempPath = Dir;
		}

		/// <summary>Touching this runs the static constructor above.</summary>
		public static void Init() { }

		public static int FreePort()
		{
			TcpListener l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return port;
		}

		/// <summary>Puts a certificate, such as a stand-in TSA's, into the user's Trust store.</summary>
		public static void Trust(byte[] certificate)
		{
			using (X509Store store = new X509Store(StoreName.Root, StoreLocation.CurrentUser))
			{
				store.Open(OpenFlags.ReadWrite);
				store.Add(new X509Certificate2(certificate));
			}
		}

		public static string NewFile(string name, string content)
		{
			string path = Dir + Guid.NewGuid().ToString("N").Substring(0, 8) + "-" + name;
			File.WriteAllText(path, content);
			return path;
		}

		/// <summary>Serves the given bytes with a content type on 127.0.0.1:port until disposed.</summary>
		public static IDisposable Serve(int port, string contentType, byte[] body)
		{
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			new Thread(() =>
			{
				try
				{
					while (true)
					{
						HttpListenerContext c = listener.GetContext();
						c.Request.InputStream.CopyTo(Stream.Null);
						c.Response.ContentType = contentType;
						c.Response.OutputStream.Write(body, 0, body.Length);
						c.Response.Close();
					}
				}
				catch { }
			}) { IsBackground = true }.Start();
			return listener;
		}

		public static T Control<T>(Form form, string name) where T : Control
		{
			return (T)form.Controls.Find(name, true).Single();
		}
	}

	/// <summary>
	/// Answers the windows that a call opens: message boxes are read and closed with their first
	/// button (OK or Yes), other new windows get the given steps in turn, and any more are closed.
	/// </summary>
	public static class Ui
	{
		const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Instance;

		public static List<string> Run(Action action, params Action<Form>[] steps)
		{
			List<string> messages = new List<string>();
			HashSet<Form> seen = new HashSet<Form>(Application.OpenForms.Cast<Form>());
			int next = 0;
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
			timer.Tick += (s, e) =>
			{
				foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
				{
					if (!form.Visible || !seen.Add(form)) continue;
					if (form.GetType().Name == "MessageBoxForm")
					{
						messages.Add((string)form.GetType().GetField("msgbox_text", Hidden).GetValue(form));
						Button[] buttons = (Button[])form.GetType().GetField("buttons", Hidden).GetValue(form);
						form.BeginInvoke((Action)(() => buttons.First(b => b != null).PerformClick()));
					}
					else if (next < steps.Length)
					{
						Action<Form> step = steps[next++];
						form.BeginInvoke((Action)(() => step(form)));
					}
					else if (seen.Remove(form)) form.BeginInvoke((Action)form.Close);	// again on the next tick, if a load in progress kept it open
				}
			};
			timer.Start();
			try { action(); }
			finally { timer.Stop(); timer.Dispose(); }
			return messages;
		}

		/// <summary>A step that types a path into an open or save dialog and accepts it.</summary>
		public static Action<Form> Choose(string path)
		{
			return form => { FileDialogPart<ComboBox>(form, "fileNameComboBox").Text = path; FileDialogPart<Button>(form, "openSaveButton").PerformClick(); };
		}

		/// <summary>A step that cancels an open or save dialog.</summary>
		public static void Cancel(Form form)
		{
			FileDialogPart<Button>(form, "cancelButton").PerformClick();
		}

		static T FileDialogPart<T>(Form form, string field)
		{
			object dialog = form.GetType().GetField("owner", Hidden).GetValue(form);
			return (T)typeof(FileDialog).GetField(field, Hidden).GetValue(dialog);
		}
	}
}
