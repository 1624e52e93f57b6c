// Stand-in for the host's SDK: a plain menu item, not a WPF one, so that it loads under Mono.
using System;

namespace Travelport.Smartpoint.Controls
{
    public class SmartMenuItem
    {
        public object Header { get; set; }
        public event EventHandler Click;
    }
}
