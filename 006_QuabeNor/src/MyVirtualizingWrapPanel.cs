/*
 * Virtualizing wrap panel that stretches items with uniform spacing and caps each realized child's
 * MaxWidth at the arranged child width. This cap is recomputed after each resize and after each
 * virtualization pass.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using WpfToolkit.Controls;

namespace QuabeNor
{
    /// <summary>
    /// Panel virtualisé plus optimisé
    /// </summary>
    public class MyVirtualizingWrapPanel : VirtualizingWrapPanel
    {
        public MyVirtualizingWrapPanel()
        {
            // Stretching plus uniform spacing lets items share the spare row width instead of
            // leaving a gap at the end.
            StretchItems = true;
            SpacingMode = SpacingMode.Uniform;
        }

        protected override void OnChildDesiredSizeChanged(UIElement child)
        {
            base.OnChildDesiredSizeChanged(child);
        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);

            // The width is computed from the new render size, so children shrink or grow with the
            // panel.
            Size newSize = CalculateChildArrangeSize(sizeInfo.NewSize);

            foreach (FrameworkElement child in Children.OfType<FrameworkElement>())
            {
                child.MaxWidth = newSize.Width;
            }
        }

        protected override void VirtualizeItems()
        {
            base.VirtualizeItems();

            // Recalculates from DesiredSize here because virtualization can realize new children
            // that have not received the cap yet.
            Size newSize = CalculateChildArrangeSize(DesiredSize);

            foreach (FrameworkElement child in Children.OfType<FrameworkElement>())
            {
                child.MaxWidth = newSize.Width;
            }
        }
    }
}
