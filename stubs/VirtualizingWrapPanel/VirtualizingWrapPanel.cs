// Stand-in for WpfToolkit.Controls.VirtualizingWrapPanel (not served): a WrapPanel that lays its
// children out in equal slots (all children realized, none virtualized). VirtualizeItems runs before
// each measure; CalculateChildArrangeSize gives the slot of one child.
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace WpfToolkit.Controls
{
    public enum SpacingMode { None, Uniform, BetweenItemsOnly, StartAndEndOnly }

    public class VirtualizingWrapPanel : WrapPanel
    {
        public bool StretchItems { get; set; }

        public SpacingMode SpacingMode { get; set; }

        protected virtual void VirtualizeItems()
        {
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            VirtualizeItems();
            return base.MeasureOverride(availableSize);
        }

        /// <summary>
        /// The slot of one child: the largest desired child size; with StretchItems, the width of a row
        /// shared out between the children it holds.
        /// </summary>
        protected Size CalculateChildArrangeSize(Size finalSize)
        {
            var children = Children.OfType<UIElement>().ToArray();
            if (children.Length == 0)
                return finalSize;
            double width = children.Max(c => c.DesiredSize.Width);
            double height = children.Max(c => c.DesiredSize.Height);
            if (StretchItems && width > 0 && !double.IsInfinity(finalSize.Width))
            {
                int perRow = Math.Max(1, (int)(finalSize.Width / width));
                width = finalSize.Width / Math.Min(perRow, children.Length);
            }
            return new Size(width, height);
        }
    }
}
