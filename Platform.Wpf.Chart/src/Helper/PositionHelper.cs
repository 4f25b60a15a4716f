/*
 * Computes where a child view should appear on screen, in device-independent units, so that it
 * sits a few units below the top of a parent view. The child is first centred horizontally over
 * the parent. If it would overflow the parent's right edge it moves to the parent's left edge, and
 * if it would pass the primary screen's right edge it is pulled back left.
 */
using Platform.Wpf.Chart.Views.Alerts;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Platform.Wpf.Chart.Helper;

public static class PositionHelper
{
    private const int MarginTopWindow = 5;
    private const int MarginLeftWindow = 5;
    private const int MarginRightWindow = 5;
    private const float FloatComparisonPrecision = 0.001f;

    public static Point GetPositionParentWindow(UserControl parentView, UserControl childView)
    {
        // ActualWidth is zero until the child has been laid out, so the declared Width is used
        // instead.
        double widthExpandedView = Math.Abs(childView.ActualWidth) < FloatComparisonPrecision
            ? childView.Width
            : childView.ActualWidth;
        // PointToScreen returns device pixels; TransformFromDevice converts them to the DIP units
        // used by the widths and SystemParameters.
        Point parentViewScreenPoint = PresentationSource.FromVisual(parentView).CompositionTarget
            .TransformFromDevice.Transform(parentView.PointToScreen(new Point(0, 0)));
        double boardsDifference = (parentView.ActualWidth / 2) - (widthExpandedView / 2);
        double xPosition = parentViewScreenPoint.X + boardsDifference + MarginLeftWindow;
        double yPosition = parentViewScreenPoint.Y + MarginTopWindow;

        // Example: parent 300 wide, child 400: boardsDifference is -50, so x is X-45;
        // -45+400+5=360 exceeds 300, so x becomes X+5.
        if (xPosition - parentViewScreenPoint.X + widthExpandedView + MarginRightWindow > parentView.ActualWidth)
        {
            xPosition = parentViewScreenPoint.X + MarginLeftWindow;
        }

        double screenWidth = SystemParameters.PrimaryScreenWidth;

        if (xPosition + widthExpandedView + MarginRightWindow > screenWidth)
        {
            xPosition = screenWidth - widthExpandedView - MarginRightWindow;
        }

        return new Point(xPosition, yPosition);
    }
}
