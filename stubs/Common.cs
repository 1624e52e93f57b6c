// Stand-in for the host's SDK: the plug-in attribute and base class that the host loads.
using System;

namespace Travelport.Smartpoint.Common
{
    [AttributeUsage(AttributeTargets.Class)]
    public class SmartPointPluginAttribute : Attribute
    {
        public string Developer { get; set; }
        public string Company { get; set; }
        public string Description { get; set; }
        public string Version { get; set; }
        public string Id { get; set; }
        public string Build { get; set; }
    }

    public abstract class HostPlugin
    {
        public abstract void Execute();
    }
}
