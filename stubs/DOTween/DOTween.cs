// Stands in for DOTween's namespaces: ten popup controllers import them and use nothing from them.
namespace DG.Tweening.Core
{
}

namespace DG.Tweening.Plugins.Options
{
}
