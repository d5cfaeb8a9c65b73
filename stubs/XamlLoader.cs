// Stand-in for the phone's XAML loading: a class's InitializeComponent loads the XAML that the app
// embeds for it, creates the elements it holds and joins their events to the class's methods.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Markup;
using System.Xml.Linq;

namespace Stubs
{
    /// <summary>
    /// What the user can tap on the screen.
    /// </summary>
    public interface ITappable
    {
        void Tap();
    }

    internal static class XamlLoader
    {
        private static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

        private static Assembly App
        {
            get { return Application.Current.GetType().Assembly; }
        }

        /// <summary>
        /// Creates the class whose XAML stands at the path, as a navigation does.
        /// </summary>
        public static object Create(string path)
        {
            XElement root = XElement.Load(App.GetManifestResourceStream(path.TrimStart('/')));
            return Activator.CreateInstance(App.GetType((string)root.Attribute(X + "Class"), true));
        }

        public static void Load(object component)
        {
            Assembly assembly = component.GetType().Assembly;
            XElement root = assembly.GetManifestResourceNames()
                .Select(name => XElement.Load(assembly.GetManifestResourceStream(name)))
                .First(xaml => (string)xaml.Attribute(X + "Class") == component.GetType().FullName);
            Fill(component, root, component, component as FrameworkElement);
        }

        // Sets the element's attributes and adds what it holds; names go to the root element.
        private static void Fill(object target, XElement xaml, object component, FrameworkElement root)
        {
            Type type = target.GetType();
            foreach (XAttribute attribute in xaml.Attributes())
            {
                string name = attribute.Name.LocalName;
                if (attribute.Name == X + "Name" && root != null)
                {
                    root.Names[attribute.Value] = target;
                }
                // x:Class, namespaces, attached properties and {StaticResource ...} are passed over.
                if (attribute.Name.Namespace != XNamespace.None || name.Contains('.') || attribute.Value.StartsWith("{"))
                {
                    continue;
                }
                EventInfo e = type.GetEvent(name);
                PropertyInfo property = type.GetProperty(name);
                if (e != null)
                {
                    e.AddEventHandler(target, Delegate.CreateDelegate(e.EventHandlerType, component, attribute.Value));
                }
                else if (property != null && property.CanWrite)
                {
                    property.SetValue(target, Convert.ChangeType(attribute.Value, property.PropertyType));
                }
            }
            foreach (XElement child in xaml.Elements())
            {
                string[] parts = child.Name.LocalName.Split('.');
                if (parts.Length == 1)
                {
                    string content = type.GetCustomAttribute<ContentPropertyAttribute>().Name;
                    Add(target, type.GetProperty(content), Create(child, component, root));
                    continue;
                }
                // A property element that the stand-in lacks is passed over with what it holds.
                PropertyInfo property = type.GetProperty(parts[1]);
                foreach (XElement value in property == null ? Enumerable.Empty<XElement>() : child.Elements())
                {
                    Add(target, property, Create(value, component, root));
                }
            }
        }

        private static object Create(XElement xaml, object component, FrameworkElement root)
        {
            string ns = xaml.Name.NamespaceName;
            string[] namespaces = ns.StartsWith("clr-namespace:")
                ? new[] { ns.Substring("clr-namespace:".Length).Split(';')[0] }
                : new[] { "System.Windows", "System.Windows.Controls" };
            Type type = namespaces.Select(name => typeof(XamlLoader).Assembly.GetType(name + "." + xaml.Name.LocalName)).FirstOrDefault(found => found != null);
            if (type == null)
            {
                throw new InvalidOperationException("No element type " + xaml.Name + ".");
            }
            object target = Activator.CreateInstance(type);
            Fill(target, xaml, component, root);
            return target;
        }

        private static void Add(object target, PropertyInfo property, object value)
        {
            var list = property.GetValue(target) as IList;
            if (list != null)
            {
                list.Add(value);
            }
            else
            {
                property.SetValue(target, value);
            }
        }
    }
}
