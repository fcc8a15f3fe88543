// Stand-in for Telerik's RadListBox (commercial, not served): a plain WPF ListBox holding the drag and
// drop behaviour it is given; items are not reordered by dragging.
using System.Windows.Controls;
using Telerik.Windows.DragDrop.Behaviors;

namespace Telerik.Windows.Controls
{
    public class RadListBox : ListBox
    {
        public ListBoxDragDropBehavior DragDropBehavior { get; set; }
    }
}

namespace Telerik.Windows.DragDrop.Behaviors
{
    public class ListBoxDragDropBehavior
    {
    }
}
