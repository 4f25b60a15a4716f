// Stands in for the chart engine (DradaLix.Chart): namespaces the layers import, none of whose
// types is used here.
namespace DradaLix.Chart.Common.Enums
{
}

namespace DradaLix.Chart.Factories
{
}

namespace DradaLix.Chart.Services.Factories
{
}

namespace DradaLix.Chart.SystemDrawing.Helpers
{
}

namespace DradaLix.Chart.SystemDrawing.Services.Renderings
{
}

namespace DradaLix.Chart.SystemDrawing.Services.Settings
{
}

namespace DradaLix.Chart.SystemDrawing.Textures
{
}
