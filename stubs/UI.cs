// Stand-in for the host's SDK: the host's UI, which keeps the menu items and messages it is given.
using System.Collections.Generic;
using System.Windows;
using Travelport.Smartpoint.Controls;
using Travelport.TravelData.Factory;

namespace Travelport.Smartpoint.Helpers.UI
{
    public class TEConnection
    {
        public object CommunicationFactory { get; set; } = new GalileoDesktopFactory();
    }

    public class TEControl
    {
        public TEConnection Connection { get; } = new TEConnection();
    }

    public interface ISmartDialogWindow
    {
        object Content { get; set; }
        SizeToContent SizeToContent { get; set; }
        WindowStartupLocation WindowStartupLocation { get; set; }
        string Title { get; set; }
        ResizeMode ResizeMode { get; set; }
        event System.EventHandler Closed;
        void Show();
        bool Activate();
        void Close();
    }

    public class SmartDialogWindow : Window, ISmartDialogWindow
    {
    }

    public class UIHelper
    {
        public static UIHelper Instance { get; set; } = new UIHelper();

        public TEControl CurrentTEControl { get; } = new TEControl();
        public object CurrentSmartpointUserControl { get; set; }
        public List<SmartMenuItem> ToolsMenuItems { get; } = new List<SmartMenuItem>();
        public List<string> Messages { get; } = new List<string>();

        public void AddMessageInTerminal(string message, TEControl terminal, bool addSOM)
        {
            Messages.Add(message);
        }

        public void ShowPopup(string message, int seconds)
        {
            Messages.Add(message);
        }

        public void ShowMessageBox(string message)
        {
            Messages.Add(message);
        }

        public void SetMenuItemInToolsMenu(SmartMenuItem item, object control)
        {
            ToolsMenuItems.Add(item);
        }

        public ISmartDialogWindow CreateNewSmartDialogWindow(string name)
        {
            return new SmartDialogWindow();
        }
    }
}
