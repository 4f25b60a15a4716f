// Namespaces the files import, none of whose types is used: QmLevel1Cache imports
// DradaLix.Framework.Utils.
namespace DradaLix.Framework.Utils
{
}
