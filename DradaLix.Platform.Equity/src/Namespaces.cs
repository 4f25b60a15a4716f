// Namespaces the files import, none of whose types is used: EquityActivityService and
// EquityExposureService import DradaLix.Framework.Data.
namespace DradaLix.Framework.Data
{
}
