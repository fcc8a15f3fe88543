/*
 * List box with the list box drag-drop behaviour attached, which refreshes the theme's
 * transparency blending on mouse movement.
 */
using System.Windows.Input;
using Telerik.Windows.Controls;
using Telerik.Windows.DragDrop.Behaviors;
using QuabeNor.Theme;

namespace QuabeNor
{
    public class MyDraggableListBox : RadListBox
    {
        public MyDraggableListBox()
        {
            DragDropBehavior = new ListBoxDragDropBehavior();
            MouseMove += onMouseAction;
            MouseLeave += onMouseAction;
        }

        /// <summary>
        ///     Transparence hover
        /// </summary>
        private void onMouseAction(object sender, MouseEventArgs e)
        {
            // Runs on every move and on leave, so the blending is recomputed for the whole list
            // each time.
            ThemeManager.Instance.BlendingAllElements(this);
        }
    }
}
