/*
 * Starts the font tool by trying to create a shared SharpFont library, then opening the font
 * editor when every argument is a .p3d file and the font creator otherwise. The library is
 * disposed once the form's message loop ends. Before any of this, Main hooks assembly resolution
 * so referenced assemblies can load from embedded resources, and sends unhandled exceptions to an
 * error box.
 */
using System;
using System.Windows.Forms;
using System.Reflection;

namespace DalnoZo.Radical.Pure3DFontCreator
{
	static class Program
	{
		public static object Library;

		static void EditFonts(string[] Paths = null)
		{
			var MainForm = new EditFonts();
			MainForm.Initialise();
			if (Paths != null && Paths.Length > 0)
			{
				MainForm.Open(Paths);
			}
			Application.Run(MainForm);
		}

		static void CreateFont(string Path = null)
		{
			var MainForm = new CreateFont();
			MainForm.Initialise();
			if (Path != null)
			{
				MainForm.OpenFont(Path);
			}
			Application.Run(MainForm);
		}

		static void Run(string[] Arguments)
		{
			try
			{
				// A missing native library or entry point leaves Library null, and the forms still
				// run without it.
				Library = new SharpFont.Library();
			}
			catch (EntryPointNotFoundException)
			{
			}
			catch (DllNotFoundException)
			{
			}
			try
			{

				Application.SetCompatibleTextRenderingDefault(false);

				// If any argument does not end in .p3d, only the first argument goes to the
				// creator and the rest are ignored.
				if (Arguments.Length > 0 && Array.TrueForAll(Arguments, Argument => Argument.EndsWith(".p3d", StringComparison.OrdinalIgnoreCase)))
				{
					EditFonts(Arguments);
				}
				else if (Arguments.Length > 0)
				{
					CreateFont(Arguments[0]);
				}
				else
				{
					CreateFont();
				}
			}
			finally
			{
				if (Library != null)
				{
					((SharpFont.Library)Library).Dispose();
				}
			}
		}

		[STAThread]
		static void Main(string[] Arguments)
		{
			AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;
			AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
			// ThrowException lets UI-thread exceptions reach the AppDomain handler above instead
			// of the Windows Forms error dialog.
			Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);
			Run(Arguments);
		}

		static void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
		{
			Message.Show(e.Exception.ToString(), null, Message.Buttons.OK, Message.Icon.Error, DalnoZo.Utility.GetActiveWindow());
		}

		static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			Message.Show(e.ExceptionObject.ToString(), null, Message.Buttons.OK, Message.Icon.Error, DalnoZo.Utility.GetActiveWindow());
		}

		static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
		{
			var Name = new AssemblyName(args.Name);
			if (Name.Name.EndsWith(".resources"))
			{
				return null;
			}
			// Resources hold assemblies under their simple name with dots changed to underscores,
			// so Foo.Bar is looked up as Foo_Bar.
			var Bytes = (byte[])Properties.Resources.ResourceManager.GetObject(Name.Name.Replace('.', '_'));
			if (Bytes == null)
			{
				return null;
			}
			else
			{
				return Assembly.Load(Bytes);
			}
		}
	}
}
