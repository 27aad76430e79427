/*
 * Starts the application and handles process-wide failures. The type initializer hooks an assembly
 * resolver that loads Telerik libraries from the executable's embedded resources. Main installs
 * exception handlers and shows the splash dialog on its own background STA thread. It then builds
 * the Designer, publishes it as Designer.Instance and runs the message loop on it. Unhandled
 * exceptions from any thread go to one handler, which shows a report of the error and all loaded
 * assemblies.
 */
namespace JallaLin
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;

    /// <summary>
    /// Class containing main method
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Kept in static fields so that CloseSplash can reach the splash form from other code
        /// after Main has moved on to the Designer.
        /// </summary>
        public static Thread th;

        public static SplashForm sp;

        private static ThreadStart w;

        /// <summary>
        /// Runs before Main's body, so the resolver is in place before any type that needs a
        /// Telerik assembly is loaded.
        /// </summary>
        static Program()
        {
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(event_AssemblyResolve);
        }

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        /// <param name="args">Parameters to open a file</param>
        [STAThread]
        private static void Main(string[] args)
        {
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

            Application.EnableVisualStyles();
            // ThrowException stops WinForms from swallowing UI-thread exceptions, so they reach
            // the AppDomain handler registered above.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);
            // Mono's message loop gives an exception of the UI thread to ThreadException whatever the mode.
            Application.ThreadException += (sender, e) => CurrentDomain_UnhandledException(sender, new UnhandledExceptionEventArgs(e.Exception, true));

            sp = new SplashForm();

            // Creating Thread and calling method from Thread class.
            th = new Thread(() => { sp.ShowDialog(); }); // Thread started to run.
            // As a background thread, the splash cannot keep the process alive after the Designer
            // closes. STA is required for a WinForms dialog, and the lower priority favors the
            // main thread building the Designer.
            th.IsBackground = true;
            th.SetApartmentState(ApartmentState.STA);
            th.Priority = ThreadPriority.BelowNormal;
            th.Start();

            // The Designer is built on the main thread while the splash is showing. Instance is
            // set before Run so that dialogs such as DeactivationForm can read its state.
            Designer designer = new Designer(args);
            Designer.Instance = designer;

            Application.Run(designer);
        }
        /// <summary>
        /// Cargamos las dlls del Telerik en memoria no descarga.
        /// </summary>
        /// <param name="sender">El objeto que envia el evento</param>
        /// <param name="args">Datos del ensamblado a resolver</param>
        /// <returns>El ensamblado cargado o null</returns>
        private static Assembly event_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            Assembly patherAssembly = Assembly.GetExecutingAssembly();
                if (args.Name.Contains("Telerik"))
                {
                    // Takes the simple name before the first comma. For example,
                    // "Telerik.WinControls.UI, Version=..." becomes "Telerik.WinControls.UI.dll",
                    // which is then matched against the end of each resource name.
                    string dllName = args.Name.Substring(0, args.Name.IndexOf(',')) + ".dll";

                    foreach (string s in patherAssembly.GetManifestResourceNames())
                    {
                        if (s.EndsWith(dllName))
                        {
                            // The whole resource is read into a byte array and loaded from memory,
                            // so the DLL never has to exist on disk.
                            Stream mystream = patherAssembly.GetManifestResourceStream(s);
                            byte[] mydata = new byte[mystream.Length];
                            mystream.Read(mydata, 0, mydata.Length);
                            Assembly mydll = Assembly.Load(mydata);
                            return mydll;
                        }
                    }
                }

            // Returning null for other names, or when no resource matches, lets the runtime report
            // its normal load failure.
            return null;
        }

        public static void CloseSplash()
        {
            if (sp != null)
            {
                sp.CloseSplash();
            }
        }
        /// <summary>
        /// Capturar todas las excepciones para generar un formulario para que el usuario pueda PrintScreen
        /// </summary>
        /// <param name="sender">El objeto que envia la excepcion</param>
        /// <param name="ex">Argumentos del evento</param>
        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs ex)
        {
            // The report contains the exception text, a blank line, and then the name, version and
            // code base of every loaded assembly, each block followed by a blank line.
            StringBuilder error = new StringBuilder();
            error.Append(ex.ExceptionObject.ToString());
            error.Append(Environment.NewLine + Environment.NewLine);
            error.Append("Loaded assemblies:" + Environment.NewLine + Environment.NewLine);
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                AssemblyName aName = a.GetName();
                error.AppendFormat("Name:\t{0}" + Environment.NewLine, aName.Name);
                error.AppendFormat("Version:\t{0}" + Environment.NewLine, aName.Version);
                error.AppendFormat("Location:\t{0}" + Environment.NewLine, aName.CodeBase);
                error.Append(Environment.NewLine);
            }
            ExceptionForm frm = new ExceptionForm(error.ToString());
            frm.ShowDialog();
            // UI-thread exceptions arrive with IsTerminating set to true, so those also exit the
            // application once the report dialog is closed.
            if (ex.IsTerminating)
            {
                Application.Exit();
            }
        }
    }
}
