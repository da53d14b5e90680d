// Stand-in for the Silverlight runtime and its browser plug-in: the console is the window, its lines the clicks.
using System.Reflection;
using System.Xml.Linq;
using System.Windows.Controls;
using Telerik.Windows.Controls;

namespace System.Windows
{
	public class Application
	{
		public event EventHandler<StartupEventArgs> Startup;
		public event EventHandler Exit;
		public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;
		public UserControl RootVisual;

		public static StreamResourceInfo GetResourceStream(Uri uriResource)
		{
			string[] parts = uriResource.OriginalString.TrimStart('/').Split(";component/");
			return new StreamResourceInfo(Assembly.Load(parts[0]).GetManifestResourceStream(parts[1].Replace('\\', '/')));
		}

		public static void LoadComponent(object component, Uri resourceLocator)
		{
			XNamespace x = "http://schemas.microsoft.com/winfx/2006/xaml";
			XElement root = XElement.Load(Application.GetResourceStream(resourceLocator).Stream);
			foreach (XElement element in root.DescendantsAndSelf())
			{
				// An element with no type here, such as StackPanel or a property element, is passed over.
				Type type = component.GetType().Assembly.GetTypes().FirstOrDefault(candidate => candidate.Name == element.Name.LocalName);
				object target = element == root ? component : type == null ? null : Activator.CreateInstance(type);
				if (target == null)
				{
					continue;
				}
				(component as UserControl)?.Elements.Add(target);
				foreach (XAttribute attribute in element.Attributes())
				{
					EventInfo handler = target.GetType().GetEvent(attribute.Name.LocalName);
					if (attribute.Name == x + "Name")
					{
						component.GetType().GetField(attribute.Value, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(component, target);
					}
					else if (handler != null)
					{
						handler.AddEventHandler(target, Delegate.CreateDelegate(handler.EventHandlerType, component, attribute.Value));
					}
					else
					{
						target.GetType().GetProperty(attribute.Name.LocalName)?.SetValue(target, attribute.Value);
					}
				}
			}
		}

		public static void Main()
		{
			Application application = (Application)Activator.CreateInstance(typeof(Application).Assembly.GetTypes().First(type => type.BaseType == typeof(Application)));
			application.Startup?.Invoke(application, new StartupEventArgs());
			UserControl page = application.RootVisual;
			page.OnLoaded();
			Console.Write(string.Concat(page.Elements));
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				try
				{
					page.Elements.OfType<RadButton>().FirstOrDefault(button => button.Content.Equals(line))?.OnClick();
				}
				catch (Exception exception)
				{
					ApplicationUnhandledExceptionEventArgs args = new ApplicationUnhandledExceptionEventArgs { ExceptionObject = exception };
					application.UnhandledException?.Invoke(application, args);
					if (!args.Handled)
					{
						throw;
					}
				}
				while (Deployment.Current.Dispatcher.TryDequeue(out Action action))
				{
					action();
				}
				Console.Write(string.Concat(page.Elements));
			}
			application.Exit?.Invoke(application, EventArgs.Empty);
		}
	}

	public record StreamResourceInfo(Stream Stream);

	public class StartupEventArgs
	{
	}

	public class RoutedEventArgs
	{
	}

	public class ApplicationUnhandledExceptionEventArgs
	{
		public Exception ExceptionObject;
		public bool Handled;
	}

	public class FrameworkElement
	{
		public event EventHandler<RoutedEventArgs> Loaded;

		internal void OnLoaded() => this.Loaded?.Invoke(this, new RoutedEventArgs());

		public override string ToString() => "";
	}

	public class Deployment
	{
		public static Deployment Current = new Deployment();
		public Dispatcher Dispatcher = new Dispatcher();
	}

	public class Dispatcher : Queue<Action>
	{
		/// <summary>
		/// BeginInvoke only queues the action in this stub; Main runs the queue after each console
		/// line, while Silverlight runs it on the UI thread's own loop.
		/// </summary>
		public void BeginInvoke(Action action) => this.Enqueue(action);
	}
}

namespace System.Windows.Controls
{
	public class UserControl : FrameworkElement
	{
		internal List<object> Elements = new List<object>();
	}

	public class Grid : FrameworkElement
	{
	}

	public class SaveFileDialog
	{
		private string fileName;

		/// <summary>
		/// ShowDialog reads a path from the console in this stub and gives false only for an empty
		/// one, unlike Silverlight, which shows a file dialog.
		/// </summary>
		public bool? ShowDialog()
		{
			Console.Write("Save as: ");
			this.fileName = Console.ReadLine();
			return !string.IsNullOrEmpty(this.fileName);
		}

		public Stream OpenFile() => File.Create(this.fileName);
	}
}

namespace System.Windows.Browser
{
	public static class HtmlPage
	{
		public static HtmlWindow Window = new HtmlWindow();
	}

	public class HtmlWindow
	{
		/// <summary>
		/// Eval only writes the script text to standard error in this stub, unlike Silverlight,
		/// which runs it as JavaScript in the hosting page.
		/// </summary>
		public void Eval(string code) => Console.Error.WriteLine(code);
	}
}

namespace System.Windows.Ink
{
}

namespace System.Windows.Media.Animation
{
}
