// Stand-in for the Silverlight classes of the Windows Phone host (System.Windows.dll): only the
// members that the app calls. Each control shows itself through a Windows Forms control.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Linq;
using Forms = System.Windows.Forms;

namespace System.Windows
{
    /// <summary>
    /// Imitates the Silverlight element, application and settings types by wrapping Windows Forms
    /// controls. LoadComponent walks an embedded XAML tree: it creates each element from its
    /// namespace and local name, sets its attributes, and hooks event attributes to the component's
    /// methods. Children are added to their parent's Forms control, and FindName searches them
    /// depth-first by Name.
    /// </summary>
    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class RoutedEventArgs : EventArgs
    {
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public bool Handled { get; set; }
    }

    public class Application
    {
        public Application()
        {
            Current = this;
        }

        public static Application Current { get; private set; }

        public HostInfo Host { get; } = new HostInfo();

        public FrameworkElement RootVisual { get; set; }

        public IList ApplicationLifetimeObjects { get; } = new List<object>();

        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        internal bool OnUnhandledException()
        {
            var args = new ApplicationUnhandledExceptionEventArgs();
            UnhandledException?.Invoke(this, args);
            return args.Handled;
        }

        public class HostInfo
        {
            public HostSettings Settings { get; } = new HostSettings();
        }

        public class HostSettings
        {
            public bool EnableFrameRateCounter { get; set; }
        }

        /// <summary>
        /// Reads the embedded XAML at the path of resourceLocator into component: creates its
        /// elements, sets x:Name and attributes, adds children, and hooks each event attribute to
        /// the component's method of that name.
        /// </summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            Fill(component, Xaml(resourceLocator), component);
        }

        /// <summary>The embedded XAML or manifest at this path, or null when there is none.</summary>
        internal static XElement Xaml(Uri path)
        {
            Stream stream = typeof(Application).Assembly.GetManifestResourceStream(path.OriginalString.TrimStart('/'));
            return stream == null ? null : XElement.Load(stream);
        }

        static void Fill(object target, XElement element, object component)
        {
            Type type = target.GetType();
            foreach (XAttribute attribute in element.Attributes())
            {
                string name = attribute.Name.LocalName;
                if (attribute.IsNamespaceDeclaration || attribute.Name.NamespaceName != "" && name != "Name")
                    continue;
                EventInfo handler = type.GetEvent(name);
                if (handler != null)
                    handler.AddEventHandler(target, Delegate.CreateDelegate(handler.EventHandlerType, component, attribute.Value));
                else
                    type.GetProperty(name).SetValue(target, Convert.ChangeType(attribute.Value, type.GetProperty(name).PropertyType));
            }
            foreach (XElement child in element.Elements())
            {
                string[] property = child.Name.LocalName.Split('.');
                if (property.Length == 2)
                {
                    IList list = (IList)type.GetProperty(property[1]).GetValue(target);
                    foreach (XElement item in child.Elements())
                        list.Add(Create(item, component));
                }
                else
                {
                    ((FrameworkElement)target).Add((FrameworkElement)Create(child, component));
                }
            }
        }

        static object Create(XElement element, object component)
        {
            string xmlns = element.Name.NamespaceName;
            string space = xmlns.StartsWith("clr-namespace:") ? xmlns.Substring(14).Split(';')[0] : "System.Windows.Controls";
            object created = Activator.CreateInstance(typeof(Application).Assembly.GetType(space + "." + element.Name.LocalName, true));
            Fill(created, element, component);
            return created;
        }
    }

    public class FrameworkElement
    {
        internal readonly Forms.Control View;
        readonly List<FrameworkElement> children = new List<FrameworkElement>();

        public FrameworkElement() : this(new Forms.Panel { Dock = Forms.DockStyle.Fill })
        {
        }

        internal FrameworkElement(Forms.Control view)
        {
            View = view;
        }

        public string Name { get; set; }

        public object DataContext { get; set; }

        public event RoutedEventHandler Loaded;

        internal void OnLoaded()
        {
            Loaded?.Invoke(this, new RoutedEventArgs());
        }

        internal void Add(FrameworkElement child)
        {
            children.Add(child);
            View.Controls.Add(child.View);
        }

        public object FindName(string name)
        {
            foreach (FrameworkElement child in children)
            {
                object found = child.Name == name ? child : child.FindName(name);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}

namespace System.Windows.Controls
{
    public class TextChangedEventArgs : RoutedEventArgs
    {
    }

    public class SelectionChangedEventArgs : RoutedEventArgs
    {
    }

    public class Grid : FrameworkElement
    {
    }

    public class StackPanel : FrameworkElement
    {
        public StackPanel() : base(new Forms.FlowLayoutPanel { Dock = Forms.DockStyle.Fill, FlowDirection = Forms.FlowDirection.TopDown, WrapContents = false })
        {
        }
    }

    public class TextBox : FrameworkElement
    {
        public TextBox() : base(new Forms.TextBox { Width = 440 })
        {
            View.TextChanged += (sender, e) => TextChanged?.Invoke(this, new TextChangedEventArgs());
        }

        public string Text
        {
            get { return View.Text; }
            set { View.Text = value; }
        }

        public event EventHandler<TextChangedEventArgs> TextChanged;
    }
}

namespace System.Windows.Navigation
{
    public class NavigationEventArgs : EventArgs
    {
    }

    public class NavigationFailedEventArgs : EventArgs
    {
    }
}

namespace System.Windows.Documents { }

namespace System.Windows.Media.Animation { }

namespace System.IO.IsolatedStorage
{
    /// <summary>
    /// The app's settings, kept in a file of the user's isolated store so that they outlive the
    /// process; read anew from it each time ApplicationSettings is asked for.
    /// </summary>
    public class IsolatedStorageSettings
    {
        const string File = "ApplicationSettings";
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        IsolatedStorageSettings()
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForAssembly())
                if (store.FileExists(File))
                    using (Stream stream = store.OpenFile(File, FileMode.Open))
                        values = (Dictionary<string, object>)new BinaryFormatter().Deserialize(stream);
        }

        public static IsolatedStorageSettings ApplicationSettings
        {
            // Real Silverlight returns one shared instance here. This stub builds a new one on
            // each read, so a value added through one instance and not saved is not seen through
            // the next.
            get { return new IsolatedStorageSettings(); }
        }

        /// <summary>
        /// This stub has a setter only; the real indexer can also be read.
        /// </summary>
        public object this[string key]
        {
            set { values[key] = value; }
        }

        public bool Contains(string key)
        {
            return values.ContainsKey(key);
        }

        public void Add(string key, object value)
        {
            values.Add(key, value);
        }

        public bool TryGetValue<T>(string key, out T value)
        {
            object found;
            bool has = values.TryGetValue(key, out found);
            value = has ? (T)found : default(T);
            return has;
        }

        public void Save()
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForAssembly())
            using (Stream stream = store.OpenFile(File, FileMode.Create))
                new BinaryFormatter().Serialize(stream, values);
        }
    }
}
