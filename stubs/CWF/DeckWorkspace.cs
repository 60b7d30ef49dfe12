// Stand-in for the platform's WPF layer over the Composite UI Application Block: the deck
// workspace, reduced to showing one smart part as its content.
using System.Windows.Controls;
using Microsoft.Practices.CompositeUI.SmartParts;

namespace Welbetor.IA.iPCS.Platform.View.CWF.CompositeUI.WPF.Workspaces
{
    public class DeckWorkspace : ContentControl, IWorkspace
    {
        public void Show(object smartPart)
        {
            Content = smartPart;
        }
    }
}
