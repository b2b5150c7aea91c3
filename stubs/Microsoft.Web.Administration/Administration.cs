// Stand-in for Microsoft.Web.Administration (the IIS configuration API). IIS is a host that can't be
// had here, so this keeps the configuration in one XML file laid out like IIS's applicationHost.config:
// the path comes from the environment variable MWA_CONFIG, else applicationHost.xml in the current
// folder. A missing file starts as a fresh IIS (Default Web Site, DefaultAppPool, the ASP.NET v4.0
// ISAPI entries not yet allowed). Changes are written only by CommitChanges, so a new ServerManager
// sees what an earlier one committed. Only the members 002_Setup/src/Win2008.cs calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;

namespace Microsoft.Web.Administration
{
    public enum ManagedPipelineMode { Integrated, Classic }

    public sealed class ServerManager : IDisposable
    {
        private const string FreshHost =
            "<configuration><system.applicationHost>" +
            "<applicationPools><add name=\"DefaultAppPool\" managedRuntimeVersion=\"v4.0\" managedPipelineMode=\"Integrated\" /></applicationPools>" +
            "<sites><site name=\"Default Web Site\" id=\"1\"><application path=\"/\" applicationPool=\"DefaultAppPool\">" +
            "<virtualDirectory path=\"/\" physicalPath=\"%SystemDrive%\\inetpub\\wwwroot\" /></application></site></sites>" +
            "</system.applicationHost><system.webServer><security><isapiCgiRestriction>" +
            "<add path=\"%windir%\\Microsoft.NET\\Framework\\v4.0.30319\\aspnet_isapi.dll\" allowed=\"false\" groupId=\"ASP.NET v4.0.30319\" description=\"ASP.NET v4.0.30319\" />" +
            "<add path=\"%windir%\\Microsoft.NET\\Framework64\\v4.0.30319\\aspnet_isapi.dll\" allowed=\"false\" groupId=\"ASP.NET v4.0.30319\" description=\"ASP.NET v4.0.30319\" />" +
            "</isapiCgiRestriction></security></system.webServer></configuration>";

        private readonly XmlDocument doc = new XmlDocument();

        public ServerManager()
        {
            if (File.Exists(ConfigPath)) doc.Load(ConfigPath); else doc.LoadXml(FreshHost);
        }

        public static string ConfigPath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("MWA_CONFIG");
                return Path.GetFullPath(string.IsNullOrEmpty(p) ? "applicationHost.xml" : p);
            }
        }

        private XmlElement Host => Configuration.Walk(doc.DocumentElement, "system.applicationHost");

        public SiteCollection Sites => new SiteCollection(Configuration.Walk(Host, "sites"));
        public ApplicationPoolCollection ApplicationPools => new ApplicationPoolCollection(Configuration.Walk(Host, "applicationPools"));
        public Configuration GetApplicationHostConfiguration() => new Configuration(doc.DocumentElement);

        public void CommitChanges()
        {
            string dir = Path.GetDirectoryName(ConfigPath);
            Directory.CreateDirectory(dir);
            string tmp = ConfigPath + ".tmp";
            var settings = new XmlWriterSettings { Indent = true };
            using (XmlWriter w = XmlWriter.Create(tmp, settings)) doc.Save(w);
            if (File.Exists(ConfigPath)) File.Delete(ConfigPath);
            File.Move(tmp, ConfigPath);
        }

        /// <summary>Uncommitted changes are dropped, as with IIS.</summary>
        public void Dispose() { }
    }

    public class Configuration
    {
        private readonly XmlElement root;
        internal Configuration(XmlElement root) { this.root = root; }

        /// <summary>A section by its path, e.g. "system.webServer/security/isapiCgiRestriction".</summary>
        public ConfigurationSection GetSection(string sectionPath) => new ConfigurationSection(Walk(root, sectionPath));

        /// <summary>Follows (and creates where missing) the child elements named by a '/'-separated path.</summary>
        internal static XmlElement Walk(XmlElement from, string path)
        {
            foreach (string name in path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                XmlElement next = from.ChildNodes.OfType<XmlElement>().FirstOrDefault(e => e.Name == name);
                from = next ?? (XmlElement)from.AppendChild(from.OwnerDocument.CreateElement(name));
            }
            return from;
        }
    }

    public class ConfigurationElement
    {
        internal readonly XmlElement Xml;
        internal ConfigurationElement(XmlElement xml) { Xml = xml; }

        /// <summary>An attribute's value as text; an absent attribute reads as "" (its schema default).</summary>
        public object this[string attributeName]
        {
            get { return Xml.GetAttribute(attributeName); }
            set
            {
                string text = value is bool b ? (b ? "true" : "false") : Convert.ToString(value, CultureInfo.InvariantCulture);
                Xml.SetAttribute(attributeName, text);
            }
        }
    }

    public class ConfigurationSection : ConfigurationElement
    {
        internal ConfigurationSection(XmlElement xml) : base(xml) { }
        /// <summary>The section's default collection: its &lt;add&gt; entries.</summary>
        public ConfigurationElementCollection GetCollection() => new ConfigurationElementCollection(Xml, "add", "path");
    }

    /// <summary>Child elements of one tag, keyed by one attribute.</summary>
    public class ConfigurationElementCollection : IEnumerable<ConfigurationElement>
    {
        internal readonly XmlElement Parent;
        private readonly string tag, key;

        internal ConfigurationElementCollection(XmlElement parent, string tag, string key)
        {
            Parent = parent; this.tag = tag; this.key = key;
        }

        internal XmlElement Find(string keyValue) =>
            Parent.ChildNodes.OfType<XmlElement>().FirstOrDefault(e => e.Name == tag && e.GetAttribute(key) == keyValue);

        internal XmlElement AddNew(string keyValue)
        {
            if (Find(keyValue) != null)
                throw new InvalidOperationException("Cannot add duplicate collection entry of type '" + tag + "' with unique key attribute '" + key + "' set to '" + keyValue + "'");
            XmlElement e = Parent.OwnerDocument.CreateElement(tag);
            e.SetAttribute(key, keyValue);
            return (XmlElement)Parent.AppendChild(e);
        }

        internal void RemoveElement(ConfigurationElement element)
        {
            if (element == null) throw new ArgumentNullException(nameof(element));
            if (element.Xml.ParentNode != Parent) throw new InvalidOperationException("The element is not in this collection.");
            Parent.RemoveChild(element.Xml);
        }

        protected IEnumerable<XmlElement> Elements() => Parent.ChildNodes.OfType<XmlElement>().Where(e => e.Name == tag).ToList();

        public virtual IEnumerator<ConfigurationElement> GetEnumerator() =>
            Elements().Select(e => new ConfigurationElement(e)).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class Site : ConfigurationElement
    {
        internal Site(XmlElement xml) : base(xml) { }
        public string Name => Xml.GetAttribute("name");
        public ApplicationCollection Applications => new ApplicationCollection(Xml);
    }

    public class SiteCollection : ConfigurationElementCollection
    {
        internal SiteCollection(XmlElement parent) : base(parent, "site", "name") { }
        /// <summary>The site of that name, or null.</summary>
        public Site this[string name] => Find(name) is XmlElement e ? new Site(e) : null;
    }

    public class Application : ConfigurationElement
    {
        internal Application(XmlElement xml) : base(xml) { }
        public string Path => Xml.GetAttribute("path");
        public string ApplicationPoolName
        {
            get { return Xml.GetAttribute("applicationPool"); }
            set { Xml.SetAttribute("applicationPool", value); }
        }
    }

    public class ApplicationCollection : ConfigurationElementCollection
    {
        internal ApplicationCollection(XmlElement site) : base(site, "application", "path") { }

        /// <summary>The application at that path ("/name"), or null.</summary>
        public Application this[string path] => Find(path) is XmlElement e ? new Application(e) : null;

        /// <summary>Adds an application whose root virtual directory points at physicalPath; a path
        /// already present throws.</summary>
        public Application Add(string path, string physicalPath)
        {
            XmlElement app = AddNew(path);
            XmlElement vdir = app.OwnerDocument.CreateElement("virtualDirectory");
            vdir.SetAttribute("path", "/");
            vdir.SetAttribute("physicalPath", physicalPath);
            app.AppendChild(vdir);
            return new Application(app);
        }

        public void Remove(Application application) => RemoveElement(application);
    }

    public class ApplicationPool : ConfigurationElement
    {
        internal ApplicationPool(XmlElement xml) : base(xml) { }
        public string Name => Xml.GetAttribute("name");

        public ManagedPipelineMode ManagedPipelineMode
        {
            get { return Xml.GetAttribute("managedPipelineMode") == "Classic" ? ManagedPipelineMode.Classic : ManagedPipelineMode.Integrated; }
            set { this["managedPipelineMode"] = value.ToString(); }
        }

        public bool Enable32BitAppOnWin64
        {
            get { return Xml.GetAttribute("enable32BitAppOnWin64") == "true"; }
            set { this["enable32BitAppOnWin64"] = value; }
        }

        public string ManagedRuntimeVersion
        {
            get { return Xml.GetAttribute("managedRuntimeVersion"); }
            set { this["managedRuntimeVersion"] = value; }
        }

        /// <summary>No worker processes run here, so there is nothing to restart; a pool that was
        /// never committed cannot be recycled.</summary>
        public void Recycle()
        {
            var committed = new ServerManager().ApplicationPools[Name];
            if (committed == null) throw new InvalidOperationException("The application pool '" + Name + "' does not exist.");
        }
    }

    public class ApplicationPoolCollection : ConfigurationElementCollection
    {
        internal ApplicationPoolCollection(XmlElement parent) : base(parent, "add", "name") { }

        /// <summary>The pool of that name, or null.</summary>
        public ApplicationPool this[string name] => Find(name) is XmlElement e ? new ApplicationPool(e) : null;

        /// <summary>Adds a pool; a name already present throws.</summary>
        public ApplicationPool Add(string name) => new ApplicationPool(AddNew(name));

        public void Remove(ApplicationPool pool) => RemoveElement(pool);
    }
}
