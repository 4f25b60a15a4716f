/*
 * Distinct panel type that saved futures layouts restore by name.
 */
using DevExpress.Xpf.Docking;

namespace Platform.Wpf.Shared.Layout
{
	public class FuturesLayoutPanel : LayoutPanel
	{
	}
}
