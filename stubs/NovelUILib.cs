// Stand-in for the scanner maker's NovelUILib control library: the titled frame the panels put
// around each of their sections.
using System.Windows;
using System.Windows.Controls;

namespace NovelUILib
{
    public class NovelSetScanPanel : GroupBox
    {
        public NovelSetScanPanel(string title, UIElement content)
        {
            Header = title;
            Content = content;
        }
    }
}
