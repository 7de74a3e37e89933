// Stands in for the outside "Utility" namespace: two files import it and use nothing from it.
namespace Utility
{
}
