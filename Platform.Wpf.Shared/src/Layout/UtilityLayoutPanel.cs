/*
 * Distinct panel type that saved utility layouts restore by name.
 */
using DevExpress.Xpf.Docking;

namespace Platform.Wpf.Shared.Layout
{
	public class UtilityLayoutPanel : LayoutPanel
	{
	}
}
