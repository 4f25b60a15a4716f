// Namespaces the views import that hold nothing.
namespace Platform.ViewModels.Factories
{
}
