// Stand-in for the Ironring MMC library: the delegates, attributes, enumerations and interfaces that
// the snap-in names, with only the members it calls. No registry serves the library.
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Ironring.Management.MMC
{
    public delegate void NodeNotificationHandler(object sender, NodeEventArgs args);
    public delegate void MenuCommandHandler(object sender, BaseNode arg);

    public class NodeEventArgs : EventArgs
    {
    }

    // The console stand-in builds no toolbar: these exist for the snap-in's compile only.
    public interface IControlbar
    {
        void Attach(MMC_CONTROL_TYPE type, object control);
        void Detach(object control);
    }

    public class SetToolbarArgs : NodeEventArgs
    {
        public bool bSelect;
        public object Toolbar;
        public IControlbar ControlBar;
    }

    public class ToolbarCommandArgs : NodeEventArgs
    {
        public int verb;
    }

    public enum MMC_CONSOLE_VERB
    {
        MMC_VERB_DELETE,
        MMC_VERB_PROPERTIES,
        MMC_VERB_REFRESH
    }

    public enum MMC_BUTTON_STATE
    {
        ENABLED = 1
    }

    public enum MMC_CONTROL_TYPE
    {
        TOOLBAR
    }

    public enum MMC_TEXT_ALIGNMENT
    {
        MMC_TEXT_ALIGN_LEFT
    }

    public struct RESULTDATAITEM
    {
        public int nIndex;
        public int lParam;
    }

    public interface IConsoleVerb
    {
        void SetVerbState(MMC_CONSOLE_VERB eCmdID, MMC_BUTTON_STATE nState, int bState);
    }

    public interface IHeaderCtrl2
    {
        void InsertColumn(int nCol, string title, int nFormat, int nWidth);
    }

    /// <summary>The console as the result view sees it.</summary>
    public interface IConsole2
    {
        void QueryConsoleVerb(out IConsoleVerb ppConsoleVerb);
        void SetStatusText(string pszStatusText);
    }

    public class SnapinException : Exception
    {
        public SnapinException(string message) : base(message)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class SnapinInAttribute : Attribute
    {
        public SnapinInAttribute(string name, string provider, string version)
        {
            Name = name;
            Provider = provider;
            Version = version;
        }

        public string Name { get; private set; }
        public string Provider { get; private set; }
        public string Version { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class AboutSnapinAttribute : Attribute
    {
        public AboutSnapinAttribute(Type snapinType)
        {
            SnapinType = snapinType;
        }

        public Type SnapinType { get; private set; }
    }

    public class About
    {
        public string Description { get; set; }
        public string MainIconName { get; set; }
        public string SmallOpenImageName { get; set; }
        public string SmallClosedImageName { get; set; }
        public string LargeImageName { get; set; }

        /// <summary>Loads the four images from the about class's assembly; the main icon comes first.</summary>
        public Icon[] LoadIcons()
        {
            Assembly assembly = GetType().Assembly;
            return new Icon[] { Images.Load(assembly, MainIconName), Images.Load(assembly, SmallOpenImageName),
                Images.Load(assembly, SmallClosedImageName), Images.Load(assembly, LargeImageName) };
        }
    }

    public class ImageList
    {
        internal readonly System.Windows.Forms.ImageList Images = new System.Windows.Forms.ImageList();

        /// <summary>Adds the icon embedded under this name in the caller's assembly.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Add(string resourceName)
        {
            Images.Images.Add(MMC.Images.Load(Assembly.GetCallingAssembly(), resourceName));
        }
    }

    internal static class Images
    {
        internal static Icon Load(Assembly assembly, string resourceName)
        {
            Stream stream = assembly.GetManifestResourceStream(resourceName);
            if (stream == null) throw new SnapinException("Failed to find the embedded resource " + resourceName + " in " + assembly.GetName().Name);
            return new Icon(stream);
        }
    }

    public class MenuItem
    {
        public MenuItem(string text, string statusBarText, MenuCommandHandler handler)
        {
            Text = text;
            StatusBarText = statusBarText;
            Handler = handler;
        }

        public string Text { get; private set; }
        public string StatusBarText { get; private set; }
        internal MenuCommandHandler Handler { get; private set; }
    }
}
